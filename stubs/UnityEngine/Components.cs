// Part of the stand-in of the Unity engine: Canvas, CanvasGroup, Camera, RectTransformUtility, Animator,
// RuntimeAnimatorController, AnimatorOverrideController, Animation (with its clip's events) and AudioSource.
// Screen and world space are the same (an overlay canvas); nothing is drawn or heard: animator triggers, animations and clips played are
// written to Engine.log ("anim OBJECT TRIGGER", "animation OBJECT", "clip NAME").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>Null for the screen-space overlay canvases of the stand-in.</summary>
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active and enabled camera, or null.</summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's local space: (point - world position) / lossy scale.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }

    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public class Animator : Behaviour
    {
        // A list rather than a dictionary, so that Instantiate's field copy stays simple.
        private List<string> trueBools;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>Records "anim OBJECT TRIGGER" in Engine.log; ignored with a warning on an inactive object, as in Unity.</summary>
        public void SetTrigger(string parameter)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Animator is not playing an AnimatorController");
                return;
            }
            Engine.log.Add("anim " + name + " " + parameter);
        }

        public void SetBool(string parameter, bool value)
        {
            trueBools ??= new List<string>();
            trueBools.Remove(parameter);
            if (value) trueBools.Add(parameter);
        }

        public bool GetBool(string parameter) => trueBools != null && trueBools.Contains(parameter);
    }

    /// <summary>A call that an animation clip makes to the scripts of its object at a time in the clip.</summary>
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        /// <summary>Records "animation OBJECT" in Engine.log and returns true; false on an inactive object. The clip's
        /// events then call their function on each script of the object that has it, at their time.</summary>
        public bool Play()
        {
            if (!gameObject.activeInHierarchy) return false;
            Engine.log.Add("animation " + name);
            foreach (AnimationEvent e in clip?.events ?? new AnimationEvent[0])
                foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                    if (mb.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                        mb.Invoke(e.functionName, e.time);
            return true;
        }

        public void Stop() { }
    }

    public class AudioSource : Behaviour
    {
        private float _pitch = 1f, _volume = 1f;
        private float playingUntil = -1f;

        public AudioClip clip { get; set; }
        public float pitch { get => _pitch; set => _pitch = Mathf.Clamp(value, -3f, 3f); }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }

        /// <summary>True from Play or PlayOneShot until the clip's length (divided by |pitch|) has passed in simulated time.</summary>
        public bool isPlaying => isActiveAndEnabled && Time.time < playingUntil;

        /// <summary>Plays clip from the start: records "clip NAME" in Engine.log.</summary>
        public void Play()
        {
            if (clip == null || !canPlay()) return;
            Engine.log.Add("clip " + clip.name);
            playingUntil = Time.time + duration(clip);
        }

        /// <summary>Plays a clip over whatever is playing: records "clip NAME" in Engine.log.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!canPlay()) return;
            Engine.log.Add("clip " + clip.name);
            playingUntil = Math.Max(playingUntil, Time.time + duration(clip));
        }

        public void Stop() => playingUntil = -1f;

        private bool canPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        private float duration(AudioClip c) => c.length / (_pitch == 0f ? 1f : Math.Abs(_pitch));

        // A disabled or deactivated AudioSource stops, as in Unity.
        private void OnDisable() => Stop();
    }
}
