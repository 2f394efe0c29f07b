// Does Unity's part for the game: loads the scenes, forwards typed input as the EventSystem and
// the Input System would, runs the frames, and prints what the screen would show (a plain
// stand-in for the renderer).
using System;
using System.Globalization;
using System.Linq;
using GameLoop;
using GameLoop.Suspicion;
using Map.Locations.Grid;
using Persistent;
using Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using View;
using View.Arrow;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        private const string Commands =
            "commands: hotseat | bots | card N | variant N | click X Y | mouse X Y | camera X Y | hover | unhover | " +
            "tutorial | pause | restart | save | load | map | battle | wait S | quit";

        public static void Main()
        {
            GameScenes.Start();
            Host.Run(1f);
            Render();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    return;
                Console.WriteLine("> " + line);
                float seconds = 1f;
                if (!Command(words, ref seconds))
                {
                    Console.WriteLine(Commands);
                    continue;
                }

                Host.Run(seconds);
                Render();
            }
        }

        /// <summary>
        /// False for a line that is no command.
        /// </summary>
        private static bool Command(string[] words, ref float seconds)
        {
            var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
            int wanted = words[0] switch { "card" or "variant" or "wait" => 1, "click" or "mouse" or "camera" => 2, _ => 0 };
            if (numbers.Length != wanted || numbers.Any(float.IsNaN))
                return false;
            var pointer = new PointerEventData();
            switch (words[0])
            {
                case "hotseat":
                case "bots":
                    var menu = Object.FindFirstObjectByType<MainMenu>();
                    if (menu != null && menu.menu.activeInHierarchy)
                    {
                        if (words[0] == "bots")
                            menu.VersusBots();
                        else
                            menu.HotSpot();
                    }

                    break;
                case "card":
                    Shown<ActionCardView>().ElementAtOrDefault((int)numbers[0] - 1)?.OnClicked();
                    break;
                case "variant":
                    Shown<ActionVariantView>().ElementAtOrDefault((int)numbers[0] - 1)?.OnClicked();
                    break;
                case "click":
                    var cell = Shown<GridCell>().FirstOrDefault(c => c.gridPos == new Vector2Int((int)numbers[0], (int)numbers[1]));
                    if (cell != null)
                    {
                        Host.MoveMouse(cell.transform.position);
                        cell.GetComponent<GridView>().OnPointerClick(pointer);
                    }

                    break;
                case "mouse":
                    Host.MoveMouse(new Vector2(numbers[0], numbers[1]));
                    break;
                case "camera":
                    if (Camera.main != null)
                        Camera.main.transform.position = new Vector3(numbers[0], numbers[1], Camera.main.transform.position.z);
                    break;
                case "hover":
                    Object.FindFirstObjectByType<HoverTooltip>()?.OnPointerEnter(pointer);
                    break;
                case "unhover":
                    Object.FindFirstObjectByType<HoverTooltip>()?.OnPointerExit(pointer);
                    break;
                case "tutorial":
                    Object.FindFirstObjectByType<Tutorial>()?.OnPointerClick(pointer);
                    break;
                case "pause":
                case "restart":
                    var pause = Object.FindFirstObjectByType<PauseManager>();
                    if (pause != null)
                        Host.Press(words[0] == "pause" ? pause.pauseAction : pause.restartAction);
                    break;
                case "save":
                    Object.FindFirstObjectByType<SaveManager>()?.SaveAll();
                    break;
                case "load":
                    Object.FindFirstObjectByType<SaveManager>()?.LoadAll();
                    break;
                case "map":
                    Object.FindFirstObjectByType<SceneLoader>()?.LoadMap();
                    break;
                case "battle":
                    Object.FindFirstObjectByType<SceneLoader>()?.LoadBattle();
                    break;
                case "wait":
                    seconds = numbers[0];
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The components of type T on active objects, in creation order.
        /// </summary>
        private static T[] Shown<T>() where T : Component
            => Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

        private static void Render()
        {
            var fade = Shown<CanvasGroup>().FirstOrDefault();
            var turn = Host.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name.StartsWith("Turn of "));
            Console.WriteLine($"--- scene {SceneManager.GetActiveScene().name} | fade {fade?.alpha:0.00} | {turn?.name}");

            var cells = Shown<GridCell>();
            foreach (var row in cells.GroupBy(c => c.gridPos.y).OrderByDescending(g => g.Key))
                Console.WriteLine($"  {row.Key} " + string.Concat(row.OrderBy(c => c.gridPos.x).Select(c => CellText(c).PadRight(8))));
            if (cells.Length > 0)
                Console.WriteLine("    " + string.Concat(Enumerable.Range(0, cells.Max(c => c.gridPos.x) + 1).Select(x => x.ToString().PadRight(8))));

            foreach (var text in Shown<TextMeshProUGUI>())
                Console.WriteLine($"  {text.name}: {text.text}");
            var cards = Shown<ActionCardView>().Select(c => c.GetComponent<Image>().sprite?.name).ToArray();
            if (cards.Length > 0)
                Console.WriteLine("  cards: " + string.Join(", ", cards));
            var panels = new[] { "Menu", "Tutorial", "EndScreen" }.Where(n => Host.Objects.Any(o => o.name == n && o.activeInHierarchy)).ToArray();
            if (panels.Length > 0)
                Console.WriteLine("  panels: " + string.Join(", ", panels));

            var arrow = Shown<ArrowRenderer>().FirstOrDefault();
            var head = arrow?.transform.Find("Head");
            if (head != null && head.gameObject.activeSelf)
                Console.WriteLine($"  arrow: {arrow.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t != head)} segments, head at {head.position}");

            foreach (var renderer in Shown<SpriteRenderer>().Where(r => r.name == "Clouds"))
            {
                var block = new MaterialPropertyBlock();
                renderer.GetPropertyBlock(block);
                Console.WriteLine($"  clouds offset {(Vector2)block.GetVector(Shader.PropertyToID("_Offset"))}");
            }

            var layers = Host.Objects.Where(o => o.name is "Far hills" or "Near trees").Select(o => $"{o.name} {o.transform.position}").ToArray();
            if (layers.Length > 0)
                Console.WriteLine("  parallax: " + string.Join(", ", layers));
        }

        /// <summary>
        /// What the cell's views show: the owner and count of its active troop view, a mushroom
        /// (M) and a battle (*).
        /// </summary>
        private static string CellText(GridCell cell)
        {
            string text = "";
            foreach (Transform view in cell.transform)
            {
                if (!view.gameObject.activeSelf)
                    continue;
                if (view.name == "Mushroom" || view.name == "Battle")
                {
                    text += view.name == "Mushroom" ? "M" : "*";
                    continue;
                }

                foreach (Transform troops in view)
                {
                    if (troops.gameObject.activeSelf)
                        text += view.name + ":" + (troops.name == "Troop" ? troops.Find("Count").GetComponent<TMP_Text>().text : troops.name.Substring(6));
                }
            }

            return text == "" ? "." : text;
        }
    }
}
