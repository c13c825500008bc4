/*
 * Keeps a key-to-value store in PlayerPrefs under "Save". Each value is wrapped in SaveItem<T>,
 * and the whole dictionary is serialized to JSON with type names, so every value comes back as its
 * own SaveItem<T>. Each public call initializes on first use, and each Set or Remove rewrites the
 * whole string.
 */
using Newtonsoft.Json;
using UnityEngine;
using System.Collections.Generic;

public static class SaveSystem
{
    static Dictionary<string, ISaveItem> items;
    static bool isInit = false;

    public static void Init()
    {
        if (!isInit)
        {
            isInit = true;
            items = new Dictionary<string, ISaveItem>();

            Load();
        }
    }

    static void Load()
    {
        var str = PlayerPrefs.GetString("Save");
        var jsonSettings = new JsonSerializerSettings();
        // TypeNameHandling.All records each concrete SaveItem<T> type, so the ISaveItem values
        // deserialize back to that type.
        jsonSettings.TypeNameHandling = TypeNameHandling.All;

        // An empty save string deserializes to null, which leaves the fresh empty dictionary in
        // place.
        var saveItems = JsonConvert.DeserializeObject<Dictionary<string, ISaveItem>>(str, jsonSettings);
        if (saveItems != null)
        {
            items = saveItems;
        }
    }

    static void Save()
    {
        if (!isInit)
        {
            Init();
        }

        var jsonSettings = new JsonSerializerSettings();
        jsonSettings.TypeNameHandling = TypeNameHandling.All;
        var str = JsonConvert.SerializeObject(items, jsonSettings);

        PlayerPrefs.SetString("Save", str);
    }

    public static void Set<T>(string key, T item)
    {
        if (!isInit)
        {
            Init();
        }

        if (!items.ContainsKey(key))
        {
            items.Add(key, null);
        }

        var saveItem = new SaveItem<T>();
        saveItem.item = item;
        saveItem.Key = key;

        items[key] = saveItem;
        Save();
    }

    public static void Remove(string key)
    {
        if (!isInit)
        {
            Init();
        }

        if (items.ContainsKey(key))
        {
            items.Remove(key);
        }

        Save();
    }

    public static T Get<T>(string key)
    {
        if (!isInit)
        {
            Init();
        }

        // A missing key returns default(T). On a type mismatch the cast gives null, reading .item
        // throws, and the catch logs and returns default. For example, Set<int>("a", 5) followed
        // by Get<string>("a") gives null.
        T item = default;
        if (items.ContainsKey(key))
        {
            var container = items[key];

            try
            {
                item = (container as SaveItem<T>).item;
            }
            catch
            {
                Debug.Log("Error key: " + key);
            }
        }

        return item;
    }

    public interface ISaveItem
    {
        string Key { get; set; }
    }

    public class SaveItem<T> : ISaveItem
    {
        public T item;
        public string Key { get; set; }
    }
}
