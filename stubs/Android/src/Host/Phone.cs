// Stand-in for the phone itself (Android's system side): the UI thread, the activity stack with results, services and binding, broadcasts, dialogs, toasts and notifications, and the app's manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Views;

namespace Android.Host
{
	/// <summary>
	/// One phone running one app. Start an activity (by type, or an instance made elsewhere), then drive it with
	/// text lines through <see cref="Run"/> (grammar in PhoneLines.cs) and read the screen as text.
	/// </summary>
	public sealed partial class Phone : IDisposable
	{
		internal static Phone Last;
		internal readonly Looper Looper;
		internal readonly Resources Resources = new Resources();
		internal readonly Application Application;
		internal readonly PackageManager PackageManager = new PackageManager();
		internal readonly IWindowManager WindowManager = new WindowManager();
		private readonly NotificationManager _notifications = new NotificationManager();
		private readonly PowerManager _power = new PowerManager();
		private readonly ConnectivityManager _connectivity = new ConnectivityManager();
		private readonly List<Activity> _stack = new List<Activity>();
		private readonly List<Dialog> _dialogs = new List<Dialog>();
		private readonly List<string> _toasts = new List<string>();
		private readonly Dictionary<Type, ServiceRecord> _services = new Dictionary<Type, ServiceRecord>();
		private readonly HashSet<Assembly> _appAssemblies = new HashSet<Assembly>();
		private Manifest _manifest;
		private string _manifestPath;
		private readonly string _resourceDir;

		private sealed class ServiceRecord
		{
			public Service Instance;
			public bool Started, Bound;
			public IBinder Binder;
			public int StartId;
			public readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
		}

		/// <param name="manifestPath">The app's AndroidManifest.xml; by default found beside its resource folder.</param>
		/// <param name="resourceDir">The app's Resources folder, used when the app has not called Application.Init; by default <see cref="FindResourceDir"/>.</param>
		public Phone(string manifestPath = null, string resourceDir = null)
		{
			_manifestPath = manifestPath;
			_resourceDir = resourceDir;
			Looper = new Looper(this) { Crashed = OnCrash };
			Application = new Application { BoundPhone = this };
			PackageManager.Info = () => new PackageInfo { PackageName = PackageName, VersionName = Manifest?.VersionName ?? "1.0", VersionCode = Manifest?.VersionCode ?? 1 };
			_connectivity.Connected = () => NetworkConnected;
			Last = this;
		}

		/// <summary>The phone whose UI thread is calling, or null.</summary>
		public static Phone Current => Looper.MyLooper()?.Owner;
		/// <summary>Text of the crash that stopped the app, or null while it runs.</summary>
		public string Crash { get; private set; }
		public bool NetworkConnected { get; set; } = true;
		public int TimeoutMs { get; set; } = 30000;
		public Activity Top { get { lock (_stack) return _stack.LastOrDefault(); } }
		public IReadOnlyList<Activity> Activities { get { lock (_stack) return _stack.ToList(); } }
		public string PackageName => Manifest?.Package ?? ResourceTable.ResourceClass?.Namespace ?? "app";
		public void Dispose() => Looper.Quit();

		/// <summary>Runs code on the UI thread and waits for it (views may be touched on that thread only).</summary>
		public void OnUiThread(Action action) => Looper.Invoke(action, Timeout.Infinite);

		internal Manifest Manifest
		{
			get
			{
				if (_manifest != null) return _manifest;
				_manifestPath ??= FindManifest(ResourceTable.Dir ?? _resourceDir ?? FindResourceDir());
				return _manifest = _manifestPath != null && File.Exists(_manifestPath) ? Manifest.Load(_manifestPath) : null;
			}
		}

		/// <summary>Starts an activity by its type on the UI thread (its constructor runs there) and returns the screen.</summary>
		public string Start(Type activityType, Intent intent = null) => Start(activityType, null, intent);
		public string Start<T>() where T : Activity => Start(typeof(T));
		/// <summary>Starts an activity instance made by the caller (for example without its constructor) and returns the screen.</summary>
		public string Start(Activity activity, Intent intent = null) => Start(activity.GetType(), activity, intent);

		private string Start(Type type, Activity instance, Intent intent)
		{
			Prepare(type.Assembly);
			Crash = null;
			intent ??= new Intent(Intent.ActionMain) { Component = new ComponentName(Application, type) };
			Looper.Invoke(() => Guard(() => Launch(intent, -1, null, instance)), TimeoutMs);
			Settle();
			return Screen();
		}

		/// <summary>The type of the manifest's MAIN/LAUNCHER activity, looked up in the app's assemblies.</summary>
		public Type LauncherType()
		{
			var name = Manifest?.Activities.FirstOrDefault(a => a.Launcher).Name ?? throw new InvalidOperationException("No manifest with a MAIN/LAUNCHER activity" + (_manifestPath != null ? " at " + _manifestPath : ""));
			return ResolveType(name) ?? throw new InvalidOperationException("Launcher activity " + name + " not found in the app's assemblies");
		}

		internal void Prepare(Assembly app)
		{
			lock (_appAssemblies) _appAssemblies.Add(app);
			if (ResourceTable.Loaded) return;
			var resource = SafeTypes(app).FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null) ?? SafeTypes(app).FirstOrDefault(t => t.Name == "Resource");
			if (resource != null) ResourceTable.Load(resource, _resourceDir ?? FindResourceDir());
		}

		/// <summary>A "Resources" folder with values/ beside the program, or in the nearest folder up that holds an app (Resources/values and Properties/AndroidManifest.xml).</summary>
		public static string FindResourceDir()
		{
			for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				if (Directory.Exists(Path.Combine(d.FullName, "Resources", "values"))) return Path.Combine(d.FullName, "Resources");
				foreach (var sub in d.GetDirectories())
					if (Directory.Exists(Path.Combine(sub.FullName, "Resources", "values")) && File.Exists(Path.Combine(sub.FullName, "Properties", "AndroidManifest.xml")))
						return Path.Combine(sub.FullName, "Resources");
			}
			return null;
		}

		private static string FindManifest(string resourceDir)
		{
			var candidates = new List<string> { Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"), Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml") };
			if (resourceDir != null) candidates.InsertRange(0, new[] { Path.Combine(resourceDir, "..", "Properties", "AndroidManifest.xml"), Path.Combine(resourceDir, "..", "AndroidManifest.xml") });
			return candidates.Select(Path.GetFullPath).FirstOrDefault(File.Exists);
		}

		private static IEnumerable<Type> SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
			catch (Exception) { return Enumerable.Empty<Type>(); }
		}

		/// <summary>A class named in the manifest: full name, ".Name" under the package, or the simple name.</summary>
		internal Type ResolveType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.StartsWith(".")) name = PackageName + name;
			var simple = name.Substring(name.LastIndexOf('.') + 1);
			var assemblies = Candidates().ToList();
			return assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
				?? assemblies.SelectMany(SafeTypes).FirstOrDefault(t => t.Name == simple && typeof(Java.Lang.Object).IsAssignableFrom(t));
		}

		private IEnumerable<Assembly> Candidates()
		{
			List<Assembly> app;
			lock (_appAssemblies) app = _appAssemblies.ToList();
			var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft")).ToList();
			foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				var n = Path.GetFileNameWithoutExtension(file);
				if (n.StartsWith("System") || n.StartsWith("Microsoft") || loaded.Any(a => a.GetName().Name == n)) continue;
				try { loaded.Add(Assembly.LoadFrom(file)); } catch (Exception) { }
			}
			return app.Concat(loaded).Distinct();
		}

		internal string Label(Type type)
		{
			var label = type.GetCustomAttribute<ActivityAttribute>()?.Label ?? Manifest?.Activities.FirstOrDefault(a => ResolveType(a.Name) == type).Label;
			try { return ResourceTable.Resolve(label) ?? type.Name; }
			catch (Exception) { return label; }
		}

		private string AppLabel
		{
			get
			{
				try { return ResourceTable.Resolve(Manifest?.Label) ?? PackageName; }
				catch (Exception) { return PackageName; }
			}
		}

		private void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { OnCrash(e); }
		}

		/// <summary>An exception on the UI thread stops the app, as on Android: its activities, dialogs and services are gone.</summary>
		internal void OnCrash(Exception e)
		{
			while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
			var text = e.GetType().FullName + ": " + e.Message;
			for (var c = e.InnerException; c != null; c = c.InnerException) text += "\nCaused by: " + c.GetType().FullName + ": " + c.Message;
			Android.Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: main\n" + text + "\n" + e.StackTrace);
			if (Crash != null) return;
			Crash = text;
			lock (_stack) _stack.Clear();
			lock (_dialogs) _dialogs.Clear();
			_services.Clear();
		}

		internal Java.Lang.Object SystemService(string name, Context context) => name switch
		{
			Context.NotificationService => _notifications,
			Context.PowerService => _power,
			Context.ConnectivityService => _connectivity,
			Context.LayoutInflaterService => LayoutInflater.From(context),
			Context.WindowService => (Java.Lang.Object)WindowManager,
			_ => null
		};

		internal bool IsTaskRoot(Activity a) { lock (_stack) return _stack.FirstOrDefault() == a; }
		internal void ShowDialog(Dialog d) { lock (_dialogs) { _dialogs.Remove(d); _dialogs.Add(d); } }
		internal void RemoveDialog(Dialog d) { lock (_dialogs) _dialogs.Remove(d); }
		internal void AddToast(string text) { lock (_toasts) _toasts.Add(text); Android.Util.Log.Info("Toast", text); }

		internal void StartActivity(Intent intent, int requestCode, Activity resultTo)
		{
			var type = intent.Component?.Type ?? ResolveType(intent.Component?.ClassName);
			if (type == null || !typeof(Activity).IsAssignableFrom(type))
				throw new ActivityNotFoundException("No Activity found to handle " + intent);
			intent.Component = new ComponentName(Application, type);
			Looper.Post(() => Launch(intent, requestCode, resultTo, null));
		}

		private void Launch(Intent intent, int requestCode, Activity resultTo, Activity instance)
		{
			var type = intent.Component.Type;
			lock (_appAssemblies) _appAssemblies.Add(type.Assembly);
			var singleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop;
			if ((intent.Flags & ActivityFlags.ClearTop) != 0 && instance == null)
			{
				var existing = Activities.LastOrDefault(a => a.GetType() == type);
				if (existing != null)
				{
					foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse()) DoFinish(above);
					if (singleTop) { NewIntent(existing, intent); return; }
					DoFinish(existing);
				}
			}
			var top = Top;
			if (singleTop && instance == null && top != null && top.GetType() == type) { NewIntent(top, intent); return; }
			Activity act;
			try { act = instance ?? (Activity)Activator.CreateInstance(type); }
			catch (TargetInvocationException e) { throw new Java.Lang.RuntimeException($"Unable to instantiate activity {intent.Component}: {e.InnerException?.GetType().FullName}: {e.InnerException?.Message}", e.InnerException); }
			act.BoundPhone = this;
			if (act.Intent == null || instance == null) act.Intent = intent;
			act.ResultTo = requestCode >= 0 ? resultTo : null;
			act.RequestCode = requestCode;
			act.Title ??= Label(type);
			if (top != null && top.State == LifeState.Resumed) top.PerformPause();
			lock (_stack) _stack.Add(act);
			act.PerformCreate();
			if (act.IsFinishing) return;
			act.PerformStart(false);
			act.PerformResume();
			if (top != null && top.State == LifeState.Paused) top.PerformStop();
		}

		private static void NewIntent(Activity a, Intent intent)
		{
			var resumed = a.State == LifeState.Resumed;
			if (resumed) a.PerformPause();
			a.PerformNewIntent(intent);
			if (resumed) a.PerformResume();
		}

		/// <summary>Removes a finishing activity; the one below comes back and gets the result first.</summary>
		internal void DoFinish(Activity act)
		{
			bool wasTop;
			lock (_stack)
			{
				if (!_stack.Contains(act)) return;
				wasTop = _stack[_stack.Count - 1] == act;
				_stack.Remove(act);
			}
			if (!act.IsFinishing) { act.IsFinishing = true; act.FinishCode = Result.Canceled; }
			lock (_dialogs) _dialogs.RemoveAll(d => d.Context == act);
			if (act.State == LifeState.Resumed) act.PerformPause();
			if (act.ResultTo != null && Activities.Contains(act.ResultTo))
				(act.ResultTo.PendingResults ??= new List<(int, Result, Intent)>()).Add((act.RequestCode, act.FinishCode, act.FinishData));
			var next = Top;
			if (wasTop && next != null)
			{
				if (next.State == LifeState.Stopped) next.PerformStart(true);
				if (next.State != LifeState.Resumed) next.PerformResume();
			}
			if (act.State == LifeState.Started || act.State == LifeState.Paused) act.PerformStop();
			if (act.State != LifeState.None) act.PerformDestroy();
		}

		private static Type ServiceType(Intent intent) => intent.Component?.Type != null && typeof(Service).IsAssignableFrom(intent.Component.Type) ? intent.Component.Type : null;

		private ServiceRecord ServiceFor(Type type, bool create)
		{
			if (_services.TryGetValue(type, out var r) || !create) return r;
			var s = (Service)Activator.CreateInstance(type, true);
			s.BoundPhone = this;
			_services[type] = r = new ServiceRecord { Instance = s };
			s.OnCreate();
			return r;
		}

		internal ComponentName StartService(Intent intent)
		{
			var type = ServiceType(intent);
			if (type == null) return null;
			Looper.Post(() =>
			{
				var r = ServiceFor(type, true);
				r.Started = true;
				r.Instance.OnStartCommand(intent, 0, ++r.StartId);
			});
			return new ComponentName(Application, type);
		}

		internal bool BindService(Intent intent, IServiceConnection conn, Bind flags)
		{
			var type = ServiceType(intent);
			if (type == null) return false;
			Looper.Post(() =>
			{
				var r = ServiceFor(type, (flags & Bind.AutoCreate) != 0);
				if (r == null) return;
				if (!r.Bound) { r.Binder = r.Instance.OnBind(intent); r.Bound = true; }
				r.Connections.Add(conn);
				if (r.Binder != null) conn.OnServiceConnected(new ComponentName(Application, type), r.Binder);
			});
			return true;
		}

		internal void UnbindService(IServiceConnection conn) => Looper.Post(() =>
		{
			foreach (var kv in _services.ToList())
			{
				if (!kv.Value.Connections.Remove(conn) || kv.Value.Connections.Count > 0) continue;
				kv.Value.Instance.OnUnbind(null);
				kv.Value.Bound = false;
				if (!kv.Value.Started) DestroyService(kv.Key);
			}
		});

		internal bool StopService(Type type)
		{
			if (type == null) return false;
			Looper.Post(() =>
			{
				if (!_services.TryGetValue(type, out var r)) return;
				r.Started = false;
				if (r.Connections.Count == 0) DestroyService(type);
			});
			return true;
		}

		private void DestroyService(Type type)
		{
			var s = _services[type].Instance;
			_services.Remove(type);
			s.OnDestroy();
		}

		/// <summary>Delivers on the UI thread to the receivers the manifest or the app's [IntentFilter] attributes declare for the action.</summary>
		internal void SendBroadcast(Intent intent) => Looper.Post(() =>
		{
			var types = intent.Component?.Type != null ? new List<Type> { intent.Component.Type } : Declared<BroadcastReceiver>(Manifest?.Receivers, intent.Action);
			foreach (var t in types)
				((BroadcastReceiver)Activator.CreateInstance(t, true)).OnReceive(Application, intent);
		});

		/// <summary>Firebase's token refresh: each service declared for com.google.firebase.INSTANCE_ID_EVENT hears OnTokenRefresh.</summary>
		internal void RefreshToken()
		{
			foreach (var t in Declared<Firebase.Iid.FirebaseInstanceIdService>(Manifest?.Services, "com.google.firebase.INSTANCE_ID_EVENT"))
				((Firebase.Iid.FirebaseInstanceIdService)ServiceFor(t, true).Instance).OnTokenRefresh();
		}

		private List<Type> Declared<T>(List<(string Name, string[] Actions)> manifest, string action)
		{
			var types = (manifest ?? new List<(string, string[])>()).Where(r => r.Actions.Contains(action)).Select(r => ResolveType(r.Name)).Where(t => t != null).ToList();
			List<Assembly> app;
			lock (_appAssemblies) app = _appAssemblies.ToList();
			types.AddRange(app.SelectMany(SafeTypes).Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract
				&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action))));
			return types.Where(t => typeof(T).IsAssignableFrom(t)).Distinct().ToList();
		}
	}

	/// <summary>What the phone reads from the app's AndroidManifest.xml.</summary>
	internal sealed class Manifest
	{
		public string Package, VersionName, Label;
		public int VersionCode;
		public readonly List<(string Name, string Label, bool Launcher, bool Exported)> Activities = new List<(string, string, bool, bool)>();
		public readonly List<(string Name, string[] Actions)> Receivers = new List<(string, string[])>();
		public readonly List<(string Name, string[] Actions)> Services = new List<(string, string[])>();

		private static string A(XmlElement e, string name) => e.Attributes.OfType<XmlAttribute>().FirstOrDefault(a => a.LocalName == name && a.Prefix != "tools")?.Value;
		private static List<string> Filter(XmlElement e, string tag) => e.GetElementsByTagName(tag).OfType<XmlElement>().Select(x => A(x, "name")).ToList();

		public static Manifest Load(string path)
		{
			var doc = new XmlDocument();
			doc.Load(path);
			var root = doc.DocumentElement;
			var m = new Manifest { Package = root.GetAttribute("package") is var p && p != "" ? p : null, VersionName = A(root, "versionName") };
			int.TryParse(A(root, "versionCode"), out m.VersionCode);
			foreach (XmlElement app in root.GetElementsByTagName("application")) m.Label = A(app, "label");
			foreach (XmlElement a in root.GetElementsByTagName("activity"))
				m.Activities.Add((A(a, "name"), A(a, "label"), Filter(a, "action").Contains(Intent.ActionMain) && Filter(a, "category").Contains(Intent.CategoryLauncher), A(a, "exported") == "true"));
			foreach (XmlElement r in root.GetElementsByTagName("receiver"))
				m.Receivers.Add((A(r, "name"), Filter(r, "action").ToArray()));
			foreach (XmlElement r in root.GetElementsByTagName("service"))
				m.Services.Add((A(r, "name"), Filter(r, "action").ToArray()));
			return m;
		}
	}
}
