// Stand-in for Unity's Android bridge and for the host app's activity. AndroidJavaClass and
// AndroidJavaObject call the stand-in objects' members by name. The host activity answers from player
// settings and prints every other call it gets; quitUnity and quitUnityActivity end the run.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly object target;
        internal AndroidJavaObject(object target) { this.target = target; }

        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Dispatch(methodName, args)); }
        public void Call(string methodName, params object[] args) { Dispatch(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Dispatch(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, args); }
        public T GetStatic<T>(string fieldName)
        {
            var field = ((Type)target).GetField(fieldName, BindingFlags.Static | BindingFlags.Public);
            return Wrap<T>(field.GetValue(null));
        }
        /// <summary>
        /// Does nothing here, while Unity's Dispose releases the Java object reference it holds.
        /// </summary>
        public void Dispose() { }

        static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null) return (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }

        object Dispatch(string methodName, object[] args)
        {
            args = args ?? new object[] { null };
            // Methods are matched only by name and argument count, whereas Unity's bridge also
            // uses the argument types to pick the Java method. A call with no match goes to the
            // host's Other or throws MissingMethodException, where Unity would raise a Java
            // exception.
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method != null) return method.Invoke(target, args);
            if (target is HostActivity host) host.Other(methodName, args);
            else throw new MissingMethodException(target.GetType().Name, methodName);
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Only the UnityPlayer class is known here, and any other name throws ArgumentException at
        /// construction, while Unity can open any Java class of the app.
        /// </summary>
        public AndroidJavaClass(string className)
            : base(className == "com.unity3d.player.UnityPlayer" ? typeof(UnityPlayer) : throw new ArgumentException("No Java class " + className)) { }
    }

    // com.unity3d.player.UnityPlayer: holds the host's activity.
    public static class UnityPlayer
    {
        public static readonly HostActivity currentActivity = new HostActivity();
    }

    public sealed class HostActivity
    {
        static string Value(string name, string fallback) { return Engine.Setting(name, fallback); }

        public string getInputFramesPath() { return Value("framesPath", Path.Combine(Application.persistentDataPath, "input")); }
        public int getInputFramesCount()
        {
            string dir = getInputFramesPath();
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "img*.jpg").Length : 0;
        }
        public string getSelectedSceneName() { return Value("sceneName", ""); }
        public int getSelectedFaceType() { return int.Parse(Value("faceType", "0")); }
        public int getPlayMode() { return int.Parse(Value("playMode", "0")); }
        public int getPlayerSex() { return int.Parse(Value("sex", "0")); }
        public string getVideoPath() { return Value("videoPath", Application.persistentDataPath); }
        public string getAudioPath() { return Value("audioPath", Application.persistentDataPath); }
        public AssetManager getAssets() { return new AssetManager(); }

        // The host's side of the event and error-state numbers.
        static readonly string[] events = { "LoadLevelStart", "LoadLevelDone", "InitializeStart", "InitializeDone", "RenderingStart", "RenderingDone" };
        static readonly string[] errors = { "VideoFailed" };

        internal void Other(string methodName, object[] args)
        {
            string text = string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
            string[] names = methodName == "onUnityEvent" ? events : methodName == "setErrorState" ? errors : null;
            if (names != null && (int)args[0] >= 0 && (int)args[0] < names.Length) text += " " + names[(int)args[0]];
            Engine.Print("Host: " + methodName + "(" + text + ")");
            if (methodName == "quitUnity" || methodName == "quitUnityActivity") Engine.Quit();
        }
    }

    public sealed class AssetManager
    {
        public string[] list(string dir)
        {
            string path = Path.Combine(Application.streamingAssetsPath, dir);
            return Directory.Exists(path) ? Directory.GetFileSystemEntries(path).Select(Path.GetFileName).ToArray() : new string[0];
        }
    }
}
