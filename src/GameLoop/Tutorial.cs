/*
 * Hides its own GameObject when clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameLoop
{
    public class Tutorial : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            gameObject.SetActive(false);
        }
    }
}
