/*
 * Animated integer counter. SetValue tweens the shown number from the current value to the target
 * with ease-out, updating the text each step, and plays a short scale pop. Both tweens are
 * registered with a LeanTweenIdKeeper, so the next SetValue cancels any still running.
 */
using Animations;
using TMPro;
using UnityEngine;

namespace View
{
    public partial class StatView : MonoBehaviour
    {
        [SerializeField]
        private float animationDuration = 0.3f;

        [SerializeField]
        private TextMeshProUGUI textMeshProUGUI;

        [SerializeField]
        private float popScale = 1.15f;
        [SerializeField]
        private float popDuration = 0.12f;

        [SerializeField]
        private LeanTweenIdKeeper leanTweenIdKeeper;

        /// <summary>
        /// Starts at 0, so the first SetValue counts up from 0, and a first value of 0 changes
        /// nothing.
        /// </summary>
        private int currentValue = 0;

        private LTDescr valueTween;

        public void SetValue(int targetValue)
        {
            // An equal value does nothing, not even the pop.
            if (currentValue == targetValue)
                return;
            
            // OnValueUpdated keeps currentValue in step with the screen, so after cancelling, the
            // new tween starts from the number currently shown.
            leanTweenIdKeeper.Cancel();
            
            valueTween = LeanTween.value(gameObject, currentValue, targetValue, animationDuration)
                .setEaseOutQuad()
                .setOnUpdate(OnValueUpdated)
                .setOnComplete(() =>
                {
                    // On completion, the exact target is written to both the field and the text.
                    currentValue = targetValue;
                    textMeshProUGUI.text = targetValue + "";
                });
            leanTweenIdKeeper.Add(valueTween);
            
            PlayPop();
        }

        /// <summary>
        /// Scales the counter up to popScale and back within popDuration.
        /// </summary>
        private void PlayPop()
        {
            var popTween = LeanTween.value(gameObject, 0f, 1f, popDuration)
                .setOnUpdate(t =>
                {
                    // 1 − |2t − 1| goes 0 → 1 → 0 as t goes 0 → 0.5 → 1. With popScale 1.15, t =
                    // 0.25 gives a scale of 1.075.
                    float scale = Mathf.Lerp(1f, popScale, 1f - Mathf.Abs(2f * t - 1f));
                    transform.localScale = Vector3.one * scale;
                });
            leanTweenIdKeeper.Add(popTween);
        }

        void OnValueUpdated(float value)
        {
            // The tween runs on floats, so the shown value is rounded to the nearest int.
            currentValue = Mathf.RoundToInt(value);
            textMeshProUGUI.text = currentValue + "";
        }
    }
}
