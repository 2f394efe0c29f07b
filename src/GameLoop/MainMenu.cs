/*
 * Menu buttons choose two-human or bot play by setting GameManager.isBotMatch and hiding the menu;
 * the flag is read on each stage, so it takes effect from the next stage on.
 */
using UnityEngine;
using Utils;

namespace GameLoop
{
    public class MainMenu : Singleton<MainMenu>
    {
        public GameObject menu;
        private GameManager gameManager;

        private void Start()
        {
            gameManager = GameManager.Instance;
        }

        public void HotSpot()
        {
            gameManager.isBotMatch = false;
            menu.SetActive(false);
        }

        public void VersusBots()
        {
            gameManager.isBotMatch = true;
            menu.SetActive(false);
        }
    }
}
