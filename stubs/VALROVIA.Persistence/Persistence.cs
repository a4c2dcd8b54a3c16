// Stands in for the maker's persistence library: a key/value store kept as one JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VALROVIA.Persistence
{
    public interface ISerializor<T>
    {
        T Serialize(object value, bool prettyPrint);
        TValue Deserialize<TValue>(T data);
    }

    public interface IDataStorage
    {
        T GetOrCreateSafe<T>(string key) where T : new();
        void Set<T>(string key, T value);
    }

    public interface IFullDataStorage : IDataStorage
    {
    }

    /// <summary>Checks one stored entry as it is read from the file; false drops it.</summary>
    public delegate bool ConsistencyCheck(string key, string json);

    public class JsonUtilitySerializer : ISerializor<string>
    {
        public string Serialize(object value, bool prettyPrint) => JsonUtility.ToJson(value, prettyPrint);

        public T Deserialize<T>(string data) => JsonUtility.FromJson<T>(data);
    }

    /// <summary>Writes one object to one file and reads it back.</summary>
    public class ObjectFileStorer
    {
        private readonly ISerializor<string> serializer;
        private readonly string path;
        private readonly bool prettyPrint;

        public ObjectFileStorer(ISerializor<string> serializer, string path, bool prettyPrint)
        {
            this.serializer = serializer;
            this.path = path;
            this.prettyPrint = prettyPrint;
        }

        public string GetPath(bool createDirectory)
        {
            if (createDirectory)
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        public T Load<T>() => File.Exists(path) ? serializer.Deserialize<T>(File.ReadAllText(path)) : default;

        public void Save(object value) => File.WriteAllText(GetPath(true), serializer.Serialize(value, prettyPrint));
    }

    /// <summary>
    /// Each value is kept as its JSON under its key. The file is read on first use, so handlers
    /// added to OnCheckConsistency after construction still see every entry.
    /// </summary>
    public class FileBaseStorageWithId : IFullDataStorage, IDataStorage
    {
        [Serializable]
        public class Entry
        {
            public string key;
            public string json;
        }

        [Serializable]
        public class Model
        {
            public string id;
            public List<Entry> entries = new List<Entry>();
        }

        public event ConsistencyCheck OnCheckConsistency;

        private readonly ObjectFileStorer storer;
        private readonly string id;
        private Model model;

        public FileBaseStorageWithId(ObjectFileStorer storer, string id)
        {
            this.storer = storer;
            this.id = id;
        }

        public T GetOrCreateSafe<T>(string key) where T : new()
        {
            Entry entry = Find(key);
            try
            {
                T value = entry == null ? default : JsonUtility.FromJson<T>(entry.json);
                return value == null ? new T() : value;
            }
            catch (Exception e)
            {
                Debug.LogWarning("Storage " + id + ": cannot read " + key + ": " + e.Message);
                return new T();
            }
        }

        public void Set<T>(string key, T value)
        {
            Entry entry = Find(key);
            if (entry == null)
            {
                entry = new Entry { key = key };
                model.entries.Add(entry);
            }
            entry.json = JsonUtility.ToJson(value);
            storer.Save(model);
        }

        private Entry Find(string key)
        {
            if (model == null)
                Load();
            return model.entries.Find(e => e.key == key);
        }

        private void Load()
        {
            try
            {
                model = storer.Load<Model>();
            }
            catch (Exception e)
            {
                Debug.LogWarning("Storage " + id + ": unreadable file, starting empty: " + e.Message);
            }
            model = model ?? new Model();
            model.id = id;
            model.entries = model.entries ?? new List<Entry>();
            if (OnCheckConsistency != null)
                model.entries.RemoveAll(e => !OnCheckConsistency(e.key, e.json));
        }
    }
}
