using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using CALVILIO.Common.System;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Licensing;
using log4net;

namespace CALVILIO.POS.Infrastructure.Licensing
{
    /// <summary>
    /// The licences held in the lic_*.xml files of a folder (the application folder). A file whose
    /// name holds the all-zero key is the demo licence: every module for any machine, for 30 days
    /// from the day the file was written (installed), whatever the file says. Any other file is a licence
    /// issued by the vendor, &lt;LicenseFile&gt;&lt;Data&gt;base64&lt;/Data&gt;&lt;Signature&gt;base64&lt;/Signature&gt;&lt;/LicenseFile&gt;:
    /// it counts only when Signature is the vendor's RSA (SHA-256) signature of the Data bytes,
    /// checked with the vendor's public key; Data is the licence,
    /// &lt;License Serial="…" Type="Universal" InstallationDate="…"&gt;&lt;Module Name="POS" Machine="…" ExpirationDate="…"/&gt;…&lt;/License&gt;.
    /// </summary>
    public class LicenseContainer
    {
        public const string FILE_PATTERN = "lic_*.xml";
        public const string DEMO_SERIAL = "00000-00000-00000-00000-00000";
        public const int DEMO_DAYS = 30;
        private const string PUBLIC_KEY_RESOURCE = "CALVILIO.POS.Domain.agora_public_key.xml";

        private static readonly ILog log = LogManager.GetLogger(typeof(LicenseContainer));

        private readonly List<License> licenses = new List<License>();
        private LicenseType declaredType = LicenseType.None;

        public LicenseContainer(string folder)
        {
            InstallationDate = DateTime.MinValue;
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, FILE_PATTERN) : new string[0];
            foreach (var file in files.OrderBy(x => x))
            {
                try
                {
                    if (Path.GetFileName(file).Contains(DEMO_SERIAL))
                        LoadDemo(file);
                    else
                        LoadSigned(file);
                }
                catch (Exception ex)
                {
                    log.WarnFormat("El fichero de licencia {0} no es válido: {1}", file, ex.Message);
                }
            }
        }

        /// <summary>None while no licence is in force; otherwise the type the licences give.</summary>
        public LicenseType LicenseType
        {
            get { return GetValidLicenses().Any() ? declaredType : LicenseType.None; }
        }

        /// <summary>The earliest installation date of the licences; DateTime.MinValue without any.</summary>
        public DateTime InstallationDate { get; private set; }

        public IEnumerable<License> GetLicenses()
        {
            return licenses.ToArray();
        }

        /// <summary>The modules with a licence in force.</summary>
        public IEnumerable<string> GetModuleNames()
        {
            return GetValidLicenses().Select(x => x.Module).Distinct().ToArray();
        }

        /// <summary>The latest expiration date of the module's licences; null when it has none.</summary>
        public DateTime? GetMaxExpirationDate(string module)
        {
            var dates = licenses.Where(x => x.Module == module).Select(x => x.ExpirationDate).ToArray();
            return dates.Length == 0 ? (DateTime?)null : dates.Max();
        }

        internal IEnumerable<License> GetValidLicenses()
        {
            var today = SystemTime.Now().Date;
            return licenses.Where(x => x.ExpirationDate.Date >= today);
        }

        private void LoadDemo(string file)
        {
            var installed = File.GetLastWriteTime(file);
            foreach (var module in ModuleNames.ALL)
                licenses.Add(new License { Module = module, Serial = DEMO_SERIAL, Machine = "", IsDemo = true, ExpirationDate = installed.Date.AddDays(DEMO_DAYS) });
            AddInstallationDate(installed, LicenseType.Universal);
        }

        private void LoadSigned(string file)
        {
            var signedFile = new XmlDocument();
            signedFile.Load(file);
            var data = Convert.FromBase64String(signedFile.DocumentElement["Data"].InnerText);
            var signature = Convert.FromBase64String(signedFile.DocumentElement["Signature"].InnerText);
            if (!HasValidSignature(data, signature))
                throw new CryptographicException("la firma no es válida");

            var document = new XmlDocument();
            using (var stream = new MemoryStream(data))
                document.Load(stream);
            var root = document.DocumentElement;
            var serial = root.GetAttribute("Serial");
            foreach (XmlElement module in root.GetElementsByTagName("Module"))
                licenses.Add(new License
                    {
                        Module = module.GetAttribute("Name"),
                        Serial = serial,
                        Machine = module.GetAttribute("Machine"),
                        ExpirationDate = XmlConvert.ToDateTime(module.GetAttribute("ExpirationDate"), XmlDateTimeSerializationMode.Local),
                        IsDemo = false
                    });
            AddInstallationDate(XmlConvert.ToDateTime(root.GetAttribute("InstallationDate"), XmlDateTimeSerializationMode.Local),
                                (LicenseType)Enum.Parse(typeof(LicenseType), root.GetAttribute("Type")));
        }

        private void AddInstallationDate(DateTime date, LicenseType type)
        {
            if (InstallationDate == DateTime.MinValue || date < InstallationDate)
                InstallationDate = date;
            if (type > declaredType)
                declaredType = type;
        }

        private static bool HasValidSignature(byte[] data, byte[] signature)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(LoadVendorPublicKey());
                return rsa.VerifyData(data, "SHA256", signature);
            }
        }

        private static string LoadVendorPublicKey()
        {
            using (var stream = Assembly.Load("CALVILIO.POS.Domain").GetManifestResourceStream(PUBLIC_KEY_RESOURCE))
            {
                if (stream == null)
                    throw new CryptographicException("no se encuentra la clave pública del fabricante");
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
