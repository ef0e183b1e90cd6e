using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using BrivaTia.Model.CertificateRepository;

namespace AndroidRSC.Certificates
{
    /// <summary>
    /// Adapter for the stored connections: panel name, panel type with the certificate's status,
    /// and a check mark on the connection last selected.
    /// </summary>
    public class CertificateSummaryScreenAdapter : BaseAdapter<ConnectionSummary>
    {
        private readonly Activity _context;
        private readonly List<ConnectionSummary> _summaries;
        private readonly int _selectedId;

        public CertificateSummaryScreenAdapter(Activity context, List<ConnectionSummary> summaries, int selectedId)
        {
            _context = context;
            // The caller's list is kept, as ConnectionManagementActivity indexes it by row.
            _summaries = summaries;
            _selectedId = selectedId;
        }

        public void LoadData(List<ConnectionSummary> summaries)
        {
            _summaries.Clear();
            _summaries.AddRange(summaries);
        }

        public override long GetItemId(int position)
        {
            return _summaries[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var summary = _summaries[position];
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.panelListRow, null);
            view.FindViewById<TextView>(Resource.Id.panelName).Text = summary.PanelName;
            view.FindViewById<TextView>(Resource.Id.panelCeeId).Text = $"{summary.ProductId} ({summary.Status})";
            view.FindViewById<ImageView>(Resource.Id.checkImage).SetImageResource(summary.Id == _selectedId ? Resource.Drawable.check : Android.Resource.Color.Transparent);
            return view;
        }

        public override int Count => _summaries.Count;

        public override ConnectionSummary this[int position] => _summaries[position];
    }
}
