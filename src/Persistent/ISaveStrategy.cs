namespace Persistent
{
    /// <summary>
    /// One kind of save file, as SaveManager and SaveRegistry drive it.
    /// </summary>
    public interface ISaveStrategy
    {
        bool HasSave();
        void SaveData();
        void LoadData();
    }

    public interface ISaveStrategy<TData> : ISaveStrategy
    {
        TData GetLoadedData();
    }
}
