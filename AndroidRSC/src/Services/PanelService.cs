using System;
using System.Reflection;
using AccountManagement;
using AccountManagement.Enumeratioins;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidRSC.Logging;
using BrivaTia.Model.Models;
using log4net;
using PanelServiceFactory;
using ServiceModel.Enumerations;
using ServiceModel.Exceptions;

namespace AndroidRSC.Services
{
    /// <summary>
    /// Keeps the panel session for the screens: DisconnectedActivity has it created here, and
    /// ConnectedActivity binds to work on it.
    /// </summary>
    [Service]
    public class PanelService : Service
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const float DefaultIdleTimeoutMinutes = 4f;
        private PanelServiceBinder _binder;

        public event Action<ConnectToPanelFailedReasons, int> ConnectionFailed;
        public event Action<ConnectToPanelFailedReasons, DateTime> LoginLockedOut;
        public event Action SessionCreated;

        public Session Session { get; private set; }

        public override IBinder OnBind(Intent intent)
        {
            return _binder ?? (_binder = new PanelServiceBinder(this));
        }

        /// <summary>
        /// Connects to the device's panel with the user's passcode, on the calling thread; the
        /// session ends after the user's idle timeout. Once the session exists SessionCreated is
        /// raised and the session logs in, reporting through its own events; a failure before that
        /// comes through ConnectionFailed, and a login lockout through LoginLockedOut.
        /// </summary>
        public void CreateSession(IAccountManager accountManager, Device device, ConnectService connectService, string pin,
            PushNotificationRegistrar registrar, string applicationIdentifier, string deviceIdentifier)
        {
            EndSession();
            var idleMinutes = accountManager.GetMobileUser()?.IdleTimeoutMinutes ?? 0;
            var idleTimeout = TimeSpan.FromMinutes(idleMinutes > 0 ? idleMinutes : DefaultIdleTimeoutMinutes);
            try
            {
                Session = connectService.ConnectToPanel(device, pin, registrar, applicationIdentifier, deviceIdentifier, new AndroidSessionLog(), idleTimeout);
                SessionCreated?.Invoke();
                Session.Connect();
            }
            catch (PanelLoginLockedOutException exception)
            {
                Logger.Info("Panel login locked out until " + exception.UnlockTime);
                LoginLockedOut?.Invoke(exception.Reason, exception.UnlockTime);
            }
            catch (ConnectToPanelException exception)
            {
                Logger.Info($"Connecting failed: {exception.Reason} ({exception.HttpStatusCode})", exception);
                ConnectionFailed?.Invoke(exception.Reason, exception.HttpStatusCode);
            }
            catch (Exception exception)
            {
                Logger.Error("Connecting failed", exception);
                ConnectionFailed?.Invoke(ConnectToPanelFailedReasons.UnableToConnectToPanel, 0);
            }
        }

        /// <summary>
        /// Logs the session off the panel, if there is one.
        /// </summary>
        public void EndSession()
        {
            var session = Session;
            Session = null;
            session?.Disconnect();
        }

        public override void OnDestroy()
        {
            EndSession();
            base.OnDestroy();
        }
    }
}
