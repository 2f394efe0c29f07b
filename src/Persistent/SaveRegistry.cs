/*
 * Keeps at most one save strategy per concrete type and returns it by that type.
 */
using System;
using System.Collections.Generic;

namespace Persistent
{
    public class SaveRegistry
    {
        private readonly Dictionary<Type, ISaveStrategy> strategies = new Dictionary<Type, ISaveStrategy>();

        public void Register(ISaveStrategy strategy)
        {
            // Registering a second strategy of the same type replaces the first.
            strategies[strategy.GetType()] = strategy;
        }

        public T Get<T>()
            where T : ISaveStrategy
        {
            // The lookup uses the exact type, so asking for a base type or an interface returns
            // default.
            if (strategies.TryGetValue(typeof(T), out ISaveStrategy strategy))
            {
                return (T)strategy;
            }

            return default;
        }

        public IEnumerable<ISaveStrategy> GetAll()
        {
            return strategies.Values;
        }
    }
}
