/*
 * A ScriptableObject action asset made from the editor menu: a title, a description, ordered
 * elements and a linked card.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Actions
{
    [CreateAssetMenu(menuName = "Actions/Action")]
    public class ActionBase : ScriptableObject
    {
        public string Title;
        public string Description;
        public List<ActionElem> Elems;

        public Cards.ActionCard actionCard;
    }
}
