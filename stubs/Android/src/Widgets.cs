// Stand-in for Android.Widget (Android SDK): text views, buttons, check boxes, radio groups, images, lists, spinners and grids with their adapters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text) { Text = text; }
		public IEnumerable<char> Text { get; }
	}
}

namespace Android.Widget
{
	public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
	public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
	public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
	public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } }

	public class TextView : View
	{
		private string _text = "";
		internal bool Password;
		public TextView(Context context) : base(context) { }
		public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
		public virtual string Text
		{
			get => _text;
			set
			{
				Touch();
				var changed = _text != (value ?? "");
				_text = value ?? "";
				if (changed) TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(_text));
			}
		}
		public void SetText(int resId) => Text = Context.GetString(resId);
		public string Hint { get; set; }
		public string Error { get; set; }
		public Typeface Typeface { get; set; }
	}

	public class EditText : TextView { public EditText(Context context) : base(context) { } }
	public class Button : TextView { public Button(Context context) : base(context) { } }

	public class CompoundButton : Button
	{
		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}

		private bool _checked;
		public CompoundButton(Context context) : base(context) { }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public virtual bool Checked
		{
			get => _checked;
			set
			{
				Touch();
				if (_checked == value) return;
				_checked = value;
				if (value && ParentGroup is RadioGroup group) group.OnChildChecked(this);
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}
		public virtual void Toggle() => Checked = !Checked;
		public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
	}

	public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } }

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public override void Toggle() { if (!Checked) Checked = true; }
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
		public int CheckedRadioButtonId => Children.OfType<RadioButton>().FirstOrDefault(r => r.Checked)?.Id ?? NoId;
		public void Check(int id) { if (FindViewById(id) is RadioButton r) r.Checked = true; else ClearCheck(); }
		public void ClearCheck() { foreach (var r in Children.OfType<RadioButton>()) r.Checked = false; }
		public override void AddView(View child, int index)
		{
			base.AddView(child, index);
			if (child is RadioButton r && r.Checked) OnChildChecked(r);
		}
		internal void OnChildChecked(CompoundButton selected) { foreach (var r in Children.OfType<RadioButton>()) if (r != selected) r.Checked = false; }
	}

	public class ImageView : View
	{
		internal string Drawable;
		public ImageView(Context context) : base(context) { }
		public void SetImageResource(int resId) { Touch(); Drawable = ResourceTable.Name(resId) ?? (resId == 0 ? null : "#" + resId); }
	}

	public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } }

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public bool Indeterminate { get; set; }
		public int Max { get; set; } = 100;
		public int Progress { get; set; }
	}

	public interface IAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		int GetItemViewType(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
	}

	public interface IListAdapter : IAdapter { bool IsEnabled(int position); }
	public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event Action Changed;
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
		public virtual int GetItemViewType(int position) => 0;
		public virtual int ViewTypeCount => 1;
		public virtual bool IsEnabled(int position) => true;
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? new Java.Lang.Object(this[position]);
	}

	public class ArrayAdapter : BaseAdapter
	{
		private readonly Context _context;
		private readonly int _resource;
		private int _dropDownResource;
		internal readonly List<object> Items;

		public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, new object[0]) { }
		public ArrayAdapter(Context context, int resource, IList objects)
		{
			_context = context; _resource = _dropDownResource = resource; Items = objects.Cast<object>().ToList();
		}
		public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) =>
			new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId));
		public void SetDropDownViewResource(int resource) => _dropDownResource = resource;
		public void Add(object item) { Items.Add(item); NotifyDataSetChanged(); }
		public void Clear() { Items.Clear(); NotifyDataSetChanged(); }
		public override int Count => Items.Count;
		public override Java.Lang.Object GetItem(int position) => Items[position] as Java.Lang.Object ?? new Java.Lang.Object(Items[position]);
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent) => Bind(_resource, position, convertView, parent);
		public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Bind(_dropDownResource, position, convertView, parent);
		private View Bind(int resource, int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.From(_context).Inflate(resource, parent, false);
			(view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1)).Text = Items[position]?.ToString();
			return view;
		}
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, (IList)objects.ToList()) { }
	}

	public abstract class AdapterView : ViewGroup
	{
		public interface IOnItemClickListener { void OnItemClick(AdapterView parent, View view, int position, long id); }
		public interface IOnItemLongClickListener { bool OnItemLongClick(AdapterView parent, View view, int position, long id); }
		public interface IOnItemSelectedListener
		{
			void OnItemSelected(AdapterView parent, View view, int position, long id);
			void OnNothingSelected(AdapterView parent);
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
		}

		/// <summary>What Xamarin's events install as the listener: adding a handler replaces a listener set before, and the other way round.</summary>
		private sealed class Relay : Java.Lang.Object, IOnItemClickListener, IOnItemLongClickListener, IOnItemSelectedListener
		{
			private readonly AdapterView _v;
			public Relay(AdapterView v) { _v = v; }
			public void OnItemClick(AdapterView p, View view, int pos, long id) => _v._itemClick?.Invoke(p, new ItemClickEventArgs(p, view, pos, id));
			public bool OnItemLongClick(AdapterView p, View view, int pos, long id)
			{
				var e = new ItemLongClickEventArgs(true, p, view, pos, id);
				_v._itemLongClick?.Invoke(p, e);
				return e.Handled;
			}
			public void OnItemSelected(AdapterView p, View view, int pos, long id) => _v._itemSelected?.Invoke(p, new ItemSelectedEventArgs(p, view, pos, id));
			public void OnNothingSelected(AdapterView p) { }
		}

		private EventHandler<ItemClickEventArgs> _itemClick;
		private EventHandler<ItemLongClickEventArgs> _itemLongClick;
		private EventHandler<ItemSelectedEventArgs> _itemSelected;
		private Relay _relay;
		internal IAdapter RawAdapter;
		internal bool Dirty;
		internal readonly List<View> Rows = new List<View>();
		private readonly List<int> _rowTypes = new List<int>();

		protected AdapterView(Context context) : base(context) { }
		public IOnItemClickListener OnItemClickListener { get; set; }
		public IOnItemLongClickListener OnItemLongClickListener { get; set; }
		public IOnItemSelectedListener OnItemSelectedListener { get; set; }
		public event EventHandler<ItemClickEventArgs> ItemClick { add { _itemClick += value; OnItemClickListener = _relay ??= new Relay(this); } remove { _itemClick -= value; } }
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick { add { _itemLongClick += value; OnItemLongClickListener = _relay ??= new Relay(this); } remove { _itemLongClick -= value; } }
		public event EventHandler<ItemSelectedEventArgs> ItemSelected { add { _itemSelected += value; OnItemSelectedListener = _relay ??= new Relay(this); } remove { _itemSelected -= value; } }
		public int Count => RawAdapter?.Count ?? 0;

		internal void SetRawAdapter(IAdapter adapter)
		{
			Touch();
			if (RawAdapter is BaseAdapter old) old.Changed -= MarkDirty;
			RawAdapter = adapter;
			if (adapter is BaseAdapter b) b.Changed += MarkDirty;
			RemoveAllViews();
			Rows.Clear();
			_rowTypes.Clear();
			Dirty = true;
		}

		private void MarkDirty() => Dirty = true;

		public bool PerformItemClick(View view, int position, long id)
		{
			if (OnItemClickListener == null) return false;
			OnItemClickListener.OnItemClick(this, view, position, id);
			return true;
		}

		internal bool PerformItemLongClick(View view, int position, long id) => OnItemLongClickListener?.OnItemLongClick(this, view, position, id) == true;

		/// <summary>Asks the adapter for every row, handing back the previous row view of the same type as convertView (as ListView recycles).</summary>
		internal virtual void Layout()
		{
			Dirty = false;
			RemoveAllViews();
			var count = RawAdapter?.Count ?? 0;
			for (var i = 0; i < count; i++)
			{
				var type = RawAdapter.GetItemViewType(i);
				var convert = i < Rows.Count && _rowTypes[i] == type ? Rows[i] : null;
				var row = RawAdapter.GetView(i, convert, this);
				if (row.ParentGroup != null) ((ViewGroup)row.ParentGroup).RemoveView(row);
				if (i < Rows.Count) { Rows[i] = row; _rowTypes[i] = type; } else { Rows.Add(row); _rowTypes.Add(type); }
				AddView(row);
			}
			if (Rows.Count > count) { Rows.RemoveRange(count, Rows.Count - count); _rowTypes.RemoveRange(count, _rowTypes.Count - count); }
		}
	}

	public abstract class AbsListView : AdapterView
	{
		protected AbsListView(Context context) : base(context) { }
		public IListAdapter Adapter { get => RawAdapter as IListAdapter; set => SetRawAdapter(value); }
	}

	public class ListView : AbsListView { public ListView(Context context) : base(context) { } }
	public class GridView : AbsListView { public GridView(Context context) : base(context) { } }

	/// <summary>Shows the selected row; like Android it reports the first selection after its adapter is set.</summary>
	public class Spinner : AdapterView
	{
		private int _reported = -1;
		internal List<string> Options = new List<string>();
		public Spinner(Context context) : base(context) { }
		public ISpinnerAdapter Adapter { get => RawAdapter as ISpinnerAdapter; set { SetRawAdapter(value); _reported = -1; SelectedItemPosition = 0; } }
		public int SelectedItemPosition { get; private set; }
		public void SetSelection(int position) { SelectedItemPosition = position; Dirty = true; }

		internal override void Layout()
		{
			Dirty = false;
			RemoveAllViews();
			Options.Clear();
			var count = RawAdapter?.Count ?? 0;
			for (var i = 0; i < count; i++)
			{
				var v = ((ISpinnerAdapter)RawAdapter).GetDropDownView(i, null, this);
				Options.Add((v as TextView ?? v.Find(x => x is TextView) as TextView)?.Text ?? "");
			}
			if (count == 0) return;
			SelectedItemPosition = Math.Clamp(SelectedItemPosition, 0, count - 1);
			var row = RawAdapter.GetView(SelectedItemPosition, null, this);
			AddView(row);
			if (_reported == SelectedItemPosition) return;
			_reported = SelectedItemPosition;
			OnItemSelectedListener?.OnItemSelected(this, row, SelectedItemPosition, RawAdapter.GetItemId(SelectedItemPosition));
		}
	}
}
