// Stand-in for Produktivkeller.SimpleSaveSystem (outside toolkit): one save game, objects by key. Objects are
// kept in their stored JSON form and created on first Get; OnWrite turns the live objects back into JSON.
using System.Collections.Generic;
using Newtonsoft.Json;
using Produktivkeller.SimpleSaveSystem.SaveSystem.Core;

namespace Produktivkeller.SimpleSaveSystem.Core.Save_Game_Data
{
    public class SaveGame
    {
        [JsonProperty] private Dictionary<string, string> data = new Dictionary<string, string>();
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        /// <summary>
        /// The default of T when the key holds nothing.
        /// </summary>
        public T Get<T>(string key)
        {
            if (!_objects.TryGetValue(key, out var value))
            {
                if (!data.TryGetValue(key, out var json)) return default;
                value = JsonConvert.DeserializeObject<T>(json, SaveGameSerializer.Settings);
                _objects[key] = value;
            }
            return value is T typed ? typed : default;
        }

        public void Set<T>(string key, T value)
        {
            _objects[key] = value;
        }

        /// <summary>
        /// Objects are created again from the stored data on their next Get.
        /// </summary>
        public void OnLoad()
        {
            _objects.Clear();
        }

        public void OnWrite()
        {
            foreach (var pair in _objects)
            {
                data[pair.Key] = SaveGameSerializer.Serialize(pair.Value);
            }
        }
    }
}
