using System;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Certificates;
using AndroidRSC.Model;
using BrivaTia.Model.CertificateRepository;
using log4net;
using Newtonsoft.Json;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// Edits a stored connection (extra ChosenPanel, the ConnectInfoV2 as JSON): the panel's name
    /// and its network address and port. Saving stores it and returns Ok.
    /// </summary>
    [Activity(Label = "EditConnectionActivity", Theme = "@style/IxdalinTheme")]
    public class EditConnectionActivity : AppCompatActivityBase, View.IOnClickListener
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ConnectInfoV2 _connectInfo;
        private EditText _nameView;
        private EditText _addressView;
        private EditText _portView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var chosen = JsonConvert.DeserializeObject<ConnectInfoV2>(Intent.GetStringExtra(KeyStrings.ChosenPanel));
            _connectInfo = CertificateRepositoryFactory.CertificateRepository.Retrieve(chosen.Id) ?? chosen;

            SupportActionBar.Title = GetString(Resource.String.titleConnectionSelection);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.actionbar_back);
            Toolbar.SetNavigationOnClickListener(this);

            _nameView = FindViewById<EditText>(Resource.Id.connectionNameText);
            _nameView.Text = _connectInfo.PanelName;
            _addressView = FindViewById<EditText>(Resource.Id.connectionAddressText);
            _addressView.Text = _connectInfo.NetworkInfo.PanelIpAddress;
            _portView = FindViewById<EditText>(Resource.Id.connectionPortText);
            _portView.Text = _connectInfo.NetworkInfo.PanelPort.ToString();
            FindViewById<Button>(Resource.Id.saveConnectionButton).Click += SaveButtonOnClick;
        }

        protected override int LayoutResource => Resource.Layout.edit_connection;

        private void SaveButtonOnClick(object sender, EventArgs eventArgs)
        {
            var nameValid = !string.IsNullOrWhiteSpace(_nameView.Text);
            _nameView.Error = nameValid ? null : GetString(Resource.String.device_name_required);
            var portValid = int.TryParse(_portView.Text, out var port) && port > 0 && port < 65536;
            _portView.Error = portValid ? null : GetString(Resource.String.port_invalid);
            if (!nameValid || !portValid)
            {
                return;
            }

            _connectInfo.PanelName = _nameView.Text.Trim();
            _connectInfo.NetworkInfo.PanelIpAddress = _addressView.Text.Trim();
            _connectInfo.NetworkInfo.PanelPort = port;
            CertificateRepositoryFactory.CertificateRepository.SaveOrUpdate(_connectInfo);
            Logger.Info($"Saved connection {_connectInfo.Id}");
            SetResult(Result.Ok);
            Finish();
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
