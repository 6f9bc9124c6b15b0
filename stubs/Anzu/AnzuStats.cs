// Stand-in for the Anzu SDK (in-game ad service): the ad statistics overlay; nothing is shown.
namespace anzu
{
    public class AnzuStats : UnityEngine.MonoBehaviour
    {
    }
}
