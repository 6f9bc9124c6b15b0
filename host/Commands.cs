using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Produktivkeller.SimpleInput;
using Produktivkeller.SimpleUiKit.Core.Notifications;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The user's side: one command a line, fed to the input and UI stand-ins as a player's keys,
    /// clicks and typing would be. Frames run after each command, so that its effect shows.
    /// </summary>
    public static class Commands
    {
        /// <summary>Simulated seconds that run after each command.</summary>
        public const float SecondsAfterCommand = 0.5f;

        /// <summary>Runs one line; returns false for `quit`. What it prints goes to output.</summary>
        public static bool Run(string line, Action<string> output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "quit":
                    return false;
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                    {
                        output($"wait takes a number of seconds, not '{rest}'");
                        return true;
                    }

                    EngineHost.RunSeconds(seconds);
                    return true;
                case "show":
                    foreach (string shown in Show()) output(shown);
                    return true;
                case "press":
                    try
                    {
                        InputService.Press(rest);
                    }
                    catch (ArgumentException)
                    {
                        output($"unknown action '{rest}'");
                        return true;
                    }

                    break;
                case "hold":
                {
                    int split = rest.LastIndexOf(' ');
                    if (split < 0 || !float.TryParse(rest.Substring(split + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float held) || held < 0)
                    {
                        output($"hold takes an action and a number of seconds, not '{rest}'");
                        return true;
                    }

                    try
                    {
                        InputService.Hold(rest.Substring(0, split), held);
                    }
                    catch (ArgumentException)
                    {
                        output($"unknown action '{rest.Substring(0, split)}'");
                        return true;
                    }

                    EngineHost.RunSeconds(held);
                    break;
                }
                case "click":
                {
                    GameObject target = Find(rest) ?? FindByLabel(rest);
                    if (target == null)
                    {
                        output($"nothing called '{rest}' is shown");
                        return true;
                    }

                    Click(target);
                    break;
                }
                case "type":
                {
                    TMP_InputField field = FindInputField(rest, out string text);
                    if (field == null)
                    {
                        output($"no input field at the start of '{rest}' is shown");
                        return true;
                    }

                    field.TypeText(text);
                    break;
                }
                case "look":
                {
                    GameObject target = FindNearest(rest);
                    if (target == null)
                    {
                        output($"nothing called '{rest}' is shown");
                        return true;
                    }

                    Look(target);
                    break;
                }
                case "console":
                {
                    QuantumConsole console = UnityEngine.Object.FindObjectOfType<QuantumConsole>(true);
                    if (console == null || !console.RunLine(rest)) output($"the console did not run '{rest}'");
                    break;
                }
                default:
                    output($"unknown command '{verb}' (press, hold, click, type, look, console, wait, show, quit)");
                    return true;
            }

            EngineHost.RunSeconds(SecondsAfterCommand);
            return true;
        }

        /// <summary>What a user sees: the loaded scenes, the texts of the visible UI and the notifications.</summary>
        public static List<string> Show()
        {
            var lines = new List<string>();
            var scenes = new List<string>();
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                if (scene.isLoaded) scenes.Add(scene.name);
            }

            lines.Add("scenes: " + string.Join(", ", scenes));
            foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            {
                if (IsVisible(text.gameObject) && !string.IsNullOrWhiteSpace(text.text))
                    lines.Add($"{text.gameObject.name}: {text.text}");
            }

            Notifications notifications = UnityEngine.Object.FindObjectOfType<Notifications>(true);
            if (notifications != null)
            {
                foreach (string notification in notifications.Shown) lines.Add("notification: " + notification);
            }

            return lines;
        }

        /// <summary>The first visible object with that name, or whose path ends with it ("Parent/Child").</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            return UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => IsVisible(t.gameObject))
                .FirstOrDefault(t => t.name == name || Path(t) == name || Path(t).EndsWith("/" + name))?.gameObject; // a root's child by its whole path
        }

        /// <summary>
        /// Of the visible objects with that name (or path end), the nearest to the main camera that can be
        /// hit (an enabled collider), else the nearest: what a user looks at among several alike (articles).
        /// </summary>
        public static GameObject FindNearest(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            Vector3 eye = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
            return UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => IsVisible(t.gameObject) && (t.name == name || Path(t) == name || Path(t).EndsWith("/" + name))) // a root's child by its whole path
                .OrderBy(t => t.GetComponentsInChildren<Collider>().Any(c => c.enabled) ? 0 : 1)
                .ThenBy(t => (t.position - eye).sqrMagnitude)
                .FirstOrDefault()?.gameObject;
        }

        /// <summary>
        /// What shows that label: the nearest object at or above a visible text reading it that handles
        /// pointer events (a list entry whose name the game set at run time).
        /// </summary>
        public static GameObject FindByLabel(string label)
        {
            TMP_Text text = UnityEngine.Object.FindObjectsOfType<TMP_Text>().FirstOrDefault(t => IsVisible(t.gameObject) && t.text == label);
            for (Transform t = text != null ? text.transform : null; t != null; t = t.parent)
            {
                if (t.GetComponent<IEventSystemHandler>() != null) return t.gameObject;
            }

            return null;
        }

        /// <summary>A click reaches what a real one would: pointer down, up and click on that object.</summary>
        public static void Click(GameObject target)
        {
            EventSystem.current.Click(target);
        }

        /// <summary>Turns the view of the main camera toward the object, as moving the mouse would.</summary>
        public static void Look(GameObject target)
        {
            Camera camera = Camera.main;
            if (camera == null) return;
            Vector3 direction = target.transform.position - camera.transform.position;
            if (direction.sqrMagnitude > 0f) camera.transform.rotation = Quaternion.LookRotation(direction);
        }

        private static TMP_InputField FindInputField(string rest, out string text)
        {
            string[] words = rest.Split(' ');
            for (int count = words.Length; count > 0; count--)
            {
                GameObject target = Find(string.Join(" ", words.Take(count)));
                TMP_InputField field = target != null ? target.GetComponent<TMP_InputField>() : null;
                if (field == null) continue;
                text = string.Join(" ", words.Skip(count));
                return field;
            }

            text = null;
            return null;
        }

        private static bool IsVisible(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return false;
            foreach (CanvasGroup group in gameObject.GetComponentsInParent<CanvasGroup>())
            {
                if (group.alpha <= 0f) return false;
            }

            return true;
        }

        private static string Path(Transform transform)
        {
            return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
        }
    }
}
