using System;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using SQLite;

namespace AccountManagement.Migration
{
    /// <summary>
    /// Opens the user-settings database, creates its tables and carries rows over from the older
    /// settings, panel-connection and entity-description tables.
    /// </summary>
    public static class Migrator
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const int DatabaseVersion = 4;

        public static string UserSettingsDatabaseFullName =>
            new SqliteDatabaseInfo(AccountManagerFactory.DataFolder, "UserSettings", DatabaseVersion, ".db3").FullName;

        public static void Migrate()
        {
            Directory.CreateDirectory(AccountManagerFactory.DataFolder);
            using (var db = new SQLiteConnection(UserSettingsDatabaseFullName, true))
            {
                db.CreateTable<MobileUserSettings>();
                db.CreateTable<PanelConnection>();
                db.CreateTable<Area>();
                db.CreateTable<Door>();
                db.CreateTable<Output>();
                db.CreateTable<Point>();
                db.CreateTable<User>();
                db.CreateTable<FailedLoginAttempt>();
                db.RunInTransaction(() =>
                {
                    MigrateSettings(db);
                    MigratePanelConnections(db);
                    MigrateEntityDescriptions(db);
                });
            }
        }

        private static bool Exists(SQLiteConnection db, string table)
        {
            return db.GetTableInfo(table).Count > 0;
        }

        private static void MigrateSettings(SQLiteConnection db)
        {
            var hasUser = db.Table<MobileUserSettings>().Any();
            if (Exists(db, nameof(MobileUserSettingsV2)))
            {
                var old = db.Table<MobileUserSettingsV2>().FirstOrDefault();
                if (old != null && !hasUser)
                {
                    db.Insert(new MobileUserSettings
                    {
                        Id = 1, EmailAddress = old.EmailAddress, AccountPassword = old.AccountPassword, AutoLogin = old.AutoLogin,
                        LastPanelUid = old.LastPanelUid, IdleTimeoutMinutes = old.IdleTimeoutMinutes, NotificationSoundIndex = old.NotificationSoundIndex,
                        EventCategoriesEnabled = old.EventCategoriesEnabled, NotificationSoundUri = old.NotificationSoundUri
                    });
                    hasUser = true;
                }
                db.DropTable<MobileUserSettingsV2>();
                Logger.Info("Carried MobileUserSettingsV2 over");
            }
            if (Exists(db, nameof(MobileUserSettingsV1)))
            {
                var old = db.Table<MobileUserSettingsV1>().FirstOrDefault();
                if (old != null && !hasUser)
                {
                    db.Insert(new MobileUserSettings
                    {
                        Id = 1, EmailAddress = old.EmailAddress, AccountPassword = old.AccountPassword, AutoLogin = old.AutoLogin,
                        LastPanelUid = old.LastPanelUid, IdleTimeoutMinutes = old.IdleTimeoutMinutes,
                        EventCategoriesEnabled = old.EventCategoriesEnabled, NotificationSoundUri = old.NotificationSoundUri
                    });
                }
                db.DropTable<MobileUserSettingsV1>();
                Logger.Info("Carried MobileUserSettingsV1 over");
            }
        }

        private static void MigratePanelConnections(SQLiteConnection db)
        {
            if (Exists(db, nameof(PanelConnectionV2)))
            {
                foreach (var old in db.Table<PanelConnectionV2>().ToList())
                    db.InsertOrReplace(new PanelConnection
                    {
                        Id = old.Id, UId = old.UId, Name = old.Name, ProductId = old.ProductId, UserAuthenticatedByPanel = old.UserAuthenticatedByPanel,
                        Mode2Password = old.Mode2Password, Token_SessionEncryptKey = old.Token_SessionEncryptKey, Token_TxIv = old.Token_TxIv,
                        Token_RxIv = old.Token_RxIv, ToKen_TxSeqNo = old.ToKen_TxSeqNo, ToKen_RxSeqNo = old.ToKen_RxSeqNo
                    });
                db.DropTable<PanelConnectionV2>();
                Logger.Info("Carried PanelConnectionV2 over");
            }
            if (Exists(db, nameof(PanelConnectionV1)))
            {
                foreach (var old in db.Table<PanelConnectionV1>().ToList())
                    db.InsertOrReplace(new PanelConnection
                    {
                        Id = old.Id, UId = old.UId, Name = old.Name, ProductId = old.ProductId,
                        UserAuthenticatedByPanel = old.UserAuthenticatedByPanel, Mode2Password = old.Mode2Password
                    });
                db.DropTable<PanelConnectionV1>();
                Logger.Info("Carried PanelConnectionV1 over");
            }
        }

#pragma warning disable 618
        private static void MigrateEntityDescriptions(SQLiteConnection db)
        {
            if (!Exists(db, nameof(EntityDescriptions))) return;
            foreach (var old in db.Table<EntityDescriptions>().ToList())
            {
                if (old.EntityType == EntityTypes.Area)
                    db.Insert(new Area { DeviceId = old.CertificateId, Number = old.CertificateEntityNumber, Text = old.Description, UpdatedAt = DateTime.Now });
                else if (old.EntityType == EntityTypes.Output)
                    db.Insert(new Output { DeviceId = old.CertificateId, Number = old.CertificateEntityNumber, Text = old.Description, UpdatedAt = DateTime.Now });
            }
            db.DropTable<EntityDescriptions>();
            Logger.Info("Carried EntityDescriptions over");
        }
#pragma warning restore 618
    }
}
