/*
 * One step of an action: a title, the stat changes it applies and a WaitForNextStage flag.
 */
using System;
using System.Collections.Generic;

namespace Actions
{
    [Serializable]
    public class ActionElem
    {
        public string Title;
        public List<StatElem> Elems;
        public bool WaitForNextStage;
    }
}
