/*
 * Plays each stage of a turn through the running game and checks the board, stats, stage and views
 * after each click. The first test boots from the Bootstrap scene itself; every other test starts
 * with Play.Start, which leaves Player 2 (id 1) in the Action stage. Tests set the board with
 * Play.Put, pick cards and variants by sprite and title, and click cells. Play.ToMove brings a
 * turn to its Move stage with one fresh troop at column 2 of the home row, which is row 4 for id
 * 1.
 */
using System.Linq;
using Actions;
using Example;
using GameLoop;
using Map.Locations.Grid.Locations.Grid;
using Persistent;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The stages of a turn, played through the running game.
    /// </summary>
    public class TurnTests
    {
        [Fact]
        public void BootstrapLoadsTheMapAndItsFadeEnds()
        {
            GameScenes.Start();
            Assert.Equal("Bootstrap", SceneManager.GetActiveScene().name);
            // Two seconds are enough for Bootstrap to load build index 1 and for the fade to
            // finish. When it finishes, alpha is 0 and raycasts are no longer blocked.
            Host.Run(2f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            var fade = Play.Object("Fade").GetComponent<CanvasGroup>();
            Assert.Equal((0f, false), (fade.alpha, fade.blocksRaycasts));
            Assert.True(Object.FindFirstObjectByType<TempGameIdChanger>() != null);
            Assert.False(string.IsNullOrEmpty(GameScenes.GameInfo.GameId));
            Assert.Equal(GameStage.Action, Play.Stage);
        }

        [Fact]
        public void MenuButtonsPickTheModeAndHideTheMenu()
        {
            Play.Start(bots: true);
            Assert.True(GameManager.Instance.isBotMatch);
            Assert.False(Play.Object("Menu").activeSelf);
            // HotSpot called after a bot match was chosen switches isBotMatch back off, so the
            // last button pressed decides the mode.
            MainMenu.Instance.HotSpot();
            Assert.False(GameManager.Instance.isBotMatch);
        }

        [Fact]
        public void AVariantChangesTheStatsAndTheStageMovesOn()
        {
            Play.Start();
            var stats = Play.Current;
            Play.Card("Wheat card");
            Assert.Equal("Drought", Play.Text("Action title"));
            // The "Spread rumours" variant of the Drought card leaves the current player at event
            // count 3 and suspicion 2. It also closes ActionView and moves the stage on to Spawn.
            Play.Variant("Spread rumours");
            Assert.Equal((3, 2), (stats.EventCount, stats.Suspicion));
            Assert.Equal(GameStage.Spawn, Play.Stage);
            Assert.False(Play.Object("ActionView").activeSelf);
        }

        [Fact]
        public void AMoveVariantWaitsUntilAStackHasMoved()
        {
            Play.Start();
            Play.Put(1, 3, 1, 2);
            Play.Card("Wheat card");
            Play.Variant("March out");
            // "March out" holds the stage at Action until a stack is moved. Here the 2 troops step
            // from (1,3) to (1,2), and only then does the stage become Spawn.
            Assert.Equal(GameStage.Action, Play.Stage);
            Play.Click(1, 3);
            Play.Click(1, 2);
            Assert.Equal((1, 2), (Play.At(1, 2).PlayerId, Play.At(1, 2).TroopsCount));
            Assert.Equal(GameStage.Spawn, Play.Stage);
        }

        [Fact]
        public void ABarrierVariantWaitsForAFreeCellAndPlacesAMushroom()
        {
            Play.Start();
            Play.Put(0, 4, 1, 1);
            Play.Card("Wheat card");
            Play.Variant("Plant mushrooms");
            // (0,4) is occupied, so the click places nothing and the stage stays at Action. The
            // free (2,2) then takes the mushroom.
            Play.Click(0, 4);
            Assert.Equal(GameStage.Action, Play.Stage);
            Play.Click(2, 2);
            Assert.Equal(Map.Locations.Data.BarrierType.Mushroom, Play.At(2, 2).Barrier);
            Assert.True(GridManager.Instance.GetCell(new Vector2Int(2, 2)).transform.Find("Mushroom").gameObject.activeSelf);
            Assert.Equal(GameStage.Spawn, Play.Stage);
        }

        [Fact]
        public void CountersCountUpToTheNewValueWithAPop()
        {
            Play.Start();
            var counter = Play.Object("Player 2 Food");
            StatsManager.Instance.UpdateStats(new StatElem { Type = StatType.FOOD, Count = 10 }, Play.Stats(1));
            Host.Run(0.1f);
            // Player 2's food goes from 10 to 20. After 0.1 s the text shows a value strictly
            // between them while the counter is scaled up; by 0.6 s it reads "20" at scale one.
            Assert.InRange(int.Parse(Play.Text("Player 2 Food")), 11, 19);
            Assert.True(counter.transform.localScale.x > 1f);
            Host.Run(0.5f);
            Assert.Equal("20", Play.Text("Player 2 Food"));
            Assert.True(counter.transform.localScale == Vector3.one);
        }

        [Fact]
        public void SpawningPutsTroopsOnTheHomeRowOnlyForFood()
        {
            Play.Start();
            var stats = Play.Current;
            Play.Card("Coin card");
            Play.Variant();
            int food = stats.Food;
            // (2,2) is not on player id 1's home row 4, so nothing spawns and the stage stays at
            // Spawn. Clicking (2,4) then spawns 1 troop for 1 food, opens Gates 2 and moves on to
            // Move.
            Play.Click(2, 2);
            Assert.Equal((0, GameStage.Spawn), (Play.At(2, 2).TroopsCount, Play.Stage));
            Play.Click(2, 4);
            Assert.Equal((1, 1), (Play.At(2, 4).PlayerId, Play.At(2, 4).TroopsCount));
            Assert.Equal(food - 1, stats.Food);
            Assert.True(Play.Object("Gates 2").GetComponent<Animator>().GetBool(Animator.StringToHash("OpenGates")));
            Assert.True(GridManager.Instance.GetCell(new Vector2Int(2, 4)).transform.Find("P2").Find("Troops1").gameObject.activeSelf);
            Assert.Equal(GameStage.Move, Play.Stage);
        }

        [Fact]
        public void AMoveTakesOneStepAndNeverOntoTheEnemy()
        {
            Play.Start();
            Play.ToMove(2);
            Play.Put(3, 3, 0, 2);
            // Two rejected moves come first: onto the enemy at (3,3), then two rows up to (2,2).
            // The stack stays on (2,4) at Move. The diagonal step to (1,3) is then accepted and
            // leads to Battle.
            Play.Click(2, 4);
            Play.Click(3, 3);
            Play.Click(2, 4);
            Play.Click(2, 2);
            Assert.Equal((1, GameStage.Move), (Play.At(2, 4).TroopsCount, Play.Stage));
            Play.Click(2, 4);
            Play.Click(1, 3);
            Assert.Equal((1, 1), (Play.At(1, 3).PlayerId, Play.At(1, 3).TroopsCount));
            Assert.Equal(-1, Play.At(2, 4).PlayerId);
            Assert.Equal(GameStage.Battle, Play.Stage);
        }

        [Fact]
        public void ABattleClearsTheLoserAndPaysTheWinner()
        {
            Play.Start();
            Play.ToMove(2);
            // The fresh troop at (2,4) is overwritten to 5. Stepping to (2,3) meets player 0's 2
            // at (1,2): that stack is cleared, 5 − 2 = 3 troops remain, and the winner gains 3
            // gold.
            Play.Put(2, 4, 1, 5);
            Play.Put(1, 2, 0, 2);
            int winnerGold = Play.Stats(1).Gold;
            Play.Click(2, 4);
            Play.Click(2, 3);
            Assert.Equal(-1, Play.At(1, 2).PlayerId);
            Assert.Equal(3, Play.At(2, 3).TroopsCount);
            Assert.Equal((winnerGold + 3, 2), (Play.Stats(1).Gold, Play.Stats(0).Gold));
            Assert.True(GridManager.Instance.GetCell(new Vector2Int(2, 3)).transform.Find("Battle").gameObject.activeSelf);
        }

        [Fact]
        public void NeighbouringStacksOfAPlayerMergeOntoTheLargest()
        {
            Play.Start();
            Play.ToMove(2);
            Play.Put(0, 3, 1, 3);
            Play.Click(2, 4);
            // After the step, the single troop on (1,3) sits next to the stack of 3 on (0,3). A
            // second later it has joined that stack (3 + 1 = 4) and (1,3) is empty.
            Play.Click(1, 3);
            Host.Run(1f);
            Assert.Equal((1, 4), (Play.At(0, 3).PlayerId, Play.At(0, 3).TroopsCount));
            Assert.Equal(-1, Play.At(1, 3).PlayerId);
        }

        [Fact]
        public void ATurnEndingWithNothingLeftNamesTheOtherPlayerTheWinner()
        {
            Play.Start();
            Play.ToMove(2);
            var stats = Play.Current;
            (stats.Food, stats.Gold, stats.Tree) = (0, 0, 0);
            Play.Click(2, 4);
            Play.Click(2, 3);
            Host.Run(1.5f);
            Assert.Equal("Player 1 Wins!", Play.Text("WinMessage"));
            Assert.True(Play.Object("EndScreen").activeSelf);
            Assert.Equal(0, Play.Current.PlayerId);
        }

        [Fact]
        public void SuspicionTiersApplyOnceEachAndPast40ThePlayerLoses()
        {
            Play.Start();
            var stats = Play.Stats(1);
            void Raise(int count) => StatsManager.Instance.UpdateStats(new StatElem { Type = StatType.SUSPICION, Count = count }, stats);
            // Player 2's suspicion totals go 5, 7, 11 and then 41, with gold, spawn rate and the
            // other stats asserted after each step. Only the jump past 40 brings up the end
            // screen.
            Raise(5);
            Assert.Equal(5, stats.Gold);
            Raise(1);
            Raise(1);
            Assert.Equal(2, stats.Gold);
            Raise(4);
            Assert.Equal(2, stats.SpawnRate);
            Assert.False(Play.Object("EndScreen").activeSelf);
            Raise(30);
            Assert.Equal((0, 1, 6, 5, 3), (stats.Gold, stats.EventCount, stats.SpawnRate, stats.Food, stats.Tree));
            Assert.Equal("Player 2 Loses!", Play.Text("WinMessage"));
            Assert.True(Play.Object("EndScreen").activeSelf);

            stats = Play.Stats(0);
            // Player 1's single raise of 11 ends at the same gold 2 and spawn rate 2 that Player 2
            // reached at suspicion 11 in steps. Its raise to 41 then ends the game for Player 1.
            Raise(11);
            Assert.Equal((2, 2), (stats.Gold, stats.SpawnRate));
            Raise(30);
            Assert.Equal("Player 1 Loses!", Play.Text("WinMessage"));
        }

        [Fact]
        public void AStageLeftOpenFor15SecondsMovesOn()
        {
            Play.Start();
            // Counting the 2 s inside Play.Start, the stage is still Action at 14.5 s of running
            // and has moved to Spawn by 15.5 s.
            Host.Run(12.5f);
            Assert.Equal(GameStage.Action, Play.Stage);
            Host.Run(1f);
            Assert.Equal(GameStage.Spawn, Play.Stage);
        }

        [Fact]
        public void TheBotPlaysAPenaltySpawnsAndMovesOnItsTurn()
        {
            Play.Start(bots: true);
            var bot = Play.Stats(1);
            Play.Card("Coin card");
            Play.Variant();
            Host.Run(1.5f);
            // The stage is chosen by clicks on the bot's first turn, but the bot spawns and moves
            // on its own within 1.5 s. It ends with exactly one stack on row 3, and play passes to
            // id 0.
            var stack = GridManager.Instance.GetCells().Single(c => Play.At(c.x, c.y).PlayerId == 1);
            Assert.Equal(3, stack.y);
            Assert.Equal(0, Play.Current.PlayerId);

            int before = bot.Food + bot.Gold;
            // Player 0 spawns in the column on the far side from the bot's stack. Across the bot's
            // next turn, its food plus gold falls by 2 and its troops total 2.
            Play.Turn(stack.x <= 2 ? 4 : 0);
            Assert.Equal(before - 2, bot.Food + bot.Gold);
            Assert.Equal(2, GridManager.Instance.GetCells().Where(c => Play.At(c.x, c.y).PlayerId == 1).Sum(c => Play.At(c.x, c.y).TroopsCount));
            Host.Run(1f);
            Assert.Equal((0, GameStage.Action), (Play.Current.PlayerId, Play.Stage));
        }
    }
}
