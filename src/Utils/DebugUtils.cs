/*
 * Empty class with no members, state or behaviour.
 */
using UnityEngine;

namespace Utils
{
    public class DebugUtils
    {
    }
}
