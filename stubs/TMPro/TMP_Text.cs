// Stand-in for TMPro.TMP_Text (TextMeshPro, engine text): holds the text and its settings; nothing
// is drawn. The host's `show` reads `text`.
namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.Graphic
    {
        [UnityEngine.SerializeField] private string m_text = "";
        [UnityEngine.SerializeField] private TMP_FontAsset m_fontAsset;
        [UnityEngine.SerializeField] private float m_fontSize = 36f;
        [UnityEngine.SerializeField] private bool m_enableWordWrapping = true;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public TMP_FontAsset font
        {
            get => m_fontAsset;
            set => m_fontAsset = value;
        }

        public float fontSize
        {
            get => m_fontSize;
            set => m_fontSize = value;
        }

        public bool enableWordWrapping
        {
            get => m_enableWordWrapping;
            set => m_enableWordWrapping = value;
        }
    }
}
