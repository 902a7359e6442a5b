// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. Nothing is sent; each call prints what would be.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className, false) { Send("new " + className, args); }
        // A class handle or a returned placeholder: nothing is sent.
        protected AndroidJavaObject(string className, bool placeholder) { this.className = className; }

        protected void Send(string what, object[] args) =>
            Console.WriteLine("Android: " + what + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");

        /// <summary>
        /// Any result type other than AndroidJavaObject gives its default value (0, false, null),
        /// and GetStatic&lt;string&gt; gives the text "class.field"; Unity returns the actual Java
        /// value.
        /// </summary>
        static T Result<T>(string name) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default;

        public void Call(string methodName, params object[] args) => Send(className + "." + methodName, args);
        public T Call<T>(string methodName, params object[] args) { Send(className + "." + methodName, args); return Result<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Send(className + "." + methodName, args); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(string) ? (T)(object)(className + "." + fieldName) : Result<T>(fieldName);
        public override string ToString() => className;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
