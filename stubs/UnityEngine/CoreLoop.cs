// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the frame loop (life cycle, coroutines,
// OnGUI pass) and the host's input device: clicks, drags, pointer holds, keys, and the "show" report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The host side of the stand-in. Each frame: input, OnMouseOver for a hovered object, Start (once) and Update
    /// for every enabled behaviour on an object active in the hierarchy, the coroutines, then the OnGUI pass. The
    /// loop keeps about 60 frames a second in real time. Script exceptions are written to standard error and the
    /// loop goes on.
    /// </summary>
    public static class Engine
    {
        private const double FrameSeconds = 1.0 / 60.0;
        /// <summary>Frames a drag takes from its first point to its last.</summary>
        private const int DragSteps = 10;

        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static long frameCount;

        private sealed class CoroutineState
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public object waitFor;
            public double resumeAt;
            public long lastStepFrame;
        }

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void RunFrames(double seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end)
            {
                RunFrame(null);
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            RunFrame(null);
        }

        /// <summary>
        /// A click on the object: pointer moved to (x, y) when given, button down, OnMouseDown, one frame with
        /// OnMouseOver and the button held, OnMouseUp, button up, the object's Button (if any) clicked, one frame.
        /// </summary>
        public static void Click(GameObject go, float? x = null, float? y = null)
        {
            if (x.HasValue && y.HasValue) Input.SetMousePosition(x.Value, y.Value);
            Input.SetMouseButton(0, true);
            SendMessage(go, "OnMouseDown");
            RunFrame(go);
            SendMessage(go, "OnMouseUp");
            Input.SetMouseButton(0, false);
            Button button = go.FindComponent<Button>();
            if (button != null && button.enabled && go.activeInHierarchy)
            {
                Guard(button.onClick.Invoke, "Button.onClick");
            }
            RunFrame(null);
        }

        /// <summary>
        /// Pressed at (x1, y1) on the object, moved to (x2, y2) in steps over about ten frames with the button held
        /// (OnMouseOver each frame), released there (OnMouseUp), then one frame.
        /// </summary>
        public static void Drag(GameObject go, float x1, float y1, float x2, float y2)
        {
            Input.SetMousePosition(x1, y1);
            Input.SetMouseButton(0, true);
            SendMessage(go, "OnMouseDown");
            for (int i = 1; i <= DragSteps; i++)
            {
                float t = (float)i / DragSteps;
                Input.SetMousePosition(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t);
                RunFrame(go);
            }
            Input.SetMousePosition(x2, y2);
            SendMessage(go, "OnMouseUp");
            Input.SetMouseButton(0, false);
            RunFrame(null);
        }

        /// <summary>The pointer pressed on the object: OnPointerDown reaches its handlers, then one frame.</summary>
        public static void Hold(GameObject go)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (Component c in go.GetComponentsSnapshot())
            {
                IPointerDownHandler handler = c as IPointerDownHandler;
                if (handler != null && IsLive(c)) Guard(() => handler.OnPointerDown(data), c.GetType().Name + ".OnPointerDown");
            }
            RunFrame(null);
        }

        /// <summary>The pointer let go on the object: OnPointerUp reaches its handlers, then one frame.</summary>
        public static void Release(GameObject go)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (Component c in go.GetComponentsSnapshot())
            {
                IPointerUpHandler handler = c as IPointerUpHandler;
                if (handler != null && IsLive(c)) Guard(() => handler.OnPointerUp(data), c.GetType().Name + ".OnPointerUp");
            }
            RunFrame(null);
        }

        /// <summary>A key held for one frame (seconds &lt;= 0) or for that many seconds of frames, then let go.</summary>
        public static void PressKey(KeyCode key, double seconds = 0)
        {
            Input.SetKey(key, true);
            if (seconds > 0) RunFrames(seconds);
            else RunFrame(null);
            Input.SetKey(key, false);
        }

        /// <summary>
        /// The report of "show": for the object (or every active root object when null) its local position and scale, then
        /// "path: text" for every object under it (itself included) active in the hierarchy with an enabled Text;
        /// then "label: text" for every GUI label drawn in the last frame. Line breaks in texts are written as \n.
        /// </summary>
        public static List<string> Show(GameObject go)
        {
            List<string> lines = new List<string>();
            List<GameObject> tops = go != null ? new List<GameObject> { go } : new List<GameObject>(GameObject.roots);
            foreach (GameObject top in tops)
            {
                if (!top.activeInHierarchy) continue;
                lines.Add("object " + PathOf(top) + " position " + top.transform.localPosition + " scale " + top.transform.localScale);
                AddTexts(top, lines);
            }
            lock (GUI.Drawn)
            {
                foreach (string label in GUI.Drawn) lines.Add("label: " + OneLine(label));
            }
            return lines;
        }

        /// <summary>The path of the object from its root, names joined by "/".</summary>
        internal static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }

        private static void AddTexts(GameObject go, List<string> lines)
        {
            if (!go.activeInHierarchy) return;
            Text text = go.FindComponent<Text>();
            if (text != null && text.enabled) lines.Add(PathOf(go) + ": " + OneLine(text.text));
            foreach (Transform child in go.transform.children.ToArray()) AddTexts(child.gameObject, lines);
        }

        private static string OneLine(string s)
        {
            return (s ?? string.Empty).Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        // ---- the frame ----

        private static void RunFrame(GameObject hover)
        {
            double frameStart = clock.Elapsed.TotalSeconds;
            frameCount++;
            Input.BeginFrame();

            if (hover != null && hover.activeInHierarchy) SendMessage(hover, "OnMouseOver");

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!IsLive(mb)) continue;
                EnsureStarted(mb);
                if (IsLive(mb)) Call(mb, "Update");
            }

            RunCoroutines();

            GUI.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!IsLive(mb) || Method(mb.GetType(), "OnGUI") == null) continue;
                EnsureStarted(mb);
                if (IsLive(mb)) Call(mb, "OnGUI");
            }

            double rest = frameStart + FrameSeconds - clock.Elapsed.TotalSeconds;
            if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
        }

        /// <summary>A snapshot of every behaviour on the objects active in the hierarchy, in hierarchy order.</summary>
        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in GameObject.roots.ToArray()) Collect(root, list);
            return list;
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (go.destroyed || !go.activeSelf) return;
            foreach (Component c in go.GetComponentsSnapshot())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) list.Add(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }

        /// <summary>Not destroyed, enabled, and on an object active in the hierarchy.</summary>
        private static bool IsLive(Component c)
        {
            if (c.destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return false;
            Behaviour b = c as Behaviour;
            return b == null || b.enabled;
        }

        private static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started) return;
            mb.started = true;
            Call(mb, "Start");
        }

        /// <summary>Calls a mouse message on every enabled behaviour of the object.</summary>
        private static void SendMessage(GameObject go, string message)
        {
            foreach (Component c in go.GetComponentsSnapshot())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && IsLive(mb)) Call(mb, message);
            }
        }

        // ---- coroutines ----

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineState state = new CoroutineState { owner = owner, routine = routine };
            coroutines.Add(state);
            Step(state);
        }

        private static void RunCoroutines()
        {
            foreach (CoroutineState state in coroutines.ToArray())
            {
                if (!coroutines.Contains(state)) continue;
                // As in Unity, a coroutine ends with its object (destroyed or made inactive).
                if (state.owner.destroyed || state.owner.gameObject == null || !state.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(state);
                    continue;
                }
                if (state.lastStepFrame >= frameCount) continue;
                if (!Ready(state)) continue;
                Step(state);
            }
        }

        private static bool Ready(CoroutineState state)
        {
            if (state.waitFor is WaitForSeconds)
            {
                return clock.Elapsed.TotalSeconds >= state.resumeAt;
            }
            WaitWhile waitWhile = state.waitFor as WaitWhile;
            if (waitWhile != null)
            {
                try
                {
                    return !waitWhile.predicate();
                }
                catch (Exception e)
                {
                    LogException(e, state.owner.GetType().Name + " coroutine");
                    coroutines.Remove(state);
                    return false;
                }
            }
            return true;
        }

        /// <summary>Runs the routine up to its next yield and notes what it waits for.</summary>
        private static void Step(CoroutineState state)
        {
            state.lastStepFrame = frameCount;
            bool more;
            try
            {
                more = state.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e, state.owner.GetType().Name + " coroutine");
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(state);
                return;
            }
            state.waitFor = state.routine.Current;
            WaitForSeconds wait = state.waitFor as WaitForSeconds;
            if (wait != null) state.resumeAt = clock.Elapsed.TotalSeconds + wait.seconds;
        }

        // ---- calling scripts ----

        /// <summary>Calls a parameterless method by name (any access, found up the class chain), if the script has it.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = Method(mb.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                LogException(e, mb.GetType().Name + "." + name);
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            lock (methods)
            {
                MethodInfo found;
                if (methods.TryGetValue((type, name), out found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                    if (found != null) break;
                }
                methods[(type, name)] = found;
                return found;
            }
        }

        private static void Guard(Action action, string where)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e, where);
            }
        }

        /// <summary>Writes a script's exception to standard error, as Unity's console would.</summary>
        private static void LogException(Exception e, string where)
        {
            // The stack is cut where the stand-in's reflection call begins.
            StringBuilder text = new StringBuilder(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            foreach (string frame in (e.StackTrace ?? string.Empty).Split('\n'))
            {
                string f = frame.TrimEnd('\r');
                if (f.TrimStart().StartsWith("at System.Reflection.") || f.TrimStart().StartsWith("at InvokeStub_")) break;
                if (f.Length > 0) text.Append('\n').Append(f);
            }
            Debug.Log(text.ToString());
        }
    }
}
