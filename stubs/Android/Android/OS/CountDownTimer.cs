// Stand-in for Android's android.os.CountDownTimer: OnTick every interval and OnFinish at the end,
// called on the UI thread in real time, until Cancel.
namespace Android.OS
{
    /// <summary>
    /// Start posts a tick to the main Looper; each tick checks its run number, then calls OnTick
    /// and reposts, or calls OnFinish when time is up, and Cancel stops pending ticks.
    /// </summary>
    public abstract class CountDownTimer : Java.Lang.Object
    {
        private readonly long millisInFuture;
        private readonly long countDownInterval;
        private long stopAt;
        private int run;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            this.millisInFuture = millisInFuture;
            this.countDownInterval = countDownInterval;
        }

        public abstract void OnTick(long millisUntilFinished);

        public abstract void OnFinish();

        public CountDownTimer Start()
        {
            lock (this)
            {
                int current = ++run;
                stopAt = System.Environment.TickCount64 + millisInFuture;
                Looper.Main.Post(() => Tick(current));
            }
            return this;
        }

        public void Cancel()
        {
            lock (this)
                run++;
        }

        private void Tick(int current)
        {
            long left;
            lock (this)
            {
                if (current != run)
                    return;
                left = stopAt - System.Environment.TickCount64;
            }
            if (left <= 0)
            {
                Cancel();
                OnFinish();
                return;
            }
            OnTick(left);
            Looper.Main.PostDelayed(() => Tick(current), System.Math.Min(left, countDownInterval));
        }
    }
}
