/*
 * Extension that reparents a UI element under another and keeps its local scale. It either
 * stretches the element to fill the parent, or centres it at its earlier size.
 */
using UnityEngine;

namespace Utils
{
    public static class UIUtils
    {
        public static void SnapToParent(this Component component, Component parent, bool saveSize = false)
        {
            var childRect = component.GetComponent<RectTransform>();
            // The component and the parent both need a RectTransform.
            var parentRect = parent.GetComponent<RectTransform>();

            // Save size before parenting
            Vector2 sizeDelta = childRect.sizeDelta;
            Vector3 scale = childRect.localScale;

            // Assign parent
            childRect.SetParent(parentRect, false);

            // Stretch + hard-snap offsets
            if (saveSize)
            {
                // With both anchors on one point, sizeDelta equals the rect's size, so putting
                // back the saved value keeps the old width and height.
                childRect.anchorMin = childRect.anchorMax = new Vector2(0.5f, 0.5f);
                childRect.anchoredPosition = Vector2.zero;
                childRect.sizeDelta = sizeDelta;
            }
            else
            {
                // Anchors at the parent's corners with zero offsets make the rect match the parent
                // exactly.
                childRect.anchorMin = Vector2.zero;
                childRect.anchorMax = Vector2.one;
                childRect.offsetMin = Vector2.zero;
                childRect.offsetMax = Vector2.zero;
            }
            
            // Puts back the scale read before reparenting.
            childRect.localScale = scale;
        }
    }
}
