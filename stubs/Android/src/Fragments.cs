// Stand-in for Android.App fragments (Android SDK): Fragment, DialogFragment, FragmentManager and transactions with a back stack.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public class Fragment : Java.Lang.Object
	{
		internal LifeState State;
		public Bundle Arguments { get; set; }
		public Activity Activity { get; internal set; }
		public Context Context => Activity;
		public View View { get; internal set; }
		public bool IsAdded { get; internal set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public FragmentManager FragmentManager { get; internal set; }
		public Fragment TargetFragment { get; private set; }
		public int TargetRequestCode { get; private set; }
		public bool HasOptionsMenu { get; private set; }
		public Resources Resources => (Activity ?? throw new InvalidOperationException($"Fragment {GetType().Name} not attached to Activity")).Resources;
		public string GetString(int resId) => Resources.GetString(resId);
		public void SetTargetFragment(Fragment fragment, int requestCode) { TargetFragment = fragment; TargetRequestCode = requestCode; }
		public void StartActivity(Intent intent) => Activity.StartActivity(intent);

		public virtual void OnAttach(Context context) { if (context is Activity a) OnAttach(a); }
		public virtual void OnAttach(Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		internal virtual void PerformCreateView(ViewGroup container)
		{
			View = OnCreateView(Activity.LayoutInflater, container, null);
			if (View != null && container != null) container.AddView(View);
			if (View != null) OnViewCreated(View, null);
			OnActivityCreated(null);
		}

		internal virtual void PerformStart() => OnStart();

		internal virtual void PerformDestroyView()
		{
			OnDestroyView();
			(View?.ParentGroup as ViewGroup)?.RemoveView(View);
			View = null;
		}
	}

	public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
	{
		private bool _closing;
		internal FragmentTransaction ShownWith;
		public Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;
		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

		public int Show(FragmentTransaction transaction, string tag)
		{
			transaction.Add(this, tag);
			if (transaction.BackStack) ShownWith = transaction;
			return transaction.Commit();
		}

		public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

		public virtual void Dismiss()
		{
			if (_closing) return;
			_closing = true;
			Dialog?.Dismiss();
			if (ShownWith != null && FragmentManager?.BackStack.Contains(ShownWith) == true) FragmentManager.PopBackStack(ShownWith);
			else FragmentManager?.BeginTransaction().Remove(this).Commit();
		}

		public virtual void OnCancel(IDialogInterface dialog) { }
		public virtual void OnDismiss(IDialogInterface dialog) => Dismiss();

		internal override void PerformCreateView(ViewGroup container)
		{
			Dialog = OnCreateDialog(null);
			Dialog.SetCancelable(Cancelable);
			Dialog.SetOnCancelListener(this);
			Dialog.SetOnDismissListener(this);
			View = OnCreateView(Activity.LayoutInflater, null, null);
			if (View != null) { Dialog.SetContentView(View); OnViewCreated(View, null); }
			OnActivityCreated(null);
		}

		internal override void PerformStart() { base.PerformStart(); Dialog?.Show(); }

		internal override void PerformDestroyView()
		{
			_closing = true;
			Dialog?.Dismiss();
			base.PerformDestroyView();
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal enum Op { Add, Remove, Replace }
		internal readonly List<(Op Op, Fragment Fragment, int Container, string Tag, List<Fragment> Removed)> Ops = new List<(Op, Fragment, int, string, List<Fragment>)>();
		private readonly FragmentManager _manager;
		private bool _committed;
		internal bool BackStack;
		internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

		private FragmentTransaction Do(Op op, Fragment f, int container, string tag) { Ops.Add((op, f, container, tag, new List<Fragment>())); return this; }
		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Op.Add, fragment, containerViewId, null);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Op.Add, fragment, containerViewId, tag);
		public FragmentTransaction Add(Fragment fragment, string tag) => Do(Op.Add, fragment, 0, tag);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Op.Replace, fragment, containerViewId, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Op.Replace, fragment, containerViewId, tag);
		public FragmentTransaction Remove(Fragment fragment) => Do(Op.Remove, fragment, fragment.Id, fragment.Tag);
		public FragmentTransaction AddToBackStack(string name) { BackStack = true; return this; }

		/// <summary>Runs later on the UI thread, as Android's commit does.</summary>
		public int Commit()
		{
			if (_committed) throw new InvalidOperationException("commit already called");
			_committed = true;
			_manager.Host.Phone.Looper.Post(() => _manager.Execute(this));
			return BackStack ? _manager.BackStack.Count : -1;
		}

	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Activity Host;
		internal readonly List<Fragment> Added = new List<Fragment>();
		internal readonly List<FragmentTransaction> BackStack = new List<FragmentTransaction>();
		internal FragmentManager(Activity host) { Host = host; }

		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public Fragment FindFragmentByTag(string tag) => Added.LastOrDefault(f => f.Tag == tag && tag != null);
		public Fragment FindFragmentById(int id) => Added.LastOrDefault(f => f.Id == id);
		public int BackStackEntryCount => BackStack.Count;
		public void PopBackStack() => Host.Phone.Looper.Post(() => PopBackStackImmediate());
		internal void PopBackStack(FragmentTransaction upTo) => Host.Phone.Looper.Post(() => { while (BackStack.Contains(upTo)) PopBackStackImmediate(); });

		public bool PopBackStackImmediate()
		{
			if (BackStack.Count == 0) return false;
			var t = BackStack[BackStack.Count - 1];
			BackStack.RemoveAt(BackStack.Count - 1);
			for (var i = t.Ops.Count - 1; i >= 0; i--)
			{
				var (op, f, container, tag, removed) = t.Ops[i];
				if (op != FragmentTransaction.Op.Remove) RemoveFragment(f);
				if (op == FragmentTransaction.Op.Remove) AddFragment(f, container, tag);
				foreach (var r in removed) AddFragment(r, r.Id, r.Tag);
			}
			return true;
		}

		internal void Execute(FragmentTransaction t)
		{
			if (Host.State == LifeState.Destroyed) return;
			foreach (var (op, f, container, tag, removed) in t.Ops)
			{
				if (op == FragmentTransaction.Op.Replace)
					foreach (var old in Added.Where(a => a.Id == container && a != f).ToList()) { RemoveFragment(old); removed.Add(old); }
				if (op == FragmentTransaction.Op.Remove) RemoveFragment(f);
				else AddFragment(f, container, tag);
			}
			if (t.BackStack) BackStack.Add(t);
		}

		private void AddFragment(Fragment f, int container, string tag)
		{
			if (Added.Contains(f)) return;
			ViewGroup group = null;
			if (container != 0 && (group = Host.FindViewById(container) as ViewGroup) == null)
				throw new InvalidOperationException($"No view found for id 0x{container:x} for fragment {f.GetType().Name}");
			Added.Add(f);
			f.FragmentManager = this;
			f.Activity = Host;
			f.Id = container;
			f.Tag = tag ?? f.Tag;
			f.IsAdded = true;
			f.OnAttach((Context)Host);
			f.OnCreate(null);
			f.State = LifeState.Created;
			f.PerformCreateView(group);
			Move(f, Host.State);
			if (f.HasOptionsMenu) Host.InvalidateOptionsMenu();
		}

		private void RemoveFragment(Fragment f)
		{
			if (!Added.Remove(f)) return;
			Move(f, LifeState.Destroyed);
			f.IsAdded = false;
			f.Activity = null;
			f.FragmentManager = null;
			if (f.HasOptionsMenu) Host.InvalidateOptionsMenu();
		}

		/// <summary>Brings one fragment to the given state of its activity.</summary>
		private static void Move(Fragment f, LifeState to)
		{
			if (to == LifeState.Started || to == LifeState.Resumed)
			{
				if (f.State == LifeState.Created || f.State == LifeState.Stopped) { f.PerformStart(); f.State = LifeState.Started; }
				if (to == LifeState.Resumed && f.State != LifeState.Resumed) { f.OnResume(); f.State = LifeState.Resumed; }
				return;
			}
			if (f.State == LifeState.Resumed) { f.OnPause(); f.State = LifeState.Paused; }
			if (to == LifeState.Paused) return;
			if (f.State == LifeState.Paused || f.State == LifeState.Started) { f.OnStop(); f.State = LifeState.Stopped; }
			if (to != LifeState.Destroyed || f.State == LifeState.Destroyed) return;
			f.PerformDestroyView();
			f.OnDestroy();
			f.OnDetach();
			f.State = LifeState.Destroyed;
		}

		internal void Dispatch(LifeState state)
		{
			foreach (var f in Added.ToList()) Move(f, state);
			if (state == LifeState.Destroyed) { Added.Clear(); BackStack.Clear(); }
		}
	}
}
