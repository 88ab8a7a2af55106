/*
 * Registers the user's account with a remote web service when that module is enabled, and reports
 * problems in warning message boxes. The email and password are encrypted into Base64 by the
 * injected crypto provider. The service URL is read from the persisted server settings, the
 * service is called once, and its result becomes a boolean the caller can use to decide whether to
 * go on.
 */
using System;
using System.Windows.Forms;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.Crypto;
using CALVILIO.POS.Infrastructure.Proxies;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Wizard.UI;
using CALVILIO.POS.Wizard.ViewModel;
using CALVILIO.Windows.Forms;
using Localize = CALVILIO.POS.Common.Localization.Localize;

namespace CALVILIO.POS.Wizard.UI.Pages.MyAgora
{
    public class ActivateMyAgoraPagePresenter : WizardPagePresenter, IActivateMyAgoraPagePresenter
    {
        private readonly ICryptoServiceProvider cryptoProvider;
        private readonly IObjectPersister<ServerSettings> settingsStore;

        public ActivateMyAgoraPagePresenter(IActivateMyAgoraPage page, IMessageBoxProvider messageBox, ICryptoServiceProvider cryptoProvider, IObjectPersister<ServerSettings> settingsStore) : base(page, messageBox)
        {
            this.cryptoProvider = cryptoProvider;
            this.settingsStore = settingsStore;
        }

        public bool TryRegisterUserIfNeeded(WizardState state)
        {
            // With the module disabled there is nothing to register, so the method reports
            // success.
            if (!state.EnableMyAgoraModule)
            {
                return true;
            }

            try
            {
                var encryptedUserRegistration = cryptoProvider.EncryptXmlToBase64(new UserRegistration { Email = state.MyAgoraUser, Password = state.MyAgoraPassword });

                using (var service = new MyAgoraWebServiceProxy(settingsStore.Load().MyAgoraServiceUrl))
                {
                    // Limits how long the call may wait; any exception from building, calling or
                    // disposing the proxy is handled by the catch below.
                    service.Timeout = 10000;                    
                    var result = service.RegisterUser(encryptedUserRegistration);

                    // An existing account with a different password gets a warning and still
                    // yields false, because only UserCreated or UserUpdated count as success.
                    if (result == RegistrationResult.InvalidPassword)
                    {
                        MessageBox.Show(Localize.Text(Res.Msg.MSG_MY_AGORA_USER_ACCOUNT_ALREADY_EXISTS_BUT_PASSWORD_IS_INVALID, state.MyAgoraUser), Localize.Text(Res.Common.WARNING), MessageBoxIcon.Warning);
                    }

                    return result.IsIn(RegistrationResult.UserCreated, RegistrationResult.UserUpdated);
                }
            }
            catch (Exception ex)
            {
                // Every exception, whether from encryption, loading the settings or the call
                // itself, ends here with the exception message shown and false returned.
                MessageBox.Show(Localize.Text(Res.Msg.MSG_MY_AGORA_CONNECTION_COULD_NOT_BE_ESTABLISHED, ex.Message), Localize.Text(Res.Common.WARNING), MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
