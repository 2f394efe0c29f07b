/*
 * Holds both players' stats keyed by PlayerId and tracks whose turn it is, turning on that
 * player's highlight. currentPlayer serves both as a highlight index and as a StatsDict key, so
 * the players' ids must be 0 and 1.
 */
using System.Collections.Generic;
using Character;
using UnityEngine;
using Utils;

namespace GameLoop
{
    public class CharacterManager : Singleton<CharacterManager>
    {
        [SerializeField] private List<CharacterStats> characterStatsList;

        [SerializeField] private List<GameObject> highlights;
        /// <summary>
        /// Only its count is read, to keep currentPlayer at 0 or 1.
        /// </summary>
        private readonly List<int> players = new List<int>() { 1, 2 };

        public Dictionary<int, CharacterStats> StatsDict { get; } = new Dictionary<int, CharacterStats>();

        private int currentPlayer;

        protected override void Awake()
        {
            base.Awake();
            foreach (var stat in characterStatsList)
            {
                // Add throws on a duplicate PlayerId.
                StatsDict.Add(stat.PlayerId, stat);
            }
        }

        public CharacterStats NextPlayer()
        {
            // currentPlayer starts at 0, so the first call selects player 1; after that the turn
            // alternates 0, 1, 0.
            currentPlayer++;
            if (currentPlayer >= players.Count)
            {
                currentPlayer = 0;
            }

            foreach (var highlight in highlights)
            {
                highlight.SetActive(false);
            }

            highlights[currentPlayer].SetActive(true);

            return GetCurrentStats();
        }

        public CharacterStats GetCurrentStats()
        {
            return StatsDict[currentPlayer];
        }

        public CharacterStats GetStatsByPlayerId(int playerId)
        {
            return StatsDict[playerId];
        }
    }
}
