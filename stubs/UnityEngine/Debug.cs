// Stand-in for the Unity engine (UnityEngine): Debug, printing to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Log: " + message);
    }
}
