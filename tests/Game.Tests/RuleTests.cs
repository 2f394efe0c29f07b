/*
 * Checks the rules the turn stages depend on: battle outcomes, stat floors, which moves are legal,
 * how often cards appear, and how saving behaves at its edges. Each test starts a session with
 * Play.Start, sets cells or stats directly through Play.Put and the managers' singletons, calls
 * one manager, then asserts on the board and stats.
 */
using System;
using System.IO;
using System.Linq;
using Actions;
using GameLoop;
using Map.Locations.Data;
using Map.Locations.Grid.Locations.Grid;
using Persistent;
using Persistent.Strategy;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules the turn's stages rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ATieGoesToTheDefenderAndAttackersTakeLossesInOrder()
        {
            Play.Start();
            // Left case: a defender of 5 on (0,0) against attackers of 3 and 2 beside it, a 5–5
            // tie. The defender keeps the cell at 0 troops and both attackers are cleared to owner
            // -1.
            Play.Put(0, 0, 0, 5);
            Play.Put(0, 1, 1, 3);
            Play.Put(1, 0, 1, 2);
            // Right case: a defender of 3 on (3,0) against 4 on (3,1) and 2 on (4,1). All 3 losses
            // come off the first attacker (4 − 3 = 1), so (4,1) keeps its 2 and the defender is
            // cleared.
            Play.Put(3, 0, 0, 3);
            Play.Put(3, 1, 1, 4);
            Play.Put(4, 1, 1, 2);
            Host.Run(0.1f);
            TroopsBattler.Instance.StartBattle();
            Assert.Equal((0, 0), (Play.At(0, 0).PlayerId, Play.At(0, 0).TroopsCount));
            Assert.Equal((-1, -1), (Play.At(0, 1).PlayerId, Play.At(1, 0).PlayerId));
            Assert.Equal((-1, 1, 2), (Play.At(3, 0).PlayerId, Play.At(3, 1).TroopsCount, Play.At(4, 1).TroopsCount));
            Assert.Equal((2, 8), (Play.Stats(0).Gold, Play.Stats(1).Gold));
            Host.Run(1f);
            // A cell shows its owner through its children: P1 for owner id 0 and P2 for owner id
            // 1. After an owner change, the active child swaps within one 0.1 s run.
            Transform View(string player) => GridManager.Instance.GetCell(new Vector2Int(4, 1)).transform.Find(player);
            Assert.True(View("P2").gameObject.activeSelf);
            Play.Put(4, 1, 0, 2);
            Host.Run(0.1f);
            Assert.Equal((true, false), (View("P1").gameObject.activeSelf, View("P2").gameObject.activeSelf));
        }

        [Fact]
        public void StatsStayAtTheirFloors()
        {
            Play.Start();
            var stats = Play.Stats(0);
            // Every stat is pushed 100 below zero. Food, gold, tree and suspicion stop at 0, while
            // spawn rate and event count stop at 1.
            foreach (var type in new[] { StatType.FOOD, StatType.GOLD, StatType.TREE, StatType.SUSPICION, StatType.SPAWN_RATE, StatType.EVENT_COUNT })
                StatsManager.Instance.UpdateStats(new StatElem { Type = type, Count = -100 }, stats);
            Assert.Equal((0, 0, 0, 0, 1, 1), (stats.Food, stats.Gold, stats.Tree, stats.Suspicion, stats.SpawnRate, stats.EventCount));
        }

        [Fact]
        public void MovesTakeOneStepOnTheMapOntoFreeOrOwnCellsWithoutBarriers()
        {
            Play.Start();
            var move = MoveManager.Instance;
            var player = Play.Stats(0);
            Play.Put(2, 2, 0, 1);
            Play.Put(1, 1, 0, 1);
            Play.Put(3, 3, 1, 1);
            GridManager.Instance.AddBarrier(new Vector2Int(2, 1), BarrierType.Mushroom);
            // Every move starts from player 0's stack at (2,2). A diagonal onto its own stack at
            // (1,1) and a step onto the free (3,2) pass; the enemy at (3,3), the mushroom at
            // (2,1), staying put and the two-row jump to (2,4) all fail.
            bool CanMove(int x, int y) => move.CanMove(new Vector2Int(2, 2), new Vector2Int(x, y), player);
            Assert.True(CanMove(1, 1) && CanMove(3, 2));
            Assert.False(CanMove(3, 3) || CanMove(2, 1) || CanMove(2, 2) || CanMove(2, 4));
            Assert.False(move.CanMove(new Vector2Int(0, 0), new Vector2Int(-1, 0), player));
            Assert.False(GridManager.Instance.HasPath(new Vector2Int(5, 5), 0));
        }

        [Fact]
        public void CardsComeEveryActionOnRoundTurnsOfEachPlayer()
        {
            Play.Start();
            // With actionOnRound set to 2, both players' first turns show cards. Player 0's next
            // turn opens straight at Spawn with no card views shown.
            GameManager.Instance.actionOnRound = 2;
            Play.Turn(2);
            Assert.Equal((0, GameStage.Action), (Play.Current.PlayerId, Play.Stage));
            Play.Turn(2);
            Play.Turn(0);
            Assert.Equal((0, GameStage.Spawn), (Play.Current.PlayerId, Play.Stage));
            Assert.Empty(Play.Shown<View.ActionCardView>());
        }

        [Fact]
        public void SaveManagerSkipsMissingFilesAndRefusesAnotherDataType()
        {
            Play.EmptySaveFolder();
            Play.Start();
            var save = SaveManager.Instance;
            Play.Put(1, 1, 0, 2);
            // With the save folder emptied, LoadAll finds no file and leaves the board as it was.
            // LoadData of the same type throws FileNotFoundException instead.
            save.LoadAll();
            Assert.Equal(2, Play.At(1, 1).TroopsCount);
            Assert.False(save.HasSave<FieldSave>());
            Assert.Throws<FileNotFoundException>(() => save.LoadData<FieldSave>());

            save.SaveData<FieldSave>();
            var saved = save.GetData<FieldSave, GridData>().gridData.Single(d => d.GridPosition == new Vector2Int(1, 1));
            Assert.Equal(2, saved.LocationData.TroopsCount);
            Assert.Throws<InvalidOperationException>(() => save.GetData<FieldSave, string>());

            Play.Empty();
            // A SaveManager added to a bare object in the empty scene returns from SaveAll without
            // throwing, yet HasSave on it throws NullReferenceException.
            var unregistered = new GameObject("Save").AddComponent<SaveManager>();
            unregistered.SaveAll();
            Assert.Throws<NullReferenceException>(() => unregistered.HasSave<FieldSave>());
        }
    }
}
