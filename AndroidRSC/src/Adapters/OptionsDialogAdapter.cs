/*
 * Shows each option as one line of text in the platform's simple list row, with the row's enabled
 * state following the option.
 */
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using BrivaTia.Model.Models;
using log4net;

namespace AndroidRSC.Adapters
{
    public class OptionsDialogAdapter : BaseAdapter<Option>
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Activity _context;
        private readonly List<Option> _optionList;

        public OptionsDialogAdapter(Activity context, List<Option> optionList)
        {
            _context = context;
            _optionList = optionList;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var option = _optionList[position];
            // The root of SimpleListItem1 is a TextView, so the inflated row is used directly as
            // the text view. A recycled view that is not a TextView is replaced by a newly
            // inflated one.
            var view = (convertView as TextView ?? _context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem1, null) as TextView);

            view.Text = option.Text;
            view.Enabled = option.Enabled;

            return view;
        }

        public override int Count
        {
            get { return _optionList.Count; }
        }

        public override Option this[int position]
        {
            get { return _optionList[position]; }
        }
    }
}
