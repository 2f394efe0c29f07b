namespace Persistent
{
    /// <summary>
    /// Live data that a save strategy reads and writes back.
    /// </summary>
    public interface ISavable<T>
    {
        T SaveData();
        void LoadData(T data);
    }
}
