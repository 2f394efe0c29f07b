/*
 * Covers what surrounds the turns: pause and restart keys, the suspicion tooltip, the tutorial,
 * save files, scene fades, background layers and the aiming arrow. Each test starts a session with
 * Play.Start and drives it through Host key presses, mouse moves and timed runs. The save test
 * first calls Play.EmptySaveFolder so that no file from an earlier run is there to load.
 */
using System.IO;
using System.Linq;
using Example;
using GameLoop;
using GameLoop.Suspicion;
using Map.Locations.Data;
using Map.Locations.Grid;
using Map.Locations.Grid.Locations.Grid;
using Persistent;
using Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// What surrounds the turns: keys, tooltip, tutorial, saves, scene loads, backgrounds, arrow.
    /// </summary>
    public class ShellTests
    {
        [Fact]
        public void PauseAlmostStopsTimeAndRestartReloadsTheMap()
        {
            Play.Start();
            var pause = Object.FindFirstObjectByType<PauseManager>();
            // While paused, 20 s of running leaves the stage at Action. Compare
            // AStageLeftOpenFor15SecondsMovesOn, where 15 s at normal speed is enough to change
            // it.
            Host.Press(pause.pauseAction);
            Host.Run(20f);
            Assert.Equal((0.001f, GameStage.Action), (Time.timeScale, Play.Stage));
            Host.Press(pause.pauseAction);
            Host.Run(0.1f);
            Assert.Equal(1f, Time.timeScale);

            var grid = GridManager.Instance;
            Play.Stats(0).Food = 1;
            Host.Press(pause.pauseAction);
            Host.Run(0.1f);
            // Restart reloads the map: GridManager becomes a new instance, player 0's food returns
            // to 10 from the 1 set above, and the time scale is back to 1 without a second pause
            // press.
            Host.Press(pause.restartAction);
            Host.Run(0.1f);
            Assert.NotSame(grid, GridManager.Instance);
            Assert.Equal((10, 1f), (Play.Stats(0).Food, Time.timeScale));
        }

        [Fact]
        public void HoverShowsTheTooltipAndAClickHidesTheTutorial()
        {
            Play.Start();
            var hover = Object.FindFirstObjectByType<HoverTooltip>();
            hover.OnPointerEnter(new PointerEventData());
            Assert.True(Play.Object("TooltipPanel").activeSelf);
            Assert.Equal("Suspicion over 40 loses the game", Play.Text("Tooltip text"));
            hover.OnPointerExit(new PointerEventData());
            Assert.False(Play.Object("TooltipPanel").activeSelf);

            Object.FindFirstObjectByType<Tutorial>().OnPointerClick(new PointerEventData());
            Assert.False(Play.Object("Tutorial").activeSelf);
        }

        [Fact]
        public void SaveWritesTheFieldFileAndLoadRebuildsTheBoard()
        {
            Play.EmptySaveFolder();
            Play.Start();
            Play.Put(1, 1, 0, 3);
            GridManager.Instance.AddBarrier(new Vector2Int(3, 3), BarrierType.Mushroom);
            SaveManager.Instance.SaveAll();
            // The field file is named after the game id plus "-field" and sits in
            // Application.persistentDataPath.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, GameScenes.GameInfo.GameId + "-field")));

            Play.At(1, 1).Clear();
            Play.Put(2, 2, 1, 4);
            Host.Run(0.1f);
            // The save was made with (2,2) empty, so loading clears the stack put there
            // afterwards. The restored (1,1) again shows its P1 child with the Troops3 view, and
            // all 25 cells of the 5×5 board stay shown.
            SaveManager.Instance.LoadAll();
            Host.Run(0.1f);
            Assert.Equal((0, 3), (Play.At(1, 1).PlayerId, Play.At(1, 1).TroopsCount));
            Assert.Equal((-1, BarrierType.Mushroom), (Play.At(2, 2).PlayerId, Play.At(3, 3).Barrier));
            Assert.Equal(25, Play.Shown<GridCell>().Length);
            Assert.DoesNotContain(Play.Shown<GridCell>(), c => c.transform.Find("P2").gameObject.activeSelf);
            Assert.True(GridManager.Instance.GetCell(new Vector2Int(1, 1)).transform.Find("P1").Find("Troops3").gameObject.activeSelf);
        }

        [Fact]
        public void SceneLoaderFadesOutThenLoadsTheMapAgain()
        {
            Play.Start();
            var grid = GridManager.Instance;
            var fade = Play.Object("Fade").GetComponent<CanvasGroup>();
            SceneLoader.Instance.LoadMap();
            // Half a second into the fade, alpha is about 0.5 and the old GridManager is still
            // live. The map is only replaced after the fade-out passes 1 s, and 1.1 s later alpha
            // is back at 0.
            Host.Run(0.5f);
            Assert.InRange(fade.alpha, 0.4f, 0.6f);
            Assert.Same(grid, GridManager.Instance);
            Host.Run(0.6f);
            Assert.NotSame(grid, GridManager.Instance);
            Host.Run(1.1f);
            Assert.Equal(0f, Play.Object("Fade").GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void CloudsScrollAndLayersFollowTheConfinedCamera()
        {
            Play.Start();
            var clouds = Play.Object("Clouds").GetComponent<SpriteRenderer>();
            Vector2 Offset()
            {
                var block = new MaterialPropertyBlock();
                clouds.GetPropertyBlock(block);
                return block.GetVector(Shader.PropertyToID("_Offset"));
            }

            var before = Offset();
            Host.Run(1f);
            // The cloud material's _Offset moves 0.05 along x per second of running.
            Assert.True(Offset() == before + new Vector2(0.05f, 0f));

            Camera.main.transform.position = new Vector3(20f, 3f, -10f);
            Host.Run(0.1f);
            // The expected positions (0.8, 0.2) and (2, 0.5) are a tenth and a quarter of the same
            // point (8, 2), not of the (20, 3) the camera was sent to.
            Assert.True(Play.Object("Far hills").transform.position == new Vector3(0.8f, 0.2f, 0f));
            Assert.True(Play.Object("Near trees").transform.position == new Vector3(2f, 0.5f, 0f));
        }

        [Fact]
        public void TheArrowAimsAtTheMouseWhileASpawnOrMoveIsPending()
        {
            Play.Start();
            Play.Card("Coin card");
            Play.Variant();
            Host.MoveMouse(Vector2.zero);
            Host.Run(0.1f);
            var arrow = Play.Object("Arrow").transform;
            var head = arrow.Find("Head");
            var segments = arrow.Cast<Transform>().Where(t => t != head && t.gameObject.activeSelf).ToList();
            // During Spawn the head sits on the mouse at the origin. The first segment starts at
            // (2, 5), and neighbouring segments are about 0.15 apart.
            Assert.True(head.gameObject.activeSelf && head.position == Vector3.zero);
            Assert.InRange(segments.Count, 2, 63);
            Assert.True((Vector2)segments[0].position == new Vector2(2f, 5f));
            Assert.InRange(Vector2.Distance(segments[0].position, segments[1].position), 0.14f, 0.151f);

            // The first click on (2,4) spawns there and hides the arrow. The second click selects
            // that stack for Move, and the arrow then runs from the stack's cell (2,4) to the
            // mouse at (4,4).
            Play.Click(2, 4);
            Assert.False(head.gameObject.activeSelf);
            Play.Click(2, 4);
            Host.MoveMouse(new Vector2(4f, 4f));
            Host.Run(0.1f);
            Assert.True(head.gameObject.activeSelf && head.position == new Vector3(4f, 4f, 0f));
            Assert.True(arrow.Cast<Transform>().First(t => t != head).position == new Vector3(2f, 4f, 0f));
        }
    }
}
