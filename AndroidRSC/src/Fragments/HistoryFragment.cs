using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Activities;
using AndroidRSC.Helpers;
using AndroidRSC.Model;
using BrivaTia.Model.Models;
using log4net;
using ServiceModel.Model;

namespace AndroidRSC.Fragments
{
    /// <summary>
    /// The panel's event history, newest day first, one heading row per day. Events the panel
    /// sends are kept in the account's history cache, and the next request asks only for newer
    /// ones.
    /// </summary>
    public class HistoryFragment : RscFragmentBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ConnectedActivity _activity;
        private Session _session;
        private TextView _noHistoryTextView;
        private HistoryAdapter _adapter;

        public static HistoryFragment NewInstance()
        {
            return new HistoryFragment { Arguments = new Bundle() };
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            _activity = (ConnectedActivity)activity;
            _session = _activity.Session;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_history, container, false);
            SupportActionBar.Title = Activity.GetString(Resource.String.history_title);
            _noHistoryTextView = view.FindViewById<TextView>(Resource.Id.no_history_text_view);
            _adapter = new HistoryAdapter(_activity);
            view.FindViewById<ListView>(Resource.Id.history_listview).Adapter = _adapter;
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            ShowEvents();
            _session.Provider.HistoryArrived -= OnHistoryArrived;
            _session.Provider.HistoryArrived += OnHistoryArrived;
            _session.Provider.RequestPanelHistory(_activity.AccountManager.GetLastestHistoryEventNumber(_activity.Device.Id));
            _session.ExtendSessionTime();
        }

        public override void OnPause()
        {
            base.OnPause();
            _session.Provider.HistoryArrived -= OnHistoryArrived;
        }

        public override bool IsDetailFragment => false;

        private void OnHistoryArrived(HistoryEventCollection historyEventCollection)
        {
            Logger.Info($"{historyEventCollection.HistoryEvents.Count} history events arrived");
            _activity.AccountManager.InsertHistoryEvents(_activity.Device.Id, historyEventCollection.HistoryEvents);
            _activity.RunOnUiThread(ShowEvents);
        }

        private void ShowEvents()
        {
            if (!IsAdded)
            {
                return;
            }

            var rows = _activity.AccountManager.GetCachedHistoryEvents().ToHeaderModel(_activity, this);
            _noHistoryTextView.Visibility = rows.Any() ? ViewStates.Gone : ViewStates.Visible;
            _adapter.LoadData(rows);
            _adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Day headings and events in one list, each with its own row layout.
        /// </summary>
        private class HistoryAdapter : BaseAdapter<HistoryEventHeaderModel>
        {
            private readonly Activity _context;
            private readonly List<HistoryEventHeaderModel> _rows = new List<HistoryEventHeaderModel>();

            public HistoryAdapter(Activity context)
            {
                _context = context;
            }

            public void LoadData(List<HistoryEventHeaderModel> rows)
            {
                _rows.Clear();
                _rows.AddRange(rows);
            }

            public override long GetItemId(int position) => position;

            public override int Count => _rows.Count;

            public override HistoryEventHeaderModel this[int position] => _rows[position];

            public override int ViewTypeCount => 2;

            public override int GetItemViewType(int position) => _rows[position].IsSection ? 0 : 1;

            public override bool IsEnabled(int position) => false;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var row = _rows[position];
                if (row.IsSection)
                {
                    var heading = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.FaultListRowHeading, null);
                    heading.FindViewById<TextView>(Resource.Id.fault_heading_name).Text = row.Text1;
                    return heading;
                }

                var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.HistoryListRow, null);
                view.FindViewById<TextView>(Resource.Id.historyTime).Text = row.Text1;
                view.FindViewById<TextView>(Resource.Id.historyMessage).Text = row.Text2;
                return view;
            }
        }
    }
}
