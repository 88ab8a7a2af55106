/*
 * Creates a database and fills it with data. The base Execute loads the Hibernate settings, has
 * IDBCreator build the database from them, then has the injected IDataLoader load data with the
 * default language code, and finally calls the AfterExecute hook. The subclasses differ only in
 * which concrete loader the container injects and in the message each shows afterwards. The retail
 * variant passes its store name to its loader during construction, before Execute can run.
 */
using System.Data.Common;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.DB;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.ServerCfgApplication.DataLoaders;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.ServerCfgApplication.Commands.Impl
{
    public class CreateDBCommandBase : ICommand
    {
        private readonly IDataLoader dataLoader;
        private readonly IDBCreator dbCreator;
        private readonly IDefaultApplicationLanguageStore languageStore;
        private readonly IObjectPersister<HibernateSettings> hibernateSettingsStore;

        public CreateDBCommandBase(IDataLoader dataLoader, IDBCreator dbCreator ,IObjectPersister<HibernateSettings> hibernateSettingsStore, IDefaultApplicationLanguageStore languageStore)
        {
            this.dataLoader = dataLoader;
            this.languageStore = languageStore;
            this.dbCreator = dbCreator;
            this.hibernateSettingsStore = hibernateSettingsStore;
        }

        #region ICommand Members

        public void Execute()
        {
            // The same settings object goes to the creator and then to the loader; data is loaded
            // only after creation returns.
            HibernateSettings settings = hibernateSettingsStore.Load();
            dbCreator.CreateFrom(settings);
            dataLoader.LoadData(settings, languageStore.GetDefaultLanguageCode());
            // Reached only if creation and loading finish without throwing; an exception skips the
            // confirmation message.
            AfterExecute();
        }

        #endregion

        /// <summary>
        /// Empty by default, so the --empty command finishes without any message.
        /// </summary>
        public virtual void AfterExecute()
        {
        }
    }

    public class CreateEmptyDBCommand : CreateDBCommandBase
    {
        /// <summary>
        /// Asking for the concrete DefaultDataLoader decides what data is loaded; the arguments are
        /// reordered to match the base constructor.
        /// </summary>
        public CreateEmptyDBCommand(IObjectPersister<HibernateSettings> hibernateSettingsStore,
                                          DefaultDataLoader dataLoader, 
                                          IDBCreator dbCreator, 
                                          IDefaultApplicationLanguageStore languageStore)
            : base(dataLoader,dbCreator ,hibernateSettingsStore, languageStore)
        {
        }
    }

    public class CreateLoadTestDBCommand : CreateDBCommandBase
    {
        public CreateLoadTestDBCommand(LoadTestDataLoader dataLoader,
                                             IDBCreator dbCreator,
                                             IObjectPersister<HibernateSettings> hibernateSettingsStore, 
                                       IDefaultApplicationLanguageStore languageStore)
            : base(dataLoader, dbCreator, hibernateSettingsStore, languageStore)
        {
        }

        public override void AfterExecute()
        {
            // The message text is fixed, and only the title comes from Localize.
            MessageBox.Show("Base de datos para test de carga generada con éxito.", Localize.Text(Res.Common.WARNING),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }

    public class CreateRetailDBCommand : CreateDBCommandBase
    {
        public CreateRetailDBCommand(RetailDataLoader dataLoader,
                                     IDBCreator dbCreator,
                                     IObjectPersister<HibernateSettings> hibernateSettingsStore, 
                                     IDefaultApplicationLanguageStore defaultApplicationLanguageStore, 
                                     string storeName)
            : base(dataLoader, dbCreator,  hibernateSettingsStore, defaultApplicationLanguageStore)
        {
            // storeName comes lowercased from CommandFactory and is set on the loader before
            // Execute calls LoadData.
            dataLoader.SetStore(storeName);
        }

        public override void AfterExecute()
        {
            MessageBox.Show("Base de datos de ejemplo generada con éxito.", "Atención", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
