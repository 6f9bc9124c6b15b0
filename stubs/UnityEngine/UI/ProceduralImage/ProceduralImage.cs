// Stand-in for UnityEngine.UI.ProceduralImage (UI asset): an Image with procedural corners; the
// fill amount is held, nothing is drawn.
namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
    }
}
