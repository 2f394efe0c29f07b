// Stand-in for the LeanTween library's LeanTween and LTDescr: value tweens that advance with the
// frames, by id.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new();
    private static int lastId;

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        var tween = new LTDescr(++lastId, gameObject, from, to, time);
        tweens.Add(tween);
        return tween;
    }

    public static void cancel(int id) => tweens.RemoveAll(t => t.id == id);
    public static void pause(int id) => tweens.Where(t => t.id == id).ToList().ForEach(t => t.paused = true);
    public static void resume(int id) => tweens.Where(t => t.id == id).ToList().ForEach(t => t.paused = false);
    public static void reset() => tweens.Clear();

    /// <summary>
    /// Advances every running tween; a tween whose object is destroyed is dropped.
    /// </summary>
    internal static void Tick(float deltaTime)
    {
        foreach (var tween in tweens.ToList())
        {
            if (!tweens.Contains(tween) || tween.paused)
                continue;
            if (!tween.gameObject)
            {
                tweens.Remove(tween);
                continue;
            }

            if (tween.Advance(deltaTime))
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}

public class LTDescr
{
    public readonly int id;
    internal readonly GameObject gameObject;
    internal bool paused;
    internal Action onComplete;
    private readonly float from;
    private readonly float to;
    private readonly float time;
    private float passed;
    private bool easeOutQuad;
    private Action<float> onUpdate;

    internal LTDescr(int id, GameObject gameObject, float from, float to, float time)
    {
        this.id = id;
        this.gameObject = gameObject;
        this.from = from;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEaseOutQuad()
    {
        easeOutQuad = true;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>
    /// True once the tween has reached its end.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        float ratio = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        float eased = easeOutQuad ? 1f - (1f - ratio) * (1f - ratio) : ratio;
        onUpdate?.Invoke(from + (to - from) * eased);
        return ratio >= 1f;
    }
}
