using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Adapters;
using AndroidRSC.Model;
using log4net;

namespace AndroidRSC.Dialogs
{
    /// <summary>
    /// Shows an OptionsMenu as a titled list. Picking an enabled option hands the target fragment
    /// Result.Ok with the extras "ItemNumber" (the menu's ItemId), "position" and "commandCode"
    /// (the option's RequestedCommandCode); cancelling hands it Result.Canceled.
    /// </summary>
    public class OptionsDialog : DialogFragment
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly OptionsMenu _optionsMenu;

        public OptionsDialog(OptionsMenu optionsMenu)
        {
            _optionsMenu = optionsMenu;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetTitle(_optionsMenu.Title);
            var view = inflater.Inflate(Resource.Layout.options_dialog, container, false);
            var listView = view.FindViewById<ListView>(Resource.Id.optionsList);
            listView.Adapter = new OptionsDialogAdapter(Activity, _optionsMenu.Options);
            listView.ItemClick += (sender, args) =>
            {
                var option = _optionsMenu.Options[args.Position];
                if (!option.Enabled)
                {
                    return;
                }

                Logger.Info($"Option {args.Position} ({option.Text}) of item {_optionsMenu.ItemId}");
                var data = new Intent();
                data.PutExtra("ItemNumber", _optionsMenu.ItemId);
                data.PutExtra("position", args.Position);
                data.PutExtra("commandCode", option.RequestedCommandCode);
                var target = TargetFragment;
                var requestCode = TargetRequestCode;
                Dismiss();
                target?.OnActivityResult(requestCode, Result.Ok, data);
            };
            return view;
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            TargetFragment?.OnActivityResult(TargetRequestCode, Result.Canceled, null);
        }
    }
}
