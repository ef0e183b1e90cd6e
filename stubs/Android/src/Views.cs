// Stand-in for Android.Views (Android SDK): the view tree, layout inflation from the app's layout files, menus from its menu files, the window manager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public interface IViewParent { }

	public class CalledFromWrongThreadException : Java.Lang.RuntimeException
	{
		public CalledFromWrongThreadException() : base("Only the original thread that created a view hierarchy can touch its views.") { }
	}

	public class View : Java.Lang.Object
	{
		public interface IOnClickListener { void OnClick(View v); }
		public interface IOnLongClickListener { bool OnLongClick(View v); }

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public const int NoId = -1;
		internal string TagName;
		internal bool WindowRoot;
		internal ViewGroup ParentGroup;
		private ViewStates _visibility;
		private bool _disabled;
		private Action<View> _onClick;
		private Func<View, bool> _onLongClick;
		private EventHandler _click;
		private EventHandler<LongClickEventArgs> _longClick;

		public View(Context context) { Context = context; Id = NoId; }
		public Context Context { get; }
		public virtual int Id { get; set; }
		public IViewParent Parent => ParentGroup;
		public Java.Lang.Object Tag { get; set; }
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public ViewStates Visibility { get => _visibility; set { Touch(); _visibility = value; } }
		public virtual bool Enabled { get => !_disabled; set { Touch(); _disabled = !value; } }

		public event EventHandler Click
		{
			add { _click += value; _onClick = v => _click?.Invoke(v, EventArgs.Empty); Clickable = true; }
			remove { _click -= value; }
		}

		public event EventHandler<LongClickEventArgs> LongClick
		{
			add { _longClick += value; _onLongClick = v => { var e = new LongClickEventArgs(true); _longClick?.Invoke(v, e); return e.Handled; }; LongClickable = true; }
			remove { _longClick -= value; }
		}

		public virtual bool PerformClick() { if (_onClick == null) return false; _onClick(this); return true; }
		public bool PerformLongClick() => _onLongClick != null && _onLongClick(this);

		public View FindViewById(int id) => Find(v => v.Id == id);
		public T FindViewById<T>(int id) where T : View => Cast<T>(FindViewById(id));

		internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;
		internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();
		internal bool Attached => ParentGroup?.Attached ?? WindowRoot;

		/// <summary>Views in a window may be changed on the UI thread only, as on Android.</summary>
		internal void Touch()
		{
			if (Attached && Context?.BoundPhoneOrCurrent?.Looper.IsCurrent == false) throw new CalledFromWrongThreadException();
		}

		internal static T Cast<T>(View v) where T : View =>
			v == null || v is T ? (T)v : throw new InvalidCastException($"View {ResourceTable.Name(v.Id) ?? v.Id.ToString()} is a {v.GetType().Name}, not a {typeof(T).Name}");
	}

	public class ViewGroup : View, IViewParent
	{
		private readonly List<View> _children = new List<View>();
		public ViewGroup(Context context) : base(context) { }
		internal override IEnumerable<View> Children => _children;
		public virtual void AddView(View child) => AddView(child, -1);
		public virtual void AddView(View child, int index)
		{
			if (child.ParentGroup != null) throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			Touch();
			child.ParentGroup = this;
			if (index < 0) _children.Add(child); else _children.Insert(index, child);
		}
		public virtual void RemoveView(View child) { Touch(); if (_children.Remove(child)) child.ParentGroup = null; }
		public virtual void RemoveAllViews() { Touch(); foreach (var c in _children) c.ParentGroup = null; _children.Clear(); }
		public void RemoveAllViewsInLayout() => RemoveAllViews();
		internal override View Find(Func<View, bool> match) => match(this) ? this : _children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);
	}

	public class LayoutInflater : Java.Lang.Object
	{
		private const string AndroidNs = "http://schemas.android.com/apk/res/android";
		private static readonly Dictionary<string, Type> ViewTypes = typeof(View).Assembly.GetTypes()
			.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

		internal LayoutInflater(Context context) { Context = context; }
		public Context Context { get; }
		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			View view;
			if (resource >> 24 == 1) view = new TextView(Context) { Id = Android.Resource.Id.Text1, TagName = "TextView" };
			else
			{
				var xml = ResourceTable.Xml(resource, "layout");
				if (xml.Name == "merge")
				{
					if (root == null || !attachToRoot) throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
					foreach (var child in Elements(xml)) root.AddView(Build(child));
					return root;
				}
				view = Build(xml);
			}
			if (root == null || !attachToRoot) return view;
			root.AddView(view);
			return root;
		}

		private static IEnumerable<XmlElement> Elements(XmlElement e) => e.ChildNodes.OfType<XmlElement>().Where(c => c.Name != "requestFocus" && c.Name != "tag");

		private View Build(XmlElement e)
		{
			if (e.Name == "include")
			{
				var included = Inflate(ResourceTable.Ref(e.GetAttribute("layout")), null, false);
				Apply(included, e);
				return included;
			}
			var name = e.Name.Substring(e.Name.LastIndexOf('.') + 1);
			var key = name == "Button" ? "AppCompatButton" : name == "CheckBox" ? "AppCompatCheckBox" : name;
			var view = (View)Activator.CreateInstance(ViewTypes.TryGetValue(key, out var t) ? t : typeof(ViewGroup), Context);
			view.TagName = name;
			Apply(view, e);
			if (view is ViewGroup g) foreach (var child in Elements(e)) g.AddView(Build(child));
			return view;
		}

		private static void Apply(View view, XmlElement e)
		{
			foreach (XmlAttribute a in e.Attributes)
			{
				if (a.Prefix == "tools" || a.Prefix == "xmlns" || a.Name == "xmlns") continue;
				var v = a.Value;
				var text = view as TextView;
				switch (a.LocalName)
				{
					case "id": view.Id = ResourceTable.Ref(v); break;
					case "text" when text != null: text.Text = ResourceTable.Resolve(v); break;
					case "hint" when text != null: text.Hint = ResourceTable.Resolve(v); break;
					case "title" when view is AndroidX.AppCompat.Widget.Toolbar tb: tb.Title = ResourceTable.Resolve(v); break;
					case "inputType" when text != null: text.Password = v.Contains("Password"); break;
					case "password" when text != null: text.Password = v == "true"; break;
					case "visibility": view.Visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible; break;
					case "enabled": view.Enabled = v != "false"; break;
					case "checked" when view is CompoundButton cb: cb.Checked = v == "true"; break;
					case "src" when view is ImageView iv: iv.SetImageResource(ResourceTable.Ref(v)); break;
					case "entries" when view is AdapterView av: av.SetRawAdapter(new ArrayAdapter(view.Context, Android.Resource.Layout.SimpleListItem1, view.Context.Resources.GetStringArray(ResourceTable.Ref(v)))); break;
				}
			}
		}
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		int GroupId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		IMenuItem SetTitle(string title);
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
	}

	public interface IMenu
	{
		IMenuItem Add(string title);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
		void Clear();
		void RemoveItem(int id);
	}

	internal sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		internal string Title;
		public int ItemId { get; internal set; }
		public int GroupId { get; internal set; }
		public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public IMenuItem SetTitle(string title) { Title = title; return this; }
		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
	}

	internal sealed class Menu : Java.Lang.Object, IMenu
	{
		internal readonly List<MenuItem> Items = new List<MenuItem>();
		public IMenuItem Add(string title) => Add(0, 0, 0, title);
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem { GroupId = groupId, ItemId = itemId, Title = title };
			Items.Add(item);
			return item;
		}
		public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
		public IMenuItem GetItem(int index) => Items[index];
		public int Size() => Items.Count;
		public void Clear() => Items.Clear();
		public void RemoveItem(int id) => Items.RemoveAll(i => i.ItemId == id);
	}

	public class MenuInflater : Java.Lang.Object
	{
		private readonly Context _context;
		internal MenuInflater(Context context) { _context = context; }

		public void Inflate(int menuRes, IMenu menu)
		{
			foreach (XmlElement item in ResourceTable.Xml(menuRes, "menu").GetElementsByTagName("item"))
			{
				var added = menu.Add(0, ResourceTable.Ref(Attr(item, "id")), 0, ResourceTable.Resolve(Attr(item, "title")));
				added.SetVisible(Attr(item, "visible") != "false").SetEnabled(Attr(item, "enabled") != "false");
			}
		}

		private static string Attr(XmlElement e, string name) => e.Attributes.OfType<XmlAttribute>().FirstOrDefault(a => a.LocalName == name && a.Prefix != "tools")?.Value;
	}

	public sealed class Display : Java.Lang.Object
	{
		public void GetMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = 1080;
			outMetrics.HeightPixels = 1920;
			outMetrics.Density = 2.625f;
			outMetrics.DensityDpi = 420;
		}
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}
}
