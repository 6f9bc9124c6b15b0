// Stand-in for TMPro.TextMeshPro (TextMeshPro): text placed in the 3D world.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
