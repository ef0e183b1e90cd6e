// Stand-in for the phone's screen and touch (Android's system side): the line grammar that drives the app, and the screen printed as text.
//
// Lines (one command each; after each, the screen is printed):
//   type <view> <text>        set the text of an EditText (no text: clear it)
//   tap <view>                tap a view (buttons, check boxes, radio buttons, a toolbar, a view inside a list row)
//   pick <list> <row>         tap row <row> (from 0) of a ListView/GridView, or choose item <row> of a Spinner
//   longpick <list> <row>     long-press a list row
//   button <which>            press a button of the dialog on top: positive, negative, neutral, or its text
//   menu <item>               choose an options-menu item by id or title
//   back                      the back key (closes a cancelable dialog first)
//   up                        the toolbar's navigation (up) button
//   push <key=value,...>      deliver a push message (action com.google.android.c2dm.intent.RECEIVE) with these extras
//   token                     Firebase refreshes the push token (OnTokenRefresh of the services declared for it)
//   start <activity> [key=value,...]   start an activity by class name, with string extras (true/false: bool)
//   open <n>                  tap notification n (from 0)
//   wait <ms>                 let the phone run for ms milliseconds
//   until <ms> <text>         wait up to ms milliseconds for the screen to show text
//   network on|off            the phone's data connection
//   log [n]                   the last n logcat lines (default 20)
//   screen                    print the screen
//   quit                      stop reading lines
// <view> is the name of a view's id (as in @+id/name), a number for an id set in code, and "name#2" for the
// third view with that id on screen (as in list rows). Lines starting with # are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Android.Host
{
	public sealed partial class Phone
	{
		private sealed class HostError : Exception
		{
			public HostError(string message) : base(message) { }
		}

		/// <summary>Runs one line (grammar at the top of this file) and returns the screen after it, led by a "??" line when the line could not be done.</summary>
		public string Run(string line)
		{
			line = (line ?? "").Trim();
			if (line.Length == 0 || line.StartsWith("#")) return "";
			var sp = line.IndexOf(' ');
			var cmd = sp < 0 ? line : line.Substring(0, sp);
			var arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			if (cmd == "quit") return "bye";
			string note = null;
			try
			{
				if (cmd == "log") return Logcat(arg == "" ? 20 : Number(arg, "log [n]"));
				note = cmd switch
				{
					"screen" => null,
					"wait" => Wait(Number(arg, "wait <ms>")),
					"network" => Network(arg == "on"),
					"until" => Until(arg),
					"start" or "open" or "push" or "token" => Act(cmd, arg),
					_ when Crash != null => "?? the app has stopped",
					_ => Act(cmd, arg)
				};
			}
			catch (HostError e) { note = "?? " + e.Message; }
			Settle();
			return (note != null ? note + "\n" : "") + Screen();
		}

		/// <summary>Reads lines until the end or "quit", writing each line and the screen after it.</summary>
		public void RunLines(TextReader input, TextWriter output)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				var result = Run(line);
				if (result.Length == 0) continue;
				output.WriteLine("> " + line.Trim());
				output.WriteLine(result);
				output.Flush();
				if (result == "bye") return;
			}
		}

		/// <summary>The screen as text: the activity on top with its views, its menu, the dialog on top, new toasts and the notifications.</summary>
		public string Screen()
		{
			string text = null;
			if (!Looper.Invoke(() => { try { text = Render(true); } catch (Exception e) { OnCrash(e); text = Render(true); } }, TimeoutMs))
				return $"?? the UI thread gave no answer within {TimeoutMs} ms";
			return text;
		}

		private string Act(string cmd, string arg)
		{
			string note = null;
			return Looper.Invoke(() => note = Command(cmd, arg), TimeoutMs) ? note : $"?? the UI thread gave no answer within {TimeoutMs} ms";
		}

		private string Network(bool on) { NetworkConnected = on; return null; }

		private static string Wait(int ms) { Thread.Sleep(ms); return null; }

		private static string Logcat(int n)
		{
			lock (Android.Util.Log.Lines) return string.Join("\n", Android.Util.Log.Lines.Skip(Math.Max(0, Android.Util.Log.Lines.Count - n)));
		}

		private void Settle() => Looper.WaitIdle(30, 3000);

		private static int Number(string s, string usage) => int.TryParse(s, out var n) ? n : throw new HostError("usage: " + usage);

		private string Until(string arg)
		{
			var sp = arg.IndexOf(' ');
			var ms = Number(sp < 0 ? arg : arg.Substring(0, sp), "until <ms> <text>");
			var wanted = sp < 0 ? "" : arg.Substring(sp + 1);
			var end = Environment.TickCount64 + ms;
			while (true)
			{
				string text = null;
				Looper.Invoke(() => { try { text = Render(false); } catch (Exception) { } }, TimeoutMs);
				if (text != null && text.Contains(wanted)) return null;
				if (Environment.TickCount64 > end) return $"?? \"{wanted}\" not on screen after {ms} ms";
				Thread.Sleep(50);
			}
			return null;
		}

		private string Command(string cmd, string arg)
		{
			try
			{
				var top = Top;
				var dialog = TopDialog();
				if (top == null && cmd != "push" && cmd != "open" && cmd != "start" && cmd != "token") throw new HostError("no activity on screen");
				switch (cmd)
				{
					case "type":
						{
							var sp = arg.IndexOf(' ');
							var view = FindView(sp < 0 ? arg : arg.Substring(0, sp)) as TextView ?? throw new HostError(arg + " is not a text field");
							if (!view.Enabled) throw new HostError(arg + " is disabled");
							view.Text = sp < 0 ? "" : arg.Substring(sp + 1);
							return null;
						}
					case "tap": return Tap(FindView(arg), arg);
					case "pick":
					case "longpick":
						{
							var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
							if (parts.Length != 2) throw new HostError($"usage: {cmd} <list> <row>");
							var list = FindView(parts[0]) as AdapterView ?? throw new HostError(parts[0] + " is not a list");
							var row = Number(parts[1], cmd + " <list> <row>");
							if (row < 0 || row >= list.Count) throw new HostError($"{parts[0]} has no row {row}");
							if (!list.Enabled) throw new HostError(parts[0] + " is disabled");
							if (list is Spinner spinner) { spinner.SetSelection(row); return null; }
							var rowView = list.Rows.ElementAtOrDefault(row);
							var id = list.RawAdapter.GetItemId(row);
							if (cmd == "pick") return list.PerformItemClick(rowView, row, id) ? null : "(nothing happens)";
							return list.PerformItemLongClick(rowView, row, id) || rowView?.PerformLongClick() == true ? null : "(nothing happens)";
						}
					case "button":
						{
							if (dialog == null) throw new HostError("no dialog on screen");
							var which = arg == "positive" ? -1 : arg == "negative" ? -2 : arg == "neutral" ? -3
								: dialog.Buttons.FirstOrDefault(b => string.Equals(b.Value.Button.Text, arg, StringComparison.OrdinalIgnoreCase)).Key;
							if (!dialog.Buttons.TryGetValue(which, out var b)) throw new HostError("the dialog has no button " + arg);
							if (!b.Button.Enabled) throw new HostError("button " + arg + " is disabled");
							dialog.Press(which);
							return null;
						}
					case "menu":
						{
							if (dialog != null) throw new HostError("a dialog covers the menu");
							var item = EnsureMenu(top).Items.FirstOrDefault(i => i.IsVisible && (IdName(i.ItemId) == arg || string.Equals(i.Title, arg, StringComparison.OrdinalIgnoreCase)))
								?? throw new HostError("no menu item " + arg);
							if (!item.IsEnabled) throw new HostError("menu item " + arg + " is disabled");
							if (!top.OnOptionsItemSelected(item)) top.FragmentManager.Added.Where(f => f.HasOptionsMenu).Any(f => f.OnOptionsItemSelected(item));
							return null;
						}
					case "back":
						if (dialog == null) top.OnBackPressed();
						else if (dialog.IsCancelable) dialog.Cancel();
						else return "(the dialog cannot be cancelled)";
						return null;
					case "up":
						if (dialog != null) throw new HostError("a dialog covers the toolbar");
						if (top is AppCompatActivity ac && ac.SupportActionBar.Toolbar != null && ac.SupportActionBar.Toolbar.PerformNavigationClick()) return null;
						if (top is AppCompatActivity ab && ab.SupportActionBar.HomeAsUp) { if (!top.OnOptionsItemSelected(new Android.Views.Menu().Add(0, Android.Resource.Id.Home, 0, "home"))) ab.OnSupportNavigateUp(); return null; }
						throw new HostError("no up button");
					case "push":
						SendBroadcast(Extras(new Intent("com.google.android.c2dm.intent.RECEIVE"), arg));
						return null;
					case "token":
						RefreshToken();
						return null;
					case "start":
						{
							var sp = arg.IndexOf(' ');
							var name = sp < 0 ? arg : arg.Substring(0, sp);
							var type = ResolveType(name);
							if (type == null || !typeof(Activity).IsAssignableFrom(type)) throw new HostError("no activity " + name);
							// Like a phone, the host starts from outside only the activities the app exports.
							if (Manifest?.Activities.Any(a => a.Exported && ResolveType(a.Name) == type) != true) throw new HostError(name + " is not exported by the app");
							Crash = null;
							Launch(Extras(new Intent(Intent.ActionMain) { Component = new ComponentName(Application, type) }, sp < 0 ? "" : arg.Substring(sp + 1)), -1, null, null);
							return null;
						}
					case "open":
						{
							(int Id, Notification N) entry;
							lock (_notifications.Active) entry = _notifications.Active.ElementAtOrDefault(Number(arg, "open <n>"));
							if (entry.N == null) throw new HostError("no notification " + arg);
							if (entry.N.AutoCancel) _notifications.Cancel(entry.Id);
							Crash = null;
							entry.N.ContentIntent?.Send();
							return null;
						}
					default: throw new HostError("unknown command " + cmd + " (type, tap, pick, longpick, button, menu, back, up, push, token, start, open, wait, until, network, log, screen, quit)");
				}
			}
			catch (HostError e) { return "?? " + e.Message; }
			catch (Exception e) { OnCrash(e); return null; }
		}

		private static Intent Extras(Intent intent, string pairs)
		{
			foreach (var kv in Regex.Split(pairs, @",(?=\s*[\w.\-]+=)").Where(s => s.Contains('=')))
			{
				var key = kv.Substring(0, kv.IndexOf('=')).Trim();
				var value = kv.Substring(kv.IndexOf('=') + 1);
				if (value == "true" || value == "false") intent.PutExtra(key, value == "true");
				else intent.PutExtra(key, value);
			}
			return intent;
		}

		private static string Tap(View view, string spec)
		{
			if (!view.Enabled) throw new HostError(spec + " is disabled");
			if (view is Toolbar toolbar) return toolbar.PerformNavigationClick() ? null : "(nothing happens)";
			if (view.PerformClick()) return null;
			for (var v = view; v?.ParentGroup != null; v = v.ParentGroup)
				if (v.ParentGroup is AdapterView list && list.Rows.IndexOf(v) is var row && row >= 0)
					return list.PerformItemClick(v, row, list.RawAdapter.GetItemId(row)) ? null : "(nothing happens)";
			return "(nothing happens)";
		}

		private Dialog TopDialog()
		{
			var top = Top;
			lock (_dialogs) return _dialogs.LastOrDefault(d => d.Context == top || !(d.Context is Activity));
		}

		private Android.Views.Menu EnsureMenu(Activity a)
		{
			if (a.OptionsMenu != null) return a.OptionsMenu;
			var menu = new Android.Views.Menu();
			if (a.OnCreateOptionsMenu(menu))
			{
				foreach (var f in a.FragmentManager.Added.Where(f => f.HasOptionsMenu).ToList()) f.OnCreateOptionsMenu(menu, a.MenuInflater);
				a.OnPrepareOptionsMenu(menu);
			}
			else menu.Clear();
			return a.OptionsMenu = menu;
		}

		private static string IdName(int id)
		{
			if (id == View.NoId) return null;
			var name = ResourceTable.Name(id);
			return name == null ? id.ToString() : name.StartsWith("android:text") || name == "android:content" ? null : name;
		}

		/// <summary>Lets every list whose data changed ask its adapter for rows again, as Android's layout pass does.</summary>
		private static void LayoutAll(View root)
		{
			for (var pass = 0; pass < 5; pass++)
			{
				var dirty = All(root, false).OfType<AdapterView>().Where(a => a.Dirty).ToList();
				if (dirty.Count == 0) return;
				foreach (var list in dirty) list.Layout();
			}
		}

		private static IEnumerable<View> All(View v, bool visibleOnly)
		{
			if (visibleOnly && v.Visibility != ViewStates.Visible) yield break;
			yield return v;
			foreach (var c in v.Children.ToList())
				foreach (var d in All(c, visibleOnly)) yield return d;
		}

		private View FindView(string spec)
		{
			var hash = spec.LastIndexOf('#');
			var name = hash > 0 ? spec.Substring(0, hash) : spec;
			var index = hash > 0 ? Number(spec.Substring(hash + 1), "<view>#<n>") : 0;
			var dialog = TopDialog();
			var root = dialog?.Root ?? Top.Content;
			LayoutAll(root);
			return All(root, true).Where(v => v.Id != View.NoId && (IdName(v.Id) == name || v.Id.ToString() == name)).ElementAtOrDefault(index)
				?? throw new HostError($"no view {spec} on screen" + (dialog != null ? " (a dialog is on top)" : ""));
		}

		private string Render(bool takeToasts)
		{
			var sb = new StringBuilder();
			var top = Top;
			if (Crash != null) sb.AppendLine($"!! {AppLabel} has stopped").AppendLine(Crash);
			else if (top == null) sb.AppendLine("(home screen: the app shows no activity)");
			else
			{
				LayoutAll(top.Content);
				sb.AppendLine($"== {top.GetType().Name}: {top.ScreenTitle}");
				foreach (var c in top.Content.Children) RenderView(sb, c, 1);
				var items = EnsureMenu(top).Items.Where(i => i.IsVisible).ToList();
				if (items.Count > 0) sb.AppendLine("menu: " + string.Join(" | ", items.Select(i => $"[{IdName(i.ItemId)}] {i.Title}" + (i.IsEnabled ? "" : " (disabled)"))));
				var dialog = TopDialog();
				if (dialog != null) RenderDialog(sb, dialog);
			}
			lock (_toasts) { foreach (var t in _toasts) sb.AppendLine("toast: " + t); if (takeToasts) _toasts.Clear(); }
			lock (_notifications.Active)
				for (var i = 0; i < _notifications.Active.Count; i++) sb.AppendLine($"notification {i}: {_notifications.Active[i].Notification}");
			return sb.ToString().TrimEnd('\n', '\r');
		}

		private void RenderDialog(StringBuilder sb, Dialog d)
		{
			int beneath;
			lock (_dialogs) beneath = _dialogs.Count(x => x != d && (x.Context == Top || !(x.Context is Activity)));
			sb.AppendLine("-- dialog" + (d.TitleText != null ? $" \"{d.TitleText}\"" : "") + (beneath > 0 ? $" ({beneath} more beneath)" : ""));
			if (d.MessageText != null) sb.AppendLine("  " + d.MessageText.Replace("\n", "\n  "));
			if (d is ProgressDialog p) sb.AppendLine(p.Style == ProgressDialogStyle.Horizontal && !p.Indeterminate ? $"  progress {p.Progress}/{p.Max}" : "  (working...)");
			LayoutAll(d.Root);
			foreach (var c in d.Root.Children) RenderView(sb, c, 1);
			if (d.Buttons.Count > 0)
				sb.AppendLine("  buttons: " + string.Join(" | ", d.Buttons.Reverse().Select(b =>
					$"[{(b.Key == -1 ? "positive" : b.Key == -2 ? "negative" : "neutral")}] {b.Value.Button.Text}" + (b.Value.Button.Enabled ? "" : " (disabled)"))));
		}

		private static void RenderView(StringBuilder sb, View v, int indent)
		{
			if (v.Visibility != ViewStates.Visible) return;
			var line = Describe(v);
			if (line != null) { sb.Append(' ', indent * 2).AppendLine(line); indent++; }
			if (v is Spinner) return;
			if (v is AdapterView list)
			{
				for (var i = 0; i < list.Rows.Count; i++)
					sb.Append(' ', indent * 2).AppendLine($"row {i}: " + string.Join(" ", All(list.Rows[i], true).Select(Describe).Where(s => s != null)));
				return;
			}
			foreach (var c in v.Children) RenderView(sb, c, indent);
		}

		private static string Describe(View v)
		{
			var id = IdName(v.Id);
			var kind = v.TagName ?? v.GetType().Name;
			var idText = id == null ? "" : $" [{id}]";
			string s;
			switch (v)
			{
				case Toolbar tb: s = id == null ? null : $"{kind}{idText}" + (tb.ShowsUp ? " (up)" : ""); break;
				case TextView tv:
					if (id == null && tv.Text.Length == 0) return null;
					var text = tv.Password ? new string('•', tv.Text.Length) : tv.Text;
					s = kind + idText + (tv is RadioButton r ? (r.Checked ? " (•)" : " ( )") : tv is CompoundButton cb ? (cb.Checked ? " [x]" : " [ ]") : "") + $" \"{text}\"";
					if (tv.Text.Length == 0 && tv.Hint != null) s += $" hint \"{tv.Hint}\"";
					if (tv.Error != null) s += $" error \"{tv.Error}\"";
					break;
				case ImageView iv: s = id == null ? null : kind + idText + (iv.Drawable != null ? " @" + iv.Drawable : ""); break;
				case Spinner sp: s = $"{kind}{idText} \"{sp.Options.ElementAtOrDefault(sp.SelectedItemPosition)}\" of {string.Join("|", sp.Options)}"; break;
				case AdapterView av: s = $"{kind}{idText} {av.Rows.Count} rows"; break;
				case ProgressBar pb: s = id == null ? null : kind + idText + (pb.Indeterminate ? "" : $" {pb.Progress}/{pb.Max}"); break;
				default: s = id == null ? null : kind + idText; break;
			}
			return s == null ? null : s + (v.Enabled ? "" : " (disabled)");
		}
	}
}
