// Stand-in for Produktivkeller.SimpleAudioSolution (outside library): where the volume settings are
// kept; the game implements it, SoundAccess reads and writes through it.
namespace Produktivkeller.SimpleAudioSolution.Persistence
{
    public interface ISimpleAudioSolutionPersistence
    {
        bool HasKey(string key);
        void SetFloat(string key, float value);
        float GetFloat(string key);
        void Save();
    }
}
