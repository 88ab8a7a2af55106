/*
 * Implements a Windows Forms dialog for editing three kinds of server configuration: the service
 * listening port, the database connection settings, and the default language. Two screen binders
 * copy model properties into the controls and, after validation, back into the models. Accept or
 * Enter saves only when both binders validate, and then hands both models and the chosen language
 * to the presenter's Save. The connection buttons validate only the database settings and pass
 * them to the presenter's CheckConnection. The errorProvider constructor must be used and
 * AttachPresenter called before the user can act, because ConfigureView and the key and click
 * handlers depend on them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Data.Sql;
using System.Windows.Forms;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.ServerCfgApplication.Management.Server;
using CALVILIO.UI.SkinnableControls;
using CALVILIO.Windows.Forms;
using CALVILIO.Windows.Forms.DataBinding;
using log4net;
using Cursor=System.Windows.Forms.Cursor;
using Cursors=System.Windows.Forms.Cursors;

using CALVILIO.Windows.Forms.Configuration;

namespace CALVILIO.POS.ServerCfgApplication.Management.Server {
    /// <summary>
    /// The presenter fills the form through the BindTo overloads, and the form sends user actions
    /// back through the attached presenter.
    /// </summary>
    public class ConfigureServerView : Form, IConfigureServerView {
        /// <summary>
        /// Shared by both binders, so validation errors from either settings model are shown on the
        /// controls.
        /// </summary>
        private readonly IErrorProvider errorProvider;

        /// <summary>
        /// Maps the database settings to the server combo text, user, password, database name and
        /// the authentication radio pair.
        /// </summary>
        private IScreenBinder<HibernateSettings> hibernateSettingsBinder;
        private IScreenBinder<ServerSettings> serverSettingsBinder;
        /// <summary>
        /// Stays null until AttachPresenter runs, and Escape, Enter and every button call through
        /// it.
        /// </summary>
        private IConfigureServerPresenter presenter;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Written to only when SQL Server instance enumeration fails.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof(ConfigureServerView));
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.GroupBox grpDatabase;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtDBName;
        private System.Windows.Forms.Label lblDbName;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblDbServer;
        private System.Windows.Forms.Label lblDbInfo;
        private System.Windows.Forms.Button btnCheckConnection;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.GroupBox grpService;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblTcpPort;
        private System.Windows.Forms.Label lblServiceInfo;
        private System.Windows.Forms.RadioButton rbtSqlServerSecurity;
        private System.Windows.Forms.Label lblAuthenticationMode;
        private System.Windows.Forms.RadioButton rbtIntegratedSecurity;
        private System.Windows.Forms.ComboBox cmbServer;
        private System.Windows.Forms.GroupBox grpLanguage;
        private System.Windows.Forms.Label lblLanguageInfo;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.Label lblLanguage;

        /// <summary>
        /// Builds the controls but creates no binders or event wiring, which only the errorProvider
        /// constructor adds.
        /// </summary>
        public ConfigureServerView() {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before ConfigureView binds them.
        /// </summary>
        public ConfigureServerView(IErrorProvider errorProvider) : this() {
            this.errorProvider = errorProvider;
            ConfigureView();
        }

        /// <summary>
        /// Runs on Load and replaces the designer's Spanish texts with localized resources.
        /// </summary>
        private void LocalizeView() {
            this.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER);
            grpService.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_SERVICE_GRP);
            grpDatabase.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_GRP);
            lblServiceInfo.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_SERVICE_INFO_LBL);
            lblTcpPort.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_TCP_PORT_LBL);
            lblDbServer.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_SERVER_LBL);
            lblDbName.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_NAME_LBL);
            lblAuthenticationMode.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_AUTH_MODE_LBL);
            rbtIntegratedSecurity.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_INTEGRATED_SECURITY_LBL);
            rbtSqlServerSecurity.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_SQL_SERVER_AUTH_LBL);
            lblUser.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_USER_LBL);
            lblPassword.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_PASSWORD_LBL);
            lblDbInfo.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_DB_INFO_LBL);
            btnCreate.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_CREATE_DB_BTN);
            btnCheckConnection.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_CHECK_CONNECTION_BTN);
            lblLanguage.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_LANGUAGE_LBL);
            grpLanguage.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_LANGUAGE_GRP);
            lblLanguageInfo.Text = Localize.Text(Res.Cfg.CONFIGURE_SERVER_LANGUAGE_INFO_LBL);
            btnAccept.Text = Localize.Text(Res.Common.OK_BTN);
            btnCancel.Text = Localize.Text(Res.Common.CANCEL_BTN);
        }

        /// <summary>
        /// The binders must be created here before any BindTo call reaches them. IntegratedSecurity
        /// is bound to the radio pair, so a checked rbtIntegratedSecurity means true and a checked
        /// rbtSqlServerSecurity means false.
        /// </summary>
        private void ConfigureView() {
            hibernateSettingsBinder = new ScreenBinder<HibernateSettings>(errorProvider);
            serverSettingsBinder = new ScreenBinder<ServerSettings>(errorProvider);

            Configure.The(serverSettingsBinder)
                .And.BindProperty("ListeningPort").To(txtPort);

            Configure.The(hibernateSettingsBinder)
                .And.BindProperty("Server").ToTextOf(cmbServer)
                .And.BindProperty("User").To(txtUser)
                .And.BindProperty("Password").To(txtPassword)
                .And.BindProperty("DBName").To(txtDBName)
                .And.BindProperty("IntegratedSecurity").ToRadioButtons()
                .RadioButton(rbtIntegratedSecurity).Is(true)
                .RadioButton(rbtSqlServerSecurity).Is(false);

            Configure.TheScreen()

                .And.On(this).Load.Do(LocalizeView)

                .And.On(this).KeyPress('\u001B').Do(() => presenter.Cancel())
                .And.On(this).KeyPress('\r').Do(With.WaitCursor(SaveChanges))

                .And.On(btnAccept).Click.Do(With.WaitCursor(SaveChanges))
                .And.On(btnCancel).Click.Do(() => presenter.Cancel())
                .And.On(btnCheckConnection).Click.Do(With.WaitCursor(CheckConnection))
                .And.On(btnCreate).Click.Do(With.WaitCursor(CheckConnection))

                .And.The(this).HasIcon(SkinManager.CurrentSkin.Icons.ApplicationIcon);

            // Only the SQL Server button is hooked. Both radios share the group box, so any switch
            // between them changes this button's Checked and fires the handler.
            rbtSqlServerSecurity.CheckedChanged += OnSecurityModeChanged;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so if the database settings fail validation the port
        /// binder is never updated and nothing is saved. The language is the selected item cast to
        /// string, which is null when nothing is selected.
        /// </summary>
        private void SaveChanges() {
            if (hibernateSettingsBinder.UpdateModel() && serverSettingsBinder.UpdateModel()) {
                presenter.Save(
                    hibernateSettingsBinder.GetModel(),
                    serverSettingsBinder.GetModel(),
                    (string) cmbLanguage.SelectedItem);
            }
        }

        /// <summary>
        /// Credentials are needed only for SQL Server authentication, so with Windows
        /// authentication both labels and both text boxes are hidden.
        /// </summary>
        private void OnSecurityModeChanged(object sender, EventArgs e) {
            lblUser.Visible = lblPassword.Visible = 
            txtUser.Visible = txtPassword.Visible = 
                rbtSqlServerSecurity.Checked;
        }

        /// <summary>
        /// Validates and sends only the database settings, leaving the port field untouched.
        /// </summary>
        private void CheckConnection() {
            if (hibernateSettingsBinder.UpdateModel())
                presenter.CheckConnection(hibernateSettingsBinder.GetModel());
        }

        /// <summary>
        /// Builds one entry per row of the network enumeration. For example, a row with server
        /// SRV01 and instance SQLEXPRESS yields "SRV01\SQLEXPRESS", and an empty instance name
        /// yields just "SRV01".
        /// </summary>
        private string[] GetSqlServerInstances() {
            Cursor.Current = Cursors.WaitCursor;

            try {
                // Get the Instances of SysDataSources
                DataTable sources = SqlDataSourceEnumerator.Instance.GetDataSources();
                List<string> serversAndInstances = new List<string>();

                // Loop through the SqlInstance elements to load 
                // server\instance into the combo.
                foreach (DataRow sqlInstance in sources.Rows)
                {
                    string serverName = sqlInstance["ServerName"].ToString();
                    string instance = sqlInstance["InstanceName"].ToString();

                    string serverAndInstance = serverName;

                    if (!string.IsNullOrEmpty(instance))
                        serverAndInstance += @"\" + instance;
    
                    serversAndInstances.Add(serverAndInstance);
                }

                return serversAndInstances.ToArray();

            } catch (Exception ex) {
                // Any failure is logged as a warning and an empty list is returned. The combo is
                // then empty, but its text can still be typed.
                log.Warn("No se han podido obtener las instancias de SQL Server", ex);
                return new string[0];

            } finally {
                // Restores the cursor on both the success path and the failure path.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// After binding, the instance list is refilled and credential visibility is recomputed, so
        /// the visibility matches the bound authentication mode even if no CheckedChanged event
        /// fired.
        /// </summary>
        public void BindTo(HibernateSettings hibernateSettings) {
            hibernateSettingsBinder.BindTo(hibernateSettings);
            
            // get instances
            cmbServer.Items.Clear();
            cmbServer.Items.AddRange(GetSqlServerInstances());
            
            OnSecurityModeChanged(null, EventArgs.Empty);
        }

        public void BindTo(string defaultLanguage, string[] availableLanguages) {
            // DataSource is set first so the list already holds the language names when the
            // default is selected.
            cmbLanguage.DataSource = availableLanguages;
            cmbLanguage.SelectedItem = defaultLanguage;
        }

        public void BindTo(ServerSettings serverSettings) {
            serverSettingsBinder.BindTo(serverSettings);
        }

        public void AttachPresenter(IConfigureServerPresenter presenter) {
            this.presenter = presenter;
        }

        /// <summary>
        /// Disposes designer-created components held in the components container, then lets the
        /// Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Diseñador de Windows Forms

        /// <summary>
        /// Designer layout. Every text set here except the user and password field contents is
        /// overwritten by LocalizeView on Load.
        /// </summary>
        private void InitializeComponent() {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.grpDatabase = new System.Windows.Forms.GroupBox();
            this.cmbServer = new System.Windows.Forms.ComboBox();
            this.rbtSqlServerSecurity = new System.Windows.Forms.RadioButton();
            this.lblAuthenticationMode = new System.Windows.Forms.Label();
            this.rbtIntegratedSecurity = new System.Windows.Forms.RadioButton();
            this.btnCheckConnection = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.lblDbInfo = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.lblDbName = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblDbServer = new System.Windows.Forms.Label();
            this.grpService = new System.Windows.Forms.GroupBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblTcpPort = new System.Windows.Forms.Label();
            this.lblServiceInfo = new System.Windows.Forms.Label();
            this.grpLanguage = new System.Windows.Forms.GroupBox();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.lblLanguageInfo = new System.Windows.Forms.Label();
            this.grpDatabase.SuspendLayout();
            this.grpService.SuspendLayout();
            this.grpLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(376, 454);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancelar";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnAccept
            // 
            this.btnAccept.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccept.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAccept.Location = new System.Drawing.Point(296, 454);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(75, 23);
            this.btnAccept.TabIndex = 1;
            this.btnAccept.Text = "Aceptar";
            this.btnAccept.UseVisualStyleBackColor = true;
            // 
            // grpDatabase
            // 
            this.grpDatabase.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDatabase.Controls.Add(this.cmbServer);
            this.grpDatabase.Controls.Add(this.rbtSqlServerSecurity);
            this.grpDatabase.Controls.Add(this.lblAuthenticationMode);
            this.grpDatabase.Controls.Add(this.rbtIntegratedSecurity);
            this.grpDatabase.Controls.Add(this.btnCheckConnection);
            this.grpDatabase.Controls.Add(this.btnCreate);
            this.grpDatabase.Controls.Add(this.lblDbInfo);
            this.grpDatabase.Controls.Add(this.txtPassword);
            this.grpDatabase.Controls.Add(this.txtDBName);
            this.grpDatabase.Controls.Add(this.lblDbName);
            this.grpDatabase.Controls.Add(this.txtUser);
            this.grpDatabase.Controls.Add(this.lblPassword);
            this.grpDatabase.Controls.Add(this.lblUser);
            this.grpDatabase.Controls.Add(this.lblDbServer);
            this.grpDatabase.Location = new System.Drawing.Point(4, 213);
            this.grpDatabase.Name = "grpDatabase";
            this.grpDatabase.Size = new System.Drawing.Size(448, 233);
            this.grpDatabase.TabIndex = 0;
            this.grpDatabase.TabStop = false;
            this.grpDatabase.Text = "Base de datos";
            // 
            // cmbServer
            // 
            this.cmbServer.FormattingEnabled = true;
            this.cmbServer.Location = new System.Drawing.Point(76, 20);
            this.cmbServer.Name = "cmbServer";
            this.cmbServer.Size = new System.Drawing.Size(144, 21);
            this.cmbServer.TabIndex = 41;
            // 
            // rbtSqlServerSecurity
            // 
            this.rbtSqlServerSecurity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbtSqlServerSecurity.Location = new System.Drawing.Point(68, 96);
            this.rbtSqlServerSecurity.Name = "rbtSqlServerSecurity";
            this.rbtSqlServerSecurity.Size = new System.Drawing.Size(348, 17);
            this.rbtSqlServerSecurity.TabIndex = 40;
            this.rbtSqlServerSecurity.TabStop = true;
            this.rbtSqlServerSecurity.Text = "Utilizar autenticación de SQL Server.";
            this.rbtSqlServerSecurity.UseVisualStyleBackColor = true;
            // 
            // lblAuthenticationMode
            // 
            this.lblAuthenticationMode.Location = new System.Drawing.Point(24, 52);
            this.lblAuthenticationMode.Name = "lblAuthenticationMode";
            this.lblAuthenticationMode.Size = new System.Drawing.Size(284, 13);
            this.lblAuthenticationMode.TabIndex = 39;
            this.lblAuthenticationMode.Text = "Modo de autenticación:";
            // 
            // rbtIntegratedSecurity
            // 
            this.rbtIntegratedSecurity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbtIntegratedSecurity.Location = new System.Drawing.Point(68, 72);
            this.rbtIntegratedSecurity.Name = "rbtIntegratedSecurity";
            this.rbtIntegratedSecurity.Size = new System.Drawing.Size(348, 17);
            this.rbtIntegratedSecurity.TabIndex = 38;
            this.rbtIntegratedSecurity.TabStop = true;
            this.rbtIntegratedSecurity.Text = "Utilizar autenticación de Windows.";
            this.rbtIntegratedSecurity.UseVisualStyleBackColor = true;
            // 
            // btnCheckConnection
            // 
            this.btnCheckConnection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckConnection.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckConnection.Location = new System.Drawing.Point(232, 202);
            this.btnCheckConnection.Name = "btnCheckConnection";
            this.btnCheckConnection.Size = new System.Drawing.Size(168, 23);
            this.btnCheckConnection.TabIndex = 5;
            this.btnCheckConnection.Text = "Comprobar conexión";
            this.btnCheckConnection.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCreate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCreate.Location = new System.Drawing.Point(40, 202);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(168, 23);
            this.btnCreate.TabIndex = 4;
            this.btnCreate.Text = "Crear base de datos";
            this.btnCreate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCreate.UseVisualStyleBackColor = true;
            // 
            // lblDbInfo
            // 
            this.lblDbInfo.Location = new System.Drawing.Point(16, 158);
            this.lblDbInfo.Name = "lblDbInfo";
            this.lblDbInfo.Size = new System.Drawing.Size(420, 36);
            this.lblDbInfo.TabIndex = 37;
            this.lblDbInfo.Text = "Si desea crear la base de datos, pulse en [Crear]. Para comprobar los parámetros " +
                "de conexión pulse en [Comprobar conexión].";
            // 
            // txtPassword
            // 
            this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPassword.Location = new System.Drawing.Point(320, 120);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(112, 20);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.Text = "clave_larga_dificil";
            // 
            // txtDBName
            // 
            this.txtDBName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDBName.Location = new System.Drawing.Point(320, 20);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new System.Drawing.Size(112, 20);
            this.txtDBName.TabIndex = 1;
            // 
            // lblDbName
            // 
            this.lblDbName.Location = new System.Drawing.Point(224, 24);
            this.lblDbName.Name = "lblDbName";
            this.lblDbName.Size = new System.Drawing.Size(92, 13);
            this.lblDbName.TabIndex = 33;
            this.lblDbName.Text = "Base de datos:";
            this.lblDbName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtUser
            // 
            this.txtUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUser.Location = new System.Drawing.Point(136, 120);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(96, 20);
            this.txtUser.TabIndex = 2;
            this.txtUser.Text = "user_largo_nombre";
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(232, 124);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(84, 13);
            this.lblPassword.TabIndex = 29;
            this.lblPassword.Text = "Contraseña:";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblUser
            // 
            this.lblUser.Location = new System.Drawing.Point(44, 124);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(86, 13);
            this.lblUser.TabIndex = 28;
            this.lblUser.Text = "Usuario:";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDbServer
            // 
            this.lblDbServer.Location = new System.Drawing.Point(8, 24);
            this.lblDbServer.Name = "lblDbServer";
            this.lblDbServer.Size = new System.Drawing.Size(65, 13);
            this.lblDbServer.TabIndex = 27;
            this.lblDbServer.Text = "Servidor:";
            this.lblDbServer.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // grpService
            // 
            this.grpService.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpService.Controls.Add(this.txtPort);
            this.grpService.Controls.Add(this.lblTcpPort);
            this.grpService.Controls.Add(this.lblServiceInfo);
            this.grpService.Location = new System.Drawing.Point(4, 8);
            this.grpService.Name = "grpService";
            this.grpService.Size = new System.Drawing.Size(448, 92);
            this.grpService.TabIndex = 3;
            this.grpService.TabStop = false;
            this.grpService.Text = "Servicio de Windows";
            // 
            // txtPort
            // 
            this.txtPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPort.Location = new System.Drawing.Point(88, 60);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(72, 20);
            this.txtPort.TabIndex = 39;
            // 
            // lblTcpPort
            // 
            this.lblTcpPort.Location = new System.Drawing.Point(20, 64);
            this.lblTcpPort.Name = "lblTcpPort";
            this.lblTcpPort.Size = new System.Drawing.Size(64, 13);
            this.lblTcpPort.TabIndex = 40;
            this.lblTcpPort.Text = "Puerto:";
            this.lblTcpPort.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblServiceInfo
            // 
            this.lblServiceInfo.Location = new System.Drawing.Point(8, 20);
            this.lblServiceInfo.Name = "lblServiceInfo";
            this.lblServiceInfo.Size = new System.Drawing.Size(420, 36);
            this.lblServiceInfo.TabIndex = 38;
            this.lblServiceInfo.Text = "Indique el puerto TCP que se utilizará para recibir las peticiones de los cliente" +
                "s del servicio de Ágora.";
            // 
            // grpLanguage
            // 
            this.grpLanguage.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLanguage.Controls.Add(this.cmbLanguage);
            this.grpLanguage.Controls.Add(this.lblLanguage);
            this.grpLanguage.Controls.Add(this.lblLanguageInfo);
            this.grpLanguage.Location = new System.Drawing.Point(4, 108);
            this.grpLanguage.Name = "grpLanguage";
            this.grpLanguage.Size = new System.Drawing.Size(448, 100);
            this.grpLanguage.TabIndex = 43;
            this.grpLanguage.TabStop = false;
            this.grpLanguage.Text = "Idioma por Defecto";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new System.Drawing.Point(88, 72);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(121, 21);
            this.cmbLanguage.TabIndex = 44;
            // 
            // lblLanguage
            // 
            this.lblLanguage.Location = new System.Drawing.Point(12, 76);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(72, 13);
            this.lblLanguage.TabIndex = 43;
            this.lblLanguage.Text = "Idioma:";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLanguageInfo
            // 
            this.lblLanguageInfo.Location = new System.Drawing.Point(8, 20);
            this.lblLanguageInfo.Name = "lblLanguageInfo";
            this.lblLanguageInfo.Size = new System.Drawing.Size(420, 44);
            this.lblLanguageInfo.TabIndex = 38;
            this.lblLanguageInfo.Text = "Seleccione el idioma que se usará por defecto para mostrar los mensajes en pantall" +
                "a de Ágora. Recuerde que también puede asignar idiomas específicos a cada usuario" +
                " desde la Administración de Ágora.";
            // 
            // ConfigureServerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 481);
            this.Controls.Add(this.grpLanguage);
            this.Controls.Add(this.grpService);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.grpDatabase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureServerView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ágora - Configuración del servidor";
            this.grpDatabase.ResumeLayout(false);
            this.grpDatabase.PerformLayout();
            this.grpService.ResumeLayout(false);
            this.grpService.PerformLayout();
            this.grpLanguage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
