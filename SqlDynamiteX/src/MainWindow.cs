/*
 * Builds the Gtk# main window, connects to the saved profile marked as default and searches that
 * connection's objects. A search reads the chosen kinds and places from the CheckBoxes window,
 * runs the finder's name, body and column searches, merges them without duplicates and lists name,
 * type and database. Choosing a row fetches that object's definition, which ShowScript colours
 * with the provider's word tags and marks with the search term. The finder field is the shared
 * state: Connect clears it first and sets it only after a connection succeeds, and the handlers
 * stop early while it is null.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Gtk;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamite.Util;

namespace SqlDynamiteX
{
	/// <summary>
	/// The main window: connects to the default saved profile, searches its objects by the
	/// kinds and places chosen in CheckBoxes, and shows the chosen object's coloured script.
	/// </summary>
	public class MainWindow : Window
	{
		/// <summary>
		/// ObjectType's cases in the order of CheckBoxes.Boxes 0 to 15.
		/// </summary>
		static readonly ObjectType[] Kinds = {
			ObjectType.TABLE, ObjectType.PRIMARY_KEY, ObjectType.FOREIGN_KEY, ObjectType.INDEX,
			ObjectType.SEQUENCE, ObjectType.PROCEDURE, ObjectType.FUNCTION, ObjectType.VIEW,
			ObjectType.TRIGGER, ObjectType.PACKAGE, ObjectType.SYNONYM, ObjectType.TYPE,
			ObjectType.JOB, ObjectType.REPORT, ObjectType.SERVICE_QUEUE, ObjectType.COMPUTED_COLUMN
		};

		/// <summary>
		/// A separate window, kept hidden until asked for; its Boxes 0 to 15 pick kinds in the
		/// order of Kinds, and 16 and 17 turn on the search by name and by body.
		/// </summary>
		readonly CheckBoxes checkBoxes = new CheckBoxes ();
		readonly Entry searchEntry = new Entry ();
		readonly CheckButton caseSensitive = new CheckButton ("Case sensitive");
		readonly CheckButton lookInColumns = new CheckButton ("Look in columns");
		readonly ListStore results = new ListStore (typeof (string), typeof (string), typeof (string));
		readonly TreeView resultView;
		readonly TextView script = new TextView { Editable = false };
		readonly Label status = new Label ();
		ListWindow listWindow;
		MetadataFinder finder;

		public MainWindow () : base ("SqlDynamiteX")
		{
			DeleteEvent += (o, args) => Application.Quit ();
			SetDefaultSize (900, 600);

			// Boxes 0 to 16 start checked (i runs up to Kinds.Length, which is 16), and any later
			// box, such as 17, starts unchecked.
			checkBoxes.SetCheckBoxesValues (Enumerable.Range (0, checkBoxes.Boxes.Length).Select (i => i <= Kinds.Length).ToArray ());
			checkBoxes.Hide ();
			// Hides instead of destroying, so the same window and its choices survive being
			// closed.
			checkBoxes.DeleteEvent += (o, args) => { checkBoxes.Hide (); args.RetVal = true; };

			var connections = new Button ("Connections");
			connections.Clicked += OnConnectionsClicked;
			var kinds = new Button ("Object kinds");
			kinds.Clicked += (o, args) => checkBoxes.Present ();
			var search = new Button ("Search");
			search.Clicked += OnSearchClicked;
			searchEntry.Activated += OnSearchClicked;

			var bar = new HBox (false, 6);
			bar.PackStart (connections, false, false, 0);
			bar.PackStart (kinds, false, false, 0);
			bar.PackStart (searchEntry, true, true, 0);
			bar.PackStart (caseSensitive, false, false, 0);
			bar.PackStart (lookInColumns, false, false, 0);
			bar.PackStart (search, false, false, 0);

			resultView = new TreeView (results);
			resultView.AppendColumn ("Name", new CellRendererText (), "text", 0);
			resultView.AppendColumn ("Type", new CellRendererText (), "text", 1);
			resultView.AppendColumn ("Database", new CellRendererText (), "text", 2);
			resultView.Selection.Changed += OnResultChosen;

			// One tag per provider colour, named by its colour string, because ShowScript looks
			// tags up by that same string.
			foreach (var color in ConfigWindow.SyntaxProvider.Colors)
				script.Buffer.TagTable.Add (new TextTag (color.ToColorString ()) { Foreground = color.ToColorString () });
			// Added after the colour tags, so it has the higher priority and its colours show over
			// a keyword's colour where both apply.
			script.Buffer.TagTable.Add (new TextTag ("search") {
				Foreground = ConfigWindow.SyntaxProvider.SearchColor.ToColorString (),
				Background = ConfigWindow.SyntaxProvider.SearchBackgroundColor.ToColorString ()
			});
			script.ModifyFont (Pango.FontDescription.FromString ("Monospace"));

			var paned = new HPaned { Position = 320 };
			paned.Add1 (new ScrolledWindow { resultView });
			paned.Add2 (new ScrolledWindow { script });

			var box = new VBox (false, 6) { BorderWidth = 6 };
			box.PackStart (bar, false, false, 0);
			box.PackStart (paned, true, true, 0);
			box.PackStart (status, false, false, 0);
			Add (box);
			ShowAll ();

			Connect ();
		}

		void ShowError (Exception ex)
		{
			// The message goes in through a {0} format item and is escaped, so braces and markup
			// characters in it are shown as plain text.
			var dialog = new MessageDialog (this, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, "{0}", GLib.Markup.EscapeText (ex.GetExceptionMessages ()));
			dialog.Run ();
			dialog.Destroy ();
		}

		/// <summary>
		/// Connects to the profile marked as default; the last one marked wins, as in ListWindow.
		/// </summary>
		void Connect ()
		{
			// Cleared first so that a missing or failed connection leaves neither results nor a
			// finder from the previous one.
			finder = null;
			results.Clear ();
			// Item1 is a profile name and Item2 whether it is marked default.
			var name = XmlUtil.SelectConfig (ListWindow.ConfigFile).LastOrDefault (c => c.Item2)?.Item1;
			if (name == null) {
				status.Text = "No default connection: choose one in Connections";
				return;
			}
			status.Text = "Not connected";
			try {
				var info = XmlUtil.SelectConfig (ListWindow.ConfigFile, name);
				var connectionType = info.ConnectionType == "ODBC" ? ConnectionType.ODBC : ConnectionType.NET;
				var metadataFinder = ConfigWindow.CreateMetadataFinder (info.ServerType);
				// bool.Parse throws on SSPI text other than true or false; like any failure here
				// it is shown in a dialog and finder stays null.
				var connectionString = metadataFinder.MakeConnectionString (info.Driver ?? "", info.Server, info.Database, info.User, info.Password, bool.Parse (info.SSPI), connectionType);
				metadataFinder.EstablishConnection (connectionString, connectionType, info.Database);
				finder = metadataFinder;
				status.Text = "Connected to " + name + " (" + info.ServerType + ")";
			} catch (Exception ex) {
				ShowError (ex);
			}
		}

		void OnConnectionsClicked (object sender, EventArgs e)
		{
			if (listWindow == null) {
				listWindow = new ListWindow { TransientFor = this };
				listWindow.DeleteEvent += (o, args) => { listWindow.Hide (); args.RetVal = true; };
				// Reconnects whenever the list is hidden, so a newly marked default takes effect.
				listWindow.Hidden += (o, args) => Connect ();
			}
			listWindow.Present ();
		}

		void OnSearchClicked (object sender, EventArgs e)
		{
			results.Clear ();
			script.Buffer.Text = "";
			if (finder == null) {
				status.Text = "Not connected";
				return;
			}
			var boxes = checkBoxes.Boxes;
			// Keeps each kind whose box at the same index is checked, as an F# list for the
			// finder.
			var types = ListModule.OfSeq (Kinds.Where ((kind, i) => boxes [i]));
			var text = searchEntry.Text;
			try {
				var found = FSharpList<Tuple<string, ObjectType, string>>.Empty;
				if (boxes [16])
					found = ListModule.Append (found, finder.FindByName (text, types, caseSensitive.Active));
				if (boxes [17])
					found = ListModule.Append (found, finder.FindByBody (text, types, caseSensitive.Active));
				if (lookInColumns.Active)
					found = ListModule.Append (found, finder.FindByColumn (text, caseSensitive.Active));
				// Drops rows that more than one search found; a table matched by both name and
				// body is listed once.
				var distinct = found.Distinct ().ToList ();
				foreach (var item in distinct)
					results.AppendValues (item.Item1, item.Item2.ToString (), item.Item3);
				status.Text = distinct.Count + " found";
			} catch (Exception ex) {
				ShowError (ex);
			}
		}

		void OnResultChosen (object sender, EventArgs e)
		{
			TreeModel model;
			TreeIter iter;
			if (finder == null || !resultView.Selection.GetSelected (out model, out iter))
				return;
			try {
				// The type column holds ObjectType.ToString(), turned back into the case here.
				var definition = finder.GetDefinition ((string)model.GetValue (iter, 0), MetadataFinder.String2ObjectType ((string)model.GetValue (iter, 1)));
				ShowScript (definition ?? "");
			} catch (Exception ex) {
				ShowError (ex);
			}
		}

		/// <summary>
		/// Colours each known word with its tag and marks the search term.
		/// </summary>
		void ShowScript (string text)
		{
			var buffer = script.Buffer;
			buffer.Text = text;
			foreach (Match word in Regex.Matches (text, @"\w+")) {
				// Checked first so that only words with a tag are looked up in Tags.
				if (ConfigWindow.SyntaxProvider.IsKnownTag (word.Value))
					Apply (ConfigWindow.SyntaxProvider.Tags [word.Value].ToColorString (), word.Index, word.Length);
			}
			var term = searchEntry.Text;
			// An empty term would match at every offset without the loop ever moving on.
			if (term.Length == 0)
				return;
			var comparison = caseSensitive.Active ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			// Matches don't overlap: for "aa" in "aaaa" it tags offsets 0 and 2, each search
			// starting after the previous match.
			for (int i = text.IndexOf (term, comparison); i >= 0; i = text.IndexOf (term, i + term.Length, comparison))
				Apply ("search", i, term.Length);
		}

		void Apply (string tag, int offset, int length)
		{
			script.Buffer.ApplyTag (tag, script.Buffer.GetIterAtOffset (offset), script.Buffer.GetIterAtOffset (offset + length));
		}
	}
}
