// Stand-in for TMPro.TMP_FontAsset (TextMeshPro): a font asset, only passed around and held.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.ScriptableObject
    {
    }
}
