using UnityEngine;
using UnityEngine.EventSystems;

namespace GameLoop.Suspicion
{
    /// <summary>
    /// Shows its text in the shared Tooltip when the pointer enters.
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
        }
    }
}
