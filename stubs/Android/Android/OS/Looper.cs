// Stand-in for Android's android.os.Looper: the app's main (UI) thread and its message queue.
// One thread runs posted work in order, and delayed work when it falls due; its
// SynchronizationContext posts here, so `await` in a handler resumes on this thread as on Android.
// An exception escaping a message is reported to the host and the loop goes on.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        private readonly object gate = new object();
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly List<KeyValuePair<long, Action>> delayed = new List<KeyValuePair<long, Action>>();
        private readonly Action<System.Exception> onError;
        private readonly Thread thread;
        private bool running;
        private bool quitting;
        private long lastBusy;

        internal static Looper Main { get; private set; }

        private Looper(Action<System.Exception> onError)
        {
            this.onError = onError;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        /// <summary>Starts a new main thread; the host's own (an earlier device's) is replaced.</summary>
        internal static Looper StartMain(Action<System.Exception> onError)
        {
            Main = new Looper(onError);
            return Main;
        }

        internal bool IsCurrentThread => Thread.CurrentThread == thread;

        private static long Now => Environment.TickCount64;

        internal void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        internal void PostDelayed(Action action, long delayMillis)
        {
            lock (gate)
            {
                long due = Now + Math.Max(0, delayMillis);
                int i = delayed.FindIndex(d => d.Key > due);
                delayed.Insert(i < 0 ? delayed.Count : i, new KeyValuePair<long, Action>(due, action));
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the action on this thread and waits for it (inline when already on it).</summary>
        internal void Send(Action action)
        {
            Send(action, Timeout.Infinite);
        }

        /// <summary>As Send, waiting at most the timeout; false when the action has not run by then
        /// (it stays queued), as when an app stops answering.</summary>
        internal bool Send(Action action, int timeoutMillis)
        {
            if (IsCurrentThread)
            {
                action();
                return true;
            }
            var done = new ManualResetEventSlim();
            lock (gate)
            {
                if (quitting)
                    return false;
                queue.Enqueue(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                Monitor.PulseAll(gate);
            }
            return done.Wait(timeoutMillis);
        }

        /// <summary>
        /// Waits until the thread has been idle for <paramref name="quietMillis"/>: nothing queued or
        /// running, nothing delayed falling due within that window, and no HTTP request in flight
        /// (background replies post back here). Returns false when the timeout passes first.
        /// </summary>
        internal bool WaitIdle(int quietMillis, int timeoutMillis, Func<bool> busyElsewhere)
        {
            long deadline = Now + timeoutMillis;
            lock (gate)
            {
                lastBusy = Math.Max(lastBusy, Now);
                while (true)
                {
                    long now = Now;
                    bool busy = running || queue.Count > 0
                        || (delayed.Count > 0 && delayed[0].Key <= now + quietMillis)
                        || busyElsewhere();
                    if (busy)
                        lastBusy = now;
                    else if (now - lastBusy >= quietMillis)
                        return true;
                    if (now >= deadline)
                        return false;
                    Monitor.Wait(gate, 20);
                }
            }
        }

        internal void Quit()
        {
            lock (gate)
            {
                quitting = true;
                Monitor.PulseAll(gate);
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            while (true)
            {
                Action next;
                lock (gate)
                {
                    while (true)
                    {
                        if (quitting)
                            return;
                        long now = Now;
                        if (delayed.Count > 0 && delayed[0].Key <= now)
                        {
                            next = delayed[0].Value;
                            delayed.RemoveAt(0);
                            break;
                        }
                        if (queue.Count > 0)
                        {
                            next = queue.Dequeue();
                            break;
                        }
                        long wait = delayed.Count > 0 ? delayed[0].Key - now : Timeout.Infinite;
                        Monitor.Wait(gate, (int)Math.Min(int.MaxValue, wait));
                    }
                    running = true;
                }
                try
                {
                    next();
                }
                catch (System.Exception ex)
                {
                    onError(ex);
                }
                finally
                {
                    lock (gate)
                    {
                        running = false;
                        lastBusy = Now;
                        Monitor.PulseAll(gate);
                    }
                }
            }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper looper;

            public LooperSynchronizationContext(Looper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                looper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                looper.Send(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
