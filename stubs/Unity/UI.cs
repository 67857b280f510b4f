// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// Canvas, Graphic, Image, Text, Button, CanvasScaler, GraphicRaycaster, UnityEvent and EventSystem
// (pointer-over tests against world-space UI only). Plain replacement that lets the game's scripts
// run without Unity; it renders nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    // Runtime listeners (AddListener) are not copied by Instantiate, as in Unity; persistent ones
    // (AddPersistentListener, what the Inspector would set) are, with their target remapped.
    // Exceptions thrown by listeners reach the caller.
    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // Host-facing: a listener as a scene or prefab file would hold it (target object and the
        // name of a method without parameters).
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                MethodInfo m = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null)
                {
                    continue;
                }
                try
                {
                    m.Invoke(call.target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
            foreach (UnityAction action in listeners.ToArray())
            {
                action();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        internal override bool NeedsRectTransform
        {
            get { return true; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // The event system made last (set when it is added and when it is enabled).
        public static EventSystem current { get; set; }

        // Nothing is ever selected in the stand-in.
        public GameObject currentSelectedGameObject
        {
            get { return null; }
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        // True when the pointer (first touch, else the mouse position) is over an active, enabled
        // Graphic with raycastTarget under a world-space Canvas: its rectangle is centred on its
        // position, sizeDelta scaled by its lossy scale, tested against the pointer's world point.
        public bool IsPointerOverGameObject(int pointerId)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return false;
            }
            Vector3 pointer = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
            Vector3 world = cam.ScreenToWorldPoint(pointer);
            foreach (Component c in Engine.components)
            {
                Graphic g = c as Graphic;
                if (g == null || g.destroyed || !g.enabled || !g.raycastTarget || g.gameObject.isPrefab || !g.gameObject.activeInHierarchy)
                {
                    continue;
                }
                RectTransform rt = g.transform as RectTransform;
                if (rt == null || !UnderWorldSpaceCanvas(rt))
                {
                    continue;
                }
                Vector3 centre = rt.position;
                Vector3 scale = rt.lossyScale;
                float halfWidth = Math.Abs(rt.sizeDelta.x * scale.x) / 2f;
                float halfHeight = Math.Abs(rt.sizeDelta.y * scale.y) / 2f;
                if (world.x >= centre.x - halfWidth && world.x <= centre.x + halfWidth
                    && world.y >= centre.y - halfHeight && world.y <= centre.y + halfHeight)
                {
                    return true;
                }
            }
            return false;
        }

        // The outermost Canvas decides the render mode, as in Unity.
        private static bool UnderWorldSpaceCanvas(Transform t)
        {
            Canvas outermost = null;
            for (; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null)
                {
                    outermost = canvas;
                }
            }
            return outermost != null && outermost.renderMode == RenderMode.WorldSpace;
        }

        internal override void Attached()
        {
            current = this;
        }

        internal override void Detached()
        {
            if (current == this)
            {
                current = null;
            }
        }

        private void OnEnable()
        {
            current = this;
        }
    }
}
