/*
 * Sets up the save strategies and runs them. Start registers a field save for the grid, named with
 * the current game id, and the methods below save or load every registered strategy or one picked
 * by its type. A strategy must have been registered in Start before the generic calls can find it.
 */
using Map.Locations.Data;
using Map.Locations.Grid.Locations.Grid;
using Persistent.Strategy;
using UnityEngine;
using Utils;

namespace Persistent
{
    public class SaveManager : Singleton<SaveManager>
    {
        [SerializeField] private GameInfo gameInfo;

        private readonly SaveRegistry saveRegistry = new SaveRegistry();
        private GridManager gridManager;

        protected override void Awake()
        {
            base.Awake();

            gridManager = GridManager.Instance;
        }


        private void Start()
        {
            InitRegistry();
        }

        private void InitRegistry()
        {
            // The game id is read once here, so the save file name keeps the id held at
            // registration.
            var fieldSave = new FieldSave(gridManager, gameInfo.GameId);
            saveRegistry.Register(fieldSave);
        }

        public void SaveAll()
        {
            foreach (var strategy in saveRegistry.GetAll())
            {
                strategy.SaveData();
            }
        }

        public void LoadAll()
        {
            foreach (var strategy in saveRegistry.GetAll())
            {
                // Strategies without a file are skipped, so a partial save loads whatever exists.
                if (!strategy.HasSave())
                {
                    continue;
                }

                strategy.LoadData();
            }
        }

        public bool HasSave<T>()
            where T : ISaveStrategy
        {
            // Get returns null for an unregistered type, so this call then throws a
            // NullReferenceException.
            return saveRegistry.Get<T>().HasSave();
        }

        public void SaveData<T>()
            where T : ISaveStrategy
        {
            saveRegistry.Get<T>().SaveData();
        }

        public void LoadData<T>()
            where T : ISaveStrategy
        {
            saveRegistry.Get<T>().LoadData();
        }

        public TData GetData<T, TData>()
            where T : ISaveStrategy
        {
            // The strategy must implement ISaveStrategy<TData> for the requested data type;
            // GetLoadedData reads the file and throws if it is missing.
            if (saveRegistry.Get<T>() is ISaveStrategy<TData> strategy)
            {
                return strategy.GetLoadedData();
            }

            throw new System.InvalidOperationException(
                "Can't get data of type " + typeof(TData));
        }
    }
}
