// Stand-in for Android.App (Android SDK): activities with their lifecycle and results, the application, services, attributes, notifications and pending intents.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	internal enum LifeState { None, Created, Started, Resumed, Paused, Stopped, Destroyed }

	/// <summary>An activity; its state is made on first use, so an instance made without its constructor works too.</summary>
	public class Activity : ContextWrapper
	{
		internal LifeState State;
		internal Activity ResultTo;
		internal int RequestCode;
		internal Result ResultCode;
		internal Intent ResultData;
		internal Result FinishCode;
		internal Intent FinishData;
		internal Menu OptionsMenu;
		internal List<(int Code, Result Result, Intent Data)> PendingResults;
		private FrameLayout _content;
		private FragmentManager _fragmentManager;
		private LayoutInflater _inflater;
		private MenuInflater _menuInflater;

		public Intent Intent { get; set; }
		public string Title { get; set; }
		public Application Application => Phone.Application;
		public FragmentManager FragmentManager => _fragmentManager ??= new FragmentManager(this);
		public LayoutInflater LayoutInflater => _inflater ??= new LayoutInflater(this);
		public MenuInflater MenuInflater => _menuInflater ??= new MenuInflater(this);
		public IWindowManager WindowManager => Phone.WindowManager;
		public virtual bool IsFinishing { get; internal set; }
		public bool IsTaskRoot => Phone.IsTaskRoot(this);
		internal FrameLayout Content => _content ??= new FrameLayout(this) { Id = Android.Resource.Id.Content, WindowRoot = true };

		public virtual void SetContentView(int layoutResID) { Content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Content, true); }
		public virtual void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }
		public View FindViewById(int id) => Content.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => View.Cast<T>(FindViewById(id));

		public void RunOnUiThread(Action action)
		{
			if (Phone.Looper.IsCurrent) action();
			else Phone.Looper.Post(action);
		}

		public override void StartActivity(Intent intent) => Phone.StartActivity(intent, -1, null);
		public virtual void StartActivityForResult(Intent intent, int requestCode) => Phone.StartActivity(intent, requestCode, this);
		public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
		public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

		/// <summary>Finishes later on the UI thread, with the result set at the time of this call.</summary>
		public virtual void Finish()
		{
			if (IsFinishing) return;
			IsFinishing = true;
			FinishCode = ResultCode;
			FinishData = ResultData;
			Phone.Looper.Post(() => Phone.DoFinish(this));
		}

		public void InvalidateOptionsMenu() => OptionsMenu = null;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnBackPressed() { if (!FragmentManager.PopBackStackImmediate()) Finish(); }
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public virtual void OnConfigurationChanged(Configuration newConfig) { }

		internal void PerformCreate() { State = LifeState.Created; OnCreate(null); }
		internal void PerformStart(bool restart)
		{
			if (restart) OnRestart();
			OnStart();
			State = LifeState.Started;
			FragmentManager.Dispatch(LifeState.Started);
		}
		internal void PerformResume()
		{
			var results = PendingResults;
			PendingResults = null;
			if (results != null) foreach (var r in results) DeliverResult(r.Code, r.Result, r.Data);
			OnResume();
			State = LifeState.Resumed;
			FragmentManager.Dispatch(LifeState.Resumed);
		}
		internal virtual void DeliverResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);
		internal void PerformPause() { FragmentManager.Dispatch(LifeState.Paused); OnPause(); State = LifeState.Paused; }
		internal void PerformStop() { FragmentManager.Dispatch(LifeState.Stopped); OnStop(); State = LifeState.Stopped; }
		internal void PerformDestroy() { FragmentManager.Dispatch(LifeState.Destroyed); OnDestroy(); State = LifeState.Destroyed; }
		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
		internal virtual string ScreenTitle => Title;
	}

	public class Application : ContextWrapper
	{
		/// <summary>The application context of the running phone.</summary>
		public static Context Context => Phone.Last?.Application;

		/// <summary>Hands the stand-in the app's Resource class (ids by name) and its resource folder (values/, layout/, menu/).</summary>
		public static void Init(Type resourceClass, string resourceDir) => ResourceTable.Load(resourceClass, resourceDir);

		public virtual void OnCreate() { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public ConfigChanges ConfigurationChanges { get; set; }
		public bool Exported { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public string Name { get; set; }
		public bool NoHistory { get; set; }
		public string Theme { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public int Priority { get; set; }
	}

	public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

	[Flags]
	public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public abstract IBinder OnBind(Intent intent);
		public virtual bool OnUnbind(Intent intent) => false;
		public virtual void OnDestroy() { }
		public void StopSelf() => Phone.StopService(GetType());
	}

	/// <summary>Handles each start intent in turn on one worker thread, then stops itself.</summary>
	public abstract class IntentService : Service
	{
		private readonly object _gate = new object();
		private System.Threading.Tasks.Task _work = System.Threading.Tasks.Task.CompletedTask;
		private int _pending;
		protected IntentService() { }
		protected IntentService(string name) { }
		protected abstract void OnHandleIntent(Intent intent);
		public override IBinder OnBind(Intent intent) => null;

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			lock (_gate)
			{
				_pending++;
				_work = _work.ContinueWith(_ =>
				{
					try { OnHandleIntent(intent); }
					finally { lock (_gate) if (--_pending == 0) StopSelf(); }
				}, System.Threading.Tasks.TaskScheduler.Default);
			}
			return StartCommandResult.NotSticky;
		}
	}

	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
	public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }
	public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }

	[Flags]
	public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864 }

	public sealed class PendingIntent : Java.Lang.Object
	{
		private readonly Context _context;
		private readonly Intent _intent;
		private readonly char _kind;
		private readonly bool _oneShot;
		private bool _used;
		private PendingIntent(Context context, Intent intent, char kind, PendingIntentFlags flags)
		{
			_context = context; _intent = new Intent(intent); _kind = kind; _oneShot = (flags & PendingIntentFlags.OneShot) != 0;
		}
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, 'a', flags);
		public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, 's', flags);

		public class CanceledException : Exception { }

		public void Send()
		{
			if (_used && _oneShot) throw new CanceledException();
			_used = true;
			if (_kind == 'a') _context.StartActivity(_intent);
			else if (_kind == 's') _context.StartService(_intent);
			else _context.SendBroadcast(_intent);
		}
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text, ChannelId, SmallIcon;
		internal bool AutoCancel;
		internal PendingIntent ContentIntent;
		public override string ToString() => $"{Title}: {Text}";
	}

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public NotificationVisibility LockscreenVisibility { get; set; }
		public bool ShowBadge { get; private set; }
		public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;
	}

	/// <summary>The phone's notification shade.</summary>
	public class NotificationManager : Java.Lang.Object
	{
		internal readonly List<(int Id, Notification Notification)> Active = new List<(int, Notification)>();
		private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();
		public static NotificationManager FromContext(Context context) => (NotificationManager)context.GetSystemService(Context.NotificationService);
		public NotificationChannel GetNotificationChannel(string channelId) { lock (Active) return _channels.TryGetValue(channelId, out var c) ? c : null; }
		public void CreateNotificationChannel(NotificationChannel channel) { lock (Active) _channels.TryAdd(channel.Id, channel); }
		public void Notify(int id, Notification notification)
		{
			lock (Active) { Active.RemoveAll(n => n.Id == id); Active.Add((id, notification)); }
		}
		public void Cancel(int id) { lock (Active) Active.RemoveAll(n => n.Id == id); }
	}
}
