// Stand-in for Produktivkeller.SimpleInput (outside library): reports the actions of the input
// configuration (ids in RewiredConsts.Action) by frame. A plain class over one shared input state:
// bind it with Container.Bind<InputService>().AsSingle() in the project context.
// Host hooks: Press(actionName) - down in the next frame, held that frame, up in the frame after;
// SetAxis(actionName, value) - the axis reads that value until set again. Names are the constants'
// field names (case-insensitive, "Player.Next" for nested ones) or a bare id number.
// Lock()/Unlock() lock and hide / free and show the cursor (first-person vs. pointer mode): the game
// pairs them with IsCursorLocked(); actions keep reporting in both.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Produktivkeller.SimpleInput
{
    public class InputService
    {
        private static readonly Dictionary<string, int> Ids = ReadIds(typeof(RewiredConsts.Action), "");
        private static readonly Dictionary<int, int> DownFrames = new Dictionary<int, int>();
        private static readonly Dictionary<int, int> UpFrames = new Dictionary<int, int>();
        private static readonly Dictionary<int, float> Axes = new Dictionary<int, float>();
        private static InputType _lastUsedInputType = InputType.MouseAndKeyboard;
        private static int _lastFrame;

        public InputType LastUsedInputType
        {
            get { return _lastUsedInputType; }
        }

        public Rewired.Player Player
        {
            get { return Rewired.ReInput.players.GetPlayer(0); }
        }

        public static void Press(string actionName)
        {
            Press(actionName, InputType.MouseAndKeyboard);
        }

        public static void Press(string actionName, InputType device)
        {
            int id = IdOf(actionName);
            Sync();
            DownFrames[id] = Time.frameCount + 1;
            UpFrames[id] = Time.frameCount + 2;
            UseDevice(device);
        }

        /// <summary>Host hook: as Press, but the button stays held for the seconds given before it is released.</summary>
        public static void Hold(string actionName, float seconds)
        {
            int id = IdOf(actionName);
            Sync();
            DownFrames[id] = Time.frameCount + 1;
            UpFrames[id] = Time.frameCount + 2 + Mathf.Max(0, Mathf.RoundToInt(seconds / Time.fixedDeltaTime));
            UseDevice(InputType.MouseAndKeyboard);
        }

        public static void SetAxis(string actionName, float value)
        {
            Sync();
            Axes[IdOf(actionName)] = value;
        }

        // Sets the device kind last used and tells every IAdaptToDifferentInputTypes component (also
        // inactive ones) when it changes.
        public static void UseDevice(InputType device)
        {
            if (device == _lastUsedInputType) return;
            _lastUsedInputType = device;
            foreach (IAdaptToDifferentInputTypes adapter in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).OfType<IAdaptToDifferentInputTypes>())
            {
                adapter.OnInputTypeChanged(device);
            }
        }

        public bool GetButtonDown(int actionId)
        {
            return IsDown(actionId);
        }

        public bool GetButtonDown(string actionName)
        {
            int id;
            return Ids.TryGetValue(actionName.ToLowerInvariant(), out id) && IsDown(id);
        }

        public bool GetButton(int actionId)
        {
            Sync();
            int down, up;
            return DownFrames.TryGetValue(actionId, out down) && down <= Time.frameCount &&
                   UpFrames.TryGetValue(actionId, out up) && Time.frameCount < up;
        }

        public bool GetButtonUp(int actionId)
        {
            Sync();
            int up;
            return UpFrames.TryGetValue(actionId, out up) && up == Time.frameCount;
        }

        public float GetAxis(int actionId)
        {
            Sync();
            float value;
            return Axes.TryGetValue(actionId, out value) ? value : 0f;
        }

        public void Lock()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        public void Unlock()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        public bool IsCursorLocked()
        {
            return Cursor.lockState == CursorLockMode.Locked;
        }

        public void ShowCursor()
        {
            Cursor.visible = true;
        }

        internal static bool IsDown(int actionId)
        {
            Sync();
            int down;
            return DownFrames.TryGetValue(actionId, out down) && down == Time.frameCount;
        }

        internal static bool AnyDown()
        {
            Sync();
            return DownFrames.Values.Any(f => f == Time.frameCount);
        }

        private static int IdOf(string actionName)
        {
            int id;
            if (Ids.TryGetValue(actionName.ToLowerInvariant(), out id) || int.TryParse(actionName, out id)) return id;
            throw new ArgumentException("Unknown input action: " + actionName);
        }

        // Forgets all input when the engine's clock was reset (frames counted from 0 again).
        private static void Sync()
        {
            if (Time.frameCount < _lastFrame)
            {
                DownFrames.Clear();
                UpFrames.Clear();
                Axes.Clear();
                _lastUsedInputType = InputType.MouseAndKeyboard;
            }

            _lastFrame = Time.frameCount;
        }

        private static Dictionary<string, int> ReadIds(Type type, string prefix)
        {
            var ids = new Dictionary<string, int>();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral))
            {
                ids[(prefix + field.Name).ToLowerInvariant()] = (int)field.GetRawConstantValue();
            }

            foreach (Type nested in type.GetNestedTypes())
            {
                foreach (KeyValuePair<string, int> pair in ReadIds(nested, prefix + nested.Name + "."))
                {
                    ids[pair.Key] = pair.Value;
                }
            }

            return ids;
        }
    }
}
