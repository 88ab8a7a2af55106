/*
 * Turns on an optional module by registering an account with a web service and, on success,
 * storing that account in the server settings. Each public member reads the settings through the
 * shared store's Load. Registration encrypts the credentials as Base64 XML before sending them,
 * and reports failures to the user in message boxes instead of throwing.
 */
namespace CALVILIO.POS.MenuApplication.Mini
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using CALVILIO.Common.Extensions;
    using CALVILIO.POS.Common.Localization;
    using CALVILIO.POS.Infrastructure.Configuration;
    using CALVILIO.POS.Infrastructure.Configuration.Impl;
    using CALVILIO.POS.Infrastructure.Crypto.Impl;
    using CALVILIO.POS.Infrastructure.Proxies;

    #endregion

    public static class MyAgoraManager
    {
        #region Constants and Fields

        private static readonly ServerSettingsStore settingsStore = new ServerSettingsStore();

        #endregion


        #region Public Properties

        /// <summary>
        /// Calls Load on every access instead of caching the flag.
        /// </summary>
        public static bool IsMyAgoraEnabled
        {
            get
            {
                var settings = settingsStore.Load();
                return settings.EnableMyAgoraModule;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Settings are saved only when registration succeeds, so a rejected password or a
        /// connection failure leaves the stored settings unchanged; the password is stored as
        /// given.
        /// </summary>
        public static bool EnableMyAgora(string email, string password)
        {
            var settings = settingsStore.Load();

            var registered = RegisterUserAccount(email, password,
                settings.MyAgoraServiceUrl);

            if (registered)
            {
                settings.EnableMyAgoraModule = true;
                settings.MyAgoraUser = email;
                settings.MyAgoraPassword = password;
                settingsStore.Save(settings);
            }
            return registered;
        }

        #endregion


        #region Methods

        private static bool RegisterUserAccount(string email, string password, string url)
        {
            try
            {
                var crypto = new CryptoServiceProvider();

                var unencryptedUserRegistration = new UserRegistration() { Email = email, Password = password };
                var userRegistration = crypto.EncryptXmlToBase64(unencryptedUserRegistration);

                var mw = new MyAgoraWebServiceProxy(url);
                var result = mw.RegisterUser(userRegistration);


                // Only InvalidPassword gets its own warning, and it still returns false below
                // because it is neither UserCreated nor UserUpdated.
                if (result == RegistrationResult.InvalidPassword)
                {
                    MessageBox.Show(Localize.Text(Res.Msg.MSG_MY_AGORA_USER_ACCOUNT_ALREADY_EXISTS_BUT_PASSWORD_IS_INVALID, email),
                                    Localize.Text(Res.Common.WARNING), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }

                return result.IsIn(RegistrationResult.UserCreated, RegistrationResult.UserUpdated);
            }
            catch (Exception ex)
            {
                // Any exception, whether from encryption, proxy creation or the call itself, is
                // shown to the user and turned into false.
                MessageBox.Show(Localize.Text(Res.Msg.MSG_MY_AGORA_CONNECTION_COULD_NOT_BE_ESTABLISHED, ex.Message),
                                Localize.Text(Res.Common.WARNING), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }
        }

        #endregion
    }
}
