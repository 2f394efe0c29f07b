/*
 * A singleton that shows text in a panel by turning root on and writing the content into the
 * label, and turns root off to hide it.
 */
using Utils;
using TMPro;
using UnityEngine;

namespace GameLoop.Suspicion
{
    public class Tooltip : Singleton<Tooltip>
    {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private GameObject root;

        public void Show(string content)
        {
            root.SetActive(true);
            text.text = content;
        }

        public void Hide()
        {
            // Hiding leaves the old text in place; the next Show overwrites it.
            root.SetActive(false);
        }
    }
}
