// Stand-in for the Anzu SDK (in-game ad service): the texture an ad plays into; nothing is played.
namespace anzu
{
    public class AnimatedTexture : UnityEngine.MonoBehaviour
    {
    }
}
