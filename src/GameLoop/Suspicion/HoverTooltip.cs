using UnityEngine;
using UnityEngine.EventSystems;

namespace GameLoop.Suspicion
{
    /// <summary>
    /// Shows its text in the shared Tooltip while the pointer is over it.
    /// </summary>
    public class HoverTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [TextArea] public string text;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Tooltip.Instance.Show(text);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Tooltip.Instance.Hide();
        }
    }
}
