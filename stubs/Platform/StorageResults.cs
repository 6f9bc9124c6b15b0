// Stand-in for the console platform layer (outside code): results of the storage calls.
namespace Platform
{
    public enum LoadDataResult { Success, Failure }

    public enum SaveDataResult { Success, Failure }

    public enum DeleteDataResult { Success, Failure }
}
