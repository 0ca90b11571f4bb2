// Working replacement of the UnityScript runtime the port uses (Boo.Lang generators and the
// UnityScript.Lang builtins); no NuGet package serves them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
    // A compiled coroutine: GetEnumerator hands out a fresh state machine.
    public abstract class GenericGenerator<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // The state machine: MoveNext switches on _state; Yield(n, v) stores the value and the state
    // to resume at and returns true; YieldDefault(n) moves to the finished state n and ends.
    public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
    {
        protected int _state;
        protected T _current;
        public T Current { get { return _current; } }
        object IEnumerator.Current { get { return _current; } }
        public abstract bool MoveNext();
        public void Reset() { throw new NotSupportedException(); }
        public void Dispose() { }
        protected bool Yield(int state, T value) { _state = state; _current = value; return true; }
        protected bool YieldDefault(int state) { _state = state; _current = default(T); return false; }
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        // parseInt("12abc") is 12: the leading digits, like JavaScript's parseInt.
        public static int parseInt(string s)
        {
            s = s.Trim();
            int i = 0;
            if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
            while (i < s.Length && char.IsDigit(s[i])) i++;
            int v;
            return int.TryParse(s.Substring(0, i), out v) ? v : 0;
        }
    }
}
