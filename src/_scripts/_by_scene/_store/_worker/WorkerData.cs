/*
 * Serialized pairing of a worker id with its assigned till's unique id.
 */
using System;

namespace _scripts._by_scene._store._worker
{
    [Serializable]
    public class WorkerData
    {
        public string workerId;
        public string furnitureUniqueId;
    }
}
