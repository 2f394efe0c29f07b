/*
 * Singleton whose GameObject survives scene loads because IsPersistent returns true.
 */
using UnityEngine;

namespace Utils
{
    public class DontDestroyOnLoad: Singleton<DontDestroyOnLoad>
    {
        protected override bool IsPersistent => true;
    }
}
