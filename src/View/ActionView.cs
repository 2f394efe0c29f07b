/*
 * Panel for one action. Init shows the card sprite, title and description, sizes the pooled
 * variant buttons to one per action element, and initialises each button. A chosen variant is
 * passed on to ActionManager.
 */
using System.Collections.Generic;
using Actions;
using Character;
using GameLoop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace View
{
    public class ActionView : MonoBehaviour
    {
        [SerializeField]
        private Image image;
        
        [SerializeField]
        private TextMeshProUGUI title;

        [SerializeField]
        private TextMeshProUGUI description;

        [SerializeField]
        private ActionVariantView variantPrefab;

        [SerializeField]
        private List<ActionVariantView> variants;

        [SerializeField]
        private Transform variantParent;
        
        private ActionManager actionManager;
        private CharacterStats characterStats;
        
        private void Start()
        {
            // Cached in Start, so a variant choice has to come after Start.
            actionManager = ActionManager.Instance;
        }

        public void Init(ActionBase action, CharacterStats stats)
        {
            characterStats = stats;
            
            image.sprite = action.actionCard.Sprite;
            title.text = action.Title;
            description.text = action.Description;

            // EnsureSize makes exactly Elems.Count buttons active and hides any extras from an
            // earlier action. That way variants[i] exists for every element in the loop below.
            variants.EnsureSize(action.Elems.Count, variantPrefab, variantParent);
            
            for (int i = 0; i < action.Elems.Count; i++)
            {
                variants[i].Init(action.Elems[i], this, stats);
            }
        }

        public void OnChooseVariant(ActionElem actionElem, CharacterStats stats)
        {
            // Passes on the stats argument the variant sent, not the characterStats field.
            actionManager.OnChooseVariant(actionElem, stats);
        }
    }
}
