/*
 * Imports users from the "Users" section of an XML document through the current NHibernate
 * session. The base importer turns each element into an XUser with GetItem and orders the items by
 * SortExpression. It then saves each item with SaveItem and formats failures with
 * FormatErrorMessage. SaveItem creates missing users under their integration id, then overwrites
 * name, style and deletion date, and copies password, card and profile only when those elements
 * were present.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Infrastructure.System.Impl;
using CALVILIO.POS.Server.Extensions;
using CALVILIO.Stack.Persistence;
using log4net;
using NHibernate;

namespace CALVILIO.POS.Server.IntegrationServices.Impl
{
    public class XmlUserImporter : XmlElementImporter<XmlUserImporter.XUser>
    {
        public XmlUserImporter(IXsdValidator validator, ILog logger) : base(validator, logger)
        {
        }

        protected override string ElementName
        {
            get { return "Users"; }
        }

        /// <summary>
        /// Id and Name are required; every other field is wrapped in XOptional so SaveItem can tell
        /// an omitted element from one that was given.
        /// </summary>
        protected override XUser GetItem(XElement element)
        {
            return new XUser
            {
                Id = element.Required<int>("Id"),
                Name = element.Required<string>("Name"),
                Password = element.Optional<string>("Password"),
                ButtonText = element.Optional<string>("ButtonText"),
                Color = element.Optional<System.Drawing.Color>("Color"),
                CardNumber = element.Optional<string>("CardNumber"),
                DeletionDate = element.Optional<DateTime>("DeletionDate"),
                Profile = element.Optional<string>("Profile")
            };
        }

        protected override void SaveItem(XUser xInvoice, GlobalData global)
        {   
            var user = UnitOfWork.CurrentSession.Get<User>(xInvoice.Id);

            if (user == null)
            {
                // New users start with the default profile from GlobalData and keep the id from
                // the XML rather than a generated one.
                user = new User(xInvoice.Name) { Profile = global.DefaultUserProfile }.SetIdFromIntegrationServices(xInvoice.Id);
                UpdateDeletionDate(user, xInvoice.DeletionDate);
                // Replicate inserts the row with that explicit id, and ReplicationMode.Exception
                // makes NHibernate throw if the id already exists; the flush writes the row before
                // the updates below.
                UnitOfWork.CurrentSession.Replicate(user, ReplicationMode.Exception);
                UnitOfWork.CurrentSession.Flush();
            }

            UpdateNameAndStyle(user, xInvoice.Name, xInvoice.ButtonText, xInvoice.Color);
            UpdateDeletionDate(user, xInvoice.DeletionDate);

            // Absent elements leave the current value untouched, so an import can update a user
            // without resetting its password, card or profile.
            xInvoice.Password.IfPresent(password => user.Password = password);
            xInvoice.CardNumber.IfPresent(number => user.CardNumber = number);
            xInvoice.Profile.IfPresent(profile => user.Profile = GetUserProfile(profile));

            UnitOfWork.CurrentSession.Flush();
            // Evicting detaches the flushed user, so it does not stay in the session for later
            // items.
            UnitOfWork.CurrentSession.Evict(user);
        }

        private static UserProfile GetUserProfile(string profile)
        {
            string profileName;
            // Only poweruser, user and admin, in any case, map to the localized names of the
            // built-in profiles. Any other value is lowercased and looked up as given, so
            // "Cashier" searches for "cashier".
            switch (profile.ToLower())
            {
                case "poweruser":
                    profileName = Localize.Text(Res.Msg.MSG_POWER_USER_PROFILE);
                    break;
                case "user":
                    profileName = Localize.Text(Res.Msg.MSG_REGULAR_USER_PROFILE);
                    break;
                case "admin":
                    profileName = Localize.Text(Res.Msg.MSG_ADMIN_PROFILE);
                    break;
                default:
                    profileName = profile.ToLowerInvariant();
                    break;
            }

            var userProfile = UnitOfWork.CurrentSession.QueryOver<UserProfile>().Where(x => x.Name == profileName).SingleOrDefault();

            // An unknown profile stops this user's save with an ArgumentException naming the value
            // from the XML.
            if (userProfile == null)
            {
                throw new ArgumentException(Localize.Text(Res.Msg.MSG_INVALID_USER_PROFILE, profile));
            }

            return userProfile;
        }

        protected override string FormatErrorMessage(XUser item)
        {
            return Localize.Text(Res.Msg.MSG_ERROR_WHILE_IMPORTING_USER, item.Id, item.Name);
        }

        protected override Func<XUser, object> SortExpression
        {
            // Users with a deletion date sort by that date; all others share DateTime.MaxValue as
            // their key.
            get { return x => x.DeletionDate.IsPresent && x.DeletionDate.HasValue ? x.DeletionDate.Value : DateTime.MaxValue; }
        }

        public class XUser
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public XOptional<string> Password { get; set; }
            public XOptional<string> ButtonText { get; set; }
            public XOptional<System.Drawing.Color> Color { get; set; }
            public XOptional<string> CardNumber { get; set; }
            public XOptional<DateTime> DeletionDate { get; set; }
            public XOptional<string> Profile { get; set; }
        }
    }
}
