using System;
using Android.OS;

namespace Mobile.Android
{
    /// <summary>
    ///  Because CountDownTimer is an abstract class, we can't use Android.OS.CountDownTimer directly;  
    ///  we have to make our own implementation
    /// </summary>
    public class MyCountDownTimer : CountDownTimer
    {
        /// <summary>
        /// Raised from OnFinish once the full countdown has elapsed; nothing is raised if no
        /// handler is attached.
        /// </summary>
        public event EventHandler TimerExpired;
        /// <summary>
        /// Raised from OnTick every interval with the milliseconds still remaining.
        /// </summary>
        public event EventHandler TimerTick;

        /// <summary>
        /// Both values are in milliseconds and go straight to the Android timer; for example
        /// (30000, 1000) ticks about once a second for thirty seconds.
        /// </summary>
        public MyCountDownTimer(long totalTime, long interval) : base(totalTime, interval) { }

        /// <summary>
        /// called when timer expires
        /// </summary>
        public override void OnFinish()
        {
            if (TimerExpired != null)
                TimerExpired(this, EventArgs.Empty);
        }

        /// <summary>
        /// called after a specified interval
        /// </summary>
        /// <param name="millisUntilFinished"></param>
        public override void OnTick(long millisUntilFinished)
        {
            // Skipped when nobody subscribed, so a tick with no listeners only ends the callback.
            if (TimerTick != null)
                TimerTick(this, new TimerTickEventArgs(millisUntilFinished));
        }

        /// <summary>
        /// we subclass EventArgs so we can pass additional parameters to our MyTimerTickHandler
        /// </summary>
        public class TimerTickEventArgs : EventArgs
        {
            /// <summary>
            /// Copied once at construction so handlers read the value the timer reported for this
            /// tick.
            /// </summary>
            private readonly long _millisUntilFinished;

            public TimerTickEventArgs(long millisUntilFinished)
            {
                _millisUntilFinished = millisUntilFinished;
            }

            public long MillisUntilFinished { get { return _millisUntilFinished; } }
        }
    }
}
