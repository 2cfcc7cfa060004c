/*
 * Runs wall-clock timers from one component's FixedUpdate. Subscribe creates a paused TimeEvent
 * and adds it to the list; the caller chains OnUpdate and OnComplete and then calls Start. Each
 * physics step calls Execute on every event. Execute fires the update callback at most once per
 * step, and when the end time is reached it fires completion and reports the event finished, so
 * FixedUpdate removes it. Timing reads DateTime.Now rather than Unity time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarreBex.Unity {
    public sealed class SmartTimer : MonoBehaviour {

        private readonly List<TimeEvent> mTimeMonitors = new List<TimeEvent>();

        public static TimeEvent Subscribe(double totalSecond, bool useTimestamp = false) {
            return Unity3DUtility.GetOrAddComponent<SmartTimer>(null).SubscribeImpl(totalSecond, useTimestamp);
        }

        public static TimeEvent Subscribe(double totalSecond, double intervalSecond, bool useTimestamp = false) {
            return Unity3DUtility.GetOrAddComponent<SmartTimer>(null).SubscribeImpl(totalSecond, intervalSecond, useTimestamp);
        }
        /// <summary>
        /// Returns false when no SmartTimer exists or when the event is not in the list. A
        /// completed event has already been removed, so it also gives false.
        /// </summary>
        public static bool DestroyTimeEvent(TimeEvent timeEvent) {
            var smartTimer = Unity3DUtility.GetComponent<SmartTimer>(null);
            if (null == smartTimer) {
                return false;
            }
            return smartTimer.DestroyTimeEventImpl(timeEvent);
        }

        public static void DestoryAllTimerEvent() {
            var smartTimer = Unity3DUtility.GetComponent<SmartTimer>(null);
            if (null == smartTimer) {
                return;
            }
            smartTimer.DestoryAllTimerEventImpl();
        }

        private void FixedUpdate() {
            if (mTimeMonitors.Count > 0) {
                for (int i = 0; i < mTimeMonitors.Count; i++) {
                    // Finished entries are nulled and removed after the loop. A callback may add or
                    // destroy events, so the finished one is looked up again before it is nulled.
                    var timeEvent = mTimeMonitors[i];
                    if (timeEvent.Execute()) {
                        int index = mTimeMonitors.IndexOf(timeEvent);
                        if (index >= 0) {
                            mTimeMonitors[index] = null;
                        }
                    }
                }
                mTimeMonitors.RemoveAll(x => x == null);
            }
        }

        private TimeEvent SubscribeImpl(double totalSecond, bool useTimestamp = false) {
            // Sets the interval to one second past the total, so the update callback fires only at
            // the start. For a 5 s timer the next trigger would come 6 s in, after completion at 5
            // s.
            return CreateMonitor(totalSecond, totalSecond + 1, useTimestamp);
        }

        private TimeEvent SubscribeImpl(double totalSecond, double intervalSecond, bool useTimestamp = false) {
            return CreateMonitor(totalSecond, intervalSecond, useTimestamp);
        }
        private bool DestroyTimeEventImpl(TimeEvent timeEvent) {
            if (this.mTimeMonitors.Contains(timeEvent)) {
                this.mTimeMonitors.Remove(timeEvent);
                return true;
            }
            return false;
        }
        private void DestoryAllTimerEventImpl() {
            this.mTimeMonitors.Clear();
        }

        private TimeEvent CreateMonitor(double totalSecond, double intervalSecond, bool useTimestamp) {
            var timeEvent = new TimeEvent();
            timeEvent.Init(totalSecond, intervalSecond, useTimestamp);
            mTimeMonitors.Add(timeEvent);
            return timeEvent;
        }

        public class TimeEvent {
            private bool mPause;

            /// <summary>
            /// All times are spans since the Unix epoch, taken from local DateTime.Now.
            /// </summary>
            private TimeSpan mStartTime;
            private TimeSpan mEndTime;
            private TimeSpan mNextTriggerTime;
            private TimeSpan mUpdateIntervalTime;

            private TimeSpan mCurrentTime {
                get { return DateTime.Now - new DateTime(1970, 1, 1); }
                set { }
            }

            private TimeSpan elapsedTime;
            /// <summary>
            /// These round the last values computed by Execute. They hold still while paused and
            /// read zero before the first running step.
            /// </summary>
            public int elapsedMilliSecond { get { return Mathf.RoundToInt((float) elapsedTime.TotalMilliseconds); } }
            public int elapsedSecond { get { return Mathf.RoundToInt((float) elapsedTime.TotalSeconds); } }
            public int elapsedMinute { get { return Mathf.RoundToInt((float) elapsedTime.TotalMinutes); } }
            public int elapsedHour { get { return Mathf.RoundToInt((float) elapsedTime.TotalHours); } }
            public int elapsedDay { get { return Mathf.RoundToInt((float) elapsedTime.TotalDays); } }

            private TimeSpan surplusTime;
            public int surplusMilliSecond { get { return Mathf.RoundToInt((float) surplusTime.TotalMilliseconds); } }
            public int surplusSecond { get { return Mathf.RoundToInt((float) surplusTime.TotalSeconds); } }
            public int surplusMinute { get { return Mathf.RoundToInt((float) surplusTime.TotalMinutes); } }
            public int surplusHour { get { return Mathf.RoundToInt((float) surplusTime.TotalHours); } }
            public int surplusDay { get { return Mathf.RoundToInt((float) surplusTime.TotalDays); } }

            /// <summary>
            /// There is one slot per callback kind, so each OnUpdate or OnComplete call replaces
            /// the earlier one.
            /// </summary>
            private Action mOnUpdate_Empty;
            private Action<TimeEvent> mOnUpdate_TimeEvent;

            private Action mOnCompleted_Empty;
            private Action<TimeEvent> mOnCompleted_TimeEvent;

            internal TimeEvent Init(double totalTime, double intervalTime, bool useTimestamp) {
                var ts = TimeSpan.FromSeconds(totalTime);
                if (useTimestamp) {
                    // With useTimestamp, totalTime is an absolute time in seconds since the epoch
                    // and is turned into a duration from now. If now is 1000 s and totalTime is
                    // 1060, the timer runs 60 s.
                    ts = ts - this.mCurrentTime;
                }

                this.mStartTime = DateTime.Now - new DateTime(1970, 1, 1);
                this.mEndTime = DateTime.Now.AddMilliseconds(ts.TotalMilliseconds) - new DateTime(1970, 1, 1);
                this.mUpdateIntervalTime = TimeSpan.FromSeconds(intervalTime);
                this.mNextTriggerTime = mStartTime;
                // Events start paused, so nothing fires until Start is called.
                this.mPause = true;
                return this;
            }

            public TimeEvent Start() {
                this.mPause = false;
                return this;
            }

            /// <summary>
            /// Pause stops the callbacks and stops the elapsed and surplus values from refreshing,
            /// but the end time stays fixed. A timer resumed after its end completes on the next
            /// step.
            /// </summary>
            public TimeEvent Pause() {
                this.mPause = true;
                return this;
            }

            public TimeEvent OnUpdate(Action onUpdate_Empty) {
                this.mOnUpdate_Empty = onUpdate_Empty;
                return this;
            }

            public TimeEvent OnComplete(Action onComplete_Empty) {
                this.mOnCompleted_Empty = onComplete_Empty;
                return this;
            }

            public TimeEvent OnUpdate(Action<TimeEvent> onUpdate) {
                this.mOnUpdate_TimeEvent = onUpdate;
                return this;
            }

            public TimeEvent OnComplete(Action<TimeEvent> onComplete) {
                this.mOnCompleted_TimeEvent = onComplete;
                return this;
            }

            internal bool Execute() {
                if (!mPause) {
                    this.elapsedTime = this.mCurrentTime - this.mStartTime;
                    this.surplusTime = this.mEndTime - this.mCurrentTime;

                    if (this.mNextTriggerTime.TotalMilliseconds < this.mCurrentTime.TotalMilliseconds) {
                        this.mOnUpdate_Empty.InvokeGracefully();
                        this.mOnUpdate_TimeEvent.InvokeGracefully(this);
                        // Only one interval is added per call. With a 1 s interval and a 3 s
                        // stall, the update fires on each of the next steps until the trigger time
                        // catches up.
                        this.mNextTriggerTime += mUpdateIntervalTime;
                    }

                    if (this.mCurrentTime >= this.mEndTime) {
                        this.mOnCompleted_Empty.InvokeGracefully();
                        this.mOnCompleted_TimeEvent.InvokeGracefully(this);

                        // The callbacks are cleared after completion, so the finished event keeps
                        // no references to them.
                        this.mOnUpdate_Empty = null;
                        this.mOnUpdate_TimeEvent = null;
                        this.mOnCompleted_Empty = null;
                        this.mOnCompleted_TimeEvent = null;
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
