// Stand-in for the engine's animation types: Animator holds its parameters; AnimationCurve evaluates its keys linearly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { object v; return _parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { _parameters[name] = value; }
        public float GetFloat(string name) { object v; return _parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { object v; return _parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetTrigger(string name) { _parameters[name] = true; }
        public void ResetTrigger(string name) { _parameters.Remove(name); }
        public void SetBool(int id, bool value) { SetBool(id.ToString(), value); }
        public void SetFloat(int id, float value) { SetFloat(id.ToString(), value); }
        public void SetTrigger(int id) { SetTrigger(id.ToString()); }
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Rebind() { _parameters.Clear(); }

        public static int StringToHash(string name) { return name.GetHashCode(); }
    }


    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public int length { get { return keys.Length; } }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return Linear(t0, v0, t1, v1); }
        public static AnimationCurve Constant(float t0, float t1, float v) { return Linear(t0, v, t1, v); }

        public int AddKey(float time, float value)
        {
            keys = keys.Concat(new[] { new Keyframe(time, value) }).OrderBy(k => k.time).ToArray();
            return Array.FindIndex(keys, k => k.time == time);
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return Mathf.Lerp(a.value, b.value, b.time == a.time ? 1f : (time - a.time) / (b.time - a.time));
                }
            return keys[keys.Length - 1].value;
        }
    }
}
