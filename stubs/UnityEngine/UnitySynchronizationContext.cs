// Stand-in for the engine's UnitySynchronizationContext: the continuations of `await` run on the main
// thread inside the frame loop (after Update), not on thread-pool threads. Real-time waits (Task.Delay)
// still end in real time: while an `async void` method of the game is pending, a frame waits a little
// for its continuation, so that simulated time runs at most PaceFactor times faster than real time.
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class UnitySynchronizationContext : SynchronizationContext
    {
        private const float PaceFactor = 10f;

        internal static UnitySynchronizationContext Instance { get; private set; } = new UnitySynchronizationContext();

        private readonly Queue<(SendOrPostCallback, object)> _queue = new Queue<(SendOrPostCallback, object)>();
        private readonly AutoResetEvent _posted = new AutoResetEvent(false);
        private int _pending;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_queue) _queue.Enqueue((d, state));
            _posted.Set();
        }

        public override void Send(SendOrPostCallback d, object state) { d(state); }

        public override void OperationStarted() { Interlocked.Increment(ref _pending); }

        public override void OperationCompleted() { Interlocked.Decrement(ref _pending); }

        public override SynchronizationContext CreateCopy() { return this; }

        // Installed on the thread that runs the frames.
        internal static void Install()
        {
            if (Current != Instance) SetSynchronizationContext(Instance);
        }

        // Runs the continuations posted so far (those posted meanwhile wait for the next frame).
        internal void RunPosted()
        {
            int count;
            lock (_queue) count = _queue.Count;
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback d, object state) item;
                lock (_queue) item = _queue.Dequeue();
                try { item.d(item.state); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        // While game awaits are pending, a frame takes at least its step of real time divided by PaceFactor.
        internal void Pace()
        {
            if (Volatile.Read(ref _pending) <= 0) return;
            lock (_queue) if (_queue.Count > 0) return;
            _posted.WaitOne((int)(Time.fixedDeltaTime * 1000f / PaceFactor));
        }

        // A new context for a new run of the game (EngineHost.Reset): the awaits of the run before, still
        // waiting, go on posting to the old context, which no frame runs any more, as if their process had ended.
        internal static void Renew()
        {
            Instance = new UnitySynchronizationContext();
            Install();
        }
    }
}
