/*
 * A card asset made from the editor menu that pairs a sprite with an ActionCardType.
 */
using UnityEngine;

namespace Actions.Cards
{
    [CreateAssetMenu(menuName = "Actions/ActionCard")]
    public class ActionCard : ScriptableObject
    {
        public Sprite Sprite;
        public ActionCardType ActionCardType;
    }
}
