using System.IO;
using System.Linq;
using System.Reflection;
using Character;
using Example;
using GameLoop;
using Map.Locations.Data;
using Map.Locations.Grid.Locations.Grid;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Plays the example's scenes through the stand-in's frames, as a player would.
    /// </summary>
    internal static class Play
    {
        /// <summary>
        /// Bootstrap loads the Map; its first turn (Player 2's) shows cards; then a menu button.
        /// </summary>
        public static void Start(bool bots = false)
        {
            GameScenes.Start();
            Host.Run(2f);
            if (bots)
                MainMenu.Instance.VersusBots();
            else
                MainMenu.Instance.HotSpot();
        }

        public static void EmptySaveFolder()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
            Directory.Delete(Application.persistentDataPath, true);
        }

        public static void Empty() => Host.Start(("Empty", () => { }));

        public static GameStage Stage
            => (GameStage)typeof(GameManager).GetField("stage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameManager.Instance);

        public static CharacterStats Current => CharacterManager.Instance.GetCurrentStats();
        public static CharacterStats Stats(int playerId) => CharacterManager.Instance.GetStatsByPlayerId(playerId);
        public static LocationData At(int x, int y) => GridManager.Instance.GetLocation(new Vector2Int(x, y));
        public static GameObject Object(string name) => Host.Objects.First(o => o.name == name);
        public static string Text(string name) => Object(name).GetComponent<TextMeshProUGUI>().text;

        public static T[] Shown<T>() where T : Component
            => Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

        public static void Put(int x, int y, int playerId, int troops)
            => (At(x, y).PlayerId, At(x, y).TroopsCount) = (playerId, troops);

        public static void Click(int x, int y)
        {
            var cell = GridManager.Instance.GetCell(new Vector2Int(x, y));
            Host.MoveMouse(cell.transform.position);
            cell.GetComponent<GridView>().OnPointerClick(new PointerEventData());
            Host.Run(0.1f);
        }

        /// <summary>
        /// Clicks a shown card with this sprite, dealing again until one is shown.
        /// </summary>
        public static void Card(string sprite)
        {
            ActionCardView card;
            while ((card = Shown<ActionCardView>().FirstOrDefault(c => c.GetComponent<Image>().sprite.name == sprite)) == null)
                ActionManager.Instance.ShowActions(Current);
            card.OnClicked();
            Host.Run(0.1f);
        }

        /// <summary>
        /// Clicks the shown variant whose text starts with title, or the first one.
        /// </summary>
        public static void Variant(string title = "")
        {
            Shown<ActionVariantView>().First(v => v.GetComponent<TextMeshProUGUI>().text.StartsWith(title)).OnClicked();
            Host.Run(0.1f);
        }

        public static int HomeRow => Current.PlayerId == 0 ? 0 : 4;

        /// <summary>
        /// From a turn's cards to its Move stage, spawning in column x of the home row.
        /// </summary>
        public static void ToMove(int x)
        {
            Card("Coin card");
            Variant();
            Click(x, HomeRow);
        }

        /// <summary>
        /// A whole turn: spawn in column x and step that stack forward, then battle, merge and end.
        /// </summary>
        public static void Turn(int x)
        {
            ToMove(x);
            int row = HomeRow;
            Click(x, row);
            Click(x, row == 0 ? 1 : 3);
            Host.Run(1.5f);
        }
    }
}
