// Replacement for the LeanTween plug-in, which NuGet does not serve: only the value tween that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal float from, to, time, passed;

    public LTDescr setOnComplete(Action _onComplete)
    {
        onComplete = _onComplete;
        return this;
    }
}

public static class LeanTween
{
    static Runner runner;

    /// <summary>
    /// A linear tween from _from to _to over _time seconds, calling _onUpdate each frame with the end value last.
    /// </summary>
    public static LTDescr value(GameObject _gameObject, Action<float> _onUpdate, float _from, float _to, float _time)
    {
        if (runner == null)
            runner = new GameObject("LeanTween").AddComponent<Runner>();
        LTDescr tween = new LTDescr { onUpdate = _onUpdate, from = _from, to = _to, time = _time };
        runner.tweens.Add(tween);
        return tween;
    }

    class Runner : MonoBehaviour
    {
        internal readonly List<LTDescr> tweens = new List<LTDescr>();

        // Each tween takes its step in turn; one that ended completes at once and is dropped.
        void Update()
        {
            foreach (LTDescr tween in tweens.ToList())
            {
                tween.passed += Time.deltaTime;
                tween.onUpdate(tween.from + (tween.to - tween.from) * Math.Min(tween.passed / tween.time, 1));
                if (tween.passed < tween.time)
                    continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }
}
