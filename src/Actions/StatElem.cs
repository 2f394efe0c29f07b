/*
 * A single stat change: an amount paired with the stat it applies to.
 */
using System;

namespace Actions
{
    [Serializable]
    public class StatElem
    {
        public int Count;
        public StatType Type;
    }
}
