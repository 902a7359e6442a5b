// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double end = -1;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.ut + seconds;
                if (Time.ut < end - 1e-6) return true;
                end = -1;
                return false;
            }
        }
    }

    static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        static bool Ready(CustomYieldInstruction y, Coroutine c)
        {
            try { return !y.keepWaiting; }
            catch (Exception e) { Engine.Log(e); Finish(c); return false; }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                object cur;
                try
                {
                    if (!c.routine.MoveNext()) { Finish(c); return; }
                    cur = c.routine.Current;
                }
                catch (Exception e) { Engine.Log(e); Finish(c); return; }
                c.wait = cur;
                c.frame = Time.frameCount;
                if (cur is WaitForSeconds w) c.until = Time.t + w.seconds;
                else if (cur is CustomYieldInstruction y) { if (Ready(y, c)) continue; }
                else if (cur is IEnumerator e)
                {
                    var sub = new Coroutine { owner = c.owner, routine = e };
                    running.Add(sub);
                    c.wait = sub;
                    Step(sub);
                    if (sub.done) continue;
                    sub.waiters.Add(c);
                }
                else if (cur is Coroutine s) { if (s.done) continue; s.waiters.Add(c); }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            running.Remove(c);
            foreach (var w in c.waiters)
                if (!w.done && ReferenceEquals(w.wait, c)) Step(w);
        }

        // Update phase (endOfFrame false) or the frame's end.
        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
                var w = c.wait;
                bool go;
                if (endOfFrame) go = w is WaitForEndOfFrame;
                else if (c.frame >= Time.frameCount || w is WaitForEndOfFrame || w is Coroutine) go = false;
                else if (w is WaitForSeconds) go = Time.t >= c.until - 1e-6;
                else if (w is CustomYieldInstruction y) go = Ready(y, c);
                else if (w is AsyncOperation op) go = op.isDone;
                else go = true;
                if (go && !c.done) Step(c);
            }
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray())
                if (c.owner == (object)owner) { c.done = true; running.Remove(c); }
        }
    }
}
