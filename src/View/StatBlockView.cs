/*
 * Copies a CharacterStats snapshot into five StatView counters: food, gold, trees, spawn rate and
 * suspicion.
 */
using Character;
using UnityEngine;

namespace View
{
    public class StatBlockView: MonoBehaviour
    {
        [SerializeField]
        private StatView FoodText;
        [SerializeField]
        private StatView GoldText;
        [SerializeField]
        private StatView TreesText;
        [SerializeField]
        private StatView SuspicionText;
        [SerializeField]
        private StatView SpawnRateText;


        public void UpdateStats(CharacterStats characterStats)
        {
            FoodText.SetValue(characterStats.Food);
            GoldText.SetValue(characterStats.Gold);
            TreesText.SetValue(characterStats.Tree);
            SpawnRateText.SetValue(characterStats.SpawnRate);
            // Only SuspicionText is called through the null-conditional operator. The other four
            // are called directly.
            SuspicionText?.SetValue(characterStats.Suspicion);
        }
    }
}
