/*
 * Builds an XML description of the installation and can also return it encrypted as Base64. The
 * XML holds the installation date, version, product, optional reseller code, the company's
 * customer data and the non-demo licenses. GetXmlInformation writes everything into an in-memory
 * UTF-8 stream with indented formatting and decodes the bytes back to a string.
 * GetEncryptedInformation passes that string to the crypto provider. Each call reloads the
 * reseller settings, the company and the licenses.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Crypto;
using CALVILIO.POS.Infrastructure.Licensing;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class ContractInformationProvider : IContractInformationProvider
    {
        private readonly ISystemEnvironment systemEnvironment;
        private readonly ICompanyRepository companyRepository;
        private readonly ICryptoServiceProvider cryptoProvider;
        private readonly LicenseContainer licenseContainer;
        private readonly IObjectPersister<ResellerSettings> resellerSettingsStore; 

        public ContractInformationProvider(ISystemEnvironment systemEnvironment, ICompanyRepository companyRepository, ICryptoServiceProvider cryptoProvider,
            LicenseContainer licenseContainer, IObjectPersister<ResellerSettings> resellerSettingsStore)
        {
            this.licenseContainer = licenseContainer;
            this.resellerSettingsStore = resellerSettingsStore;
            this.cryptoProvider = cryptoProvider;
            this.companyRepository = companyRepository;
            this.systemEnvironment = systemEnvironment;
        }

        public string GetEncryptedInformation()
        {
            return cryptoProvider.EncryptTextToBase64(GetXmlInformation());
        }

        public string GetXmlInformation()
        {
            using (var stream = new MemoryStream())
            {
                // UTF8Encoding(false) omits the byte order mark, so the decoded string does not
                // begin with a U+FEFF character.
                using (var writer = new XmlTextWriter(stream, new UTF8Encoding(false)))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartElement("CustomerConnection");
                    // Writes day/month/year and 24-hour time. The "/" in a custom format is
                    // replaced by the current culture's date separator.
                    WriteElement(writer, "InstallationDate", licenseContainer.InstallationDate.ToString("dd/MM/yyyy HH:mm:ss"));
                    WriteElement(writer, "Version", systemEnvironment.ApplicationVersion);
                    WriteElement(writer, "Application", systemEnvironment.ProductName);
                    WriteReseller(writer);
                    WriteCustomerElement(writer);
                    WriteLicensesElement(writer);
                    writer.WriteEndElement();
                    // Flush must run before ToArray, or output still buffered in the writer would
                    // be missing from the string. WriteStartDocument is never called, so no XML
                    // declaration is written.
                    writer.Flush();
                    string stringXml = Encoding.UTF8.GetString(stream.ToArray());
                    return stringXml;
                }
            }
        }

        private void WriteReseller(XmlTextWriter writer)
        {
            ResellerSettings resellerSettings = resellerSettingsStore.Load();
            // When the reseller code is null or empty, the ResellerCode element is left out
            // entirely rather than written empty.
            if (string.IsNullOrEmpty(resellerSettings.ResellerCode)) return;
            WriteElement(writer, "ResellerCode", resellerSettings.ResellerCode);
        }

        private void WriteLicensesElement(XmlWriter writer)
        {
            writer.WriteStartElement("Licenses");
            // Demo licenses are skipped, and duplicates are removed by their machine and serial
            // pair. Anonymous types compare by value, so two licenses with the same pair produce a
            // single License element.
            var distinct =
                licenseContainer.GetLicenses().Where(l => !l.IsDemo).Select(x => new { x.Machine, x.Serial }).Distinct();
            foreach (var license in distinct)
            {
                writer.WriteStartElement("License");
                writer.WriteAttributeString("machineId", license.Machine);
                writer.WriteAttributeString("key", license.Serial);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void WriteCustomerElement(XmlWriter writer)
        {
            // Expects a company that has a non-null Address, because four fields are read from it
            // below.
            Company company = companyRepository.Get();
            writer.WriteStartElement("Customer");
            WriteElement(writer, "Name", company.FiscalName);
            WriteElement(writer, "BusinessName", company.BusinessName);
            WriteElement(writer, "Cif", company.Cif);
            WriteElement(writer, "Phone", company.Telephone);
            WriteElement(writer, "Email", company.Email);
            WriteElement(writer, "Web", company.Web);
            WriteElement(writer, "Address", company.Address.Street);
            WriteElement(writer, "City", company.Address.City);
            WriteElement(writer, "Region", company.Address.Region);
            WriteElement(writer, "ZipCode", company.Address.ZipCode);
            writer.WriteEndElement();
        }

        private static void WriteElement(XmlWriter writer, string elementName, string elementValue)
        {
            writer.WriteStartElement(elementName);
            writer.WriteString(elementValue);
            writer.WriteEndElement();
        }
    }
}
