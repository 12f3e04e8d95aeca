// Stand-in for Android's main looper, on which Xamarin.Forms' Android platform runs
// BeginInvokeOnMainThread, Device.StartTimer and async continuations. Here it is one queue that the
// host (the device or a test) pumps; the thread that pumps it is the main thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class MainLoop
    {
        sealed class Timer
        {
            public long DueMs;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        sealed class LoopSynchronizationContext : SynchronizationContext
        {
            readonly MainLoop _loop;
            public LoopSynchronizationContext(MainLoop loop) { _loop = loop; }
            public override void Post(SendOrPostCallback d, object state) => _loop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (_loop.IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    _loop.Post(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                    done.Wait();
                    if (error != null) throw error;
                }
            }
            public override SynchronizationContext CreateCopy() => this;
        }

        static readonly MainLoop s_current = new MainLoop();

        readonly object _lock = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly List<Timer> _timers = new List<Timer>();
        readonly Stopwatch _clock = Stopwatch.StartNew();
        int _threadId = -1;
        int _running;

        MainLoop() { SynchronizationContext = new LoopSynchronizationContext(this); }

        /// <summary>The one main loop of the process.</summary>
        public static MainLoop Current => s_current;

        /// <summary>Posts to this loop; set as SynchronizationContext.Current while the loop runs an item.</summary>
        public SynchronizationContext SynchronizationContext { get; }

        public bool IsBound => _threadId != -1;
        public bool IsMainThread => _threadId == Environment.CurrentManagedThreadId;

        /// <summary>Raised (on the posting thread) whenever work is posted; a host may use it to wake up.</summary>
        public event EventHandler WorkPosted;

        /// <summary>Makes the calling thread the main thread and installs the loop's SynchronizationContext on it.</summary>
        public void BindToCurrentThread()
        {
            _threadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
        }

        public void Post(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_lock)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_lock);
            }
            WorkPosted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Runs callback on the loop after interval, again and again while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_lock)
            {
                _timers.Add(new Timer { DueMs = _clock.ElapsedMilliseconds + (long)interval.TotalMilliseconds, Interval = interval, Callback = callback });
                Monitor.PulseAll(_lock);
            }
            WorkPosted?.Invoke(this, EventArgs.Empty);
        }

        public int PendingCount { get { lock (_lock) return _queue.Count; } }
        public int TimerCount { get { lock (_lock) return _timers.Count; } }

        /// <summary>Time until the next timer is due (zero if overdue), or null when there is none.</summary>
        public TimeSpan? NextTimerDue
        {
            get
            {
                lock (_lock)
                {
                    if (_timers.Count == 0) return null;
                    long min = long.MaxValue;
                    foreach (var t in _timers) min = Math.Min(min, t.DueMs);
                    return TimeSpan.FromMilliseconds(Math.Max(0, min - _clock.ElapsedMilliseconds));
                }
            }
        }

        /// <summary>
        /// Runs queued work and due timers until the queue is empty (work posted meanwhile included),
        /// without waiting for timers that are not due. The calling thread becomes the main thread.
        /// An exception thrown by an item propagates to the caller (on Android it would end the app);
        /// the rest of the queue stays. Returns the number of items run.
        /// </summary>
        public int RunPending(int maxItems = 100000)
        {
            if (Interlocked.Exchange(ref _running, 1) == 1)
            {
                if (IsMainThread) throw new InvalidOperationException("MainLoop.RunPending called re-entrantly");
                throw new InvalidOperationException("MainLoop is being run by another thread");
            }
            var previous = SynchronizationContext.Current;
            int count = 0;
            try
            {
                if (!IsMainThread)
                    _threadId = Environment.CurrentManagedThreadId;
                SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
                while (count < maxItems)
                {
                    Action next = null;
                    lock (_lock)
                    {
                        QueueDueTimers();
                        if (_queue.Count > 0) next = _queue.Dequeue();
                    }
                    if (next == null) break;
                    count++;
                    next();
                }
            }
            finally
            {
                // A thread with no context of its own keeps the loop's: it is the main thread now.
                SynchronizationContext.SetSynchronizationContext(previous ?? SynchronizationContext);
                Volatile.Write(ref _running, 0);
            }
            return count;
        }

        /// <summary>Pumps (waiting for posts and timers) until condition holds or timeout passes. Returns whether it held.</summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var end = _clock.Elapsed + timeout;
            while (true)
            {
                RunPending();
                if (condition()) return true;
                var left = end - _clock.Elapsed;
                if (left <= TimeSpan.Zero) return false;
                WaitForWork(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
            }
        }

        /// <summary>Pumps for the given time (timers fire as they fall due).</summary>
        public void RunFor(TimeSpan duration) => RunUntil(() => false, duration);

        /// <summary>Blocks until something is posted, a timer falls due, or timeout passes. Returns whether work is ready.</summary>
        public bool WaitForWork(TimeSpan timeout)
        {
            lock (_lock)
            {
                long end = _clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
                while (true)
                {
                    if (_queue.Count > 0) return true;
                    long now = _clock.ElapsedMilliseconds;
                    long wait = end - now;
                    foreach (var t in _timers)
                        wait = Math.Min(wait, t.DueMs - now);
                    if (wait <= 0)
                        return _queue.Count > 0 || _timers.Exists(t => t.DueMs <= now);
                    Monitor.Wait(_lock, (int)Math.Min(wait, int.MaxValue));
                }
            }
        }

        // Called under _lock: moves the callbacks of due timers into the queue.
        void QueueDueTimers()
        {
            long now = _clock.ElapsedMilliseconds;
            for (int i = 0; i < _timers.Count; i++)
            {
                var t = _timers[i];
                if (t.DueMs > now) continue;
                _timers.RemoveAt(i--);
                _queue.Enqueue(() =>
                {
                    if (t.Callback())
                        lock (_lock) { t.DueMs = _clock.ElapsedMilliseconds + (long)t.Interval.TotalMilliseconds; _timers.Add(t); }
                });
            }
        }
    }
}
