// Stand-in for Android.OS (Android SDK): Bundle, Looper/Handler on the phone's one UI thread, binders, PowerManager, Build.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();
		public Bundle() { }
		internal T Get<T>(string key, T fallback) => Map.TryGetValue(key ?? "", out var v) && v is T t ? t : fallback;
		public bool ContainsKey(string key) => Map.ContainsKey(key);
		public void PutString(string key, string value) => Map[key] = value;
		public string GetString(string key) => Get<string>(key, null);
		public void PutIntArray(string key, int[] value) => Map[key] = value;
		public int[] GetIntArray(string key) => Get<int[]>(key, null);
		public override string ToString() => "Bundle[" + string.Join(", ", Map.Keys) + "]";
	}

	/// <summary>The phone's UI thread: one thread running posted actions in due order (with a SynchronizationContext, so awaits resume on it).</summary>
	public sealed class Looper
	{
		private readonly SortedDictionary<(long Due, long Seq), Action> _queue = new SortedDictionary<(long, long), Action>();
		private readonly Thread _thread;
		private long _seq, _executed;
		private bool _busy, _quit;
		internal Action<Exception> Crashed;
		[ThreadStatic] private static Looper _current;
		internal static Looper Last;

		internal readonly Android.Host.Phone Owner;

		internal Looper(Android.Host.Phone owner)
		{
			Owner = owner;
			_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			_thread.Start();
			Last = this;
		}

		public static Looper MyLooper() => _current;
		public Thread Thread => _thread;
		internal bool IsCurrent => Thread.CurrentThread == _thread;
		private static long Now => Environment.TickCount64;

		internal void Post(Action action, long delayMs = 0)
		{
			lock (_queue) { _queue.Add((Now + Math.Max(0, delayMs), _seq++), action); Monitor.PulseAll(_queue); }
		}

		internal void Remove(Action action)
		{
			lock (_queue) { foreach (var k in new List<(long, long)>(_queue.Keys)) if (_queue[k] == action) _queue.Remove(k); }
		}

		/// <summary>Runs the action on the UI thread and waits for it; false when the UI thread stayed busy past the timeout.</summary>
		internal bool Invoke(Action action, int timeoutMs)
		{
			if (IsCurrent) { action(); return true; }
			using var done = new ManualResetEventSlim();
			Exception error = null;
			Post(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
			if (!done.Wait(timeoutMs)) return false;
			if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
			return true;
		}

		/// <summary>Waits until nothing is due or running and nothing more ran for quietMs, at most maxMs.</summary>
		internal void WaitIdle(int quietMs, int maxMs)
		{
			var end = Now + maxMs;
			while (Now < end)
			{
				long seen;
				lock (_queue)
				{
					while ((_busy || HasDue()) && Now < end) Monitor.Wait(_queue, 10);
					seen = _executed;
				}
				Thread.Sleep(quietMs);
				lock (_queue) if (seen == _executed && !_busy && !HasDue()) return;
			}
		}

		private bool HasDue() { foreach (var k in _queue.Keys) return k.Due <= Now; return false; }

		internal void Quit() { lock (_queue) { _quit = true; Monitor.PulseAll(_queue); } }

		private void Loop()
		{
			_current = this;
			SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
			while (true)
			{
				Action next = null;
				lock (_queue)
				{
					_busy = false;
					Monitor.PulseAll(_queue);
					while (!_quit && next == null)
					{
						var wait = 1000L;
						foreach (var kv in _queue) { wait = kv.Key.Due - Now; if (wait <= 0) { next = kv.Value; _queue.Remove(kv.Key); } break; }
						if (next == null) Monitor.Wait(_queue, (int)Math.Clamp(wait, 1, 1000));
					}
					if (_quit) return;
					_busy = true;
				}
				try { next(); }
				catch (Exception e) { Crashed?.Invoke(e); }
				lock (_queue) _executed++;
			}
		}

		private sealed class LooperContext : SynchronizationContext
		{
			private readonly Looper _looper;
			public LooperContext(Looper looper) { _looper = looper; }
			public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) => _looper.Invoke(() => d(state), Timeout.Infinite);
			public override SynchronizationContext CreateCopy() => this;
		}
	}

	public class Handler : Java.Lang.Object
	{
		private readonly Looper _looper;
		public Handler() : this(Looper.MyLooper() ?? throw new Java.Lang.RuntimeException("Can't create handler inside thread " + Thread.CurrentThread.ManagedThreadId + " that has not called Looper.prepare()")) { }
		public Handler(Looper looper) { _looper = looper; }
		public bool Post(Action action) { _looper.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { _looper.Post(action, delayMillis); return true; }
	}

	public interface IBinder { }

	public class Binder : Java.Lang.Object, IBinder { }

	public enum WakeLockFlags { Partial = 1, Full = 26 }

	public sealed class PowerManager : Java.Lang.Object
	{
		internal int Held;
		public static PowerManager FromContext(Android.Content.Context context) => (PowerManager)context.GetSystemService(Android.Content.Context.PowerService);
		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(this, tag);

		public sealed class WakeLock : Java.Lang.Object
		{
			private readonly PowerManager _owner;
			public string Tag { get; }
			public bool IsHeld { get; private set; }
			internal WakeLock(PowerManager owner, string tag) { _owner = owner; Tag = tag; }
			public void Acquire() { if (!IsHeld) Interlocked.Increment(ref _owner.Held); IsHeld = true; }
			public void Release()
			{
				if (!IsHeld) throw new Java.Lang.RuntimeException("WakeLock under-locked " + Tag);
				IsHeld = false;
				Interlocked.Decrement(ref _owner.Held);
			}
		}
	}

	public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33, UpsideDownCake = 34 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>The stand-in phone runs Android 13.</summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
		}
	}
}

namespace Android.Runtime
{
	/// <summary>Called by every Xamarin designer Resource class; the stand-in keeps the ids as compiled.</summary>
	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute { }
}
