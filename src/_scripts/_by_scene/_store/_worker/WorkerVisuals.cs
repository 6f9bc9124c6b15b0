/*
 * Empty marker whose transform is the parent for worker models.
 */
using UnityEngine;

namespace _scripts._by_scene._store._worker
{
    public class WorkerVisuals : MonoBehaviour
    {
    }
}
