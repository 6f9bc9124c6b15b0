/*
 * Declares a component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace _porting._scripts._cursor
{
    public class ForceCursorInvisible : MonoBehaviour
    {
        
    }
}
