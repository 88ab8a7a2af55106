/*
 * Reports every user name that appears more than once in the wizard state's user list. Each
 * message is keyed "Users[i]" by its index, and the text comes from localized resources.
 */
using System.Collections.Generic;
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class WizardStateUsersValidator : IWizardStateUsersValidator
    {
        public Notification Validate(WizardState state)
        {
            Notification notification = new Notification();

            for (int i = 0; i < state.Users.Length; ++i)
            {
                // Both copies are flagged, so ["ana", "ana"] yields messages for Users[0] and
                // Users[1]. "Ana" and "ana" count as different names.
                if (IsDuplicated(state.Users, state.Users[i]))
                {
                    notification.AddMessage(string.Format("Users[{0}]", i), Localize.Text(Res.Msg.MSG_USER_NAME_SHOULD_BE_UNIQUE));
                }
            }

            return notification;
        }

        /// <summary>
        /// The count includes the entry itself, so hits greater than one means it repeats. Empty
        /// names are skipped and never reported.
        /// </summary>
        private static bool IsDuplicated(IEnumerable<string> users, string user)
        {
            if (user.Length == 0)
            {
                return false;
            }

            int hits = 0;

            foreach (var item in users)
            {
                if (item == user)
                {
                    ++hits;
                }
            }

            return hits > 1;
        }
    }
}
