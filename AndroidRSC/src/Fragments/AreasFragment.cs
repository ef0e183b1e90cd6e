/*
 * Lists alarm areas and lets the user arm or disarm one of them. Tapping a row opens an options
 * dialog whose choices come from GetOptions, which reads the area's readiness, its arming state,
 * the session's per-area rights and its feature flags. The chosen command code comes back through
 * OnActivityResult, which sends the matching command to the session's provider. The session comes
 * from the hosting activity in OnAttach. OnResume subscribes UpdateAreas to the session's
 * arming-state changes and OnPause unsubscribes it, so the list follows the panel only while the
 * fragment is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ServiceModel.Enumerations;
using Android.Views;
using Android.Widget;
using AndroidRSC.Adapters;
using AndroidRSC.Dialogs;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using BrivaTia.Model.Enumerations;
using BrivaTia.Model.Models;
using log4net;
using ServiceStack;
using System.Collections.Concurrent;

namespace AndroidRSC.Fragments
{
    public partial class AreasFragment : RscFragmentBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the areas in row order, because the item-click handler indexes it by the clicked
        /// position.
        /// </summary>
        private readonly List<Area> _areas = new List<Area>();

        /// <summary>
        /// Command codes carried by the dialog options. GetOptions and OnActivityResult use the
        /// same values as literals, so a change to any of these values must also be made there.
        /// </summary>
        private const int ArmCommandCode = 1;
        private const int StayOneArmCommandCode = 2;
        private const int StayTwoArmCommandCode = 3;
        private const int DisarmCommandCode = 4;
        private const int CancelCommandCode = -1;
        
        private Session _session;
        private ListView _listView;
        private TextView _noAreasLabel;
        private AreaScreenAdapter _adapter;
        private Activity _activity;
        private ArmingTerminologyText _armingTerminologyText;
        private ImageView _areaDetailLink;

        /// <summary>
        /// The terminology object is serialized to JSON in the arguments bundle, so it survives
        /// re-creation of the fragment and is decoded again in OnCreateView.
        /// </summary>
        public static AreasFragment NewInstance(ArmingTerminologyText armingTerminologyText)
        {
            var arguments = new Bundle();
            var armingText = armingTerminologyText.ToJson();
            arguments.PutString("armingTerminologyText", armingText);
            var areasFragment = new AreasFragment { Arguments = arguments };
            return areasFragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The cast requires the host context to be an Activity. The session is taken only if
            // that activity implements ISessionActivity; otherwise _session stays null.
            _activity = (Activity) context;
            var sessionActivity = _activity as ISessionActivity;
            _session = sessionActivity?.Session;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("OnCreateView");
            }

            // When the fragment is not attached, an empty placeholder view is returned instead of
            // the real layout.
            if (Activity != null && IsAdded)
            {
                _armingTerminologyText = Arguments.GetString("armingTerminologyText").FromJson<ArmingTerminologyText>();

                var view = inflater.Inflate(Resource.Layout.arming_areas_layout, viewGroup, false);
                SupportActionBar.Title = Activity.GetString(Resource.String.MenuArming);
                _noAreasLabel = view.FindViewById<TextView>(Resource.Id.TextView_Arming_Areas_Empty);
                _listView = view.FindViewById<ListView>(Resource.Id.ListView_Areas);
                _adapter = new AreaScreenAdapter(_activity);
                _listView.Adapter = _adapter;
                _listView.ItemClick += (sender, args) =>
                {
                    // Any tap counts as user activity and extends the session before the dialog is
                    // shown.
                    _session.ExtendSessionTime();
                    // Relies on _areas being in the same order as the adapter's rows.
                    var area = _areas[args.Position];

                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info("ItemClick - position: {0}; area: {1}".Fmt(args.Position, area.Id));
                    }

                    var fragTransaction = Activity.FragmentManager.BeginTransaction();
                    // Removing an existing "areadialog" fragment in the same transaction keeps at
                    // most one options dialog on screen. Adding the transaction to the back stack
                    // lets Back dismiss the dialog.
                    var prev = Activity.FragmentManager.FindFragmentByTag("areadialog");
                    if (prev != null)
                    {
                        fragTransaction.Remove(prev);
                    }
                    fragTransaction.AddToBackStack(null);
                    var optionsDialog = new OptionsDialog(GetOptions(area));
                    // Makes this fragment the dialog's target, which is the standard route by
                    // which a dialog fragment hands its result back through OnActivityResult.
                    optionsDialog.SetTargetFragment(this, 0);
                    optionsDialog.Show(fragTransaction, "areadialog");
                };                
                return view;
            }
            return new View(Context);
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // A cancelled result carries no selection, so nothing is read and nothing is sent.
            if (resultCode == Result.Canceled)
            {
                return;
            }
            // Missing extras default to -1. A missing command code therefore falls into the -1
            // case and does nothing.
            var itemNumber = data.GetIntExtra("ItemNumber", -1);
            var position = data.GetIntExtra("position", -1);
            var commandCode = data.GetIntExtra("commandCode", -1);

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Request code: {0}; Result Code: {1}; CommandId: {2}".Fmt(requestCode, position, commandCode));
            }

            var shouldRefresh = false;
            // The codes match the options built in GetOptions: 4 disarms with bells silenced, 1
            // arms with exit delay, 2 stay-one arms, 3 stay-two arms and -1 dismisses. Each
            // command targets only the single item number the dialog returned. Only the four
            // commands set shouldRefresh; dismiss and unknown codes do not.
            switch (commandCode)
            {
                case 4:
                    _session.Provider.SilenceBellsDisarmAreas(new List<int> {itemNumber});
                    shouldRefresh = true;
                    break;
                case 1:
                    _session.Provider.ArmAreaExitDelay(new List<int> {itemNumber});
     
                    shouldRefresh = true;
                    break;
                case 2:
                    _session.Provider.StayArm(new List<int> {itemNumber});
                    shouldRefresh = true;
                    break;
                case 3:
                    _session.Provider.StayTwoArm(new List<int> {itemNumber});
                    shouldRefresh = true;
                    break;
                case -1:
                    break;
                default:
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.Error("Invalid code: {0}".Fmt(commandCode));
                    }
                    break;
            }
            
            //If we do get an Area Batch Command, we can override that with a more current state
            if (shouldRefresh && _session.Features.PanelFeatures.BatchCommands)
            {
                _session.Provider.RequestBatchMultiPanelStatusAsynchronous(3, 3);
            }
        }

        /// <summary>
        /// Builds the dialog menu for one area. When the area's name is blank, the title falls back
        /// to the AreaListItemTitle format filled with the area id.
        /// </summary>
        private OptionsMenu GetOptions(Area area)
        {
            var optionsMenu = new OptionsMenu
                              {
                                  ItemId = area.Id,
                                  Title = string.IsNullOrWhiteSpace(area.Name)
                                              ? GetString(Resource.String.AreaListItemTitle).Fmt(area.Id)
                                              : area.Name
                              };

            // Readiness overrides the arming state. For example, an area that is Disarmed but
            // NotReady is treated as NotReady, so it gets Disarm and Dismiss instead of the arm
            // options.
            var state = area.ReadyState == ReadyStates.NotReady ? AreaArmingStates.NotReady : area.ArmingState;
            switch (state)
            {
                case AreaArmingStates.NotReady:
                case AreaArmingStates.InAlarm:
                case AreaArmingStates.Trouble:
                case AreaArmingStates.AlarmMemory:
                case AreaArmingStates.AlarmMemoryAndTrouble:
                case AreaArmingStates.Bypassed:
                case AreaArmingStates.FullArmed: case AreaArmingStates.StayOneArmed: case AreaArmingStates.StayTwoArmed:
                case AreaArmingStates.FullArming: case AreaArmingStates.StayOneArming: case AreaArmingStates.StayTwoArming:
                    // Every non-disarmed state gets the same two options. Disarm is enabled only
                    // if the session's disarm rights list this area id, and Dismiss is always
                    // enabled.
                    optionsMenu.Options.Add(new Option(_armingTerminologyText.DisarmText, _session.DisarmRights.AreaList.Contains(area.Id), 4));
                    optionsMenu.Options.Add(new Option(GetString(Resource.String.DismissText), true, -1));
                    return optionsMenu;
                case AreaArmingStates.Disarmed:
                    // A Disarmed, ready area gets Arm, then Stay One and Stay Two only when the
                    // feature flags allow them, then Dismiss. Each arm option is enabled only if
                    // the matching rights list contains the area id. For example, if Stay One is
                    // supported and Stay Two is not, and the area is in both the away-arm and
                    // stay-one rights, the menu is Arm (enabled), Stay One (enabled), Dismiss.
                    optionsMenu.Options.Add(
                        new Option(_armingTerminologyText.ArmText,  _session.AwayArmRights.AreaList.Contains(area.Id), 1));
                    if (_session.Features.RscFeatures.SupportsStay1Arming)
                    {
                        optionsMenu.Options.Add(
                            new Option(_armingTerminologyText.StayOneText, _session.Stay1ArmRights.AreaList.Contains(area.Id), 2));
                    }

                    if (_session.Features.RscFeatures.SupportsStay2Arming)
                    {
                        optionsMenu.Options.Add(
                            new Option(_armingTerminologyText.StayTwoText, _session.Stay2ArmRights.AreaList.Contains(area.Id), 3));
                    }

                    optionsMenu.Options.Add(new Option(GetString(Resource.String.DismissText), true, -1));
                    return optionsMenu;
                default:
                    // Any arming state not listed above throws, so a new state value must be added
                    // to one of the cases.
                    throw new ApplicationException("Invalid Area Arm State: {0}".Fmt(state));
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Stops following arming changes while the fragment is not visible.
            _session.ArmingStateChanged -= UpdateAreas;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Draws the current summary at once instead of waiting for the next change event.
            UpdateAreas(_session.SecuritySummary);
            // Removing the handler before adding it keeps exactly one subscription, even if
            // OnResume runs twice without an OnPause in between.
            _session.ArmingStateChanged -= UpdateAreas;
            _session.ArmingStateChanged += UpdateAreas;
            _session.ExtendSessionTime();
        }

        public override bool IsDetailFragment
        {
            get { return true; }
        }
    }
}
