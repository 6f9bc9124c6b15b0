// Stand-in for UnityEngine.Canvas (engine UI): the root of a UI tree; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
