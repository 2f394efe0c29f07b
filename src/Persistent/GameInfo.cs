/*
 * Inspector-made asset, created from the Game/GameInfo menu, that holds one string GameId.
 */
using UnityEngine;

namespace Persistent
{
    [CreateAssetMenu(fileName = "GameInfo", menuName = "Game/GameInfo")]
    public class GameInfo : ScriptableObject
    {
        public string GameId;
    }
}
