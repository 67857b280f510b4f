using System;
using System.Collections;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ReactorHost
{
    // What the Unity editor gives a scene author: objects, UI elements, panels and placeholder art.
    static class SceneKit
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            Place(go, parent, active);
            return go;
        }

        public static GameObject UiObj(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            Place(go, parent, active);
            return go;
        }

        static void Place(GameObject go, Transform parent, bool active)
        {
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (!active)
                go.SetActive(false);
        }

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            var t = UiObj(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
        {
            var go = UiObj(name, parent, active);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        // a panel whose animator shows it by activating it (its clips are missing)
        public static GameObject Panel(string name, Transform parent, bool active = false)
        {
            var go = UiObj(name, parent, active);
            go.AddComponent<Animator>().showByActivation = true;
            return go;
        }

        // a panel whose own scripts run while it is hidden: its animator shows its content by
        // activating its children
        public static void HiddenContent(GameObject panel)
        {
            panel.AddComponent<Animator>().showChildrenByActivation = true;
            for (int i = 0; i < panel.transform.childCount; i++)
                panel.transform.GetChild(i).gameObject.SetActive(false);
        }

        // a UI element placed in the world: a world-space canvas holding an image of that size
        public static GameObject WorldUi(string name, Transform parent, Vector2 position, Vector2 size, bool active = true)
        {
            var go = UiObj(name, parent, active);
            go.transform.position = position;
            go.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            go.AddComponent<Image>();
            ((RectTransform)go.transform).sizeDelta = size;
            return go;
        }

        // a sprite object with a 32x32 collider, as the island's tiles and buildings are
        public static GameObject Tile(string name, Transform parent, Vector2 position, string tag = null)
        {
            var go = Obj(name, parent);
            go.transform.position = position;
            if (tag != null)
                go.tag = tag;
            go.AddComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
            go.AddComponent<BoxCollider2D>().size = new Vector2(32, 32);
            return go;
        }

        // missing art: a blank placeholder of that kind, named after what it shows
        public static T Art<T>(string name) where T : Object
        {
            return (T)Art(typeof(T), name);
        }

        static Object Art(Type type, string name)
        {
            Object art;
            if (type == typeof(Sprite))
                art = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            else
                art = (Object)Activator.CreateInstance(type);
            art.name = name;
            return art;
        }

        // Fills every still empty reference of a component's serialized fields, as the scene file held
        // them: an object (with the component the field asks for) named after the field under parent,
        // or a placeholder asset. Lists and arrays stay as they are.
        public static void Fill(Component component, Transform parent)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || !typeof(Object).IsAssignableFrom(field.FieldType) || field.GetValue(component) as Object != null)
                        continue;
                    field.SetValue(component, Make(field.FieldType, field.Name, parent));
                }
            }
        }

        static Object Make(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject))
                return UiObj(name, parent);
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return UiObj(name, parent).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type == typeof(TextMeshProUGUI))
                    return Text(name, parent);
                if (type == typeof(Button))
                    return Button(name, parent, null);
                return UiObj(name, parent).AddComponent(type);
            }
            return Art(type, name);
        }

        public static Transform Child(GameObject parent, string name)
        {
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                if (parent.transform.GetChild(i).name == name)
                    return parent.transform.GetChild(i);
            }
            return null;
        }

        public static void Set(Component component, string field, object value)
        {
            component.GetType().GetField(field).SetValue(component, value);
        }
    }

    // the content of a scroll view: the player scrolls its buttons onto the screen
    class ScrollContent : MonoBehaviour
    {
    }
}
