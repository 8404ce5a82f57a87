/*
 * Shows a modal list of saved connection profiles read from an XML file in the user's
 * application-data folder. Each button handler changes that file through the XmlUtil helpers and
 * then calls FillConnections, which rebuilds the list from SelectConfig so the view reflects the
 * file after every change. While filling, the name of the profile flagged as default is
 * remembered, and the cell data function paints that row pink. Add and Edit open a ConfigWindow,
 * copy its values into the private fields and build a ServerInfo from them before saving.
 */
using System;
using System.Linq;
using Gtk;
using System.IO;
using SqlDynamite.Common;
using SqlDynamite.Util;
using static SqlDynamite.Util.XmlUtil;

namespace SqlDynamiteX
{
	public partial class ListWindow : Dialog
	{
		/// <summary>
		/// Full path of the settings XML, set once by the static constructor before any instance
		/// exists.
		/// </summary>
		internal static readonly string ConfigFile;

		/// <summary>
		/// Creates the "SQL Dynamite" folder under application data when it is missing, so later
		/// writes to ConfigFile have a directory to land in.
		/// </summary>
		static ListWindow ()
		{
			var p = Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData);
			if (!Directory.Exists (p + "/SQL Dynamite"))
			{
				Directory.CreateDirectory (p + "/SQL Dynamite");
			}
			ConfigFile = p + "/SQL Dynamite/SQL_Dynamite.xml";
		}

		public ListWindow () : base ()
		{
			this.Build ();
			// Must follow Build, because Build creates the Connections tree view that
			// FillConnections fills.
			this.FillConnections ();
		}

		/// <summary>
		/// Copies of the values read back from a ConfigWindow, used only to assemble a ServerInfo
		/// in the Add and Edit handlers.
		/// </summary>
		string _connectionName;
		string _serverType;
		string _driver;
		string _server;
		string _database;
		string _user;
		string _password;
		bool _sspi;
		ConnectionType _connectionType;

		/// <summary>
		/// Name of the profile flagged as default, read by RenderDatabaseName for every row it
		/// paints.
		/// </summary>
		string _defaultConnection;

		protected virtual void OnButtonOkClicked (object sender, EventArgs e)
		{
			this.Hide ();
		}

		void FillConnections ()
		{
			// The column is added on the first fill only; later calls keep it and just swap in a
			// new model.
			if (this.Connections.Columns.Length == 0)
			{
				var RendText = new CellRendererText ();
				var column = new TreeViewColumn ("Database", RendText);
				column.PackStart (RendText, true);
				column.AddAttribute (RendText, "text", 0);
				column.SetCellDataFunc (RendText, RenderDatabaseName);
				Connections.AppendColumn (column);
			}
			// A fresh single-string store replaces the previous model, so no rows from an earlier
			// fill remain.
			var store = new ListStore (typeof (String));
			Connections.Model = store;

			var profiles = SelectConfig (ConfigFile);

			foreach (var profile in profiles)
			{
				// Item2 marks the default profile; if several are flagged, the last one read wins.
				if (profile.Item2) _defaultConnection = profile.Item1;
				store.AppendValues (profile.Item1);
			}
		}

		/// <summary>
		/// Called for each row as it is drawn: a row named "Prod" gets LightPink when
		/// _defaultConnection is "Prod", and White otherwise.
		/// </summary>
		void RenderDatabaseName (TreeViewColumn treeColumn, CellRenderer cell, TreeModel treeModel, TreeIter iter)
		{
			var o = treeModel.GetValue (iter, 0); //Get the current information.  This is from column 0.
			(cell as CellRendererText).Background = o.ToString () == _defaultConnection ? "LightPink" : "White";
		}

		protected virtual void OnButtonAddClicked (object sender, EventArgs e)
		{
			ConfigWindow win = new ConfigWindow ();
			// Run blocks until the dialog answers; only Ok writes anything.
			var result = (ResponseType)win.Run ();
			if (result == ResponseType.Ok)
			{
				_connectionName = win._ConnectionName;
				_sspi = win._SSPI;
				_serverType = win._ServerType;
				_driver = win._Driver;
				_server = win._Server;
				_database = win._Database;
				_user = win._User;
				_password = win._Password;
				_connectionType = win._ConnectionType;

				// The SSPI flag and connection type are saved as strings; Edit reads them back
				// with bool.Parse and a comparison with "ODBC".
				var info = new ServerInfo (_serverType, _driver, _server, _database, _user, _password,
					_sspi.ToString (), _connectionType.ToString (), _connectionName);
				InsertConfig (ConfigFile, _connectionName, info);
				this.FillConnections ();
			}
			// The dialog is destroyed whether or not it was accepted.
			win.Destroy ();
		}

		protected virtual void OnButtonEditClicked (object sender, EventArgs e)
		{
			// With no row selected the handler does nothing.
			if (GtkExtensions.GetSelectedItem (Connections, 0) != null)
			{
				object o;
				try
				{
					o = GtkExtensions.GetSelectedItem (Connections, 0);
				}
				catch (ArgumentException)
				{
					return;
				}
				var name = o.ToString ();
				var saved = SelectConfig (ConfigFile, name);

				// When SelectConfig yields null for the name, no dialog opens.
				if (saved != null)
				{
					// Any saved connection type other than "ODBC" is loaded as NET.
					var win = new ConfigWindow
					{
						_ConnectionName = name,
						_ServerType = saved.ServerType,
						_Driver = saved.Driver,
						_Server = saved.Server,
						_Database = saved.Database,
						_User = saved.User,
						_Password = saved.Password,
						_SSPI = bool.Parse (saved.SSPI),
						_ConnectionType = saved.ConnectionType == "ODBC" ? ConnectionType.ODBC : ConnectionType.NET
					};
					win.Initialize ();
					var result = (ResponseType)win.Run ();
					if (result == ResponseType.Ok)
					{
						_connectionName = win._ConnectionName;
						_sspi = win._SSPI;
						_serverType = win._ServerType;
						_driver = win._Driver;
						_server = win._Server;
						_database = win._Database;
						_user = win._User;
						_password = win._Password;
						_connectionType = win._ConnectionType;

						var info = new ServerInfo (_serverType, _driver, _server, _database, _user, _password,
							_sspi.ToString (), _connectionType.ToString (), _connectionName);
						// The old name is passed along with the new one, so renaming in the
						// dialog replaces the existing entry instead of adding a second one.
						UpdateConfig (ConfigFile, name, _connectionName, info);
						this.FillConnections ();
					}
					win.Destroy ();
				}
			}
		}

		protected virtual void OnButtonDeleteClicked (object sender, EventArgs e)
		{
			if (GtkExtensions.GetSelectedItem (Connections, 0) != null)
			{
				object o;
				try
				{
					o = GtkExtensions.GetSelectedItem (Connections, 0);
				}
				catch (ArgumentException)
				{
					return;
				}
				MessageDialog md = new MessageDialog (this, DialogFlags.Modal, MessageType.Question, ButtonsType.YesNo,
					"Do you want to delete this entry?");
				// Only Yes deletes; No or closing the question leaves the file unchanged.
				if (((ResponseType)md.Run ()).Equals (ResponseType.Yes))
				{
					DeleteConfig (ConfigFile, o.ToString ());
					this.FillConnections ();
				}
				md.Destroy ();
			}
		}

		protected virtual void OnButtonDefaultClicked (object sender, EventArgs e)
		{
			if (GtkExtensions.GetSelectedItem (Connections, 0) != null)
			{
				var o = GtkExtensions.GetSelectedItem (Connections, 0).ToString ();
				// The refill after this picks up the new default flag and repaints the rows.
				MakeDefaultConfig ( ConfigFile, o);
				this.FillConnections ();
			}
		}

		protected virtual void OnConnectionsRowActivated (object o, RowActivatedArgs args)
		{
			// Activating a row (double-click or Enter) acts like the Edit button.
			OnButtonEditClicked (o, null);
		}
	}
}
