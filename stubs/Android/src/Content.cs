// Stand-in for Android.Content and Android.Content.PM (Android SDK): contexts, intents, service binding, dialog interfaces, receivers, package info.
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string LayoutInflaterService = "layout_inflater";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string WindowService = "window";

		internal Phone BoundPhone;
		internal Phone BoundPhoneOrCurrent => BoundPhone ?? Looper.MyLooper()?.Owner ?? Phone.Last;
		internal Phone Phone => BoundPhoneOrCurrent ?? throw new InvalidOperationException("No phone is running");

		public virtual Resources Resources => Phone.Resources;
		public string GetString(int resId) => Resources.GetString(resId);
		public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
		public string GetText(int resId) => Resources.GetText(resId);
		public virtual string PackageName => Phone.PackageName;
		public virtual PackageManager PackageManager => Phone.PackageManager;
		public virtual Context ApplicationContext => Phone.Application;
		public virtual Java.Lang.Object GetSystemService(string name) => Phone.SystemService(name, this);
		public virtual void StartActivity(Intent intent) => Phone.StartActivity(intent, -1, null);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
		public virtual ComponentName StartService(Intent service) => Phone.StartService(service);
		public virtual bool StopService(Intent service) => Phone.StopService(service.Component?.Type);
		public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Phone.BindService(service, conn, flags);
		public virtual void UnbindService(IServiceConnection conn) => Phone.UnbindService(conn);
		public virtual void SendBroadcast(Intent intent) => Phone.SendBroadcast(intent);
	}

	public class ContextWrapper : Context { }

	[Flags]
	public enum ActivityFlags
	{
		ClearTask = 0x8000, ReorderToFront = 0x20000, ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000, NoHistory = 0x40000000
	}

	[Flags]
	public enum Bind { AutoCreate = 1, DebugUnbind = 2, NotForeground = 4, AboveClient = 8, Important = 64 }

	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		internal readonly Type Type;
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName(Context pkg, Type cls) : this(pkg?.PackageName, cls.FullName) { Type = cls; }
		public string PackageName { get; }
		public string ClassName { get; }
		public override string ToString() => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";

		private Bundle _extras;
		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
		public Intent(Intent o) { Action = o.Action; Component = o.Component; Flags = o.Flags; if (o._extras != null) PutExtras(o._extras); }

		public string Action { get; set; }
		public ComponentName Component { get; set; }
		public ActivityFlags Flags { get; set; }
		public Bundle Extras => _extras;
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		private Intent Put(string name, object value) { (_extras ??= new Bundle()).Map[name] = value; return this; }
		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, long value) => Put(name, value);
		public Intent PutExtra(string name, double value) => Put(name, value);
		public Intent PutExtra(string name, string[] value) => Put(name, value);
		public Intent PutExtra(string name, Bundle value) => Put(name, value);
		public Intent PutExtras(Bundle extras) { foreach (var kv in extras.Map) Put(kv.Key, kv.Value); return this; }
		public string GetStringExtra(string name) => _extras?.Get<string>(name, null);
		public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.Get(name, defaultValue);
		public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.Get(name, defaultValue);
		public string[] GetStringArrayExtra(string name) => _extras?.Get<string[]>(name, null);
		public override string ToString() => $"Intent {{ act={Action} cmp={Component?.ClassName} flg={Flags} {_extras} }}";
	}

	public interface IServiceConnection
	{
		void OnServiceConnected(ComponentName name, IBinder service);
		void OnServiceDisconnected(ComponentName name);
	}

	public interface IDialogInterface
	{
		void Cancel();
		void Dismiss();
	}

	public interface IDialogInterfaceOnShowListener { void OnShow(IDialogInterface dialog); }
	public interface IDialogInterfaceOnDismissListener { void OnDismiss(IDialogInterface dialog); }
	public interface IDialogInterfaceOnCancelListener { void OnCancel(IDialogInterface dialog); }

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Locale = 4, Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; internal set; }
		public string VersionName { get; internal set; }
		public int VersionCode { get; internal set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		internal Func<PackageInfo> Info;
		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			var info = Info();
			return info.PackageName == packageName ? info : throw new NameNotFoundException(packageName);
		}
	}
}
