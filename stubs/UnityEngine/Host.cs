// Stand-in for Unity's player loop: the frames (Start, Update, LateUpdate, coroutines, Destroy),
// the transforms, time and the messages found by name. Host is what the program that plays
// Unity's part (the example, the tests) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal void CopyPlacement(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            localEulerAngles = t.localEulerAngles;
            if (this is RectTransform rt && t is RectTransform st) rt.sizeDelta = st.sizeDelta;
        }

        public Transform parent => m_Parent;
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
        public Vector3 position
        {
            // Positions here combine only the parents' offsets and scales, ignoring
            // localEulerAngles; Unity also turns the offset by each parent's rotation.
            get => m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition);
            set
            {
                if (m_Parent == null) { localPosition = value; return; }
                Vector3 s = m_Parent.lossyScale, d = value - m_Parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(1, 1);
        /// <summary>
        /// rect here is always centred on the origin, with sizeDelta as its full size; in Unity
        /// rect follows the pivot, and sizeDelta is the size beyond the anchors.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static int frameCount { get; internal set; }
    }

    public static class Host
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown in messages, printed and kept, as Unity's console does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static float FrameTime = 1f / 30f;
        public static IEnumerable<GameObject> Objects => allObjects.Where(g => !g.m_Destroyed);

        /// <summary>Forgets every object, the time and the input: a new start.</summary>
        public static void Reset()
        {
            allObjects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); Exceptions.Clear();
            QuitRequested = false;
            Time.time = 0; Time.frameCount = 0; Time.deltaTime = FrameTime;
            Input.Reset();
            Screen.width = 1280; Screen.height = 720;
            Camera.all.Clear();
            WebCamTexture.devices = new[] { new WebCamDevice { name = "Front camera", isFrontFacing = true } };
        }

        public static void Frame()
        {
            if (Time.frameCount > 0) Time.time += FrameTime;
            Time.deltaTime = FrameTime;
            Time.frameCount++;
            Input.BeginFrame();
            StartNew();
            // Each pass runs over the behaviours live and started when it began: one switched on
            // during a pass is started before the frame ends and updated from the next frame.
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (Behaviour b in behaviours.Where(b => b.m_Started && Live(b)).ToArray())
                    if (Live(b)) Send(b, message);
            // Each coroutine advances once per frame, after LateUpdate, whatever it yielded; Unity
            // resumes yield null after Update and before LateUpdate, and waits for WaitForSeconds
            // and other yield instructions.
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner.m_Destroyed || !c.owner.gameObject.activeInHierarchy || !Step(c)) coroutines.Remove(c);
            StartNew();
            DestroyQueued();
            Input.EndFrame();
        }

        /// <summary>
        /// Start is the only start-up message sent; unlike Unity, Awake, OnEnable and OnDisable are
        /// never sent by this stub.
        /// </summary>
        static void StartNew()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                Behaviour b = behaviours[i];
                if (!b.m_Started && Live(b)) { b.m_Started = true; Send(b, "Start"); }
            }
        }

        static bool Live(Behaviour b) => !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static bool Step(Coroutine c)
        {
            try { return c.routine.MoveNext(); }
            catch (Exception e) { Report(c.owner, "coroutine", e); return false; }
        }

        public static void Quit()
        {
            foreach (Behaviour b in behaviours.ToArray()) if (!b.m_Destroyed) Send(b, "OnApplicationQuit");
        }

        internal static void Send(Behaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(b, message, e.InnerException); }
        }

        static void Report(Behaviour b, string message, Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().Name + " in " + b.GetType().Name + "." + message + " (" + b.gameObject.name + "): " + e.Message + "\n" + e.StackTrace);
        }

        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

        static void DestroyQueued()
        {
            foreach (Object o in toDestroy.ToArray())
            {
                if (o.m_Destroyed) continue;
                if (o is GameObject g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                    g.transform.m_Parent = null;
                    DestroyTree(g);
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    Kill(c);
                }
                else o.m_Destroyed = true;
            }
            toDestroy.Clear();
            allObjects.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in g.components.ToArray()) Kill(c);
            g.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is Behaviour b && b.m_Started) Send(b, "OnDestroy");
            c.m_Destroyed = true;
        }
    }
}
