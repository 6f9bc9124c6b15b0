using _scripts._by_scene._store._worker;

namespace _scripts._by_scene._store._delivery
{
    /// <summary>
    /// An activity that a hired worker can take up at a MultiplayerInteractionTarget.
    /// </summary>
    public interface IWorkerActivity
    {
        void StartForWorker(WorkerInStore workerInStore);
        void StopForWorker(WorkerInStore workerInStore);
    }
}
