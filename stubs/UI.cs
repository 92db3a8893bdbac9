// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.Events), audio mixer (UnityEngine.Audio)
// and scene manager (UnityEngine.SceneManagement): they keep the state that the scripts set and read
// and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Holds a graphic's alpha, and a cross-fade as a function of game time.</summary>
    public class CanvasRenderer
    {
        float from = 1, to = 1;
        double start, duration;
        bool realtime;
        double Now => realtime ? Engine.unscaled : Engine.time;

        public void SetAlpha(float alpha) { from = to = alpha; duration = 0; }
        public float GetAlpha() => duration <= 0 ? to : from + (to - from) * Mathf.Clamp01((float)((Now - start) / duration));

        internal void Fade(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            to = alpha;
            realtime = ignoreTimeScale;
            start = Now;
            duration = seconds;
        }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer { get; } = new();
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        Sprite overridden;
        public Sprite overrideSprite { get => overridden ?? sprite; set => overridden = value; }
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new();
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public RectTransform handleRect;
        public SliderEvent onValueChanged = new();
        public class SliderEvent : UnityEvent<float> { }

        /// <summary>Between 0 and 1; a change fires onValueChanged, as in Unity.</summary>
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>The snapshot in force.</summary>
        public AudioMixerSnapshot current { get; internal set; }

        /// <summary>
        /// Switches at once to the snapshot with the largest weight, taking the first one on a tie,
        /// and ignores timeToReach; Unity blends all the given snapshots by weight over that time.
        /// </summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) =>
            current = snapshots[Array.IndexOf(weights, weights.Max())];
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; }
        public AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
        /// <summary>
        /// Takes effect at once and ignores timeToReach, unlike Unity's timed transition.
        /// </summary>
        public void TransitionTo(float timeToReach) => audioMixer.current = this;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
        /// <summary>
        /// Ignores mode, whereas Unity loads the scene alongside the open ones when given Additive.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.LoadAsync(sceneName);
        public static bool UnloadScene(string sceneName) => Engine.Unload(sceneName);
    }
}
