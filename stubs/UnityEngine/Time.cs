// Stand-in for UnityEngine.Time and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float m_Time, m_FixedTime, m_DeltaTime, m_UnscaledTime, m_UnscaledDeltaTime;
        internal static bool m_InFixedStep;
        internal static int m_FrameCount;
        internal static readonly System.Diagnostics.Stopwatch m_Clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>Inside FixedUpdate this is the fixed-step time, as in the engine.</summary>
        public static float time => m_InFixedStep ? m_FixedTime : m_Time;
        public static float deltaTime => m_InFixedStep ? fixedDeltaTime : m_DeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => m_UnscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount => m_FrameCount;
        public static float realtimeSinceStartup => (float)m_Clock.Elapsed.TotalSeconds;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public virtual float progress { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            progress = 1;
            isDone = true;
            completed?.Invoke(this);
        }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame, m_YieldTick;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            Root = routine;
            m_Stack.Push(routine);
        }
    }
}
