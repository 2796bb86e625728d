// Part of the Xamarin.Forms.Platform.Android stand-in (headless Xamarin.Forms platform): the app's main
// thread. One dedicated thread runs, in order, everything posted to it (Device.BeginInvokeOnMainThread,
// timer ticks, await continuations of code that runs on it), like Android's main looper.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Xamarin.Forms
{
	sealed class MainThread : SynchronizationContext
	{
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		readonly Thread thread;
		readonly object idle = new object();
		int pending;
		ExceptionDispatchInfo failure;

		public MainThread()
		{
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public bool IsCurrent => Thread.CurrentThread == thread;

		public override void Post(SendOrPostCallback d, object state)
		{
			Interlocked.Increment(ref pending);
			queue.Add(() => d(state));
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			Invoke(() => d(state));
		}

		/// <summary>Runs the action on the main thread and waits for it; its exception is thrown here.</summary>
		public void Invoke(Action action)
		{
			if (IsCurrent)
			{
				action();
				return;
			}
			ExceptionDispatchInfo error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(_ =>
				{
					try { action(); }
					catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
					finally { done.Set(); }
				}, null);
				done.Wait();
			}
			error?.Throw();
		}

		/// <summary>Waits until nothing is queued or running; throws the first exception that work posted here
		/// left unhandled since the last call (on a device it would have ended the app).</summary>
		public bool WaitIdle(TimeSpan timeout)
		{
			bool idled;
			lock (idle)
			{
				var end = DateTime.UtcNow + timeout;
				while (Volatile.Read(ref pending) > 0 && DateTime.UtcNow < end)
					Monitor.Wait(idle, end - DateTime.UtcNow);
				idled = Volatile.Read(ref pending) == 0;
			}
			Interlocked.Exchange(ref failure, null)?.Throw();
			return idled;
		}

		void Loop()
		{
			SetSynchronizationContext(this);
			foreach (var work in queue.GetConsumingEnumerable())
			{
				try
				{
					work();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
					Interlocked.CompareExchange(ref failure, ExceptionDispatchInfo.Capture(e), null);
				}
				finally
				{
					if (Interlocked.Decrement(ref pending) == 0)
						lock (idle)
							Monitor.PulseAll(idle);
				}
			}
		}
	}
}
