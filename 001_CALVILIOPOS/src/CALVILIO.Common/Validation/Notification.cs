/*
 * Collects validation messages, each pairing a property name with its text. A validator fills a
 * Notification, and IsValid is true exactly when no message was added.
 */
using System.Collections.Generic;

namespace CALVILIO.Common.Validation
{
    /// <summary>The outcome of a validation: one message per offending property.</summary>
    public class Notification
    {
        private readonly List<NotificationMessage> messages = new List<NotificationMessage>();

        public IList<NotificationMessage> Messages
        {
            // A read-only view over the list: callers see later additions but can add only through
            // AddMessage.
            get { return messages.AsReadOnly(); }
        }

        public bool IsValid
        {
            get { return messages.Count == 0; }
        }

        public void AddMessage(string propertyName, string text)
        {
            messages.Add(new NotificationMessage(propertyName, text));
        }
    }

    public class NotificationMessage
    {
        public NotificationMessage(string propertyName, string text)
        {
            PropertyName = propertyName;
            Text = text;
        }

        public string PropertyName { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>Validates an object (the wizard's state validators are of this kind).</summary>
    public interface IValidator<in T>
    {
        /// <summary>
        /// An empty Notification, one whose IsValid is true, means the entity passed.
        /// </summary>
        Notification Validate(T entity);
    }
}
