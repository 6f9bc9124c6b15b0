// Stand-in for Addressables' ResourceManager (UnityEngine.ResourceManagement, outside library): only the
// handler that load exceptions go to (the default logs them).
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        public static Action<AsyncOperationHandle, Exception> ExceptionHandler { get; set; } = (handle, exception) => Debug.LogException(exception);
    }
}
