/*
 * Keeps itself across scene loads and gives gameInfo a new random game id on Start, so saves
 * written after that use a fresh file prefix.
 */
using System;
using UnityEngine;
using Utils;

namespace Persistent
{
    public class TempGameIdChanger : Singleton<TempGameIdChanger>
    {
        [SerializeField] private GameInfo gameInfo;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            gameInfo.GameId = Guid.NewGuid().ToString();
        }
    }
}
