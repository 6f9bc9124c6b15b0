/*
 * Holds a URL string set in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

namespace _scripts._by_scene._common
{
    public class OpenUrlOnQuitInPlayTest : MonoBehaviour
    {
        [SerializeField] private string urlToOpen;
    }
}
