/*
 * Button for one variant of an action. Init builds a rich-text label from the variant's title and
 * its non-zero stat changes, and a click sends the variant and stats back to the owning
 * ActionView.
 */
using Actions;
using Character;
using TMPro;
using UnityEngine;
using Utils;
using View.TextTemplates;

namespace View
{
    public class ActionVariantView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI text;

        [SerializeField]
        private Color increaseColor;
        [SerializeField]
        private Color decreaseColor;
        
        private StatTemplateManager statTemplateManager;

        private ActionView actionView;

        private ActionElem actionElem;
        private CharacterStats stats;

        private void OnEnable()
        {
            // Init needs this reference, so the object must be enabled before Init runs.
            statTemplateManager = StatTemplateManager.Instance;
        }

        public void Init(ActionElem actionElem, ActionView view, CharacterStats characterStats)
        {
            this.actionElem = actionElem;
            stats = characterStats;
            
            actionView = view;
            
            text.text = actionElem.Title;
            // Each pass appends one colour-tagged amount followed by that stat's token.
            foreach (var elem in actionElem.Elems)
            {
                // Zero changes are left out of the label.
                if (elem.Count == 0) continue;

                text.text += " ";
                
                // Example: Count 3 appends "+3" in the increase colour. Count −2 appends "-2" in
                // the decrease colour, with the minus sign coming from the number itself.
                if (elem.Count > 0)
                {
                    string hex = ColorUtility.ToHtmlStringRGB(increaseColor);
                    text.text += $"<color=#{hex}>+";
                }
                else
                {
                    string hex = ColorUtility.ToHtmlStringRGB(decreaseColor);
                    text.text += $"<color=#{hex}>";
                }
                text.text += $"{elem.Count}</color>";
                // A stat that has no token entry gets null from the lookup, which string
                // interpolation writes as empty text.
                text.text += $" {statTemplateManager.GetToken(elem.Type)}";
            }
        }

        public void OnClicked()
        {
            actionView.OnChooseVariant(actionElem, stats);
        }
    }
}
