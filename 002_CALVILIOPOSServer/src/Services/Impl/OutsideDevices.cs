/*
 * Gives the server two ways out to external devices. SmtpEmailSender reads the server settings
 * again on every send and delivers through an SmtpClient built from them. RawPrinter starts the lp
 * command, writes the document to its standard input and turns a non-zero exit code into an
 * IOException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using CALVILIO.POS.Domain.Infrastructure;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.Services.Impl
{
    // Sends the mail through the SMTP account of the server settings, from the shop's address.
    public class SmtpEmailSender : IEmailSender
    {
        private readonly IObjectPersister<ServerSettings> settingsStore;

        public SmtpEmailSender(IObjectPersister<ServerSettings> settingsStore)
        {
            this.settingsStore = settingsStore;
        }

        public void Send(MailMessage message)
        {
            // Settings are loaded on every call, so changes to the SMTP account apply to the next
            // mail without a restart.
            var settings = settingsStore.Load();
            // A sender the caller has set is kept; the shop's address is only a default.
            if (message.From == null)
                message.From = new MailAddress(settings.EmailAddress);
            using (var client = new SmtpClient(settings.SmtpHost, settings.SmtpPort))
            {
                client.EnableSsl = settings.SmtpEnableSsl;
                // Credentials are set only when a user name is configured; otherwise the client
                // sends without setting any.
                if (!string.IsNullOrEmpty(settings.SmtpUser))
                    client.Credentials = new NetworkCredential(settings.SmtpUser, settings.SmtpPassword);
                client.Send(message);
            }
        }
    }

    // Raw printing: the bytes go unchanged to the printer's queue through the system spooler (CUPS' lp -o raw).
    public class RawPrinter : IPrinter
    {
        public void Print(string printerName, byte[] document)
        {
            // Double quotes are removed from the printer name so it cannot end the quoted -d
            // argument early.
            var info = new ProcessStartInfo("lp", "-d \"" + printerName.Replace("\"", "") + "\" -o raw")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true
                };
            using (var process = Process.Start(info))
            {
                // Writing to BaseStream sends the bytes unchanged instead of re-encoding them
                // through the text writer.
                process.StandardInput.BaseStream.Write(document, 0, document.Length);
                // Closing standard input marks the end of the document; until then lp keeps
                // waiting for more input.
                process.StandardInput.Close();
                // Standard error is read to the end before WaitForExit, so a full error pipe
                // cannot block the process while this method waits for it.
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // Any non-zero exit code is reported as an IOException that carries lp's trimmed
                // error text.
                if (process.ExitCode != 0)
                    throw new IOException(string.Format("The printer '{0}' did not take the document: {1}", printerName, error.Trim()));
            }
        }
    }
}
