// Stand-in for Android.Util, Android.Graphics, Android.Media and Android.Net (Android SDK): only what the app calls.
using System;
using System.Collections.Generic;

namespace Android.Util
{
	/// <summary>Logcat: lines kept in memory for the phone host's "log" command.</summary>
	public static class Log
	{
		internal static readonly List<string> Lines = new List<string>();
		private static int Write(char level, string tag, string msg)
		{
			lock (Lines)
			{
				Lines.Add($"{DateTime.Now:HH:mm:ss.fff} {level}/{tag}: {msg}");
				if (Lines.Count > 2000) Lines.RemoveRange(0, 1000);
			}
			return 1;
		}
		public static int Debug(string tag, string msg) => Write('D', tag, msg);
		public static int Info(string tag, string msg) => Write('I', tag, msg);
		public static int Warn(string tag, string msg) => Write('W', tag, msg);
		public static int Error(string tag, string msg) => Write('E', tag, msg);
	}

	public static class Patterns
	{
		/// <summary>Android's EMAIL_ADDRESS pattern.</summary>
		public static readonly Java.Util.Regex.Pattern EmailAddress = Java.Util.Regex.Pattern.Compile(
			"[a-zA-Z0-9\\+\\._\\%\\-\\+]{1,256}\\@[a-zA-Z0-9][a-zA-Z0-9\\-]{0,64}(\\.[a-zA-Z0-9][a-zA-Z0-9\\-]{0,25})+");
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels;
		public int HeightPixels;
		public float Density;
		public int DensityDpi;
	}
}

namespace Android.Graphics
{
	public sealed class Typeface : Java.Lang.Object
	{
		public string Name { get; }
		private Typeface(string name) { Name = name; }
		public static readonly Typeface Default = new Typeface("default");
		public static readonly Typeface Monospace = new Typeface("monospace");
		public override string ToString() => Name;
	}

	public struct Color
	{
		private readonly int _argb;
		public Color(int argb) { _argb = argb; }
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Transparent => new Color(0);
		public static explicit operator int(Color c) => c._argb;
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object { }
}

namespace Android.Media
{
	public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
			Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type == RingtoneType.Alarm ? "alarm_alert" : "ringtone"));
	}
}

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		private readonly string _text;
		private Uri(string text) { _text = text; }
		public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
		public override string ToString() => _text;
	}

	public sealed class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; internal set; }
	}

	public sealed class ConnectivityManager : Java.Lang.Object
	{
		internal Func<bool> Connected;
		public NetworkInfo ActiveNetworkInfo => Connected() ? new NetworkInfo { IsConnected = true } : null;
	}
}
