// Stand-in for Android.App dialogs and Android.Widget.Toast (Android SDK): dialogs with title, message, buttons, progress and content views, shown on the phone's screen.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		internal readonly FrameLayout Root;
		internal readonly SortedDictionary<int, (Button Button, EventHandler<DialogClickEventArgs> Handler)> Buttons = new SortedDictionary<int, (Button, EventHandler<DialogClickEventArgs>)>();
		internal string TitleText, MessageText;
		internal bool IsCancelable = true;
		private IDialogInterfaceOnShowListener _onShow;
		private IDialogInterfaceOnDismissListener _onDismiss;
		private IDialogInterfaceOnCancelListener _onCancel;

		public Dialog(Context context) : this(context, 0) { }
		public Dialog(Context context, int themeResId)
		{
			if (Looper.MyLooper() == null) throw new Java.Lang.RuntimeException("Can't create handler inside thread that has not called Looper.prepare()");
			Context = context;
			Root = new FrameLayout(context) { WindowRoot = true };
		}

		public Context Context { get; }
		public bool IsShowing { get; private set; }
		public event EventHandler ShowEvent, DismissEvent, CancelEvent;

		public virtual void Show()
		{
			if (IsShowing) return;
			IsShowing = true;
			Context.Phone.ShowDialog(this);
			_onShow?.OnShow(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Context.Phone.RemoveDialog(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
			_onDismiss?.OnDismiss(this);
		}

		public virtual void Cancel()
		{
			CancelEvent?.Invoke(this, EventArgs.Empty);
			_onCancel?.OnCancel(this);
			Dismiss();
		}

		public void SetCancelable(bool flag) => IsCancelable = flag;
		public void SetCanceledOnTouchOutside(bool cancel) { }
		public virtual void SetTitle(string title) => TitleText = title;
		public void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));
		public void SetContentView(View view) { Root.RemoveAllViews(); Root.AddView(view); }
		public void SetContentView(int layoutResID) { Root.RemoveAllViews(); LayoutInflater.From(Context).Inflate(layoutResID, Root, true); }
		public View FindViewById(int id) => Root.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => View.Cast<T>(FindViewById(id));
		public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _onShow = listener;
		public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _onDismiss = listener;
		public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _onCancel = listener;

		internal void SetButtonCore(int which, string text, EventHandler<DialogClickEventArgs> handler) =>
			Buttons[which] = (new Button(Context) { Text = text, Id = which }, handler);
		internal Button GetButtonCore(int which) => Buttons.TryGetValue(which, out var b) ? b.Button : null;

		/// <summary>A press of an alert button: its handler runs, then the dialog closes.</summary>
		internal void Press(int which)
		{
			Buttons[which].Handler?.Invoke(this, new DialogClickEventArgs(which));
			Dismiss();
		}
	}

	public class AlertDialog : Dialog
	{
		protected internal AlertDialog(Context context, int themeResId = 0) : base(context, themeResId) { }
		public Button GetButton(int whichButton) => GetButtonCore(whichButton);
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => SetButtonCore(whichButton, text, handler);
		public virtual void SetMessage(string message) => MessageText = message;
		public void SetView(View view) => SetContentView(view);

		public class Builder : AlertBuilder<Builder, AlertDialog>
		{
			public Builder(Context context) : base(context, 0) { }
			public Builder(Context context, int themeResId) : base(context, themeResId) { }
			protected override AlertDialog NewDialog() => new AlertDialog(Context, Theme);
		}
	}

	public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
		public ProgressDialog(Context context, int theme) : base(context, theme) { }
		internal ProgressDialogStyle Style;
		public bool Indeterminate { get; set; }
		public int Max { get; set; } = 100;
		public int Progress { get; set; }
		public void SetProgressStyle(ProgressDialogStyle style) => Style = style;
		public void SetProgressNumberFormat(string format) { }
		public void SetProgressPercentFormat(Java.Lang.Object format) { }
		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate = true)
		{
			var d = new ProgressDialog(context) { Indeterminate = indeterminate };
			d.SetTitle(title);
			d.SetMessage(message);
			d.Show();
			return d;
		}
	}
}

namespace Android.Host
{
	/// <summary>The fluent part both AlertDialog.Builder classes (Android.App and AndroidX) share.</summary>
	public abstract class AlertBuilder<TSelf, TDialog> : Java.Lang.Object where TSelf : AlertBuilder<TSelf, TDialog> where TDialog : App.Dialog
	{
		private readonly List<Action<TDialog>> _steps = new List<Action<TDialog>>();
		protected AlertBuilder(Context context, int theme) { Context = context; Theme = theme; }
		public Context Context { get; }
		protected int Theme { get; }
		protected abstract TDialog NewDialog();
		private TSelf Step(Action<TDialog> step) { _steps.Add(step); return (TSelf)this; }
		private string Str(int id) => Context.GetString(id);

		public TSelf SetTitle(string title) => Step(d => d.TitleText = title);
		public TSelf SetTitle(int titleId) => SetTitle(Str(titleId));
		public TSelf SetMessage(string message) => Step(d => d.MessageText = message);
		public TSelf SetMessage(int messageId) => SetMessage(Str(messageId));
		public TSelf SetCancelable(bool cancelable) => Step(d => d.IsCancelable = cancelable);
		public TSelf SetView(View view) => Step(d => d.SetContentView(view));
		public TSelf SetView(int layoutResId) => Step(d => d.SetContentView(layoutResId));
		public TSelf SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButtonCore(-1, text, handler));
		public TSelf SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Str(textId), handler);
		public TSelf SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButtonCore(-2, text, handler));
		public TSelf SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Str(textId), handler);
		public TSelf SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButtonCore(-3, text, handler));
		public TSelf SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Str(textId), handler);

		public TDialog Create()
		{
			var d = NewDialog();
			foreach (var step in _steps) step(d);
			return d;
		}

		public TDialog Show()
		{
			var d = Create();
			d.Show();
			return d;
		}
	}
}

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		private readonly Context _context;
		private string _text;
		private Toast(Context context, string text, ToastLength duration)
		{
			if (Looper.MyLooper() == null) throw new Java.Lang.RuntimeException("Can't toast on a thread that has not called Looper.prepare()");
			_context = context; _text = text; Duration = duration;
		}
		public ToastLength Duration { get; set; }
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);
		public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(context, text?.ToString(), duration);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context, context.GetString(resId), duration);
		public void SetText(string text) => _text = text;
		public void Show() => _context.Phone.AddToast(_text);
	}
}
