// The engine stand-in's driver, used by the host and the tests in place of a phone: it starts the
// player on a scene, runs frames, sends taps, keys, swipes and drags, and prints the screen (the
// active objects as a tree with their texts and sprite names) in place of a renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EngineStandIn
{
    public static class Driver
    {
        /// <summary>Resets the engine, runs the game's start and the first scene, and one frame.</summary>
        public static void Start(string firstScene, params Assembly[] game)
        {
            Runtime.Boot(firstScene, game);
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Runtime.Frame();
        }

        /// <summary>Runs frames for that many seconds of real time (at least one frame).</summary>
        public static void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Round(seconds * 60)));

        /// <summary>
        /// The active object of that name or path ("Canvas/Play"); where names repeat, "Name#2" is the
        /// second in the order they were made.
        /// </summary>
        public static GameObject Find(string name)
        {
            int nth = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var n))
            {
                nth = n;
                name = name.Substring(0, hash);
            }
            var matches = Runtime.AllObjects().Where(o => o.activeInHierarchy && (o.name == name || Path(o).EndsWith("/" + name) || Path(o) == name)).ToList();
            return matches.Count >= nth ? matches[nth - 1] : null;
        }

        static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

        static GameObject Require(string name) => Find(name) ?? throw new ArgumentException("No active object named " + name);

        /// <summary>Sends the event to the first object, from go up, that handles it, as the EventSystem does.</summary>
        static void Send<T>(GameObject go, Action<T> send)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0)
                    continue;
                foreach (var handler in handlers)
                    Runtime.Call(() => send(handler));
                return;
            }
        }

        static PointerEventData Pointer() => new PointerEventData { position = Input.mousePosition };

        /// <summary>A tap: pointer down on one frame, up and click on the next.</summary>
        public static void Click(string name)
        {
            Press(name);
            Release(name, true);
        }

        public static void Press(string name)
        {
            var go = Require(name);
            Input.SetKey(KeyCode.Mouse0, true);
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(Pointer()));
            Frames(1);
        }

        public static void Release(string name) => Release(name, false);

        static void Release(string name, bool click)
        {
            var go = Require(name);
            Input.SetKey(KeyCode.Mouse0, false);
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(Pointer()));
            if (click && go)
                Send<IPointerClickHandler>(go, h => h.OnPointerClick(Pointer()));
            Frames(1);
        }

        /// <summary>Holds the key for that many frames, then lets it go for one.</summary>
        public static void Key(KeyCode key, int frames = 1)
        {
            Input.SetKey(key, true);
            Frames(Math.Max(1, frames));
            Input.SetKey(key, false);
            Frames(1);
        }

        /// <summary>A finger swipe of 300 pixels from the middle of the screen.</summary>
        public static void Swipe(string direction)
        {
            var start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
            var delta = direction switch
            {
                "up" => new Vector3(0, 300, 0),
                "down" => new Vector3(0, -300, 0),
                "left" => new Vector3(-300, 0, 0),
                "right" => new Vector3(300, 0, 0),
                _ => throw new ArgumentException("swipe up, down, left or right"),
            };
            Input.SetMousePosition(start);
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            Input.SetMousePosition(start + delta);
            Frames(1);
            Input.SetKey(KeyCode.Mouse0, false);
            Frames(1);
        }

        /// <summary>Drags the object sideways by that many pixels (negative: to the left).</summary>
        public static void Drag(string name, float pixels)
        {
            var go = Require(name);
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(Pointer()));
            Frames(1);
            Send<IDragHandler>(go, h => h.OnDrag(new PointerEventData { delta = new Vector2(pixels, 0) }));
            Frames(1);
            Send<IEndDragHandler>(go, h => h.OnEndDrag(Pointer()));
            Frames(1);
        }

        /// <summary>Taps the link of that text (or id) in the object's text.</summary>
        public static void ClickLink(string name, string linkText)
        {
            var text = Require(name).GetComponentInChildren<TMP_Text>();
            var link = text.textInfo.linkInfo.First(l => l.GetLinkText() == linkText || l.GetLinkID() == linkText);
            Input.SetMousePosition(new Vector3(link.linkTextfirstCharacterIndex, 0, 0));
            Click(name);
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            Runtime.Broadcast("OnApplicationPause", paused);
            Frames(1);
        }

        /// <summary>The active objects as a tree, with their texts, sprites and world positions.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"== scene {Runtime.ActiveScene}, time {Time.time:0.00} s");
            foreach (var root in Runtime.AllObjects().Where(o => o.transform.parent == null && o.activeSelf))
                Print(root, 0, sb);
            return sb.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            var parts = new List<string> { go.name };
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Button _:
                        parts.Add("[button]");
                        break;
                    case TMP_Text t when !string.IsNullOrEmpty(t.text):
                        parts.Add("\"" + t.GetParsedText().Replace("\n", " ") + "\"");
                        break;
                    case Text t when !string.IsNullOrEmpty(t.text):
                        parts.Add("\"" + t.text + "\"");
                        break;
                    case Image i:
                        if (i.sprite != null)
                            parts.Add("<" + i.sprite.name + ">");
                        if (i.fillAmount < 1)
                            parts.Add($"fill {i.fillAmount:0.00}");
                        break;
                    case SpriteRenderer r:
                        parts.Add((r.sprite != null ? "<" + r.sprite.name + "> " : "") + "at " + go.transform.position);
                        break;
                }
            }
            if (parts.Count == 1 && go.transform.childCount == 0 && go.GetComponents<Component>().Length == 1)
                return;
            sb.Append(' ', depth * 2).AppendLine(string.Join(" ", parts));
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Print(child.gameObject, depth + 1, sb);
            }
        }
    }
}
