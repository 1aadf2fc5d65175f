// Stand-in for Android's main looper (the UI thread) with MAUI's dispatcher on it: one queue, its SynchronizationContext, timers on a virtual clock.
using Microsoft.Maui.Dispatching;

namespace Android.OS
{
    public class Looper : SynchronizationContext, IDispatcher, IDispatcherProvider
    {
        public static Looper MainLooper { get; } = new Looper();

        private readonly Queue<Action> _queue = new();
        private readonly List<Timer> _timers = new();
        private Thread _thread;

        // The time the dispatcher timers see; it moves only by FireNextTimer.
        public TimeSpan Now { get; private set; }

        // Makes the calling thread the UI thread.
        public void Prepare()
        {
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            DispatcherProvider.SetCurrent(this);
        }

        public bool IsDispatchRequired => Thread.CurrentThread != _thread;

        public IDispatcher GetForCurrentThread() => this;

        public bool Dispatch(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => Dispatch(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new Timer(this);

        public override void Post(SendOrPostCallback d, object state) => Dispatch(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!IsDispatchRequired)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Dispatch(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        // Runs the next queued action, waiting up to `wait` for one; false when none came.
        public bool RunOne(TimeSpan wait)
        {
            Action action;
            lock (_queue)
            {
                if (_queue.Count == 0)
                    Monitor.Wait(_queue, wait);
                if (_queue.Count == 0)
                    return false;
                action = _queue.Dequeue();
            }
            Run(action);
            return true;
        }

        // Fires the first timer due by `until`, moving the clock to its time; else moves the clock to `until` and returns false.
        public bool FireNextTimer(TimeSpan until)
        {
            Timer timer;
            lock (_timers)
                timer = _timers.Where(t => t.Due <= until).OrderBy(t => t.Due).FirstOrDefault();
            if (timer == null)
            {
                Now = until;
                return false;
            }
            Now = timer.Due;
            if (timer.IsRepeating && timer.Interval > TimeSpan.Zero)
                timer.Due += timer.Interval;
            else
                timer.Stop();
            Run(timer.Fire);
            return true;
        }

        // An exception nobody caught: a real phone would show the crash; here it is printed.
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine($"[crash] {e.GetType().Name}: {e.Message}");
                Console.Error.WriteLine(e);
            }
        }

        private class Timer : IDispatcherTimer
        {
            private readonly Looper _looper;

            public Timer(Looper looper) => _looper = looper;

            internal TimeSpan Due { get; set; }
            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning { get; private set; }
            public event EventHandler Tick;

            public void Start()
            {
                Due = _looper.Now + Interval;
                lock (_looper._timers)
                    if (!IsRunning)
                        _looper._timers.Add(this);
                IsRunning = true;
            }

            public void Stop()
            {
                IsRunning = false;
                lock (_looper._timers)
                    _looper._timers.Remove(this);
            }

            internal void Fire() => Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
