// Stand-in for the console platform layer (outside code): the platform's save storage, answering by callback.
using System;

namespace Platform
{
    public interface IStorageProvider
    {
        void CheckDataExists(string name, int userIndex, Action<string, int, bool> onCompleted);
        void LoadData(string name, int userIndex, Action<string, int, LoadDataResult, byte[]> onCompleted);
        void SaveData(string name, int userIndex, byte[] data, Action<string, int, SaveDataResult> onCompleted);
        void DeleteData(string name, int userIndex, Action<string, int, DeleteDataResult> onCompleted);
    }
}
