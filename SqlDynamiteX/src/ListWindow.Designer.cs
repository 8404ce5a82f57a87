using System;
using Gtk;

namespace SqlDynamiteX
{
	public partial class ListWindow
	{
		private global::Gtk.ScrolledWindow GtkScrolledWindow;

		private global::Gtk.TreeView Connections;

		private global::Gtk.Button buttonCancel;

		private global::Gtk.Button button43;

		private global::Gtk.Button button44;

		private global::Gtk.Button button45;

		private global::Gtk.Button button46;

		protected virtual void Build ()
		{
			// Build must run before FillConnections, which needs the Connections tree view this
			// method creates.
			global::Stetic.Gui.Initialize (this);
			// Widget SqlDynamiteX.ListWindow
			this.Name = "SqlDynamiteX.ListWindow";
			this.Title = global::Mono.Unix.Catalog.GetString ("Connections");
			this.WindowPosition = global::Gtk.WindowPosition.CenterOnParent;
			// Modal, so the parent window takes no input while profiles are edited.
			this.Modal = true;
			// Internal child SqlDynamiteX.ListWindow.VBox
			global::Gtk.VBox w1 = this.VBox;
			w1.Name = "dialog1_VBox";
			w1.BorderWidth = ((uint)(2));
			// Container child dialog1_VBox.Gtk.Box+BoxChild
			this.GtkScrolledWindow = new global::Gtk.ScrolledWindow ();
			this.GtkScrolledWindow.Name = "GtkScrolledWindow";
			this.GtkScrolledWindow.ShadowType = global::Gtk.ShadowType.In;
			// Container child GtkScrolledWindow.Gtk.Container+ContainerChild
			this.Connections = new global::Gtk.TreeView ();
			this.Connections.CanFocus = true;
			this.Connections.Name = "Connections";
			this.GtkScrolledWindow.Add (this.Connections);
			w1.Add (this.GtkScrolledWindow);
			global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(w1 [this.GtkScrolledWindow]));
			w3.Position = 0;
			// Internal child SqlDynamiteX.ListWindow.ActionArea
			global::Gtk.HButtonBox w4 = this.ActionArea;
			w4.Name = "dialog1_ActionArea";
			w4.Spacing = 10;
			w4.BorderWidth = ((uint)(5));
			w4.LayoutStyle = global::Gtk.ButtonBoxStyle.End;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			this.buttonCancel = new global::Gtk.Button ();
			this.buttonCancel.CanDefault = true;
			this.buttonCancel.CanFocus = true;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseUnderline = true;
			this.buttonCancel.Label = global::Mono.Unix.Catalog.GetString ("Add");
			// Response id -6 is GTK's Cancel response, so the Add button also ends a running Run
			// loop with Cancel while still firing its own Clicked handler.
			this.AddActionWidget (this.buttonCancel, -6);
			global::Gtk.ButtonBox.ButtonBoxChild w5 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w4 [this.buttonCancel]));
			w5.Expand = false;
			w5.Fill = false;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			this.button43 = new global::Gtk.Button ();
			this.button43.CanFocus = true;
			this.button43.Name = "button43";
			this.button43.UseUnderline = true;
			this.button43.Label = global::Mono.Unix.Catalog.GetString ("Edit");
			// The other buttons all use response id 0; their effect comes from the Clicked
			// handlers wired at the end.
			this.AddActionWidget (this.button43, 0);
			global::Gtk.ButtonBox.ButtonBoxChild w6 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w4 [this.button43]));
			w6.Position = 1;
			w6.Expand = false;
			w6.Fill = false;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			this.button44 = new global::Gtk.Button ();
			this.button44.CanFocus = true;
			this.button44.Name = "button44";
			this.button44.UseUnderline = true;
			this.button44.Label = global::Mono.Unix.Catalog.GetString ("Delete");
			this.AddActionWidget (this.button44, 0);
			global::Gtk.ButtonBox.ButtonBoxChild w7 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w4 [this.button44]));
			w7.Position = 2;
			w7.Expand = false;
			w7.Fill = false;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			this.button45 = new global::Gtk.Button ();
			this.button45.CanFocus = true;
			this.button45.Name = "button45";
			this.button45.UseUnderline = true;
			this.button45.Label = global::Mono.Unix.Catalog.GetString ("Default");
			this.AddActionWidget (this.button45, 0);
			global::Gtk.ButtonBox.ButtonBoxChild w8 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w4 [this.button45]));
			w8.Position = 3;
			w8.Expand = false;
			w8.Fill = false;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			this.button46 = new global::Gtk.Button ();
			this.button46.CanFocus = true;
			this.button46.Name = "button46";
			this.button46.UseUnderline = true;
			this.button46.Label = global::Mono.Unix.Catalog.GetString ("OK");
			this.AddActionWidget (this.button46, 0);
			global::Gtk.ButtonBox.ButtonBoxChild w9 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w4 [this.button46]));
			w9.Position = 4;
			w9.Expand = false;
			w9.Fill = false;
			// ShowAll runs on the content area only, before the dialog itself is shown.
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			this.DefaultWidth = 490;
			this.DefaultHeight = 300;
			this.Show ();
			// Handlers are connected only after Show, so showing the dialog cannot fire them
			// before the fields are set up.
			this.Connections.RowActivated += new global::Gtk.RowActivatedHandler (this.OnConnectionsRowActivated);
			this.buttonCancel.Clicked += new global::System.EventHandler (this.OnButtonCancelClicked);
			this.button43.Clicked += new global::System.EventHandler (this.OnButton43Clicked);
			this.button44.Clicked += new global::System.EventHandler (this.OnButton44Clicked);
			this.button45.Clicked += new global::System.EventHandler (this.OnButton45Clicked);
			this.button46.Clicked += new global::System.EventHandler (this.OnButton46Clicked);
		}
	}
}
