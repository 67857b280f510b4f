// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject and AndroidJavaClass. Answers
// android.os.SystemClock.elapsedRealtime from the stand-in's device clock (Engine.DeviceClock), refuses
// to construct SystemClock as a device does, and records the share intent; any other Java object does
// nothing. Plain replacement that lets the game's scripts run without Unity; it renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // One line per startActivity of an intent: "Share intent: action=..., type=..., extras=...".
        public static readonly List<string> shareIntents = new List<string>();

        private readonly string className;
        private string text = "";
        private string action = "";
        private string type = "";
        private readonly List<string> extras = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            // as on a device: android.os.SystemClock has no public constructor, only static methods
            if (className == "android.os.SystemClock" && !(this is AndroidJavaClass))
            {
                throw new System.InvalidOperationException("java.lang.NoSuchMethodError: no constructor of android.os.SystemClock");
            }
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<AndroidJavaObject>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            if (className == "android.content.Intent")
            {
                switch (methodName)
                {
                    case "setAction":
                        action = Text(args, 0);
                        break;
                    case "setType":
                        type = Text(args, 0);
                        break;
                    case "putExtra":
                        extras.Add(Text(args, 0) + "=" + Text(args, 1));
                        break;
                }
                result = this;
            }
            else if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject)
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                string line = "Share intent: action=" + intent.action + ", type=" + intent.type + ", extras=" + string.Join("; ", intent.extras);
                shareIntents.Add(line);
                Engine.Print(line);
            }
            return As<T>(result);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.os.SystemClock" && methodName == "elapsedRealtime")
            {
                return As<T>((long)(Engine.DeviceClock * 1000.0));
            }
            if (className == "android.net.Uri" && methodName == "parse")
            {
                AndroidJavaObject uri = new AndroidJavaObject("android.net.Uri");
                uri.text = Text(args, 0);
                return As<T>(uri);
            }
            // Any other static call quietly gives a default value here; Unity throws an
            // AndroidJavaException when Java has no such method.
            return As<T>(null);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "android.content.Intent")
            {
                switch (fieldName)
                {
                    case "ACTION_SEND":
                        return As<T>("android.intent.action.SEND");
                    case "EXTRA_STREAM":
                        return As<T>("android.intent.extra.STREAM");
                    case "EXTRA_TEXT":
                        return As<T>("android.intent.extra.TEXT");
                    case "EXTRA_SUBJECT":
                        return As<T>("android.intent.extra.SUBJECT");
                }
            }
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return As<T>(new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"));
            }
            return As<T>(null);
        }

        public override string ToString()
        {
            return text.Length > 0 ? text : className;
        }

        private static string Text(object[] args, int index)
        {
            return args.Length > index && args[index] != null ? args[index].ToString() : "";
        }

        // The value as T; a do-nothing Java object when an object is asked for and there is none.
        private T As<T>(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                // Unity gives null when Java returns no object; this stub hands back a do-nothing
                // object instead, so chained calls do not fail here.
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
