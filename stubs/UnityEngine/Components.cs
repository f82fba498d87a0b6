// Stand-in for Unity's built-in components (Animator, AudioSource, SpriteRenderer, BoxCollider2D,
// Camera), the audio mixer, StateMachineBehaviour, Gizmos and the attributes the scripts carry.
// Nothing is drawn or heard: they keep the state the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Floats, ints, bools (1 or 0) and triggers (1 once set).
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetFloat(string n, float value) => parameters[n] = value;
        public float GetFloat(string n) => parameters.TryGetValue(n, out float v) ? v : 0;
        public void SetInteger(string n, int value) => parameters[n] = value;
        public void SetBool(string n, bool value) => parameters[n] = value ? 1 : 0;
        /// <summary>
        /// A trigger stays at 1 here until set again, whereas Unity clears a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = 1;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop, while Unity's turns false by itself when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Behaviour { }

    public class BoxCollider2D : Behaviour { }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // One world unit is one screen pixel.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class StateMachineBehaviour : Object { }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ExecuteInEditMode : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and true is always returned, where Unity returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string n, float value)
        {
            values[n] = value;
            return true;
        }

        public bool GetFloat(string n, out float value) => values.TryGetValue(n, out value);
    }
}
