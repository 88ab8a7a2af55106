/*
 * Plain data types for the messages the server sends: a Notification base with application,
 * version and date, a status notification and a batch of numbered message notifications, and the
 * credentials block both of those carry. Credentials are attached after construction through
 * IMessageWithCredentials, so a sender can fill them in with one call whichever message kind it
 * holds.
 */
using System;
using System.Xml.Serialization;

namespace CALVILIO.POS.Infrastructure.Proxies
{
    /// <summary>Who sends a message to My Ágora: the user's credentials and the installation's licence data.</summary>
    public class MessageCredentials
    {
        /// <summary>
        /// XML serialization needs a public parameterless constructor to rebuild the object; every
        /// property keeps its default here.
        /// </summary>
        public MessageCredentials()
        {
        }

        public MessageCredentials(string email, string password, string companyName, string resellerCode, DateTime installationDate, DateTime? expirationDate)
        {
            Email = email;
            Password = password;
            CompanyName = companyName;
            ResellerCode = resellerCode;
            InstallationDate = installationDate;
            ExpirationDate = expirationDate;
        }

        public string Email { get; set; }
        public string Password { get; set; }
        public string CompanyName { get; set; }
        public string ResellerCode { get; set; }
        public DateTime InstallationDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }

    public interface IMessageWithCredentials
    {
        void SetCredentials(MessageCredentials credentials);
    }

    /// <summary>What the server tells My Ágora: the application and version that send it.</summary>
    public class Notification
    {
        public string Application { get; set; }
        public string Version { get; set; }
        public DateTime Date { get; set; }
    }

    public class StatusNotification : Notification, IMessageWithCredentials
    {
        public MessageCredentials Credentials { get; set; }

        public void SetCredentials(MessageCredentials credentials)
        {
            Credentials = credentials;
        }
    }

    public class MessageNotification : Notification
    {
        public int Id { get; set; }
    }

    public class MessageNotificationBatch : IMessageWithCredentials
    {
        public MessageNotificationBatch()
        {
            // Starts as an empty array rather than null, so a batch with no messages can still be
            // enumerated and serialized.
            Messages = new MessageNotification[0];
        }

        public MessageCredentials Credentials { get; set; }

        /// <summary>
        /// Each element of the array is written as a Message element inside the Messages element.
        /// </summary>
        [XmlArrayItem("Message")]
        public MessageNotification[] Messages { get; set; }

        public void SetCredentials(MessageCredentials credentials)
        {
            Credentials = credentials;
        }
    }
}
