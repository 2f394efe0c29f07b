/*
 * Fires the OpenGates trigger on the assigned Animator.
 */
using UnityEngine;

namespace Animations
{
    public class AnimationController : MonoBehaviour
    {
        [SerializeField] private Animator animator;

        /// <summary>
        /// The parameter name is hashed once and shared, so each call skips the string lookup.
        /// </summary>
        private static readonly int Gates = Animator.StringToHash("OpenGates");

        public void OpenGates()
        {
            animator.SetTrigger(Gates);
        }
    }
}
