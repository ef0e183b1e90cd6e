// Stand-in for the libraries the app takes beside the Android SDK: AndroidX (AppCompat, Fragment, Lifecycle), Material, the support library, Google Play services, Firebase, ZXing and PRAPinnedListView; only what the app calls.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
	public class Toolbar : ViewGroup
	{
		private Action<View> _onNavigation;
		internal string NavigationIcon;
		internal Action<View> DefaultNavigation;
		internal Func<bool> UpShown;
		public Toolbar(Context context) : base(context) { }
		public string Title { get; set; }
		public void SetNavigationIcon(int resId) => NavigationIcon = Android.Content.Res.ResourceTable.Name(resId);
		public void SetNavigationOnClickListener(IOnClickListener listener) => _onNavigation = listener == null ? null : listener.OnClick;
		internal bool ShowsUp => _onNavigation != null || NavigationIcon != null || UpShown?.Invoke() == true;
		internal bool PerformNavigationClick()
		{
			var action = _onNavigation ?? DefaultNavigation;
			action?.Invoke(this);
			return action != null;
		}
	}

	public class AppCompatButton : Button { public AppCompatButton(Context context) : base(context) { } }
	public class AppCompatCheckBox : CheckBox { public AppCompatCheckBox(Context context) : base(context) { } }
}

namespace AndroidX.AppCompat.App
{
	public class ActionBar : Java.Lang.Object
	{
		private string _title;
		internal AndroidX.AppCompat.Widget.Toolbar Toolbar;
		internal bool HomeAsUp;
		internal string HomeAsUpIndicator;
		public string Title { get => Toolbar != null ? Toolbar.Title : _title; set { if (Toolbar != null) Toolbar.Title = value; else _title = value; } }
		public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = Android.Content.Res.ResourceTable.Name(resId);
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
		public void SetHomeButtonEnabled(bool enabled) { }
	}

	public class AppCompatActivity : Activity
	{
		private ActionBar _actionBar;
		public ActionBar SupportActionBar => _actionBar ??= new ActionBar { Title = Title };

		public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
		{
			var title = SupportActionBar.Title;
			_actionBar.Toolbar = toolbar;
			if (toolbar == null) return;
			toolbar.Title ??= title;
			toolbar.UpShown = () => _actionBar.HomeAsUp;
			toolbar.DefaultNavigation = v =>
			{
				var home = new Menu().Add(0, Android.Resource.Id.Home, 0, "home");
				if (!OnOptionsItemSelected(home) && _actionBar.HomeAsUp) OnSupportNavigateUp();
			};
		}

		/// <summary>Up with no parent activity declared: nothing happens.</summary>
		public virtual bool OnSupportNavigateUp() => false;
		internal override string ScreenTitle => _actionBar?.Title ?? Title;
	}

	public class AlertDialog : Dialog
	{
		protected internal AlertDialog(Context context, int themeResId = 0) : base(context, themeResId) { }
		public Button GetButton(int whichButton) => GetButtonCore(whichButton);
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => SetButtonCore(whichButton, text, handler);
		public void SetMessage(string message) => MessageText = message;
		public void SetView(View view) => SetContentView(view);

		public class Builder : Android.Host.AlertBuilder<Builder, AlertDialog>
		{
			public Builder(Context context) : base(context, 0) { }
			public Builder(Context context, int themeResId) : base(context, themeResId) { }
			protected override AlertDialog NewDialog() => new AlertDialog(Context, Theme);
		}
	}
}

namespace AndroidX.Fragment.App
{
	public class Fragment : Java.Lang.Object { }
	public class FragmentManager : Java.Lang.Object { }

	public abstract class FragmentPagerAdapter : Java.Lang.Object
	{
		protected FragmentPagerAdapter(FragmentManager fm) { }
		public abstract int Count { get; }
		public abstract Fragment GetItem(int position);
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
	}
}

namespace AndroidX.Lifecycle
{
	public abstract class ViewModel : Java.Lang.Object { }

	public class LiveData : Java.Lang.Object
	{
		private volatile Java.Lang.Object _value;
		public Java.Lang.Object Value => _value;
		protected void Set(Java.Lang.Object value) => _value = value;
	}

	public class MutableLiveData : LiveData
	{
		public void SetValue(Java.Lang.Object value) => Set(value);
	}
}

namespace Google.Android.Material.FloatingActionButton
{
	public class FloatingActionButton : ImageButton { public FloatingActionButton(Context context) : base(context) { } }
}

namespace Android.Support.V4.App
{
	public static class NotificationCompat
	{
		public class Builder : Java.Lang.Object
		{
			private readonly Notification _n = new Notification();
			public Builder(Context context) { }
			public Builder(Context context, string channelId) { _n.ChannelId = channelId; }
			public Builder SetSmallIcon(int icon) { _n.SmallIcon = Android.Content.Res.ResourceTable.Name(icon); return this; }
			public Builder SetContentTitle(string title) { _n.Title = title; return this; }
			public Builder SetContentText(string text) { _n.Text = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
			public Builder SetPriority(int priority) => this;
			public Builder SetVisibility(int visibility) => this;
			public Builder SetVibrate(long[] pattern) => this;
			public Builder SetLights(int argb, int onMs, int offMs) => this;
			public Builder SetSound(Android.Net.Uri sound) => this;
			public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
			public Builder SetChannelId(string channelId) { _n.ChannelId = channelId; return this; }
			public Notification Build() => _n;
		}
	}
}

namespace Android.Support.V4.Content
{
	public abstract class WakefulBroadcastReceiver : BroadcastReceiver
	{
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
	}

	/// <summary>The stand-in phone has Google Play services.</summary>
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
		public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
		public bool IsUserResolvableError(int errorCode) => errorCode >= 1 && errorCode <= 3;
		public string GetErrorString(int errorCode) => errorCode switch
		{
			0 => "SUCCESS", 1 => "SERVICE_MISSING", 2 => "SERVICE_VERSION_UPDATE_REQUIRED", 3 => "SERVICE_DISABLED", _ => "UNKNOWN_ERROR_CODE(" + errorCode + ")"
		};
	}
}

namespace Firebase.Iid
{
	/// <summary>This install's push token: made once per run, as the service hands out one per install.</summary>
	public sealed class FirebaseInstanceId : Java.Lang.Object
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
		private FirebaseInstanceId()
		{
			Id = Guid.NewGuid().ToString("N").Substring(0, 11);
			Token = Id + ":" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
		}
		public string Id { get; }
		public string Token { get; }
	}

	public abstract class FirebaseInstanceIdService : Service
	{
		public virtual void OnTokenRefresh() { }
		public sealed override IBinder OnBind(Intent intent) => null;
	}
}

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		public static void Initialize(Android.App.Application app) { }
	}
}

namespace PRAPinnedListView
{
	public interface IHeaderModel
	{
		bool IsSection { get; set; }
		int ListPosition { get; set; }
		int SectionPosition { get; set; }
	}
}
