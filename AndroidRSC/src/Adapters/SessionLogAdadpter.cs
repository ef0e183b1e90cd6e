/*
 * Lists session log messages. Each row has an icon for the message's direction or protocol step, a
 * time-stamped description, the message bytes as printable text and a detail link. The adapter
 * owns its list, and LoadData replaces what it holds. A click on a row's link hands the message at
 * that row's position to the host activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using BrivaTia.Model.Models;
using ServiceModel.Enumerations;
using Ssi.Utility;

namespace AndroidRSC.Adapters
{
    public class SessionLogAdadpter : BaseAdapter<LogMessage>
    {
        public interface ISessionLogSummaryListener
        {
            void OnShowSessionLogDetail(LogMessage logMessage);
        }

        private readonly Activity _context;
        private List<LogMessage> _logMessages;
        private ImageView _logMessageDetailLink;

        /// <summary>
        /// Clears and refills the adapter's own list in place with the given messages.
        /// </summary>
        public void LoadData(List<LogMessage> logMessages)
        {
            _logMessages.Clear();
            _logMessages.AddRange(logMessages);
        }

        public SessionLogAdadpter(Activity context)
        {
            _context = context;
            _logMessages = new List<LogMessage>();
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var logMessage = _logMessages[position];

            var view = (convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.SessionLogListRow, null));
            var deviceTypeImageView = view.FindViewById<ImageView>(Resource.Id.deviceTypeImageView);

            // Each listed LogMessageType picks one icon. Any other type leaves the image as it
            // was, which on a recycled row is the icon from its earlier message.
            switch (logMessage.LogMessageType)
            {
                case LogMessageTypes.SswToDlx:
                    deviceTypeImageView.SetImageResource(Resource.Drawable.panella_icon);
                    break;
                case LogMessageTypes.DlxToSsw:
                    deviceTypeImageView.SetImageResource(Resource.Drawable.smartphone_icon);
                    break;
                case LogMessageTypes.ProtocolRequest:
                    deviceTypeImageView.SetImageResource(Resource.Drawable.plug_connect_icon);
                    break;
                case LogMessageTypes.ProtocolResponse:
                    deviceTypeImageView.SetImageResource(Resource.Drawable.plug_disconnect_icon);
                    break;
            }

            // The time is shown in 24-hour form, followed by two spaces; for example, 14:05:09
            // with the description Arm reads "14:05:09  Arm".
            view.FindViewById<TextView>(Resource.Id.alarmEventPriorityName).Text = logMessage.Timestamp.ToString("HH:mm:ss") + "  " + logMessage.Description;
            // Utilities.PrintableByteArray turns the raw Data bytes into display text.
            view.FindViewById<TextView>(Resource.Id.alarmEventPriorityCount).Text = Utilities.PrintableByteArray(logMessage.Data);

            _logMessageDetailLink = view.FindViewById<ImageView>(Resource.Id.area_detail_link);
            // The handler is added once per inflated row and reads the bound position from the tag.
            // The context must implement ISessionLogSummaryListener.
            if (convertView == null)
            {
                _logMessageDetailLink.Click += (sender, args) => ((ISessionLogSummaryListener)_context).OnShowSessionLogDetail(_logMessages[(int)((View)sender).Tag]);
            }
            // The tag is set on every bind, new or recycled, so the link on a reused row points at
            // its current message.
            _logMessageDetailLink.Tag = position;

            return view;
        }

        public override int Count
        {
            get { return _logMessages.Count; }
        }

        public override LogMessage this[int position]
        {
            get { return _logMessages[position]; }
        }
    }
}
