/*
 * Drives the turn cycle as a state machine. StartStage picks the next player, and each NextStage
 * call moves from the recorded stage to the next: Action, Spawn, Move, Battle, Merge, End, then a
 * new turn. Human stages wait for a click handler in ActionManager, SpawnManager or MoveManager to
 * call NextStage, while bot stages run EnemyAI and advance at once. Update forces an advance after
 * 15 seconds without one, and End checks the current player's resources for a loss.
 */
using System;
using System.Collections.Generic;
using Character;
using Enemy;
using Map.Data;
using Map.Locations.Data;
using Map.Locations.Grid.Locations.Grid;
using TMPro;
using UnityEngine;
using Utils;

namespace GameLoop
{
    public class GameManager : Singleton<GameManager>
    {
        private ActionManager actionManager;
        private MoveManager moveManager;
        private SpawnManager spawnManager;
        private TroopsBattler troopsBattler;
        private TroopsMerger troopsMerger;
        private CharacterManager characterManager;
        private GridManager gridManager;

        public GameObject endScreen;
        public TextMeshProUGUI winMessage;
        private GameStage stage;
        public bool isBotMatch;
        /// <summary>
        /// Number of turns between action phases for each player; 1 shows the cards on every turn.
        /// </summary>
        public int actionOnRound;

        private int botId = 1;
        /// <summary>
        /// Per-player countdown to the next action phase, indexed by PlayerId, so ids must be 0 or
        /// 1.
        /// </summary>
        private List<int> countDowns;
        private EnemyAI enemyAI;
        private int round;
        private float timer;

        private void Start()
        {
            actionManager = ActionManager.Instance;
            moveManager = MoveManager.Instance;
            spawnManager = SpawnManager.Instance;
            troopsBattler = TroopsBattler.Instance;
            troopsMerger = TroopsMerger.Instance;
            characterManager = CharacterManager.Instance;
            gridManager = GridManager.Instance;
            enemyAI = EnemyAI.Instance;

            countDowns = new List<int> { actionOnRound, actionOnRound };
            Main();
        }


        public void Main()
        {
            StartStage();
        }

        private void Update()
        {
            timer += Time.deltaTime;

            // A stage left waiting for 15 seconds is advanced as if the player had acted;
            // NextStage resets the timer.
            if (timer >= 15f)
            {
                NextStage();
            }
        }

        public void NextStage()
        {
            timer = 0;
            print(stage);
            // Each case calls the method for the next stage, and that method records its own
            // stage, so stage names the step last entered.
            switch (stage)
            {
                case GameStage.Start:
                    ShowActions();
                    break;
                case GameStage.Action:
                    ShowSpawn();
                    break;
                case GameStage.Spawn:
                    ShowMove();
                    break;
                case GameStage.Move:
                    Battle();
                    break;
                case GameStage.Battle:
                    Merge();
                    break;
                case GameStage.Merge:
                    End();
                    break;
                case GameStage.End:
                    StartStage();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private bool IsEnemyAIRound()
        {
            // EnemyAI plays only the player whose id equals botId, and only in bot matches.
            return isBotMatch && botId == characterManager.GetCurrentStats().PlayerId;
        }

        public void StartStage()
        {
            round++;
            stage = GameStage.Start;
            characterManager.NextPlayer();
            NextStage();
        }

        public void ShowActions()
        {
            stage = GameStage.Action;

            var characterStats = characterManager.GetCurrentStats();

            // Example with actionOnRound 3: the count goes from 3 to 2, then from 2 to 1, skipping
            // two turns. On the third turn it reaches 0, which shows the actions and resets it to
            // 3.
            countDowns[characterStats.PlayerId]--;
            if (countDowns[characterStats.PlayerId] > 0)
            {
                NextStage();
                return;
            }

            countDowns[characterStats.PlayerId] = actionOnRound;

            if (IsEnemyAIRound())
            {
                enemyAI.ChooseAction();
                NextStage();
                return;
            }

            // Every cell's barrier is removed before a human player's cards are shown; on a bot's
            // action phase the barriers are kept.
            foreach (var cell in gridManager.GetCells())
            {
                gridManager.GetLocation(cell).Barrier = BarrierType.None;
            }

            actionManager.ShowActions(characterStats);
        }

        public void ShowSpawn()
        {
            stage = GameStage.Spawn;
            if (IsEnemyAIRound())
            {
                enemyAI.Spawn();
                NextStage();
                return;
            }

            spawnManager.ShowSpawn(characterManager.GetCurrentStats());
        }

        public void ShowMove()
        {
            stage = GameStage.Move;
            if (IsEnemyAIRound())
            {
                enemyAI.Move();
                NextStage();
                return;
            }

            moveManager.ShowMove(characterManager.GetCurrentStats());
        }

        public void Battle()
        {
            // Battle and Merge only record the stage and start the work; the next advance comes
            // from a later NextStage call or the timer.
            stage = GameStage.Battle;
            troopsBattler.StartBattle();
        }

        public void Merge()
        {
            stage = GameStage.Merge;
            troopsMerger.StartMerge();
        }

        public void End()
        {
            stage = GameStage.End;
            var currentStats = characterManager.GetCurrentStats();
            // A player with no food, gold or tree left loses. With ids 0 and 1, the other id wins
            // and is shown as id plus one.
            if (currentStats.Food <= 0 &&
                currentStats.Gold <= 0 &&
                currentStats.Tree <= 0)
            {
                winMessage.gameObject.SetActive(true);
                var winnerId = currentStats.PlayerId == 0 ? 1 : 0;
                winMessage.text = $"Player {winnerId + 1} Wins!";
                endScreen.SetActive(true);
            }

            // The cycle continues into the next turn even when the end screen was just shown.
            NextStage();
        }

        public void Lose(int playerId)
        {
            winMessage.gameObject.SetActive(true);
            endScreen.SetActive(true);
            // The displayed player number is id plus one, so id 0 shows as Player 1.
            winMessage.text = $"Player {playerId + 1} Loses!";
        }
    }
}
