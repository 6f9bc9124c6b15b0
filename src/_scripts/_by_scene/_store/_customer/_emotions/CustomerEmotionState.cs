using Fusion;

namespace _scripts._by_scene._store._customer._emotions
{
    /// <summary>
    /// The emotion a customer shows, with the byte id of the article it is about (0 for none).
    /// </summary>
    public struct CustomerEmotionState : INetworkStruct
    {
        public Emotion Emotion;
        public byte ArticleByteId;
    }
}
