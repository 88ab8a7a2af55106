using System;
using System.Linq;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Common.Localization;

using System.Reflection;
using System.IO;
using CALVILIO.Common.DBC;

namespace CALVILIO.POS.Infrastructure.Configuration
{
    /// <summary>
    /// XML serializable class containing server settings
    /// </summary>
    public class ServerSettings
    {
        public const string WINDOWS_SERVICE_NAME = "Ágora Retail";

        /// <summary>
        /// These values are what Load returns when no file exists. XmlSerializer also runs this
        /// constructor before applying stored elements, so any element missing from a file keeps
        /// the value set here.
        /// </summary>
        public ServerSettings()
        {
            // Sets default values
            AgoraCenter = "http://updates.vendor-host.example:88";
            ListeningPort = 2982;
            MyAgoraCenter = "http://my.vendor-site.example";
            ZapperControlUrl = "http://zapper.vendor-site.example";

            ZapperApiUrl = "https://zapapi.zapzap.mobi";

            AutoCreateBackup = true;
            EnableStockModule = false;
            BackupInterval = 1;
            // Resolved once at construction into an absolute path, and saved to the file as that
            // path.
            BackupFolder = DefaultBackupFolder;
            MaxRollBackupsNumber = 5;

            EnableEmailingModule = false;

            EnableIntegrationServicesModule = false;
            EnableIntegrationServicesAutoExport = false;
            IntegrationServicesAutoExportFolder = String.Empty;
            EnableIntegrationServicesAutoImport = false;
            IntegrationServicesAutoImportFolder = String.Empty;
            IntregrationServicesIncludeDatetimePrefix = false;

            // The sample texts depend on the UI language active when the object is built.
            EmailAddress = Localize.Text(Res.Const.SERVER_SETTINGS_EMAIL_SAMPLE);
            SmtpHost = Localize.Text(Res.Const.SERVER_SETTINGS_SMTP_SAMPLE);
            SmtpPort = 25;
            SmtpUser = Localize.Text(Res.Const.SERVER_SETTINGS_SMTP_USER_SAMPLE);
            SmtpPassword = Localize.Text(Res.Const.SERVER_SETTINGS_SMTP_PASSWORD_SAMPLE);
            SmtpEnableSsl = false;

            EnableMyAgoraModule = false;
            EnableCashControlModule = false;
            MyAgoraUser = "";

            EnablePriceListSchedulerModule = false;

            EnableScaleSystemModule = false;
            ScaleSystemWorkingFolder = "";
            ScaleSystemExporterPath = "";

            // An empty array rather than null lets AllMyAgoraUsers concatenate without a null
            // check.
            AdditionalMyAgoraUsers = new MyAgoraUser[0];

            EnableTraceabilityModule = false;

            EnableSizingAndColorsModule = false;

            EnableAppointmentsModule = false;

            ScaleType = ScaleType.NONE;

            EnableZapperModule = false;
            ZapperMerchandId = "";
            ZapperSiteId = "";
        }

        /// <summary>
        /// The property name is the XML element name; renaming it stops existing files from loading
        /// this value.
        /// </summary>
        public bool IntregrationServicesIncludeDatetimePrefix { get; set; }

        /// <summary>
        /// Service listening port
        /// </summary>
        public int ListeningPort { get; set; }

        /// <summary>
        /// Folder where the program automatically save backups
        /// </summary>
        public string BackupFolder { get; set; }

        /// <summary>
        /// Maximum number of rolling backups to keep
        /// </summary>
        public int MaxRollBackupsNumber { get; set; }

        /// <summary>
        /// How many days between two automatic backups
        /// </summary>
        public int BackupInterval { get; set; }

        /// <summary>
        /// Tell if should or not create automatic backups
        /// </summary>
        public bool AutoCreateBackup { get; set; }

        /// <summary>
        /// Tells if Stock module is enabled or not
        /// </summary>
        public bool EnableStockModule { get; set; }

        public MyAgoraUser[] AdditionalMyAgoraUsers { get; set; }

        /// <summary>
        /// URL del servidor de actualizaciones
        /// </summary>
        public string AgoraCenter { get; set; }

        /// <summary>
        /// URL del servidor de MyAgora
        /// </summary>
        public string MyAgoraCenter { get; set; }

        /// <summary>
        /// The suffix is appended as is: a base without a trailing slash gets "/service.asmx", a
        /// base ending in a slash gets "//service.asmx". Getter-only, so the value is never written
        /// to the file.
        /// </summary>
        public string MyAgoraServiceUrl { get { return MyAgoraCenter + "/service.asmx"; } }
        public string AgoraUpdateUrl { get { return AgoraCenter + "/agora/control.asmx"; } }

        public string EmailAddress { get; set; }
        public string SmtpHost { get; set; }
        public int SmtpPort { get; set; }
        public string SmtpUser { get; set; }
        public string SmtpPassword { get; set; }
        public bool SmtpEnableSsl { get; set; }
        public bool EnableEmailingModule { get; set; }

        public bool EnableMyAgoraModule { get; set; }
        public string MyAgoraUser { get; set; }
        /// <summary>
        /// Not set in the constructor, so it is null unless the file provides it.
        /// </summary>
        public string MyAgoraPassword { get; set; }
        public bool EnableCashControlModule { get; set; }
        public bool EnableCctvModule { get; set; }

        /// <summary>
        /// Determina el tipo de báscula instalado.
        /// </summary>
        public ScaleType ScaleType { get; set; }

        public bool EnableIntegrationServicesModule { get; set; }

        //Scheduled price list module
        public bool EnablePriceListSchedulerModule { get; set; }

        //auto export services
        public bool EnableIntegrationServicesAutoExport { get; set; }

        public bool EnableScaleSystemModule { get; set; }

        //auto export services
        public string IntegrationServicesAutoExportFolder { get; set; }

        //auto import services
        public bool EnableIntegrationServicesAutoImport { get; set; }

        //auto import services
        public string IntegrationServicesAutoImportFolder { get; set; }

        //weight and measurement managementsystem
        public string ScaleSystemWorkingFolder { get; set; }

        //weight and measurament managment system expoter
        public string ScaleSystemExporterPath { get; set; }

        //Traceability module
        public bool EnableTraceabilityModule { get; set; }

        private static string DefaultFolder
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        public static string DefaultBackupFolder
        {
            get
            {
                return Path.Combine(DefaultFolder, "Backups");
            }
        }

        public bool EnableSizingAndColorsModule { get; set; }

        public bool EnableAppointmentsModule { get; set; }

        /// <summary>
        /// Kept out of the file; what gets stored is MyAgoraUser and MyAgoraPassword plus
        /// AdditionalMyAgoraUsers.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public MyAgoraUser[] AllMyAgoraUsers
        {
            get
            {
                // The primary user is put first only when MyAgoraUser is non-empty. For example, a
                // primary user plus 2 additional ones gives 3 entries.
                if (!String.IsNullOrEmpty(MyAgoraUser))
                    return new[] { new MyAgoraUser() { Email = MyAgoraUser, Password = MyAgoraPassword } }
                        .Concat(AdditionalMyAgoraUsers).ToArray();

                // Returns the stored array itself, not a new one.
                return AdditionalMyAgoraUsers;
            }
            set
            {
                // Requires a non-null array.
                Check.Require(value != null, "user != null");
                // An empty array clears the primary user and all additional users.
                MyAgoraUser = value.Length > 0 ? value[0].Email : "";
                MyAgoraPassword = value.Length > 0 ? value[0].Password : "";
                // Take all but the first
                AdditionalMyAgoraUsers = value.Length > 0 ? value.Skip(1).ToArray() : new MyAgoraUser[0];
            }
        }

        /// <summary>
        /// Zapper: URL del servicio principal
        /// </summary>
        public string ZapperControlUrl { get; set; }

        public string ZapperApiUrl { get; set; }

        /// <summary>
        /// Indica si se ha habilitado o no el uso de pagos con Zapper
        /// </summary>
        public bool EnableZapperModule { get; set; }

        /// <summary>
        /// Parámetros de configuración en Zapper
        /// </summary>
        public string ZapperMerchandId { get; set; }

        public string ZapperSiteId { get; set; }
    }

    public class MyAgoraUser
    {
        /// <summary>
        /// Empty strings make both fields appear in the serialized XML instead of being omitted as
        /// nulls.
        /// </summary>
        public MyAgoraUser()
        {
            Email = "";
            Password = "";
        }

        public string Email { get; set; }

        public string Password { get; set; }
    }
}
