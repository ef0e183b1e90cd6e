/*
 * Shows the active connection summaries from the certificate repository and highlights the last
 * selected one. Tapping an entry saves its Id as a setting and closes the screen; a long press
 * opens the edit screen with the full connection record as JSON. OnCreate subscribes to
 * CertificateStoreUpdated and OnDestroy unsubscribes, so the list reloads whenever the store
 * changes while the screen exists. The back button, the toolbar navigation icon and the Up action
 * all end in OnBackPressed, which finishes the activity.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using AndroidRSC.Adapters;
using AndroidRSC.Certificates;
using AndroidRSC.Helpers;
using AndroidRSC.Model;

using BrivaTia.Model.CertificateRepository;
using BrivaTia.Model.SettingsRepository;

using log4net;

using Newtonsoft.Json;

#endregion

namespace AndroidRSC.Activities
{
    [Activity(Label = "ConnectionManagementActivity", Theme = "@style/IxdalinTheme")]
    public class ConnectionManagementActivity : AppCompatActivityBase,
                                                 AdapterView.IOnItemLongClickListener, Android.Views.View.IOnClickListener
    {
        #region Private fields

        /// <summary>
        /// One logger per class, named after the declaring type.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Last selected connection, or null when it cannot be retrieved; its Id tells the adapter
        /// which row to highlight.
        /// </summary>
        private ConnectInfoV2 _chosenConnectInfo;
        private CertificateSummaryScreenAdapter _adapter;

        #endregion

        #region Public fields

        #endregion

        #region Private properties

        #endregion

        #region Public properties

        protected override int LayoutResource => Resource.Layout.ConnectionManagement;

        #endregion

        #region Private Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Logger.Info(@"Extract last selected RAP and current RAP List");
            try
            {
                // Any failure here falls back to null, so the screen still opens, just without a
                // highlighted row.
                _chosenConnectInfo = CertificateRepositoryFactory.CertificateRepository.Retrieve(CertificateRepositoryFactory.GetLastSelectedCertificateId());
            }
            catch (Exception)
            {
                _chosenConnectInfo = null;
            }

            this.SupportActionBar.Title = this.Resources.GetString(Resource.String.titleConnectionSelection);
            this.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.actionbar_back);

            this.Toolbar.SetNavigationOnClickListener(this);

            // Must stay paired with the removal in OnDestroy, or the repository keeps calling into
            // a destroyed activity.
            CertificateRepositoryFactory.CertificateRepository.CertificateStoreUpdated += CertificateRepositoryOnCertificateStoreUpdated;
            List<ConnectionSummary> userDevices = new List<ConnectionSummary>();

            try
            {
                Logger.Info(@"*************** Dumpimg Active RAPs");
                // If this throws, userDevices stays the empty list created above, so the adapter
                // still gets a non-null list while the alert is shown.
                userDevices = CertificateRepositoryFactory.CertificateRepository.GetActiveCertificateSummaries();
                foreach (var userDevice in userDevices)
                {
                    Logger.Info(userDevice);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(@"Getting User Devices", ex);
                DialogHelpers.ShowAlert(this, this.GetString(Resource.String.titleConnectionSelection), ex.Message, this.GetString(Resource.String.dialogButtonPositiveText), Resource.Style.IxdalinDialogTheme);
            }

            //Get listView from screen.
            var scrnRemoteDevices = FindViewById<ListView>(Resource.Id.scrnRemoteDevices);

            scrnRemoteDevices.LongClickable = true;

            scrnRemoteDevices.OnItemLongClickListener = this;

            // -1 is passed when there is no chosen connection.
            _adapter = new CertificateSummaryScreenAdapter(this, userDevices, _chosenConnectInfo?.Id ?? -1);

            scrnRemoteDevices.Adapter = _adapter;

            scrnRemoteDevices.ItemClick += (sender, args) =>
            {
                try
                {
                    // args.Position indexes the userDevices list captured when the screen was
                    // built.
                    int certificateStoreIndex = userDevices[args.Position].Id;

                    CertificateRepositoryFactory.SettingsRepository.SaveOrUpdate(new Setting(SettingKey.CertificateStoreRemoteDeviceIndex, certificateStoreIndex.ToString()));

                    var returnIntent = new Intent(this, typeof(DisconnectedActivity));

                    this.SetResult(Result.Canceled, returnIntent);
                }
                catch (Exception ex)
                {
                    Logger.Error(@"Setting last used device", ex);
                    DialogHelpers.ShowAlert(this, this.GetString(Resource.String.titleConnectionSelection), ex.Message, this.GetString(Resource.String.dialogButtonPositiveText), Resource.Style.IxdalinDialogTheme);
                }
                finally
                {
                    // Running in finally closes the screen whether the setting was saved or the
                    // error alert was raised.
                    this.Finish();
                }
            };

            scrnRemoteDevices.ItemLongClick += (sender, args) =>
            {
                var editIntent = new Intent(this, typeof(EditConnectionActivity));

                // The summary only supplies the Id; the full record is fetched, serialized to JSON
                // and passed under KeyStrings.ChosenPanel.
                ConnectInfoV2 chosenDevice = CertificateRepositoryFactory.CertificateRepository.Retrieve(userDevices[args.Position].Id);

                editIntent.PutExtra(KeyStrings.ChosenPanel, JsonConvert.SerializeObject(chosenDevice));
                StartActivityForResult(editIntent, RequestCodes.ChooseDevice.Id);
            };
        }

        #endregion

        #region Public Methods and Operators

        public void OnClick(Android.Views.View v)
        {
            // Clicks on the toolbar navigation icon are routed to the back handling.
            this.OnBackPressed();
        }

        /// <summary>
        /// Returning true marks the long press as consumed.
        /// </summary>
        public bool OnItemLongClick(AdapterView parent, Android.Views.View view, int position, long id)
        {
            // NoOp.
            return (true);
        }

        #endregion

        #region Private Properties

        private void CertificateRepositoryOnCertificateStoreUpdated(CertificateStoreUpdateAction certificateStoreUpdateAction)
        {
            // Only the change notification is posted to the UI thread; the data itself is loaded
            // on whichever thread raised the event.
            List<ConnectionSummary> recents = CertificateRepositoryFactory.CertificateRepository.GetActiveCertificateSummaries();
            this._adapter.LoadData(recents);
            this.RunOnUiThread(() =>
                               {
                                   this._adapter.NotifyDataSetChanged();
                               });
        }

        protected override void OnDestroy()
        {
            CertificateRepositoryFactory.CertificateRepository.CertificateStoreUpdated -= CertificateRepositoryOnCertificateStoreUpdated;
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Finish runs after the base back handling.
            this.Finish();
        }

        #endregion

        public override bool OnSupportNavigateUp()
        {
            // Returning true reports the Up navigation as handled.
            OnBackPressed();
            return true;
        }
    }
}
