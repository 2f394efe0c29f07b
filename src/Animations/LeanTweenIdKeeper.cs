/*
 * Records LeanTween ids so a whole group of tweens can be cancelled, paused or resumed together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animations
{
    public class LeanTweenIdKeeper : MonoBehaviour
    {
        private List<int> ids = new List<int>();

        public void Add(LTDescr desc)
        {
            ids.Add(desc.id);
        }

        public void Add(int id)
        {
            ids.Add(id);
        }

        public void Cancel()
        {
            // Only cancelling empties the list. Pause and Resume keep the ids, so they can be
            // called repeatedly.
            ids.ForEach(LeanTween.cancel);
            ids.Clear();
        }

        public void Pause()
        {
            ids.ForEach(LeanTween.pause);
        }

        public void Resume()
        {
            ids.ForEach(LeanTween.resume);
        }
    }
}
