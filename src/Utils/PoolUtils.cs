/*
 * Extension that grows a pooled list of MonoBehaviour instances to at least count items, then
 * makes the first count active and the rest inactive. The list never shrinks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public static class PoolUtils
    {
        public static void EnsureSize<T>(
            this List<T> pool,
            int count,
            T prefab,
            Transform parent = null,
            Action<T> onCreate = null,
            Action<T> onShow = null,
            Action<T> onHide = null)
            where T : MonoBehaviour
        {
            // Create missing
            while (pool.Count < count)
            {
                // A clone starts with the prefab's active state, and onCreate runs before the
                // clone joins the list.
                var obj = GameObject.Instantiate(prefab, parent);
                onCreate?.Invoke(obj);
                pool.Add(obj);
            }

            // Activate / deactivate
            for (int i = 0; i < pool.Count; i++)
            {
                // Example: 5 pooled items with count 3 leaves indices 0–2 active and 3–4 hidden.
                bool active = i < count;
                // onShow and onHide fire only when activeSelf actually changes. An item already in
                // the right state, including a new clone of an active prefab, gets no callback.
                if (pool[i].gameObject.activeSelf != active)
                {
                    pool[i].gameObject.SetActive(active);
                    if (active) onShow?.Invoke(pool[i]);
                    else onHide?.Invoke(pool[i]);
                }
            }
        }
    }
}
