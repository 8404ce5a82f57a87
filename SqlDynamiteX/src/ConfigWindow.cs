/*
 * Presents a modal GTK dialog for describing a database connection: server type, optional ODBC
 * driver, server, credentials and database. It also shows a live preview of the resulting
 * connection string, with any password masked. Every change to any field except the connection
 * name leads to CombineConnectionString. That method asks the static CreateMetadataFinder factory
 * for a finder that matches the server type and has the finder build the string. The same factory
 * also swaps the dialect word lists in the single shared GtkSyntaxProvider, so resolving a type
 * here changes the highlighting words wherever that provider is used. The Test and database
 * buttons reuse the factory to open a real connection, list databases, pick a database file or,
 * for Oracle, read names from a tnsnames file located through tnsping.
 */
using System;
using System.Collections.Generic;
using Gtk;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamite.Util;
using SqlDynamiteX.Properties;
using Stetic;

namespace SqlDynamiteX
{
    /// <summary>
    /// The underscore-prefixed properties have no backing fields. Each one reads or writes its
    /// widget directly, so the values exist only in the widgets for as long as the dialog exists.
    /// </summary>
    public class ConfigWindow : Dialog
    {
        /// <summary>
        /// Server types whose database can be chosen as a local file. For these types the database
        /// button is labelled Select DB, may run with an empty server field, and opens a file
        /// chooser instead of connecting. This set is wider than the one OK and Test use to excuse
        /// an empty server, which names only SQLite, SAP UltraLite and SAP Advantage. Firebird, for
        /// example, can pick a file with no server but still needs a server to pass OK. Matching is
        /// exact string equality against ServerType.ActiveText.
        /// </summary>
        static readonly string[] fileDbs = new string[]
        {
            "Firebird",
            "SAP IQ",
            "SAP Anywhere",
            "SAP UltraLite",
            "SAP Advantage",
            "SQLite",
            "Interbase",
        };

        /// <summary>
        /// One highlighting provider for the whole process, created by the static constructor.
        /// CreateMetadataFinder replaces its word lists whenever it resolves a known server type,
        /// so its contents follow the last type resolved by any caller.
        /// </summary>
        static readonly GtkSyntaxProvider gtkSyntaxProvider;

        private Gtk.HBox hbox8;
        private Gtk.Label label1;
        private Gtk.Entry ConnectionName;
        private Gtk.HBox hbox1;
        private Gtk.Label label3;
        private Gtk.ComboBox ServerType;
        private Gtk.HBox hbox2;
        private Gtk.Label label4;
        private Gtk.ComboBox Driver;
        private Gtk.HBox hbox3;
        private Gtk.Label label5;
        private Gtk.Entry Server;
        private Gtk.HBox hbox4;
        private Gtk.Label label8;
        private Gtk.Entry User;
        private Gtk.HBox hbox5;
        private Gtk.Label label7;
        /// <summary>
        /// Created with Visibility off in Build, so typed characters show as asterisks.
        /// </summary>
        private Gtk.Entry Password;
        private Gtk.HBox hbox6;
        private Gtk.Label labelDatabase;
        /// <summary>
        /// Editable combo: the user may type a name, or the database button may refill its list or
        /// write a chosen file path into its entry.
        /// </summary>
        private Gtk.ComboBoxEntry Database;
        private Gtk.Button buttonDatabase;
        private Gtk.HBox hbox9;
        private Gtk.ScrolledWindow GtkScrolledWindow;
        /// <summary>
        /// Read-only preview written only by CombineConnectionString. Its text always passes
        /// through HidePswd first, so a password value found there is shown as asterisks.
        /// </summary>
        private Gtk.TextView ConnectionStringEntry;
        private Gtk.HBox hbox7;
        /// <summary>
        /// Checked means ConnectionType.ODBC wherever a connection type is passed, and unchecked
        /// means ConnectionType.NET.
        /// </summary>
        private Gtk.CheckButton ODBC;
        private Gtk.CheckButton SSPI;
        private Gtk.Button buttonOk;
        private Gtk.Button buttonTest;
        private Gtk.Button buttonCancel;

        public string _ConnectionName
        {
            get
            {
                return this.ConnectionName.Text;
            }
            set
            {
                this.ConnectionName.Text = value;
            }
        }
        /// <summary>
        /// Reads the active entry's text, which is null while nothing is selected. The setter goes
        /// through SetComboBoxText rather than setting an index.
        /// </summary>
        public string _ServerType
        {
            get
            {
                return this.ServerType.ActiveText;
            }
            set
            {
                this.ServerType.SetComboBoxText(value);
            }
        }
        /// <summary>
        /// Null when no driver is selected, which OdbcCheck forces by setting Active to -1 whenever
        /// ODBC is off.
        /// </summary>
        public string _Driver
        {
            get
            {
                return this.Driver.ActiveText;
            }
            set
            {
                this.Driver.SetComboBoxText(value);
            }
        }
        public string _Server
        {
            get
            {
                return this.Server.Text;
            }
            set
            {
                this.Server.Text = value;
            }
        }
        /// <summary>
        /// The getter reads ActiveText while the setter writes the embedded entry. This lets a
        /// typed name or a file path from the chooser be set without being one of the list items.
        /// </summary>
        public string _Database
        {
            get
            {
                return this.Database.ActiveText;
            }
            set
            {
                this.Database.Entry.Text = value;
            }
        }
        public string _User
        {
            get
            {
                return this.User.Text;
            }
            set
            {
                this.User.Text = value;
            }
        }
        public string _Password
        {
            get
            {
                return this.Password.Text;
            }
            set
            {
                this.Password.Text = value;
            }
        }
        /// <summary>
        /// Changing the value fires the Toggled handler wired in Build. That runs SspiCheck, which
        /// enables or disables User and Password and rebuilds the preview.
        /// </summary>
        public bool _SSPI
        {
            get
            {
                return this.SSPI.Active;
            }
            set
            {
                this.SSPI.Active = value;
            }
        }
        /// <summary>
        /// Only two states exist: a checked ODBC box gives ODBC and an unchecked one gives NET.
        /// Setting any value other than ODBC unchecks the box.
        /// </summary>
        public ConnectionType _ConnectionType
        {
            get
            {
                return (ODBC.Active ? ConnectionType.ODBC : ConnectionType.NET);
            }
            set
            {
                ODBC.Active = (value == ConnectionType.ODBC);
            }
        }

        /// <summary>
        /// Exposes the shared provider to other code. Its word lists change with every
        /// CreateMetadataFinder call that resolves a type, including calls made outside this
        /// dialog.
        /// </summary>
        public static GtkSyntaxProvider SyntaxProvider => gtkSyntaxProvider;

        /// <summary>
        /// Runs once, before the class is first used, and starts the provider with the ANSI
        /// keyword, function and type lists. Those lists stay only until CreateMetadataFinder first
        /// resolves a server type, because every resolved branch calls UnloadWords. ANSI functions
        /// are coloured with FunctionColor, whereas dialect function lists later use
        /// FunctionNoAnsiColor.
        /// </summary>
        static ConfigWindow()
        {
            gtkSyntaxProvider = new GtkSyntaxProvider();
            gtkSyntaxProvider.LoadWords(Resources.ansi_keywords, gtkSyntaxProvider.KeywordColor);
            gtkSyntaxProvider.LoadWords(Resources.ansi_functions, gtkSyntaxProvider.FunctionColor);
            gtkSyntaxProvider.LoadWords(Resources.ansi_types, gtkSyntaxProvider.TypeColor);
        }

        /// <summary>
        /// Build creates the widgets and connects the handlers before the combos are filled.
        /// Appending entries does not change the active item, so OnServerTypeChanged does not run
        /// here and no server type is active until one is set.
        /// </summary>
        public ConfigWindow()
        {
            Build();

            // Driver names come from DataUtil.GetOdbcDrivers and are appended in the order
            // returned. They are the only items in the Driver combo.
            var odbcDrivers = DataUtil.GetOdbcDrivers();

            foreach (var drv in odbcDrivers)
            {
                Driver.AppendText(drv);
            }

            // The order matters. OnButtonDatabaseClicked treats active index 2, which is "Oracle",
            // as the tnsping branch. Inserting or reordering entries before Oracle would send a
            // different server type there. Every name must also match a case in
            // CreateMetadataFinder, or the preview and test find no finder.
            ServerType.AppendText("MSSQL");
            ServerType.AppendText("SQL Analysis Services");
            ServerType.AppendText("Oracle");
            ServerType.AppendText("PostgreSQL");
            ServerType.AppendText("DB2");
            ServerType.AppendText("SAP ASE");
            ServerType.AppendText("SAP Anywhere");
            ServerType.AppendText("SAP IQ");
            ServerType.AppendText("SAP UltraLite");
            ServerType.AppendText("SAP Advantage");
            ServerType.AppendText("SAP HANA");
            ServerType.AppendText("MySQL");
            ServerType.AppendText("Firebird");
            ServerType.AppendText("Ingres");
            ServerType.AppendText("SQL Azure");
            ServerType.AppendText("Azure Redis Cache");
            ServerType.AppendText("SQLite");
            ServerType.AppendText("Informix");
            ServerType.AppendText("Interbase");
            ServerType.AppendText("Vertica");
            ServerType.AppendText("MongoDb");
            ServerType.AppendText("Redis");
            ServerType.AppendText("Cassandra");
            ServerType.AppendText("Neo4j");
            ServerType.AppendText("InfluxDb");
        }

        /// <summary>
        /// Re-applies the dependent widget states from the current values in a fixed order.
        /// SspiCheck sets User and Password sensitivity. OnServerTypeChanged enables Server and
        /// SSPI for the chosen type and may clear SSPI. OnODBCToggled sets up the Driver combo and
        /// the database button. The direct calls matter because assigning a checkbox the state it
        /// already has fires no Toggled event, so the dependent widgets would otherwise keep their
        /// construction state.
        /// </summary>
        public void Initialize()
        {
            SspiCheck();
            OnServerTypeChanged(this, null);
            OnODBCToggled(this, null);
        }

        /// <summary>
        /// Does nothing while no type is active, so sensitivities, the preview and the button label
        /// keep their previous state until a type is chosen.
        /// </summary>
        protected virtual void OnServerTypeChanged(object sender, System.EventArgs e)
        {
            if (ServerType.Active > -1)
            {
                this.OdbcCheck();
                // These are substring tests, and among the listed types only MSSQL, SQL Analysis
                // Services, Oracle and PostgreSQL contain one of the four names. SQL Azure, whose
                // text lacks MSSQL, therefore gets no integrated security.
                bool flag = this.ServerType.ActiveText.Contains("MSSQL") || this.ServerType.ActiveText.Contains("SQL Analysis Services") || this.ServerType.ActiveText.Contains("Oracle") || this.ServerType.ActiveText.Contains("PostgreSQL");
                // These three types need no server, so the field is greyed out. Any text already
                // in it stays and is still passed to MakeConnectionString.
                this.Server.Sensitive = (!this.ServerType.ActiveText.Contains("SQLite") && !this.ServerType.ActiveText.Contains("SAP UltraLite") && !this.ServerType.ActiveText.Contains("SAP Advantage"));
                this.SSPI.Sensitive = flag;
                // When SSPI was checked, clearing it fires the Toggled handler. SspiCheck then
                // re-enables User and Password and rebuilds the preview before this method
                // continues.
                if (!flag)
                {
                    this.SSPI.Active = false;
                }
                // Rebuilt after the sensitivity changes so the preview reflects a cleared SSPI
                // flag.
                this.CombineConnectionString();
                // This is the same exact-match test that OnButtonDatabaseClicked repeats to choose
                // between the file chooser and a live database list.
                if (Array.Exists(fileDbs, x => x == ServerType.ActiveText))
                    this.buttonDatabase.Label = "Select DB";
                else
                    this.buttonDatabase.Label = "DB List";
            }
        }

        /// <summary>
        /// Integrated security replaces user and password, so both entries are disabled while SSPI
        /// is checked. Their text is kept and is still passed to MakeConnectionString.
        /// </summary>
        private void SspiCheck()
        {
            if (!this.SSPI.Active)
            {
                this.User.Sensitive = true;
                this.Password.Sensitive = true;
            }
            else
            {
                this.User.Sensitive = false;
                this.Password.Sensitive = false;
            }
            // Runs on every SSPI toggle, so the preview follows the flag even when sensitivity
            // does not change.
            this.CombineConnectionString();
        }

        /// <summary>
        /// In ODBC mode the driver combo is enabled and the database button is hidden, so database
        /// listing and file picking are offered only for .NET connections.
        /// </summary>
        private void OdbcCheck()
        {
            if (this.ODBC.Active)
            {
                this.Driver.Sensitive = true;
                this.buttonDatabase.Visible = false;
            }
            else
            {
                // Clearing the selection makes Driver.ActiveText null, which every caller turns
                // into an empty driver name. When a driver was selected, the change also fires
                // Driver_Changed and a preview rebuild.
                this.Driver.Active = -1;
                this.Driver.Sensitive = false;
                this.buttonDatabase.Visible = true;
            }
            // The label text and the preview both depend on a server type, so they wait until one
            // is active. Informix labels the field Instance/DB and every other type labels it
            // Database.
            if (this.ServerType.Active > -1)
            {
                this.labelDatabase.Text = (this.ServerType.ActiveText.Contains("Informix") ? "Instance/DB" : "Database");
                this.CombineConnectionString();
            }
        }

        /// <summary>
        /// Initialize also calls this directly with a null argument; neither argument is used.
        /// </summary>
        protected virtual void OnODBCToggled(object sender, System.EventArgs e)
        {
            this.OdbcCheck();
        }

        protected virtual void OnSSPIToggled(object sender, System.EventArgs e)
        {
            this.SspiCheck();
        }

        /// <summary>
        /// Cancel hides the dialog without validation, and no values are reset.
        /// </summary>
        protected virtual void OnButtonCancelClicked(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// OK ends the dialog with response Ok only when the name, the server type and, for
        /// server-based types, the server are filled in. Otherwise it shows one warning that lists
        /// every missing field, and the dialog stays open.
        /// </summary>
        protected virtual void OnButtonOkClicked(object sender, System.EventArgs e)
        {
            string text = "";
            // Only an exactly empty name is rejected here; a name made of spaces passes, while the
            // two checks below use IsNullOrWhiteSpace.
            if (this.ConnectionName.Text == "")
                text = text + "Connection name is empty" + Environment.NewLine;
            // IsNullOrWhiteSpace also covers the null ActiveText of a combo with nothing selected.
            if (string.IsNullOrWhiteSpace(this.ServerType.ActiveText))
                text = text + "Database server type is empty" + Environment.NewLine;
            // The server is required unless the type is SQLite, SAP UltraLite or SAP Advantage.
            // With no type selected, ActiveText is null and the null test makes the server
            // required. A completely empty form therefore yields three lines: the name, type and
            // server messages.
            if (string.IsNullOrWhiteSpace(this.Server.Text) && (this.ServerType.ActiveText == null || !this.ServerType.ActiveText.Contains("SQLite") && !this.ServerType.ActiveText.Contains("SAP UltraLite") && !this.ServerType.ActiveText.Contains("SAP Advantage")))
                text += "Server name or IP address is empty";
            // All findings go into one dialog. The server message comes last and has no trailing
            // newline.
            if (text != "")
            {
                MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Warning, ButtonsType.Ok, text);
                messageDialog.Run();
                messageDialog.Destroy();
            }
            else
                this.Respond(ResponseType.Ok);
        }

        /// <summary>
        /// Test builds a connection string from the current fields and opens a connection,
        /// reporting success or the exception text. It does not close the dialog.
        /// </summary>
        protected virtual void OnButtonTestClicked(object sender, System.EventArgs e)
        {
            string text = "";
            // These are the same two checks as OK, without the name check, so a connection with no
            // name can still be tested.
            if (string.IsNullOrWhiteSpace(this.ServerType.ActiveText))
                text = text + "Database server type is empty" + Environment.NewLine;
            if (string.IsNullOrWhiteSpace(this.Server.Text) && (this.ServerType.ActiveText == null || !this.ServerType.ActiveText.Contains("SQLite") && !this.ServerType.ActiveText.Contains("SAP UltraLite") && !this.ServerType.ActiveText.Contains("SAP Advantage")))
                text += "Server name or IP address is empty";
            if (text != "")
            {
                MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Warning, ButtonsType.Ok, text);
                messageDialog.Run();
                messageDialog.Destroy();
            }
            else if (this.ServerType.Active > -1)
            {
                // With a type active and both checks passed, the factory returns a finder for
                // every entry the constructor adds. It also reloads the shared highlighting words
                // as a side effect.
                MetadataFinder metadataFinder = ConfigWindow.CreateMetadataFinder(this.ServerType.ActiveText);
                try
                {
                    // The arguments mirror CombineConnectionString: a missing driver becomes an
                    // empty string, and the connection type follows the ODBC checkbox. Unlike the
                    // preview, this string keeps the real password.
                    string connectionString = metadataFinder.MakeConnectionString(string.IsNullOrWhiteSpace(this.Driver.ActiveText) ? "" : this.Driver.ActiveText, this.Server.Text, this.Database.ActiveText, this.User.Text, this.Password.Text, this.SSPI.Active, this.ODBC.Active ? ConnectionType.ODBC : ConnectionType.NET);
                    // An empty result means the finder produced no string for this combination, so
                    // no connection is attempted.
                    if (string.IsNullOrWhiteSpace(connectionString))
                    {
                        MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, "Connection string is empty")
                        {
                            Title = "Error"
                        };
                        messageDialog.Run();
                        messageDialog.Destroy();
                    }
                    else
                    {
                        // Success is reported only if EstablishConnection returns without
                        // throwing. Any exception from building the string or from connecting
                        // lands in the catch below.
                        metadataFinder.EstablishConnection(connectionString, this.ODBC.Active ? ConnectionType.ODBC : ConnectionType.NET, this.Database.ActiveText);
                        MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Info, ButtonsType.Ok, "Connection successfull");
                        messageDialog.Run();
                        messageDialog.Destroy();
                    }
                }
                catch (Exception ex)
                {
                    // The text is escaped with GLib.Markup.EscapeText and passed as the argument
                    // of a {0} format. Angle brackets, ampersands or braces in the exception text
                    // are therefore shown literally rather than read as markup or format items.
                    MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, "{0}", GLib.Markup.EscapeText(ex.GetExceptionMessages()));
                    messageDialog.Run();
                    messageDialog.Destroy();
                }
            }
        }

        /// <summary>
        /// Maps a server type name to a new finder and, as a side effect, resets the shared
        /// provider's word lists. Every recognised name first calls UnloadWords. Afterwards only
        /// transact (SAP ASE, MSSQL, SQL Azure), watcom (SAP Anywhere, SAP IQ, SAP UltraLite), pl
        /// (Oracle, PostgreSQL), psql (Firebird, Interbase), db2 and mysql types load dialect
        /// keywords, functions and types; other recognised types are left with no words. A null or
        /// unrecognised name returns null and leaves the lists as they were. Each call creates a
        /// fresh finder.
        /// </summary>
        public static MetadataFinder CreateMetadataFinder(string serverType)
        {
            // The three colours are read once before any branch runs and are passed to every
            // LoadWords call below.
            var keywordColor = gtkSyntaxProvider.KeywordColor;
            var functionNoAnsiColor = gtkSyntaxProvider.FunctionNoAnsiColor;
            var typeColor = gtkSyntaxProvider.TypeColor;
            // Each nested test rejects one name and falls through to the next, and a match takes
            // the else branch of its test. For example, Interbase passes every test down to its
            // own, then gets the psql lists and an InterbaseMetadataFinder.
            if (serverType != null)
            {
                if (serverType != "SAP ASE")
                {
                    if (serverType != "SAP Anywhere" && serverType != "SAP IQ")
                    {
                        if (serverType != "SAP Advantage")
                        {
                            if (serverType != "SAP HANA")
                            {
                                if (serverType != "Oracle")
                                {
                                    if (serverType != "Firebird")
                                    {
                                        if (serverType != "Ingres")
                                        {
                                            if (serverType != "SQL Azure")
                                            {
                                                if (serverType != "Azure Redis Cache")
                                                {
                                                    if (serverType != "PostgreSQL")
                                                    {
                                                        if (serverType != "MySQL")
                                                        {
                                                            if (serverType != "SQL Analysis Services")
                                                            {
                                                                if (serverType != "MSSQL")
                                                                {
                                                                    if (serverType != "DB2")
                                                                    {
                                                                        if (serverType != "SQLite")
                                                                        {
                                                                            if (serverType != "Informix")
                                                                            {
                                                                                if (serverType != "Interbase")
                                                                                {
                                                                                    if (serverType != "SAP UltraLite")
                                                                                    {
                                                                                        if (serverType != "Vertica")
                                                                                        {
                                                                                            if (serverType != "MongoDb")
                                                                                            {
                                                                                                if (serverType != "Redis")
                                                                                                {
                                                                                                    if (serverType != "Cassandra")
                                                                                                    {
                                                                                                        // Only Neo4j and InfluxDb are tested for equality.
                                                                                                        // Any other name that reaches this point matches no
                                                                                                        // branch and ends at the final return null.
                                                                                                        if (serverType == "Neo4j")
                                                                                                        {
                                                                                                            gtkSyntaxProvider.UnloadWords();
                                                                                                            return new Neo4jMetadataFinder();
                                                                                                        }
                                                                                                        if (serverType == "InfluxDb")
                                                                                                        {
                                                                                                            gtkSyntaxProvider.UnloadWords();
                                                                                                            return new InfluxDbMetadataFinder();
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        gtkSyntaxProvider.UnloadWords();
                                                                                                        return new CassandraMetadataFinder();
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    gtkSyntaxProvider.UnloadWords();
                                                                                                    return new RedisMetadataFinder();
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                gtkSyntaxProvider.UnloadWords();
                                                                                                return new MongoDbMetadataFinder();
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            gtkSyntaxProvider.UnloadWords();
                                                                                            return new VerticaMetadataFinder();
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        gtkSyntaxProvider.UnloadWords();
                                                                                        gtkSyntaxProvider.LoadWords(Resources.watcom_keywords, keywordColor);
                                                                                        gtkSyntaxProvider.LoadWords(Resources.watcom_functions, functionNoAnsiColor);
                                                                                        gtkSyntaxProvider.LoadWords(Resources.watcom_types, typeColor);
                                                                                        return new UltraliteMetadataFinder();
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    gtkSyntaxProvider.UnloadWords();
                                                                                    gtkSyntaxProvider.LoadWords(Resources.psql_keywords, keywordColor);
                                                                                    gtkSyntaxProvider.LoadWords(Resources.psql_functions, functionNoAnsiColor);
                                                                                    gtkSyntaxProvider.LoadWords(Resources.psql_types, typeColor);
                                                                                    return new InterbaseMetadataFinder();
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                gtkSyntaxProvider.UnloadWords();
                                                                                return new InformixMetadataFinder();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            gtkSyntaxProvider.UnloadWords();
                                                                            return new SqliteMetadataFinder();
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        gtkSyntaxProvider.UnloadWords();
                                                                        gtkSyntaxProvider.LoadWords(Resources.db2_keywords, keywordColor);
                                                                        gtkSyntaxProvider.LoadWords(Resources.db2_functions, functionNoAnsiColor);
                                                                        gtkSyntaxProvider.LoadWords(Resources.db2_types, typeColor);
                                                                        return new Db2MetadataFinder();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    gtkSyntaxProvider.UnloadWords();
                                                                    gtkSyntaxProvider.LoadWords(Resources.transact_keywords, keywordColor);
                                                                    gtkSyntaxProvider.LoadWords(Resources.transact_functions, functionNoAnsiColor);
                                                                    gtkSyntaxProvider.LoadWords(Resources.transact_types, typeColor);
                                                                    return new MsSqlMetadataFinder();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                gtkSyntaxProvider.UnloadWords();
                                                                return new SsasMetadataFinder();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            gtkSyntaxProvider.UnloadWords();
                                                            gtkSyntaxProvider.LoadWords(Resources.mysql_keywords, keywordColor);
                                                            gtkSyntaxProvider.LoadWords(Resources.mysql_functions, functionNoAnsiColor);
                                                            gtkSyntaxProvider.LoadWords(Resources.mysql_types, typeColor);
                                                            return new MySqlMetadataFinder();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        gtkSyntaxProvider.UnloadWords();
                                                        gtkSyntaxProvider.LoadWords(Resources.pl_keywords, keywordColor);
                                                        gtkSyntaxProvider.LoadWords(Resources.pl_functions, functionNoAnsiColor);
                                                        gtkSyntaxProvider.LoadWords(Resources.pl_types, typeColor);
                                                        return new PostgreSqlMetadataFinder();
                                                    }
                                                }
                                                else
                                                {
                                                    // Azure Redis Cache and Redis both get a
                                                    // RedisMetadataFinder and no dialect words.
                                                    gtkSyntaxProvider.UnloadWords();
                                                    return new RedisMetadataFinder();
                                                }
                                            }
                                            else
                                            {
                                                gtkSyntaxProvider.UnloadWords();
                                                gtkSyntaxProvider.LoadWords(Resources.transact_keywords, keywordColor);
                                                gtkSyntaxProvider.LoadWords(Resources.transact_functions, functionNoAnsiColor);
                                                gtkSyntaxProvider.LoadWords(Resources.transact_types, typeColor);
                                                return new SqlAzureMetadataFinder();
                                            }
                                        }
                                        else
                                        {
                                            gtkSyntaxProvider.UnloadWords();
                                            return new IngresMetadataFinder();
                                        }
                                    }
                                    else
                                    {
                                        gtkSyntaxProvider.UnloadWords();
                                        gtkSyntaxProvider.LoadWords(Resources.psql_keywords, keywordColor);
                                        gtkSyntaxProvider.LoadWords(Resources.psql_functions, functionNoAnsiColor);
                                        gtkSyntaxProvider.LoadWords(Resources.psql_types, typeColor);
                                        return new FirebirdMetadataFinder();
                                    }
                                }
                                else
                                {
                                    gtkSyntaxProvider.UnloadWords();
                                    gtkSyntaxProvider.LoadWords(Resources.pl_keywords, keywordColor);
                                    gtkSyntaxProvider.LoadWords(Resources.pl_functions, functionNoAnsiColor);
                                    gtkSyntaxProvider.LoadWords(Resources.pl_types, typeColor);
                                    return new OracleMetadataFinder();
                                }
                            }
                            else
                            {
                                gtkSyntaxProvider.UnloadWords();
                                return new SapHanaMetadataFinder();
                            }
                        }
                        else
                        {
                            gtkSyntaxProvider.UnloadWords();
                            return new SybaseAdvantageMetadataFinder();
                        }
                    }
                    else
                    {
                        gtkSyntaxProvider.UnloadWords();
                        gtkSyntaxProvider.LoadWords(Resources.watcom_keywords, keywordColor);
                        gtkSyntaxProvider.LoadWords(Resources.watcom_functions, functionNoAnsiColor);
                        gtkSyntaxProvider.LoadWords(Resources.watcom_types, typeColor);
                        return new SybaseAnywhereMetadataFinder();
                    }
                }
                else
                {
                    gtkSyntaxProvider.UnloadWords();
                    gtkSyntaxProvider.LoadWords(Resources.transact_keywords, keywordColor);
                    gtkSyntaxProvider.LoadWords(Resources.transact_functions, functionNoAnsiColor);
                    gtkSyntaxProvider.LoadWords(Resources.transact_types, typeColor);
                    return new SybaseMetadataFinder();
                }
            }
            // Reached for null and for any name not matched above, including a difference of case
            // or spelling, because C# string equality here is exact and ordinal.
            return null;
        }

        /// <summary>
        /// After the shared input check there are three paths. The Oracle entry looks up names
        /// through tnsping. Types in fileDbs open a file chooser. Every other type connects and
        /// fills the Database list from the server.
        /// </summary>
        protected virtual void OnButtonDatabaseClicked(object sender, System.EventArgs e)
        {
            string text = "";
            if (string.IsNullOrWhiteSpace(this.ServerType.ActiveText))
                text = text + "Database server type is empty" + Environment.NewLine;
            // Here an empty server is allowed for every fileDbs type. Firebird, Interbase, SAP IQ
            // and SAP Anywhere can therefore pick a file without a server, which the OK and Test
            // checks would not accept.
            if (string.IsNullOrWhiteSpace(this.Server.Text) && (this.ServerType.ActiveText == null || !Array.Exists(fileDbs, x => x == ServerType.ActiveText)))
                text += "Server name or IP address is empty";
            if (text != "")
            {
                MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Warning, ButtonsType.Ok, text);
                messageDialog.Run();
                messageDialog.Destroy();
            }
            else if (this.ServerType.Active >= 0 && this.ServerType.Active != 2)
            {
                // The tnsping branch below runs only for index 2. An index of -1 leaves ActiveText
                // null, and the type check above has already turned that into a warning.
                MetadataFinder metadataFinder = ConfigWindow.CreateMetadataFinder(this.ServerType.ActiveText);
                try
                {
                    // Built with the real password, as in the Test handler. Exceptions from this
                    // point on are caught and shown by the handler at the end of this block.
                    string connectionString = metadataFinder.MakeConnectionString(string.IsNullOrWhiteSpace(this.Driver.ActiveText) ? "" : this.Driver.ActiveText, this.Server.Text, this.Database.ActiveText, this.User.Text, this.Password.Text, this.SSPI.Active, this.ODBC.Active ? ConnectionType.ODBC : ConnectionType.NET);
                    // For server types, a non-empty string leads to a live connection before
                    // GetDatabaseList is called below. An empty string shows an error and returns
                    // before the list is touched. File types skip both steps.
                    if (!string.IsNullOrWhiteSpace(connectionString) && !Array.Exists(fileDbs, x => x == ServerType.ActiveText))
                    {
                        metadataFinder.EstablishConnection(connectionString, this.ODBC.Active ? ConnectionType.ODBC : ConnectionType.NET, this.Database.ActiveText);
                    }
                    else if (!Array.Exists(fileDbs, x => x == ServerType.ActiveText))
                    {
                        var messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, "Connection string is empty") { Title = "Error" };
                        messageDialog.Run();
                        messageDialog.Destroy();
                        return;
                    }
                    if (Array.Exists(fileDbs, x => x == ServerType.ActiveText))
                    {
                        // The chooser allows one file and makes Open the default response. Its
                        // single filter shows only the extension for the chosen type, and SAP
                        // Anywhere and SAP IQ share *.db under different filter names.
                        var fileChooserDialog = new FileChooserDialog("Open Database File", this, FileChooserAction.Open);
                        fileChooserDialog.AddButton(Stock.Cancel, ResponseType.Cancel);
                        fileChooserDialog.AddButton(Stock.Open, ResponseType.Ok);
                        fileChooserDialog.DefaultResponse = ResponseType.Ok;
                        fileChooserDialog.SelectMultiple = false;
                        var fileFilter = new FileFilter();
                        if (this.ServerType.ActiveText == "SQLite")
                        {
                            fileFilter.AddPattern("*.sqlite");
                            fileFilter.Name = "SQLite databases";
                        }
                        else if (this.ServerType.ActiveText == "Interbase")
                        {
                            fileFilter.AddPattern("*.gdb");
                            fileFilter.Name = "Interbase databases";
                        }
                        else if (this.ServerType.ActiveText == "Firebird")
                        {
                            fileFilter.AddPattern("*.fdb");
                            fileFilter.Name = "Firebird databases";
                        }
                        else if (this.ServerType.ActiveText == "SAP UltraLite")
                        {
                            fileFilter.AddPattern("*.udb");
                            fileFilter.Name = "UltraLite databases";
                        }
                        else if (this.ServerType.ActiveText == "SAP Anywhere" || this.ServerType.ActiveText == "SAP IQ")
                        {
                            fileFilter.AddPattern("*.db");
                            fileFilter.Name = (this.ServerType.ActiveText == "SAP Anywhere" ? "SQL Anywhere databases" : "SAP IQ databases");
                        }
                        else if (this.ServerType.ActiveText == "SAP Advantage")
                        {
                            fileFilter.AddPattern("*.add");
                            fileFilter.Name = "SAP Advantage data dictionaries";
                        }
                        fileChooserDialog.AddFilter(fileFilter);
                        // Only an Ok response writes the path into the Database entry through
                        // _Database. Cancel leaves the field as it was, and the chooser is
                        // destroyed in both cases.
                        ResponseType responseType = (ResponseType)fileChooserDialog.Run();
                        if (responseType == Gtk.ResponseType.Ok)
                        {
                            this._Database = fileChooserDialog.Filename;
                        }
                        fileChooserDialog.Destroy();
                    }
                    else
                    {
                        // The finder connected above supplies the names. A new ListStore replaces
                        // the combo's model so earlier items are dropped, then AppendText adds
                        // each name in list order.
                        FSharpList<string> databaseList = metadataFinder.GetDatabaseList("Databases");
                        CellRendererText cellRendererText = new CellRendererText();
                        this.Database.PackStart(cellRendererText, false);
                        Gtk.ListStore listStore = new Gtk.ListStore(typeof(string));
                        this.Database.Model = listStore;
                        foreach (string database in databaseList)
                        {
                            this.Database.AppendText(database);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from building the string, connecting, listing databases or running
                    // the chooser all end up here, escaped as in the Test handler.
                    MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, "{0}", GLib.Markup.EscapeText(ex.GetExceptionMessages()));
                    messageDialog.Run();
                    messageDialog.Destroy();
                }
            }
            else
            {
                // Runs the external tnsping program with the server text, or localhost when that
                // text is blank, and scans its output line by line.
                var result = new ConsoleWorker().StartConsoleProgram("tnsping", string.IsNullOrWhiteSpace(this.Server.Text) ? "localhost" : this.Server.Text);
                string[] rows = result.Split('\n');
                foreach (var row in rows)
                {
                    // A line mentioning sqlnet.ora is used whole as a path once that name is
                    // replaced. For example, a line reading /u01/net/admin/sqlnet.ora becomes
                    // /u01/net/admin/tnsnames.ora, and OracleMetadataFinder.GetDatabases reads the
                    // names from that file.
                    if (row.Contains("sqlnet.ora"))
                    {
                        try
                        {
                            var tnsnamesPath = row.Replace("sqlnet.ora", "tnsnames.ora");
                            FSharpList<string> databases = OracleMetadataFinder.GetDatabases(tnsnamesPath);
                            CellRendererText cellRendererText = new CellRendererText();
                            this.Database.PackStart(cellRendererText, false);
                            // As in the server branch, a fresh model drops the previous items.
                            // Every matching line reloads the list, so the last match wins, and if
                            // no line matches nothing changes and no message appears.
                            Gtk.ListStore listStore = new Gtk.ListStore(typeof(string));
                            this.Database.Model = listStore;
                            foreach (string database in databases)
                            {
                                this.Database.AppendText(database);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageDialog messageDialog = new MessageDialog(this, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, "{0}", GLib.Markup.EscapeText(ex.GetExceptionMessages()));
                            messageDialog.Run();
                            messageDialog.Destroy();
                            // A failure shows the error and stops the scan, so later lines are not
                            // tried.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the preview from the current fields through a freshly created finder, so each
        /// keystroke in a watched field also reloads the dialect word lists. With no type active,
        /// ActiveText is null, the factory returns null, and the preview keeps its previous text.
        /// </summary>
        private void CombineConnectionString()
        {
            MetadataFinder metadataFinder = CreateMetadataFinder(ServerType.ActiveText);
            if (metadataFinder == null)
                return;
            string connectionString = metadataFinder.MakeConnectionString(string.IsNullOrWhiteSpace(Driver.ActiveText) ? "" : Driver.ActiveText, this.Server.Text, this.Database.ActiveText, this.User.Text, this.Password.Text, SSPI.Active, ODBC.Active ? ConnectionType.ODBC : ConnectionType.NET);
            // An empty result in ODBC mode is replaced by a notice that names the type. An empty
            // result in .NET mode is shown as an empty preview.
            if (string.IsNullOrWhiteSpace(connectionString) && this.ODBC.Active)
            {
                connectionString = "Connection string generation is not implemented for " + ServerType.ActiveText + " ODBC drivers";
            }
            // Masking happens last, so the notice and any string without a password key pass
            // through unchanged.
            connectionString = HidePswd(connectionString);
            ConnectionStringEntry.Buffer.Text = connectionString;
        }

        /// <summary>
        /// Masks the value of the first Password= key, or of the first Pwd= key when no Password=
        /// appears; both are matched without regard to case. The value runs to the next semicolon
        /// or to the end and is replaced by as many asterisks as it has characters. Example:
        /// Server=x;Password=abc;User=y has Password= at 9, so start is 18. The semicolon is at 21,
        /// the value is abc, and the result is Server=x;Password=***;User=y.
        /// </summary>
        private static string HidePswd(string cstring)
        {
            int start = cstring.IndexOf("Password=", StringComparison.OrdinalIgnoreCase);
            if (start == -1)
            {
                start = cstring.IndexOf("Pwd=", StringComparison.OrdinalIgnoreCase);
                if (start != -1)
                {
                    // 4 is the length of "Pwd=", so start points at the first value character.
                    start += 4;
                }
            }
            else
            {
                // 9 is the length of Password=, which moves start past the key just as with Pwd=
                // above.
                start += 9;
            }
            if (start != -1)
            {
                // The search starts at the value, so it finds the semicolon that ends the value
                // and not one before the key.
                int end = cstring.IndexOf(';', start);
                string value = end != -1 ? cstring.Substring(start, end - start) : cstring.Substring(start);
                // An empty or blank value is left untouched, so Password=; stays as it is. Only
                // this one occurrence is masked, and later password keys keep their values.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    cstring = cstring.Substring(0, start) + new string('*', value.Length) + cstring.Substring(start + value.Length);
                }
            }
            return cstring;
        }

        /// <summary>
        /// These five change handlers only rebuild the preview. They are connected at the end of
        /// Build.
        /// </summary>
        protected void Driver_Changed(object sender, System.EventArgs e)
        {
            this.CombineConnectionString();
        }

        protected void Server_Changed(object sender, System.EventArgs e)
        {
            this.CombineConnectionString();
        }

        protected void User_Changed(object sender, System.EventArgs e)
        {
            this.CombineConnectionString();
        }

        protected void Password_Changed(object sender, System.EventArgs e)
        {
            this.CombineConnectionString();
        }

        protected void Database_Changed(object sender, System.EventArgs e)
        {
            this.CombineConnectionString();
        }

        /// <summary>
        /// Creates nine rows in the content box. The first seven pair a label with an input: name,
        /// server type, driver, server, user, password, and database with its button. The last two
        /// hold the preview and the ODBC and SSPI checkboxes. OK, Test and Cancel go in the action
        /// area. Handlers are connected only after Show, so setting up the widgets here fires none
        /// of them.
        /// </summary>
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            // Widget SqlDynamiteX.ConfigWindow
            this.Name = "SqlDynamiteX.ConfigWindow";
            // Modal, not resizable and centred on its parent.
            this.Title = Mono.Unix.Catalog.GetString("Configuration");
            this.WindowPosition = Gtk.WindowPosition.CenterOnParent;
            this.Modal = true;
            this.Resizable = false;
            this.AllowGrow = false;
            // Internal child SqlDynamiteX.ConfigWindow.VBox
            Gtk.VBox vbox10 = this.VBox;
            vbox10.Name = "dialog1_VBox";
            vbox10.BorderWidth = 2u;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox8 = new Gtk.HBox();
            this.hbox8.Name = "hbox8";
            this.hbox8.Spacing = 6;
            // Container child hbox8.Gtk.Box+BoxChild
            this.label1 = new Gtk.Label();
            this.label1.Name = "label1";
            this.label1.LabelProp = Mono.Unix.Catalog.GetString("Name");
            this.hbox8.Add(this.label1);
            Gtk.Box.BoxChild w1 = ((Gtk.Box.BoxChild)(this.hbox8[this.label1]));
            w1.Position = 0;
            w1.Expand = false;
            w1.Fill = false;
            // Container child hbox8.Gtk.Box+BoxChild
            this.ConnectionName = new Gtk.Entry();
            this.ConnectionName.CanFocus = true;
            this.ConnectionName.Name = "ConnectionName";
            this.ConnectionName.IsEditable = true;
            this.ConnectionName.InvisibleChar = '*';
            this.hbox8.Add(this.ConnectionName);
            Gtk.Box.BoxChild w2 = ((Gtk.Box.BoxChild)(this.hbox8[this.ConnectionName]));
            w2.Position = 1;
            this.VBox.Add(this.hbox8);
            Gtk.Box.BoxChild w3 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox8]));
            w3.Position = 0;
            w3.Expand = false;
            w3.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox1 = new Gtk.HBox();
            this.hbox1.Name = "hbox1";
            this.hbox1.Spacing = 6;
            // Container child hbox1.Gtk.Box+BoxChild
            this.label3 = new Gtk.Label();
            this.label3.Name = "label3";
            this.label3.LabelProp = Mono.Unix.Catalog.GetString("Server type");
            this.hbox1.Add(this.label3);
            Gtk.Box.BoxChild w4 = ((Gtk.Box.BoxChild)(this.hbox1[this.label3]));
            w4.Position = 0;
            w4.Expand = false;
            w4.Fill = false;
            // Container child hbox1.Gtk.Box+BoxChild
            this.ServerType = Gtk.ComboBox.NewText();
            this.ServerType.Name = "ServerType";
            this.hbox1.Add(this.ServerType);
            Gtk.Box.BoxChild w5 = ((Gtk.Box.BoxChild)(this.hbox1[this.ServerType]));
            w5.Position = 1;
            this.VBox.Add(this.hbox1);
            Gtk.Box.BoxChild w6 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox1]));
            w6.Position = 1;
            w6.Expand = false;
            w6.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox2 = new Gtk.HBox();
            this.hbox2.Name = "hbox2";
            this.hbox2.Spacing = 6;
            // Container child hbox2.Gtk.Box+BoxChild
            this.label4 = new Gtk.Label();
            this.label4.Name = "label4";
            this.label4.LabelProp = Mono.Unix.Catalog.GetString("ODBC Driver");
            this.hbox2.Add(this.label4);
            Gtk.Box.BoxChild w7 = ((Gtk.Box.BoxChild)(this.hbox2[this.label4]));
            w7.Position = 0;
            w7.Expand = false;
            w7.Fill = false;
            // Container child hbox2.Gtk.Box+BoxChild
            this.Driver = Gtk.ComboBox.NewText();
            this.Driver.Name = "Driver";
            this.hbox2.Add(this.Driver);
            Gtk.Box.BoxChild w8 = ((Gtk.Box.BoxChild)(this.hbox2[this.Driver]));
            w8.Position = 1;
            this.VBox.Add(this.hbox2);
            Gtk.Box.BoxChild w9 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox2]));
            w9.Position = 2;
            w9.Expand = false;
            w9.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox3 = new Gtk.HBox();
            this.hbox3.Name = "hbox3";
            this.hbox3.Spacing = 6;
            // Container child hbox3.Gtk.Box+BoxChild
            this.label5 = new Gtk.Label();
            this.label5.Name = "label5";
            this.label5.LabelProp = Mono.Unix.Catalog.GetString("Server:Port");
            this.hbox3.Add(this.label5);
            Gtk.Box.BoxChild w10 = ((Gtk.Box.BoxChild)(this.hbox3[this.label5]));
            w10.Position = 0;
            w10.Expand = false;
            w10.Fill = false;
            // Container child hbox3.Gtk.Box+BoxChild
            this.Server = new Gtk.Entry();
            this.Server.CanFocus = true;
            this.Server.Name = "Server";
            this.Server.IsEditable = true;
            this.Server.InvisibleChar = '*';
            this.hbox3.Add(this.Server);
            Gtk.Box.BoxChild w11 = ((Gtk.Box.BoxChild)(this.hbox3[this.Server]));
            w11.Position = 1;
            this.VBox.Add(this.hbox3);
            Gtk.Box.BoxChild w12 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox3]));
            w12.Position = 3;
            w12.Expand = false;
            w12.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox4 = new Gtk.HBox();
            this.hbox4.Name = "hbox4";
            this.hbox4.Spacing = 6;
            // Container child hbox4.Gtk.Box+BoxChild
            this.label8 = new Gtk.Label();
            this.label8.Name = "label8";
            this.label8.LabelProp = Mono.Unix.Catalog.GetString("User");
            this.hbox4.Add(this.label8);
            Gtk.Box.BoxChild w13 = ((Gtk.Box.BoxChild)(this.hbox4[this.label8]));
            w13.Position = 0;
            w13.Expand = false;
            w13.Fill = false;
            // Container child hbox4.Gtk.Box+BoxChild
            this.User = new Gtk.Entry();
            this.User.CanFocus = true;
            this.User.Name = "User";
            this.User.IsEditable = true;
            this.User.InvisibleChar = '*';
            this.hbox4.Add(this.User);
            Gtk.Box.BoxChild w14 = ((Gtk.Box.BoxChild)(this.hbox4[this.User]));
            w14.Position = 1;
            this.VBox.Add(this.hbox4);
            Gtk.Box.BoxChild w15 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox4]));
            w15.Position = 4;
            w15.Expand = false;
            w15.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox5 = new Gtk.HBox();
            this.hbox5.Name = "hbox5";
            this.hbox5.Spacing = 6;
            // Container child hbox5.Gtk.Box+BoxChild
            this.label7 = new Gtk.Label();
            this.label7.Name = "label7";
            this.label7.LabelProp = Mono.Unix.Catalog.GetString("Password");
            this.hbox5.Add(this.label7);
            Gtk.Box.BoxChild w16 = ((Gtk.Box.BoxChild)(this.hbox5[this.label7]));
            w16.Position = 0;
            w16.Expand = false;
            w16.Fill = false;
            // Container child hbox5.Gtk.Box+BoxChild
            this.Password = new Gtk.Entry();
            this.Password.CanFocus = true;
            this.Password.Name = "Password";
            this.Password.IsEditable = true;
            // With Visibility off, typed characters appear as the InvisibleChar set below; the
            // other entries keep Visibility on, so their InvisibleChar has no visible effect.
            this.Password.Visibility = false;
            this.Password.InvisibleChar = '*';
            this.hbox5.Add(this.Password);
            Gtk.Box.BoxChild w17 = ((Gtk.Box.BoxChild)(this.hbox5[this.Password]));
            w17.Position = 1;
            this.VBox.Add(this.hbox5);
            Gtk.Box.BoxChild w18 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox5]));
            w18.Position = 5;
            w18.Expand = false;
            w18.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox6 = new Gtk.HBox();
            this.hbox6.Name = "hbox6";
            this.hbox6.Spacing = 6;
            // Container child hbox6.Gtk.Box+BoxChild
            this.labelDatabase = new Gtk.Label();
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.LabelProp = Mono.Unix.Catalog.GetString("Database");
            this.hbox6.Add(this.labelDatabase);
            Gtk.Box.BoxChild w19 = ((Gtk.Box.BoxChild)(this.hbox6[this.labelDatabase]));
            w19.Position = 0;
            w19.Expand = false;
            w19.Fill = false;
            // Container child hbox6.Gtk.Box+BoxChild
            this.Database = Gtk.ComboBoxEntry.NewText();
            this.Database.Name = "Database";
            this.hbox6.Add(this.Database);
            Gtk.Box.BoxChild w20 = ((Gtk.Box.BoxChild)(this.hbox6[this.Database]));
            w20.Position = 1;
            // Container child hbox6.Gtk.Box+BoxChild
            this.buttonDatabase = new Gtk.Button();
            this.buttonDatabase.CanFocus = true;
            this.buttonDatabase.Name = "buttonDatabase";
            this.buttonDatabase.UseUnderline = true;
            // Initial label only. OnServerTypeChanged replaces it with Select DB or DB List once a
            // type is active.
            this.buttonDatabase.Label = Mono.Unix.Catalog.GetString("DB list");
            this.hbox6.Add(this.buttonDatabase);
            Gtk.Box.BoxChild w21 = ((Gtk.Box.BoxChild)(this.hbox6[this.buttonDatabase]));
            w21.Position = 2;
            w21.Expand = false;
            w21.Fill = false;
            this.VBox.Add(this.hbox6);
            Gtk.Box.BoxChild w22 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox6]));
            w22.Position = 6;
            w22.Expand = false;
            w22.Fill = false;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox9 = new Gtk.HBox();
            this.hbox9.Name = "hbox9";
            this.hbox9.Spacing = 6;
            // Container child hbox9.Gtk.Box+BoxChild
            this.GtkScrolledWindow = new Gtk.ScrolledWindow();
            this.GtkScrolledWindow.Name = "GtkScrolledWindow";
            this.GtkScrolledWindow.ShadowType = Gtk.ShadowType.In;
            // Container child GtkScrolledWindow.Gtk.Container+ContainerChild
            this.ConnectionStringEntry = new Gtk.TextView();
            this.ConnectionStringEntry.CanFocus = true;
            this.ConnectionStringEntry.Name = "ConnectionStringEntry";
            // Not editable, because the preview is written only by CombineConnectionString. Word
            // wrap keeps long strings readable within the fixed width.
            this.ConnectionStringEntry.Editable = false;
            this.ConnectionStringEntry.WrapMode = Gtk.WrapMode.Word;
            this.GtkScrolledWindow.Add(this.ConnectionStringEntry);
            this.hbox9.Add(this.GtkScrolledWindow);
            Gtk.Box.BoxChild w24 = ((Gtk.Box.BoxChild)(this.hbox9[this.GtkScrolledWindow]));
            w24.Position = 0;
            this.VBox.Add(this.hbox9);
            Gtk.Box.BoxChild w25 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox9]));
            w25.Position = 7;
            // Container child dialog1_VBox.Gtk.Box+BoxChild
            this.hbox7 = new Gtk.HBox();
            this.hbox7.Name = "hbox7";
            this.hbox7.Spacing = 6;
            // Container child hbox7.Gtk.Box+BoxChild
            this.ODBC = new Gtk.CheckButton();
            this.ODBC.CanFocus = true;
            this.ODBC.Name = "ODBC";
            this.ODBC.Label = Mono.Unix.Catalog.GetString("ODBC");
            this.ODBC.DrawIndicator = true;
            this.ODBC.UseUnderline = true;
            this.hbox7.Add(this.ODBC);
            Gtk.Box.BoxChild w26 = ((Gtk.Box.BoxChild)(this.hbox7[this.ODBC]));
            w26.Position = 0;
            // Container child hbox7.Gtk.Box+BoxChild
            this.SSPI = new Gtk.CheckButton();
            this.SSPI.CanFocus = true;
            this.SSPI.Name = "SSPI";
            this.SSPI.Label = Mono.Unix.Catalog.GetString("Integrated Security");
            this.SSPI.DrawIndicator = true;
            this.SSPI.UseUnderline = true;
            this.hbox7.Add(this.SSPI);
            Gtk.Box.BoxChild w27 = ((Gtk.Box.BoxChild)(this.hbox7[this.SSPI]));
            w27.Position = 1;
            this.VBox.Add(this.hbox7);
            Gtk.Box.BoxChild w28 = ((Gtk.Box.BoxChild)(this.VBox[this.hbox7]));
            w28.Position = 8;
            w28.Expand = false;
            w28.Fill = false;
            // Internal child SqlDynamiteX.ConfigWindow.ActionArea
            Gtk.HButtonBox w29 = this.ActionArea;
            w29.Name = "dialog1_ActionArea";
            w29.Spacing = 10;
            w29.BorderWidth = 5u;
            w29.LayoutStyle = Gtk.ButtonBoxStyle.End;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonOk = new Gtk.Button();
            // OK and Test may become the default button; Cancel may not.
            this.buttonOk.CanDefault = true;
            this.buttonOk.CanFocus = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseUnderline = true;
            this.buttonOk.Label = Mono.Unix.Catalog.GetString("OK");
            // OK sends its response itself, once the fields pass the check.
            w29.Add(this.buttonOk);
            Gtk.ButtonBox.ButtonBoxChild w30 = ((Gtk.ButtonBox.ButtonBoxChild)(w29[this.buttonOk]));
            w30.Expand = false;
            w30.Fill = false;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonTest = new Gtk.Button();
            this.buttonTest.CanDefault = true;
            this.buttonTest.CanFocus = true;
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.UseUnderline = true;
            this.buttonTest.Label = Mono.Unix.Catalog.GetString("Test");
            // Test reports and leaves the dialog open, so it sends no response.
            w29.Add(this.buttonTest);
            Gtk.ButtonBox.ButtonBoxChild w31 = ((Gtk.ButtonBox.ButtonBoxChild)(w29[this.buttonTest]));
            w31.Position = 1;
            w31.Expand = false;
            w31.Fill = false;
            // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
            this.buttonCancel = new Gtk.Button();
            this.buttonCancel.CanFocus = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseUnderline = true;
            this.buttonCancel.Label = Mono.Unix.Catalog.GetString("Cancel");
            // Cancel is both an action widget that emits ResponseType.Cancel and a button wired to
            // OnButtonCancelClicked, which hides the dialog.
            this.AddActionWidget(this.buttonCancel, ResponseType.Cancel);
            Gtk.ButtonBox.ButtonBoxChild w32 = ((Gtk.ButtonBox.ButtonBoxChild)(w29[this.buttonCancel]));
            w32.Position = 2;
            w32.Expand = false;
            w32.Fill = false;
            // ShowAll reveals every child, including the database button, which OdbcCheck later
            // hides when ODBC is on.
            if ((this.Child != null))
            {
                this.Child.ShowAll();
            }
            this.DefaultWidth = 400;
            this.DefaultHeight = 366;
            this.Show();
            // Attached last, after the widgets exist and are shown, so none of these handlers
            // fires during construction. ConnectionName has no handler, so editing the name does
            // not rebuild the preview.
            this.ServerType.Changed += new System.EventHandler(this.OnServerTypeChanged);
            this.Driver.Changed += new System.EventHandler(this.Driver_Changed);
            this.Server.Changed += new System.EventHandler(this.Server_Changed);
            this.User.Changed += new System.EventHandler(this.User_Changed);
            this.Password.Changed += new System.EventHandler(this.Password_Changed);
            this.Database.Changed += new System.EventHandler(this.Database_Changed);
            this.buttonDatabase.Clicked += new System.EventHandler(this.OnButtonDatabaseClicked);
            this.ODBC.Toggled += new System.EventHandler(this.OnODBCToggled);
            this.SSPI.Toggled += new System.EventHandler(this.OnSSPIToggled);
            this.buttonOk.Clicked += new System.EventHandler(this.OnButtonOkClicked);
            this.buttonTest.Clicked += new System.EventHandler(this.OnButtonTestClicked);
            this.buttonCancel.Clicked += new System.EventHandler(this.OnButtonCancelClicked);
        }
    }
}
