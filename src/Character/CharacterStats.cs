/*
 * A component holding one player's resource counters and its PlayerId, all editable in the
 * inspector.
 */
using UnityEngine;

namespace Character
{
    public class CharacterStats : MonoBehaviour
    {
        public int PlayerId = 0;
        public int Food = 0;
        public int Gold = 0;
        public int Tree = 0;
        public int Suspicion = 0;
        public int SpawnRate = 0;
        public int EventCount = 0;
    }
}
