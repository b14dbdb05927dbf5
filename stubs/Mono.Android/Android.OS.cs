// Stand-in for Android.OS in Mono.Android (Android is the host, absent here): Bundle, binders and the main thread's looper.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class CancellationSignal : Java.Lang.Object
    {
        // Nothing cancels a print job here.
        public bool IsCanceled => false;
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(string path) { FileDescriptor = new Java.IO.FileDescriptor(path); }
        public virtual Java.IO.FileDescriptor FileDescriptor { get; }
    }

    // The app's main (UI) thread: one thread running posted work in order. The host posts the
    // lifecycle calls and input here and waits until it is idle before reading the screen.
    public sealed class Looper
    {
        public static Looper MainLooper { get; } = new Looper();

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int pending;
        int lastRun = Environment.TickCount;

        Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public Thread Thread => thread;

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public void Post(Action action)
        {
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        // Returns once nothing is queued or running and nothing has run for quietMs (so that
        // awaits resuming on this thread are counted in).
        public void WaitIdle(int quietMs = 100)
        {
            while (Volatile.Read(ref pending) > 0 || Environment.TickCount - Volatile.Read(ref lastRun) < quietMs)
                Thread.Sleep(10);
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e); }
                finally
                {
                    Volatile.Write(ref lastRun, Environment.TickCount);
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;
            public LooperSynchronizationContext(Looper looper) { this.looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
