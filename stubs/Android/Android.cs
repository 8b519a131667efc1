// Stand-in for Mono.Android: the few Android types the app's Android head uses, and the phone's
// main thread (Looper) on which the app runs.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
    }
}

namespace Android.OS
{
    public class Bundle { }

    /// <summary>The main thread's message queue: work posted to it runs, in order, on the thread that pumps it.</summary>
    public sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; private set; }

        /// <summary>Makes a new main thread queue, pumped by whoever runs it.</summary>
        public static Looper Prepare() => MainLooper = new Looper();

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        int _operations;

        /// <summary>An async void method of the app has started on the main thread.</summary>
        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        /// <summary>
        /// Runs posted work, as the main thread, until none has come for the quiet time and every
        /// async void method started on it has finished, or ten seconds pass.
        /// </summary>
        public void RunUntilIdle(int quietMilliseconds = 100)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            var deadline = DateTime.UtcNow.AddSeconds(10);
            try
            {
                while (DateTime.UtcNow < deadline)
                {
                    if (_queue.TryTake(out var work, quietMilliseconds))
                        work();
                    else if (Volatile.Read(ref _operations) == 0)
                        break;
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Widget
{
    public class ListView
    {
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public bool FooterDividersEnabled { get; set; } = true;
        public int Selector { get; private set; }

        public void SetSelector(int resID) => Selector = resID;
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
        }
    }
}
