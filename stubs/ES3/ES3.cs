// Stand-in for Easy Save 3 (outside library): a key-value store, one JSON object a file, each value written
// in the save system's JSON form; the cache location keeps the bytes in memory.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Produktivkeller.SimpleSaveSystem.SaveSystem.Core;
using UnityEngine;

public static class ES3
{
    public enum Location { File, Cache }

    private static readonly Dictionary<string, byte[]> Cache = new Dictionary<string, byte[]>();

    public static void Save<T>(string key, T value, ES3Settings settings)
    {
        var store = Read(settings);
        // Unlike Easy Save 3, which writes values with its own type serializers, this stub uses
        // Newtonsoft with the save system's settings.
        store[key] = JToken.FromObject(value, JsonSerializer.Create(SaveGameSerializer.Settings));
        SaveRaw(Encoding.UTF8.GetBytes(store.ToString()), settings);
    }

    public static void LoadInto<T>(string key, T obj, ES3Settings settings) where T : class
    {
        if (Read(settings).TryGetValue(key, out var token))
        {
            JsonSerializer.Create(SaveGameSerializer.Settings).Populate(token.CreateReader(), obj);
        }
    }

    public static void SaveRaw(byte[] bytes, ES3Settings settings)
    {
        if (settings.location == Location.Cache)
        {
            Cache[settings.path] = bytes;
            return;
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(FilePath(settings), bytes);
    }

    public static byte[] LoadRawBytes(ES3Settings settings)
    {
        if (settings.location == Location.Cache)
        {
            return Cache.TryGetValue(settings.path, out var bytes) ? bytes : new byte[0];
        }
        return File.Exists(FilePath(settings)) ? File.ReadAllBytes(FilePath(settings)) : new byte[0];
    }

    private static JObject Read(ES3Settings settings)
    {
        var bytes = LoadRawBytes(settings);
        return bytes.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(bytes));
    }

    private static string FilePath(ES3Settings settings)
    {
        return Path.Combine(Application.persistentDataPath, settings.path);
    }
}
