/*
 * Shows the security system's arm and ready state and lets the user arm, disarm, reset sensors or
 * raise a panic alarm for the panel held in the host activity's session. OnAttach caches the
 * activity and its Session, which CreateView and every handler use, so the host must implement
 * ISessionActivity. The arm button opens an OptionsDialog built by GetOptions with this fragment
 * as its target, so the chosen item returns through OnActivityResult. That method maps the item's
 * command code to a provider call. Between OnResume and OnPause, UpdateAdapter follows the
 * session's arming and fault events, caches the latest summary and redraws the widgets on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrivaTia.Model.Enumerations;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidRSC.Dialogs;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using AndroidX.AppCompat.App;
using BrivaTia.Model.Models;
using log4net;
using ServiceStack;
using ServiceModel.Model;

namespace AndroidRSC.Fragments
{
    public class SecurityFragment : RscFragmentBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Implemented by the host activity; the details and advanced buttons call it through a
        /// cast with ?., so a host that does not implement it makes those buttons do nothing.
        /// </summary>
        public interface ISecurityFragmentListener
        {
            void OnShowFaults();

            void OnShowAreas();
        }

        private Session _session;
        private ImageButton _armButton;

        private AndroidX.AppCompat.Widget.AppCompatButton _detailsButtton; // this is for the view details button
        private AndroidX.AppCompat.Widget.AppCompatButton _advancedButton;
        private AndroidX.AppCompat.Widget.AppCompatButton _panicAlarmButton;

        private TextView _armStateText;
        private TextView _readyStateText;

        private Activity _activity;
        private ArmingTerminologyText _armingTerminologyText;

        /// <summary>
        /// Last summary accepted by UpdateAdapter; CreateView replays it so a rebuilt view shows
        /// the last known state straight away.
        /// </summary>
        private SystemSummary _lastSystemSummary;

        /// <summary>
        /// These codes are the item ids placed on the menu options and read back as "commandCode"
        /// in OnActivityResult, so both sides must agree. Cancel is -1, the same as the GetIntExtra
        /// default, so a result with no code takes the Cancel branch.
        /// </summary>
        private const int AwayArmCommandCode = 1;
        private const int StayOneArmCommandCode = 2;
        private const int StayTwoArmCommandCode = 3;
        private const int DisarmCommandCode = 4;
        private const int CancelCommandCode = -1;
        private const int ResetSensorsCommandCode = 5;

        /// <summary>
        /// Serializes the terminology text to JSON under "armingTerminologyText"; OnCreateView
        /// reads the same key back, so the key must match in both places.
        /// </summary>
        public static SecurityFragment NewInstance(ArmingTerminologyText armingTerminologyText)
        {
            var args = new Bundle();
            var json = armingTerminologyText.ToJson();
            args.PutString("armingTerminologyText", json);

            return new SecurityFragment() { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("OnCreateView");
            }

            _armingTerminologyText = Arguments.GetString("armingTerminologyText").FromJson<ArmingTerminologyText>();

            return CreateView(View as ViewGroup);
        }

        private View CreateView(ViewGroup viewGroup)
        {
            DisplayMetrics displayMetrics = new DisplayMetrics();

            // Depends on _activity, which OnAttach sets, so the view cannot be built before the
            // fragment is attached.
            _activity.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);

            View view = Activity.LayoutInflater.Inflate(Resource.Layout.fragment_security, viewGroup);
            ((AppCompatActivity)Activity).SupportActionBar.Title = Activity.GetString(Resource.String.title_secondarynav);

            _armStateText = view.FindViewById<TextView>(Resource.Id.txtStatus);
            _readyStateText = view.FindViewById<TextView>(Resource.Id.txtReadyStatus);

            _armButton = view.FindViewById<ImageButton>(Resource.Id.security_area_arm);

            _detailsButtton = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.btnViewDetails);
            _advancedButton = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.btnAdvanced);
            // Starts enabled only when the summary lists at least one area; UpdateAdapter later
            // also requires the arm button to be enabled.
            _advancedButton.Enabled = _session.SecuritySummary.AreaStatusList.Any();

            _panicAlarmButton = view.FindViewById<AndroidX.AppCompat.Widget.AppCompatButton>(Resource.Id.button_panicalarm);
            // Invisible rather than Gone, so the hidden button still takes its place in the
            // layout.
            var visibility = _session.Features.PanelFeatures.RemoteUserEnabledByPanel ? ViewStates.Visible : ViewStates.Invisible;
            _panicAlarmButton.Visibility = visibility;

            // Any dialog already shown under this tag is removed in the same transaction, so only
            // one arming menu exists at a time. The menu is rebuilt from the current summary on
            // every click, and the target fragment routes the choice back here with request code
            // 0.
            _armButton.Click += (sender, args) =>
                {
                    _session.ExtendSessionTime();

                    var transaction = Activity.FragmentManager.BeginTransaction();
                    var prev = Activity.FragmentManager.FindFragmentByTag("systemArmingialog");
                    if (prev != null)
                    {
                        transaction.Remove(prev);
                    }
                    transaction.AddToBackStack(null);

                    var options = GetOptions();
                    var dialog = new OptionsDialog(options);
                    dialog.SetTargetFragment(this, 0);
                    dialog.Show(transaction, "systemArmingialog");
                };

            _detailsButtton.Click += (sender, args) =>
                {
                    (_activity as ISecurityFragmentListener)?.OnShowFaults();
                };

            // We're late to the game now that we have multi-panel, so just update the cached summary and drive from it
            if (_lastSystemSummary != null)
            {
                // Runs after the arm and details handlers are attached but before the advanced and
                // panic handlers, which is fine because UpdateAdapter only sets widget state.
                UpdateAdapter(_lastSystemSummary);
            }

            _advancedButton.Click += (sender, args) =>
                {
                    (_activity as ISecurityFragmentListener)?.OnShowAreas();
                };

            // Disables the button while the confirmation is shown. The async work calls
            // RequestSetPanicAlarm, and its boolean result becomes a "Success" or "Failure" toast.
            // The button is enabled again as soon as ShowAlertWithAsyncWork returns.
            _panicAlarmButton.Click += (sender, args) =>
            {
                _panicAlarmButton.Enabled = false;
                DialogHelpers.ShowAlertWithAsyncWork(Activity, Resource.Style.RscAlertDialogStyle, "Are you sure you want to initiate Panic alarm?", "This will activate the alarm instantly.\n To clear the panic state,\n you’ll need to arm and disarm your system.", async () => _session.Provider.RequestSetPanicAlarm(), result => { Toast.MakeText(Activity, result ? "Success" : "Failure", ToastLength.Short).Show(); }, "OK", "Cancel");
                _panicAlarmButton.Enabled = true;
            };

            return view;
        }
        /// <summary>
        /// Clears the old children and rebuilds into the same container, which finds the widgets
        /// again, attaches fresh click handlers and replays _lastSystemSummary.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            ViewGroup viewGroup = View as ViewGroup;
            viewGroup?.RemoveAllViewsInLayout();
            this.CreateView(viewGroup);
        }

        /// <summary>
        /// A cancelled dialog returns early. Otherwise "commandCode" picks the provider call. For
        /// example, code 2 sends StayArm for PossiblyStay1ArmableAreas and sets processed.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Canceled)
            {
                return; // user cancelled the interaction
            }

            int selectedItemNumber = data.GetIntExtra("position", -1);
            int commandCode = data.GetIntExtra("commandCode", -1);

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Request code: {0}; Result Code: {1}; CommandId: {2}".Fmt(requestCode, selectedItemNumber, commandCode));
            }

            bool processed = false; // default where we do our refresh
            switch (commandCode)
            {
                case DisarmCommandCode: // Disarm
                    // Disarming also silences bells, and only for the areas the session marks as
                    // possibly disarmable.
                    _session.Provider.SilenceBellsDisarmAreas(_session.PossiblyDisarmableAreas);
                    processed = true;
                    break;
                case AwayArmCommandCode: //Away arm
                    _session.Provider.ArmAreaExitDelay(_session.PossiblyArmableAreas);
                    processed = true;

                    break;
                case StayOneArmCommandCode: // Stay1 Arm
                    _session.Provider.StayArm(_session.PossiblyStay1ArmableAreas);
                    processed = true;


                    break;
                case StayTwoArmCommandCode:
                    _session.Provider.StayTwoArm(_session.PossiblyStay2ArmableAreas);
                    processed = true;

                    break;
                case ResetSensorsCommandCode:
                    // Sends all configured areas of the current summary, while the menu item is
                    // enabled from ResetSensorsRights.
                    _session.Provider.ResetSensors(_session.SecuritySummary.ConfiguredAreas);
                    processed = true;

                    break;
                case CancelCommandCode: // Cancel
                                        // do nothing
                    break;
                default:
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.Error("Invalid code: {0}".Fmt(commandCode));
                    }
                    break;
            }


            // A status refresh is requested only after one of the five commands and only when the
            // panel supports batch commands; Cancel and unknown codes never trigger one.
            if (processed)
            {
                if (_session.Features.PanelFeatures.BatchCommands)
                {
                    _session.Provider.RequestBatchMultiPanelStatusAsynchronous(3, 3);
                }
            }



        }

        /// <summary>
        /// Armed and PartiallyArmed give Disarm and Cancel. Disarmed gives Arm, then Stay1, Stay2
        /// and Reset Sensors as the feature flags allow, then Cancel. Each action is enabled only
        /// when the session has at least one area for it. For example, a disarmed panel that
        /// supports Stay1 but neither Stay2 nor reset sensors gets Arm, Stay1 and Cancel.
        /// </summary>
        private OptionsMenu GetOptions()
        {
            var options = new OptionsMenu
            {
                Title = GetString(Resource.String.type_security_area)// "Security Area"
            };

            var currentStatus = _session.SecuritySummary;

            // A system in its exit delay is treated as Armed here, so it gets the disarm menu
            // (cancelling the arming) instead of the arm menu.
            var currentArmState = currentStatus.ReadyState == ReadyStates.ExitDelay ? SystemArmStates.Armed : currentStatus.SystemArmState;

            switch (currentArmState)
            {
                case SystemArmStates.Armed:
                case SystemArmStates.PartiallyArmed:

                    options.Options.Add(new Option(
                        message: _armingTerminologyText.DisarmText,
                        enabled: _session.PossiblyDisarmableAreas.Any(),
                        itemId: DisarmCommandCode));

                        options.Options.Add(new Option(
                        message: GetString(Resource.String.cancel),
                        enabled: true, 
                        itemId: CancelCommandCode));
                    break;

                case SystemArmStates.Disarmed:

                    options.Options.Add(new Option(
                        message: _armingTerminologyText.ArmText,
                        enabled:_session.PossiblyArmableAreas.Any(),
                        itemId: AwayArmCommandCode)); // Exit/Away 

                    if (_session.Features.RscFeatures.SupportsStay1Arming)
                    {
                        options.Options.Add(new Option(
                            message: _armingTerminologyText.StayOneText,
                            enabled: _session.PossiblyStay1ArmableAreas.Any(),
                            itemId: StayOneArmCommandCode));

                    }

                    if (_session.Features.RscFeatures.SupportsStay2Arming)
                    {
                        options.Options.Add(new Option(
                            message: _armingTerminologyText.StayTwoText,
                            enabled: _session.PossiblyStay2ArmableAreas.Any(), 
                            itemId: StayTwoArmCommandCode));
                    }

                    if (_session.Features.PanelFeatures.ResetSensors)
                    {
                        options.Options.Add(new Option(
                            message: Activity.GetString(Resource.String.reset_sensors),
                            enabled: _session.ResetSensorsRights.AreaList.Any(), // only enable if have areas that are able to be reset
                            itemId: ResetSensorsCommandCode));
                    }

                        options.Options.Add(new Option(
                        message: GetString(Resource.String.cancel),
                        enabled: true, 
                        itemId: CancelCommandCode));

                    break;
                default:

                    // Any state other than Armed, PartiallyArmed or Disarmed, such as Entry,
                    // throws. The arm button is disabled in Exit and Entry, so the menu is
                    // normally not opened then.
                    throw new ApplicationException("Invalid System Arm State: {0}".Fmt(currentArmState));
            }

            return options;
        }

        /// <summary>
        /// _session stays null if the activity is not an ISessionActivity; later methods use it
        /// without a check.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            _activity = context as Activity;

            _session = (_activity as ISessionActivity)?.Session;
        }

        /// <summary>
        /// Unsubscribes from both events so no redraws are attempted while paused.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            _session.ArmingStateChanged -= this.UpdateAdapter;
            _session.FaultsChanged -= this.UpdateAdapter;
        }

        /// <summary>
        /// Redraws from the current summary first, then subscribes. Removing before adding keeps
        /// exactly one subscription even if OnResume runs twice, because removing a handler that is
        /// not attached does nothing in C#.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            UpdateAdapter(_session.SecuritySummary);

            _session.ArmingStateChanged -= this.UpdateAdapter;
            _session.ArmingStateChanged += this.UpdateAdapter;
            _session.FaultsChanged -= this.UpdateAdapter;
            _session.FaultsChanged += this.UpdateAdapter;

            _session.ExtendSessionTime();
        }
        public override bool IsDetailFragment => true;

        /// <summary>
        /// Event callers may run off the UI thread, so widget changes are posted through
        /// RunOnUiThread. A detached or not-yet-added fragment returns before caching, so such a
        /// summary is not replayed later.
        /// </summary>
        private void UpdateAdapter(SystemSummary systemSummary)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Recieved new System Summary - Faults: {0}; SystemState: {1}; ReadyState: {2}".Fmt(systemSummary.FaultCount, systemSummary.SystemArmState, systemSummary.ReadyState));
            }

            // use activity to see if we are attached and to get resources
            if (Activity == null)
            {
                return;
            }

            if (!IsAdded)
            {
                return;
            }

            _lastSystemSummary = systemSummary;

            _activity.RunOnUiThread(() =>
             {
                 try
                 {
                     if (Logger.IsInfoEnabled)
                     {
                         Logger.Info("Setting buttons Enabled");
                     }
                     // Arming changes are blocked while the panel is counting down in Exit or
                     // Entry.
                     _armButton.Enabled = (systemSummary.SystemArmState != SystemArmStates.Exit
                                           && systemSummary.SystemArmState != SystemArmStates.Entry);
                     _advancedButton.Enabled = _armButton.Enabled;

                     // For example, FaultCount 3 formats view_details_argument with 3 and shows
                     // the button; zero hides it but keeps its space.
                     if (systemSummary.FaultCount > 0)
                     {
                         _detailsButtton.Text = GetString(Resource.String.view_details_argument).Fmt(systemSummary.FaultCount);
                         _detailsButtton.Visibility = ViewStates.Visible;
                     }
                     else
                     {
                         _detailsButtton.Visibility = ViewStates.Invisible;
                     }

                     if (Logger.IsInfoEnabled)
                     {
                         Logger.Info("Setting text");
                     }
                     // A state missing from the dictionary throws; the catch below logs it and
                     // skips the rest of this redraw.
                     _armStateText.Text = _armingTerminologyText.SystemArmStateText[systemSummary.SystemArmState];

                     // Looks up a string resource named exactly like the ReadyState enum value, so
                     // ReadyStates.ExitDelay needs a resource called "ExitDelay". If none exists,
                     // GetIdentifier returns 0 and GetString throws, which the catch logs.
                     _readyStateText.Text = GetString(Resources.GetIdentifier(systemSummary.ReadyState.ToString(), "string", _activity.PackageName));

                     if (Logger.IsInfoEnabled)
                     {
                         Logger.Info("Setting Imaage");
                     }
                     // Entry and any other unlisted state fall to the warning icon.
                     switch (systemSummary.SystemArmState)
                     {
                         case SystemArmStates.Armed:
                             _armButton.SetImageResource(Resource.Drawable.ic_lock_outline_white_96dp);
                             break;
                         case SystemArmStates.Disarmed:
                             _armButton.SetImageResource(Resource.Drawable.ic_lock_open_white_96dp);
                             break;
                         case SystemArmStates.PartiallyArmed:
                             _armButton.SetImageResource(Resource.Drawable.ic_lock_white_96dp);
                             break;
                         case SystemArmStates.Exit:
                             _armButton.SetImageResource(Resource.Drawable.ic_lock_danger_white_96dp);
                             break;
                         default:
                             _armButton.SetImageResource(Resource.Drawable.ic_lock_warning_white_96dp);
                             break;
                     }

                     // Checks the session's current summary, not the argument, for at least one
                     // area status.
                     _advancedButton.Enabled = _armButton.Enabled && _session.SecuritySummary.AreaStatusList.Any();
                 }
                 catch (Exception ex)
                 {
                     if (Logger.IsErrorEnabled)
                     {
                         Logger.Error("Error updating adapter", ex);
                     }
                 }
             });
        }
    }
}
