/*
 * Shows how long the current session has lasted and offers a disconnect button. The start time
 * travels in the argument bundle as six integers and is rebuilt in OnCreateView. A one-second
 * timer, running only between OnResume and OnPause, redraws the elapsed time on the UI thread.
 * Tapping the button stops the timer and asks the hosting activity to disconnect, if that activity
 * implements IDisconnectFragmentListener.
 */
using System;
using System.Reflection;
using System.Timers;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrivaTia.Model.Models;
using log4net;


namespace AndroidRSC.Fragments
{
    public class DisconnectFragment : RscFragmentBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private TextView _elapsedTime;
        private DateTime _sessionCreatedAt;
        /// <summary>
        /// A System.Timers.Timer firing every 1000 ms; its Elapsed event is raised off the UI
        /// thread.
        /// </summary>
        private readonly Timer _refreshTimer = new Timer(1000);

        #region DisconnectFragment Constructors
        public DisconnectFragment()
        {
        }
        #endregion

        #region DisconnectFragment Methods
        public static DisconnectFragment NewInstance(DateTime sessionCreatedAt)
        {
            if(Logger.IsInfoEnabled)
            {
                Logger.Info("NewInstance");
            }

            var disconnectFragment = new DisconnectFragment
            	{
                    Arguments = new Bundle()
            	};

            // Stores year, month, day, hour, minute and second in that order. Fractions of a
            // second and the DateTime kind are not kept.
            disconnectFragment.Arguments.PutIntArray(Model.KeyStrings.SessionCreatedAt,
                new[]
                    {
                        sessionCreatedAt.Year, 
                        sessionCreatedAt.Month, 
                        sessionCreatedAt.Day,
                        sessionCreatedAt.Hour,
                        sessionCreatedAt.Minute,
                        sessionCreatedAt.Second
                    });

            return disconnectFragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if(Logger.IsInfoEnabled)
            {
                Logger.Info("OnCreateView");
            }

            var arguments = Arguments.GetIntArray(Model.KeyStrings.SessionCreatedAt);
            // Rebuilds the start time from the six values in the order they were stored. The
            // result has an unspecified kind and is compared against local DateTime.Now.
            _sessionCreatedAt = new DateTime(arguments[0], arguments[1], arguments[2], 
                                             arguments[3], arguments[4], arguments[5] );
            var view = inflater.Inflate(Resource.Layout.disconnect_layout, container, false);
            SupportActionBar.Title = Activity.GetString(Resource.String.Disconnect);

            var disconnectButton = view.FindViewById<Button>(Resource.Id.Button_Settings);
            disconnectButton.Click += (s, args) =>
            	{
                    if(Logger.IsInfoEnabled)
            	    {
        	            Logger.Info("Disconnect Button Tapped");
            	    }

                    // The timer is stopped before the activity is notified, so no further redraws
                    // are queued.
                    _refreshTimer.Stop();

                    var callback = Activity as IDisconnectFragmentListener;
                    if (callback != null)
                    {
                        callback.OnRequestDisconnect();
                    }
            	};

            _elapsedTime = view.FindViewById<TextView>(Resource.Id.TextView_ElapsedTime);

            // Elapsed is raised on a pool thread, so the redraw is marshalled to the UI thread,
            // where the TextView may be touched.
            _refreshTimer.Elapsed += (sender, args) => Activity.RunOnUiThread(RefreshView);

            return view;
        }

        
        public override void OnResume()
        {
            base.OnResume();
            // Draws once immediately, so the field is filled before the first tick one second
            // later.
            RefreshView();
            _refreshTimer.Start();
        }

        public override bool IsDetailFragment
        {
            get { return false; }
        }

        public override void OnPause()
        {
            base.OnPause();
            _refreshTimer.Stop();
        }
        private void RefreshView()
        {
            try
            {
                var elapsed = DateTime.Now.Subtract(_sessionCreatedAt);
                // Under one hour the text shows minutes:seconds; from one hour on it shows
                // hours:minutes. For example, 5 min 7 s gives "05:07", and 1 h 23 min 40 s gives
                // "01:23".
                if (elapsed.TotalHours >= 1.0)
                {
                    _elapsedTime.Text = string.Format("{0:00}:{1:00}", elapsed.Hours, elapsed.Minutes);
                }
                else
                {
                    _elapsedTime.Text = string.Format("{0:00}:{1:00}", elapsed.Minutes, elapsed.Seconds);
                }
            }
            catch (Exception ex)
            {
                // Any failure while redrawing is logged and swallowed, so a timer tick never
                // throws out of the UI callback.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Session is null", ex);
                }
            }
        }

        #endregion

        /// <summary>
        /// The hosting activity implements this to receive the disconnect request from the button.
        /// </summary>
        public interface IDisconnectFragmentListener
        {
            void OnRequestDisconnect();
        }
    }
}
