// Stand-in for Addressables' AsyncOperationHandle (UnityEngine.ResourceManagement, outside library):
// a handle on a load that coroutines can yield on; it is done when its operation is.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    // The shared state of one load: whether it is done, its result, and what Release undoes.
    internal class LoadOperation
    {
        internal Func<bool> IsDone = () => true;
        internal Func<object> Result = () => null;
        internal Exception Exception;
        internal Action Release;
    }

    public struct AsyncOperationHandle : IEnumerator
    {
        internal readonly LoadOperation Operation;

        internal AsyncOperationHandle(LoadOperation operation) { Operation = operation; }

        /// <summary>
        /// A handle without an operation, such as default, counts as done and succeeded with a null
        /// result, whereas Addressables throws on an invalid handle.
        /// </summary>
        public bool IsDone { get { return Operation == null || Operation.IsDone(); } }
        public object Result { get { return IsDone && Operation != null ? Operation.Result() : null; } }
        public AsyncOperationStatus Status { get { return !IsDone ? AsyncOperationStatus.None : Operation?.Exception != null ? AsyncOperationStatus.Failed : AsyncOperationStatus.Succeeded; } }
        public Exception OperationException { get { return Operation?.Exception; } }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !IsDone; }
        void IEnumerator.Reset() { }
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal readonly LoadOperation Operation;

        internal AsyncOperationHandle(LoadOperation operation) { Operation = operation; }

        public bool IsDone { get { return new AsyncOperationHandle(Operation).IsDone; } }
        public TObject Result { get { return (TObject)(new AsyncOperationHandle(Operation).Result ?? default(TObject)); } }
        public AsyncOperationStatus Status { get { return new AsyncOperationHandle(Operation).Status; } }
        public Exception OperationException { get { return Operation?.Exception; } }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) { return new AsyncOperationHandle(handle.Operation); }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !IsDone; }
        void IEnumerator.Reset() { }
    }
}
