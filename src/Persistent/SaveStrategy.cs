/*
 * Base for file-backed saves. SaveData takes the savable's data, maps it to the save shape TSave
 * and writes it as JSON. LoadData reads the JSON back, maps it to TData and hands it to the
 * savable. Subclasses supply only the file name and the two mappings.
 */
using System.IO;
using UnityEngine;

namespace Persistent
{
    public abstract class SaveStrategy<TData, TSave> : ISaveStrategy<TData>
    {
        public abstract string FileName { get; }

        public ISavable<TData> Savable;
        public string FilePrefix;

        public bool HasSave() => File.Exists(GetSavePath());

        public void SaveData()
        {
            var allData = Savable.SaveData();
            var saveData = MapToSave(allData);
            SaveJson(saveData);
        }

        public void LoadData()
        {
            var loaded = GetLoadedData();
            Savable.LoadData(loaded);
        }

        public TData GetLoadedData()
        {
            // Loading without a file throws FileNotFoundException; callers can check HasSave
            // first.
            if(!HasSave())
                throw new FileNotFoundException($"No data in {GetSavePath()}");

            var loaded = LoadJson();
            return MapToData(loaded);
        }

        protected abstract TSave MapToSave(TData data);
        protected abstract TData MapToData(TSave save);

        protected SaveStrategy(ISavable<TData> savable, string filePrefix)
        {
            Savable = savable;
            FilePrefix = filePrefix;
        }

        private TSave LoadJson()
        {
            return JsonUtility.FromJson<TSave>(File.ReadAllText(GetSavePath()));
        }

        private void SaveJson(TSave data)
        {
            var json = JsonUtility.ToJson(data, prettyPrint: true);
            // WriteAllText replaces any earlier file at this path.
            File.WriteAllText(GetSavePath(), json);
        }

        private string GetSavePath()
        {
            // Example: prefix abc and FileName field give abc-field under persistentDataPath.
            var fileName = $"{FilePrefix}-{FileName}";
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}
