/*
 * Displays the panel's system-information summary in a monospaced text view. Where the panel
 * allows remote users, it also offers a button that sets the panel clock to the device's current
 * time. The session comes from the hosting activity in OnAttach. OnResume subscribes
 * UpdateSystemInfoSummary to the session's summary-change event and OnPause removes it, so the
 * text refreshes only while the fragment is visible. Each session access in this class checks for
 * null first, so a host without a session still shows the screen, without the text or the time
 * button.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using System.Reflection;
using System;
using BrivaTia.Model.Models;
using log4net;

namespace AndroidRSC.Fragments
{
    [Activity(Label = "@string/SystemInfoTitle", Theme = "@style/IxdalinTheme")]
    public class SystemInfoFragment : RscFragmentBase
    {
        private static readonly ILog Logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Activity _activity;
        private Session _session;
        private Button sendDateTimeButton;

        private TextView _sysInfoTextView;

        public static SystemInfoFragment NewInstance()
        {
            var arguments = new Bundle();
            var systemInfosFragment = new SystemInfoFragment() { Arguments = arguments };
            return systemInfosFragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            // Returns an empty placeholder view when the fragment is not attached.
            if (Activity != null && IsAdded)
            {
                var view = inflater.Inflate(Resource.Layout.system_info_layout, viewGroup, false);
                SupportActionBar.Title = Activity.GetString(Resource.String.System_Info);

                _sysInfoTextView = view.FindViewById<TextView>(Resource.Id.panel_sysinfo);
                _sysInfoTextView.Typeface = Typeface.Monospace;

                if (_session != null)
                {
                    _sysInfoTextView.Text = _session.systemInfoSummary.ToString();
                }

                sendDateTimeButton = (Button)view.FindViewById(Resource.Id.SendDateTime_button);
                // The click extends the session, then asks for confirmation before sending the
                // current time to the panel. The button is disabled while the dialog call is made
                // and enabled again as soon as that call returns.
                sendDateTimeButton.Click += async (s, e) => {
                    if(_session != null)
                    {
                        _session.ExtendSessionTime();
                    }
                    sendDateTimeButton.Enabled = false;
                    // DateTime.Now is read inside the work delegate, so the time sent is taken
                    // when the delegate runs, not when the button was tapped. The result callback
                    // ignores the outcome.
                    DialogHelpers.ShowAlertWithAsyncWork(
                        Activity,
                        Resource.Style.RscAlertDialogStyle,
                        "Confirm",
                        "Do you want to set panel time?",
                        async () => { return _session.Provider.RequestSetPanelTime(DateTime.Now); },
                        (result) => {  },
                        "OK",
                        "Cancel"
                       );
                    sendDateTimeButton.Enabled = true;
                };
                // The button and its prompt are shown together, and only when a session exists and
                // the panel reports remote-user access as enabled. Otherwise both are set to Gone,
                // which removes them from the layout.
                var sendDateTimeButton_State = _session != null && _session.Features.PanelFeatures.RemoteUserEnabledByPanel ? ViewStates.Visible : ViewStates.Gone;
                sendDateTimeButton.Visibility = sendDateTimeButton_State;
                view.FindViewById<TextView>(Resource.Id.SendDateTime_prompt).Visibility = sendDateTimeButton_State;
                
                return view;
            }
            return new View(Context);
        }

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);
            _activity = (Activity)context;

            var sessionActivity = _activity as ISessionActivity;
            // The session is null when the host does not implement ISessionActivity; the guarded
            // code paths then skip all session work.
            _session = sessionActivity?.Session;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (_session != null)
            {
                // Removing the handler before adding it keeps a single subscription across
                // repeated resumes.
                _session.SystemInfoSummaryChanged -= UpdateSystemInfoSummary;
                _session.SystemInfoSummaryChanged += UpdateSystemInfoSummary;
                _session.ExtendSessionTime();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if (_session != null)
            {
                _session.SystemInfoSummaryChanged -= UpdateSystemInfoSummary;
            }
        }

        private void UpdateSystemInfoSummary()
        {
            // Skips the update when the fragment is not attached to an activity. Otherwise the
            // text view is found through the activity's view hierarchy and refilled from the
            // session.
            if (Activity != null && IsAdded)
            {
                _sysInfoTextView = Activity.FindViewById<TextView>(Resource.Id.panel_sysinfo);

                if (_session != null)
                {
                    _sysInfoTextView.Text = _session.systemInfoSummary.ToString();
                }
            }
        }

        public override bool IsDetailFragment
        {
            get { return false; }
        }
    }

}
