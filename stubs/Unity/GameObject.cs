// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour and ScriptableObject.
// Plain replacement that lets the game's scripts run without Unity; it renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> componentList = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        internal bool isPrefab;
        internal bool dontDestroyOnLoad;
        private string tagName = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        // Passing typeof(RectTransform) gives the object a RectTransform instead of a Transform; any
        // other type is added as a component.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            transformComponent = t;
            Engine.RegisterObject(this);
            Engine.Attach(this, t);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagName; }
            set { tagName = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so a tag that is not defined just gives false in
            // this stub, whereas Unity reports an undefined tag as an error.
            return tagName == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently here, whereas Unity throws
            // MissingReferenceException when a method is called on a destroyed GameObject.
            if (activeSelfFlag == value || destroyed)
            {
                return;
            }
            activeSelfFlag = value;
            Engine.SyncTree(this);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in componentList)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return Engine.MakeRectTransform(this);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(c);
            if (c.NeedsRectTransform)
            {
                Engine.MakeRectTransform(this);
            }
            Engine.Attach(this, c);
            Engine.Sync(c);
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        // Life-cycle state kept by the engine; serial counts components in creation order.
        internal int serial;
        internal bool awoken;
        internal bool live;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transformComponent; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetObjectName()
        {
            return owner == null ? base.GetObjectName() : owner.name;
        }

        internal override void SetObjectName(string value)
        {
            if (owner == null)
            {
                base.SetObjectName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        // Whether the component counts as enabled for the life cycle.
        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        // UI components get a RectTransform on their object, as Unity's RequireComponent does.
        internal virtual bool NeedsRectTransform
        {
            get { return false; }
        }

        // Hooks for engine components that keep their own lists (cameras, colliders, event system).
        internal virtual void Attached()
        {
        }

        internal virtual void Detached()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (owner != null)
                {
                    Engine.Sync(this);
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return enabledFlag; }
        }

        internal void SetEnabledSilently(bool value)
        {
            enabledFlag = value;
        }
    }

    /// <summary>
    /// The body is empty in this stub, so there is no ScriptableObject.CreateInstance, which Unity
    /// provides for making instances.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
