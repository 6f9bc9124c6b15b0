/*
 * Marker component whose GameObject CharacterSelection switches on and off.
 */
using UnityEngine;

namespace _scripts._by_scene._store._character_selection
{
    public class CharacterSelectionCamera : MonoBehaviour
    {
    }
}
