/*
 * Builds a search options dialog in code with GTK#. It holds sixteen object-type check buttons in
 * four columns plus two "Look in" check buttons, and callers read or preload all eighteen states
 * as one bool array in a fixed order. Build creates the widget tree, shows the dialog and wires
 * the four action buttons. Select all and Deselect all find the checks by walking that tree by
 * position, not through the fields, so they depend on the nesting Build sets up. OK and Cancel
 * only hide the dialog, so the widgets and their check states stay in place for a later read of
 * Boxes.
 */
namespace SqlDynamiteX {
        using System;
        using Gtk;
        
        
        /// <summary>
        /// Derives from Gtk.Dialog, so the this.VBox and this.ActionArea used in Build are the
        /// dialog's own containers. AddActionWidget also ties each button to a response id on that
        /// dialog.
        /// </summary>
        public class CheckBoxes : Gtk.Dialog {
                
                /// <summary>
                /// Outer container that holds the object-type grid (hbox4) first and the "Look in"
                /// row (hbox3) second. The select/deselect handlers reach it only by index, as the
                /// first child of the dialog's VBox.
                /// </summary>
                private global::Gtk.VBox vbox2;
        
                /// <summary>
                /// Row of four VBox columns, each with four check buttons. The select/deselect
                /// handlers only descend into children of an HBox that are VBoxes.
                /// </summary>
                private global::Gtk.HBox hbox4;
        
                /// <summary>
                /// First column. Every child of vbox3 to vbox6 is cast to CheckButton in the
                /// select/deselect loops, so adding any other widget type to a column makes those
                /// loops throw InvalidCastException.
                /// </summary>
                private global::Gtk.VBox vbox3;
        
                private global::Gtk.CheckButton Table_Check;
        
                private global::Gtk.CheckButton IX_Check;
        
                private global::Gtk.CheckButton FN_Check;
        
                private global::Gtk.CheckButton Package_Check;
        
                private global::Gtk.VBox vbox4;
        
                private global::Gtk.CheckButton PK_Check;
        
                private global::Gtk.CheckButton Sequence_Check;
        
                private global::Gtk.CheckButton View_Check;
        
                private global::Gtk.CheckButton Synonym_Check;
        
                private global::Gtk.VBox vbox5;
        
                private global::Gtk.CheckButton FK_Check;
        
                private global::Gtk.CheckButton SP_Check;
        
                private global::Gtk.CheckButton TR_Check;
        
                private global::Gtk.CheckButton Type_Check;
        
                private global::Gtk.VBox vbox6;
        
                private global::Gtk.CheckButton Job_Check;
        
                private global::Gtk.CheckButton Report_Check;
        
                private global::Gtk.CheckButton Computed_Columns_Check;
        
                private global::Gtk.CheckButton Service_Broker_Check;
        
                /// <summary>
                /// Row holding the two "Look in" options. Its children are check buttons, not
                /// VBoxes, so Select all and Deselect all never reach them.
                /// </summary>
                private global::Gtk.HBox hbox3;
        
                /// <summary>
                /// Reported at index 16 of Boxes.
                /// </summary>
                private global::Gtk.CheckButton search_in_names;
        
                /// <summary>
                /// Reported at index 17 of Boxes.
                /// </summary>
                private global::Gtk.CheckButton search_in_def;
        
                private global::Gtk.Button buttonOk;
        
                private global::Gtk.Button buttonSelectAll;
        
                private global::Gtk.Button buttonDeselectAll;
        
                private global::Gtk.Button buttonCancel;

        /// <summary>
        /// A new array is built on every read, so changing the returned array does not affect the
        /// dialog. The index order is shared with SetCheckBoxesValues and is not the on-screen
        /// order: 0 Tables, 1 Primary Keys, 2 Foreign Keys, 3 Indexes, 4 Sequences, 5 Stored
        /// Procedures, 6 Functions, 7 Views, 8 Triggers, 9 Packages, 10 Synonyms, 11 Types, 12
        /// Jobs, 13 Reports, 14 Service Broker, 15 Computed Columns, 16 Look in name, 17 Look in
        /// body.
        /// </summary>
        public bool[] Boxes
        {
            get 
            {
                // The first twelve entries read row by row across the first three columns. Tables,
                // Primary Keys and Foreign Keys are the tops of vbox3, vbox4 and vbox5, then
                // Indexes, Sequences and Stored Procedures form the second row, and so on. The
                // fourth column then follows, but with Service Broker ahead of Computed Columns,
                // the reverse of how they appear.
                return new bool[] {
                    Table_Check.Active,
                    PK_Check.Active,
                    FK_Check.Active,
                    IX_Check.Active,
                    Sequence_Check.Active,
                    SP_Check.Active,
                    FN_Check.Active,
                    View_Check.Active,
                    TR_Check.Active,
                    Package_Check.Active,
                    Synonym_Check.Active,
                    Type_Check.Active,
                    Job_Check.Active,
                    Report_Check.Active,
                    Service_Broker_Check.Active,
                    Computed_Columns_Check.Active,
                    search_in_names.Active,
                    search_in_def.Active
                };
            }
        }

        /// <summary>
        /// Inverse of Boxes: element i goes to the check that Boxes reports at index i, so passing
        /// a Boxes result back in restores those states. A null array throws NullReferenceException
        /// before anything changes. An array shorter than 18 sets the checks before the missing
        /// index and then throws IndexOutOfRangeException. Elements past index 17 are ignored.
        /// </summary>
        public void SetCheckBoxesValues(bool[] values)
        {
            // Setting Active to a new value emits the button's Toggled signal, just as a user
            // click does.
            Table_Check.Active = values[0];
            PK_Check.Active = values[1];
            FK_Check.Active = values[2];
            IX_Check.Active = values[3];
            Sequence_Check.Active = values[4];
            SP_Check.Active = values[5];
            FN_Check.Active = values[6];
            View_Check.Active = values[7];
            TR_Check.Active = values[8];
            Package_Check.Active = values[9];
            Synonym_Check.Active = values[10];
            Type_Check.Active = values[11];
            Job_Check.Active = values[12];
            Report_Check.Active = values[13];
            // Index 14 is Service Broker and 15 is Computed Columns, matching Boxes rather than
            // vbox6, where Computed Columns sits above Service Broker.
            Service_Broker_Check.Active = values[14];
            Computed_Columns_Check.Active = values[15];
            search_in_names.Active = values[16];
            search_in_def.Active = values[17];
        }

        /// <summary>
        /// Ticks every object-type check by walking the widget tree instead of using the fields. It
        /// works only while Build keeps this nesting: the dialog's VBox, then vbox2 as its first
        /// child, whose children are all HBoxes, then VBox columns that contain only CheckButtons.
        /// </summary>
        protected virtual void OnButtonSelectAllClicked(object sender, System.EventArgs e)
        {
        // this.Children[0] is the dialog's internal VBox. Its Children[0] is vbox2 because Build
        // sets vbox2's position in that box to 0. If either "as" cast gives null, the Children
        // access that follows throws NullReferenceException.
        Widget[] wl = (((this.Children [0] as VBox).Children [0]) as VBox).Children;
            // Each child of vbox2 is cast to HBox. Today these are hbox4 and hbox3; any other
            // widget type placed directly in vbox2 raises InvalidCastException here.
            foreach (HBox w in wl) {
                        foreach (Widget z in w.Children) {
                                // Only VBox children are descended into. hbox4's four columns are
                                // visited, while hbox3, whose children are the check buttons
                                // themselves, is passed over.
                                if (z is VBox) {
                                        foreach (CheckButton c in (z as VBox).Children) {
                                                // A second guard for the "Look in" options: any
                                                // check whose label starts with "Look" is left
                                                // unchanged even if it is moved into a column. The
                                                // label compared is the one Build set through
                                                // Catalog.GetString.
                                                if (!c.Label.StartsWith ("Look")) {
                                                                // Checks that were off fire Toggled as they turn on;
                                                                // checks already on are unchanged.
                                                                c.Active = true;
                                                }
                                        }
                                }
                        }
        }
    }

        
        /// <summary>
        /// Build does all the construction, including the call to Show, so a new CheckBoxes is
        /// already visible when the constructor returns. Callers can then preload states with
        /// SetCheckBoxesValues.
        /// </summary>
        public CheckBoxes() {
                        this.Build();
        }

        /// <summary>
        /// Mirror of OnButtonSelectAllClicked: it clears every object-type check and depends on the
        /// same tree shape and "Look" label rule.
        /// </summary>
        protected virtual void OnButtonDeselectAllClicked(object sender, System.EventArgs e)
        {
        Widget[] wl = (((this.Children [0] as VBox).Children [0]) as VBox).Children;
            foreach (HBox w in wl) {
                        foreach (Widget z in w.Children) {
                                if (z is VBox) {
                                        foreach (CheckButton c in (z as VBox).Children) {
                                                if (!c.Label.StartsWith ("Look")) {
                                                                // Checks that are already clear stay as they are and
                                                                // raise no Toggled.
                                                                c.Active = false;
                                                }
                                        }
                                }
                        }
        }
    }

        /// <summary>
        /// Hides rather than destroys, so the dialog can be shown again with its checks intact.
        /// Boxes reports the current toggles no matter which button closed it.
        /// </summary>
        protected virtual void OnButtonCancelClicked(object sender, System.EventArgs e)
        {
            this.Hide ();
        }

        protected virtual void OnButtonOkClicked(object sender, System.EventArgs e)
        {
            // Same effect as Cancel: the dialog hides and the caller reads the chosen states
            // through Boxes.
            this.Hide ();
        }

        /// <summary>
        /// Creates and nests every widget, sets each child's packing, shows the tree and only then
        /// attaches the Clicked handlers. The nesting order matters beyond layout, because the
        /// select/deselect handlers locate checks by position in the tree.
        /// </summary>
        protected virtual void Build() {
                Stetic.Gui.Initialize(this);
                // Widget SqlDynamiteX.CheckBoxes
                this.Name = "SqlDynamiteX.CheckBoxes";
                // Catalog.GetString returns the translated text for the current locale, or the
                // given text if there is none. Every title and label in Build goes through it.
                this.Title = global::Mono.Unix.Catalog.GetString ("Search options");
                // CenterOnParent has an effect only when the dialog has a transient parent window.
                this.WindowPosition = global::Gtk.WindowPosition.CenterOnParent;
                // With Resizable and AllowGrow both false, the user cannot enlarge the dialog.
                this.Resizable = false;
                this.AllowGrow = false;
                // Internal child SqlDynamiteX.CheckBoxes.VBox
                global::Gtk.VBox w1 = this.VBox;
                w1.Name = "dialog1_VBox";
                w1.BorderWidth = 2;
                // Container child dialog1_VBox.Gtk.Box+BoxChild
                this.vbox2 = new global::Gtk.VBox ();
                this.vbox2.Name = "vbox2";
                // Six pixels of spacing separate the object-type grid from the "Look in" row.
                this.vbox2.Spacing = 6;
                // Container child vbox2.Gtk.Box+BoxChild
                this.hbox4 = new global::Gtk.HBox ();
                this.hbox4.Name = "hbox4";
                this.hbox4.Spacing = 6;
                // Container child hbox4.Gtk.Box+BoxChild
                this.vbox3 = new global::Gtk.VBox ();
                this.vbox3.Name = "vbox3";
                this.vbox3.Spacing = 6;
                // Container child vbox3.Gtk.Box+BoxChild
                this.Table_Check = new global::Gtk.CheckButton ();
                this.Table_Check.CanFocus = true;
                this.Table_Check.Name = "Table_Check";
                this.Table_Check.Label = global::Mono.Unix.Catalog.GetString ("Tables");
                this.Table_Check.DrawIndicator = true;
                this.Table_Check.UseUnderline = true;
                this.vbox3.Add (this.Table_Check);
                // The box indexer returns Table_Check's packing record. Expand and Fill false keep
                // the check at its natural height instead of sharing spare space in the column.
                global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.vbox3[this.Table_Check]));
                // Position 0 makes Table_Check first in vbox3's child list, which is also the
                // order the select/deselect handlers visit.
                w2.Position = 0;
                w2.Expand = false;
                w2.Fill = false;
                // Container child vbox3.Gtk.Box+BoxChild
                this.IX_Check = new global::Gtk.CheckButton ();
                this.IX_Check.CanFocus = true;
                this.IX_Check.Name = "IX_Check";
                this.IX_Check.Label = global::Mono.Unix.Catalog.GetString ("Indexes");
                this.IX_Check.DrawIndicator = true;
                this.IX_Check.UseUnderline = true;
                this.vbox3.Add (this.IX_Check);
                global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(this.vbox3[this.IX_Check]));
                w3.Position = 1;
                w3.Expand = false;
                w3.Fill = false;
                // Container child vbox3.Gtk.Box+BoxChild
                this.FN_Check = new global::Gtk.CheckButton ();
                this.FN_Check.CanFocus = true;
                this.FN_Check.Name = "FN_Check";
                this.FN_Check.Label = global::Mono.Unix.Catalog.GetString ("Functions");
                this.FN_Check.DrawIndicator = true;
                this.FN_Check.UseUnderline = true;
                this.vbox3.Add (this.FN_Check);
                global::Gtk.Box.BoxChild w4 = ((global::Gtk.Box.BoxChild)(this.vbox3[this.FN_Check]));
                w4.Position = 2;
                w4.Expand = false;
                w4.Fill = false;
                // Container child vbox3.Gtk.Box+BoxChild
                this.Package_Check = new global::Gtk.CheckButton ();
                this.Package_Check.CanFocus = true;
                this.Package_Check.Name = "Package_Check";
                this.Package_Check.Label = global::Mono.Unix.Catalog.GetString ("Packages");
                this.Package_Check.DrawIndicator = true;
                this.Package_Check.UseUnderline = true;
                this.vbox3.Add (this.Package_Check);
                global::Gtk.Box.BoxChild w5 = ((global::Gtk.Box.BoxChild)(this.vbox3[this.Package_Check]));
                w5.Position = 3;
                w5.Expand = false;
                w5.Fill = false;
                // The column is added with the default Box packing, which expands and fills, so
                // the four columns share the row's width.
                this.hbox4.Add (this.vbox3);
                global::Gtk.Box.BoxChild w6 = ((global::Gtk.Box.BoxChild)(this.hbox4[this.vbox3]));
                w6.Position = 0;
                // Container child hbox4.Gtk.Box+BoxChild
                this.vbox4 = new global::Gtk.VBox ();
                this.vbox4.Name = "vbox4";
                this.vbox4.Spacing = 6;
                // Container child vbox4.Gtk.Box+BoxChild
                this.PK_Check = new global::Gtk.CheckButton ();
                this.PK_Check.CanFocus = true;
                this.PK_Check.Name = "PK_Check";
                this.PK_Check.Label = global::Mono.Unix.Catalog.GetString ("Primary Keys");
                this.PK_Check.DrawIndicator = true;
                this.PK_Check.UseUnderline = true;
                this.vbox4.Add (this.PK_Check);
                global::Gtk.Box.BoxChild w7 = ((global::Gtk.Box.BoxChild)(this.vbox4[this.PK_Check]));
                w7.Position = 0;
                w7.Expand = false;
                w7.Fill = false;
                // Container child vbox4.Gtk.Box+BoxChild
                this.Sequence_Check = new global::Gtk.CheckButton ();
                this.Sequence_Check.CanFocus = true;
                this.Sequence_Check.Name = "Sequence_Check";
                this.Sequence_Check.Label = global::Mono.Unix.Catalog.GetString ("Sequences");
                this.Sequence_Check.DrawIndicator = true;
                this.Sequence_Check.UseUnderline = true;
                this.vbox4.Add (this.Sequence_Check);
                global::Gtk.Box.BoxChild w8 = ((global::Gtk.Box.BoxChild)(this.vbox4[this.Sequence_Check]));
                w8.Position = 1;
                w8.Expand = false;
                w8.Fill = false;
                // Container child vbox4.Gtk.Box+BoxChild
                this.View_Check = new global::Gtk.CheckButton ();
                this.View_Check.CanFocus = true;
                this.View_Check.Name = "View_Check";
                this.View_Check.Label = global::Mono.Unix.Catalog.GetString ("Views");
                this.View_Check.DrawIndicator = true;
                this.View_Check.UseUnderline = true;
                this.vbox4.Add (this.View_Check);
                global::Gtk.Box.BoxChild w9 = ((global::Gtk.Box.BoxChild)(this.vbox4[this.View_Check]));
                w9.Position = 2;
                w9.Expand = false;
                w9.Fill = false;
                // Container child vbox4.Gtk.Box+BoxChild
                this.Synonym_Check = new global::Gtk.CheckButton ();
                this.Synonym_Check.CanFocus = true;
                this.Synonym_Check.Name = "Synonym_Check";
                this.Synonym_Check.Label = global::Mono.Unix.Catalog.GetString ("Synonyms");
                this.Synonym_Check.DrawIndicator = true;
                this.Synonym_Check.UseUnderline = true;
                this.vbox4.Add (this.Synonym_Check);
                global::Gtk.Box.BoxChild w10 = ((global::Gtk.Box.BoxChild)(this.vbox4[this.Synonym_Check]));
                w10.Position = 3;
                w10.Expand = false;
                w10.Fill = false;
                this.hbox4.Add (this.vbox4);
                global::Gtk.Box.BoxChild w11 = ((global::Gtk.Box.BoxChild)(this.hbox4[this.vbox4]));
                w11.Position = 1;
                // Container child hbox4.Gtk.Box+BoxChild
                this.vbox5 = new global::Gtk.VBox ();
                this.vbox5.Name = "vbox5";
                this.vbox5.Spacing = 6;
                // Container child vbox5.Gtk.Box+BoxChild
                this.FK_Check = new global::Gtk.CheckButton ();
                this.FK_Check.CanFocus = true;
                this.FK_Check.Name = "FK_Check";
                this.FK_Check.Label = global::Mono.Unix.Catalog.GetString ("Foreign Keys");
                this.FK_Check.DrawIndicator = true;
                this.FK_Check.UseUnderline = true;
                this.vbox5.Add (this.FK_Check);
                global::Gtk.Box.BoxChild w12 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.FK_Check]));
                w12.Position = 0;
                w12.Expand = false;
                w12.Fill = false;
                // Container child vbox5.Gtk.Box+BoxChild
                this.SP_Check = new global::Gtk.CheckButton ();
                this.SP_Check.CanFocus = true;
                this.SP_Check.Name = "SP_Check";
                this.SP_Check.Label = global::Mono.Unix.Catalog.GetString ("Stored Procedures");
                this.SP_Check.DrawIndicator = true;
                this.SP_Check.UseUnderline = true;
                this.vbox5.Add (this.SP_Check);
                global::Gtk.Box.BoxChild w13 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.SP_Check]));
                w13.Position = 1;
                w13.Expand = false;
                w13.Fill = false;
                // Container child vbox5.Gtk.Box+BoxChild
                this.TR_Check = new global::Gtk.CheckButton ();
                this.TR_Check.CanFocus = true;
                this.TR_Check.Name = "TR_Check";
                this.TR_Check.Label = global::Mono.Unix.Catalog.GetString ("Triggers");
                this.TR_Check.DrawIndicator = true;
                this.TR_Check.UseUnderline = true;
                this.vbox5.Add (this.TR_Check);
                global::Gtk.Box.BoxChild w14 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.TR_Check]));
                w14.Position = 2;
                w14.Expand = false;
                w14.Fill = false;
                // Container child vbox5.Gtk.Box+BoxChild
                this.Type_Check = new global::Gtk.CheckButton ();
                this.Type_Check.CanFocus = true;
                this.Type_Check.Name = "Type_Check";
                this.Type_Check.Label = global::Mono.Unix.Catalog.GetString ("Types");
                this.Type_Check.DrawIndicator = true;
                this.Type_Check.UseUnderline = true;
                this.vbox5.Add (this.Type_Check);
                global::Gtk.Box.BoxChild w15 = ((global::Gtk.Box.BoxChild)(this.vbox5[this.Type_Check]));
                w15.Position = 3;
                w15.Expand = false;
                w15.Fill = false;
                this.hbox4.Add (this.vbox5);
                global::Gtk.Box.BoxChild w16 = ((global::Gtk.Box.BoxChild)(this.hbox4[this.vbox5]));
                w16.Position = 2;
                // Container child hbox4.Gtk.Box+BoxChild
                this.vbox6 = new global::Gtk.VBox ();
                this.vbox6.Name = "vbox6";
                this.vbox6.Spacing = 6;
                // Container child vbox6.Gtk.Box+BoxChild
                this.Job_Check = new global::Gtk.CheckButton ();
                this.Job_Check.CanFocus = true;
                this.Job_Check.Name = "Job_Check";
                this.Job_Check.Label = global::Mono.Unix.Catalog.GetString ("Jobs");
                this.Job_Check.DrawIndicator = true;
                this.Job_Check.UseUnderline = true;
                this.vbox6.Add (this.Job_Check);
                global::Gtk.Box.BoxChild w17 = ((global::Gtk.Box.BoxChild)(this.vbox6[this.Job_Check]));
                w17.Position = 0;
                w17.Expand = false;
                w17.Fill = false;
                // Container child vbox6.Gtk.Box+BoxChild
                this.Report_Check = new global::Gtk.CheckButton ();
                this.Report_Check.CanFocus = true;
                this.Report_Check.Name = "Report_Check";
                this.Report_Check.Label = global::Mono.Unix.Catalog.GetString ("Reports");
                this.Report_Check.DrawIndicator = true;
                this.Report_Check.UseUnderline = true;
                this.vbox6.Add (this.Report_Check);
                global::Gtk.Box.BoxChild w18 = ((global::Gtk.Box.BoxChild)(this.vbox6[this.Report_Check]));
                w18.Position = 1;
                w18.Expand = false;
                w18.Fill = false;
                // Container child vbox6.Gtk.Box+BoxChild
                this.Computed_Columns_Check = new global::Gtk.CheckButton ();
                this.Computed_Columns_Check.CanFocus = true;
                this.Computed_Columns_Check.Name = "Computed_Columns_Check";
                this.Computed_Columns_Check.Label = global::Mono.Unix.Catalog.GetString ("Computed Columns");
                this.Computed_Columns_Check.DrawIndicator = true;
                this.Computed_Columns_Check.UseUnderline = true;
                this.vbox6.Add (this.Computed_Columns_Check);
                global::Gtk.Box.BoxChild w19 = ((global::Gtk.Box.BoxChild)(this.vbox6[this.Computed_Columns_Check]));
                w19.Position = 2;
                w19.Expand = false;
                w19.Fill = false;
                // Container child vbox6.Gtk.Box+BoxChild
                this.Service_Broker_Check = new global::Gtk.CheckButton ();
                this.Service_Broker_Check.CanFocus = true;
                this.Service_Broker_Check.Name = "Service_Broker_Check";
                this.Service_Broker_Check.Label = global::Mono.Unix.Catalog.GetString ("Service Broker");
                this.Service_Broker_Check.DrawIndicator = true;
                this.Service_Broker_Check.UseUnderline = true;
                this.vbox6.Add (this.Service_Broker_Check);
                global::Gtk.Box.BoxChild w20 = ((global::Gtk.Box.BoxChild)(this.vbox6[this.Service_Broker_Check]));
                // Gtk.PackType value 1 is End, so Service Broker is packed from the bottom of
                // vbox6. It is still a child of vbox6, so Select all and Deselect all still reach
                // it.
                w20.PackType = ((global::Gtk.PackType)(1));
                w20.Position = 3;
                w20.Expand = false;
                w20.Fill = false;
                this.hbox4.Add (this.vbox6);
                global::Gtk.Box.BoxChild w21 = ((global::Gtk.Box.BoxChild)(this.hbox4[this.vbox6]));
                w21.Position = 3;
                // hbox4 must be added before hbox3 and stay at position 0 of vbox2. Both handlers
                // cast every vbox2 child to HBox.
                this.vbox2.Add (this.hbox4);
                global::Gtk.Box.BoxChild w22 = ((global::Gtk.Box.BoxChild)(this.vbox2[this.hbox4]));
                w22.Position = 0;
                w22.Expand = false;
                w22.Fill = false;
                // Container child vbox2.Gtk.Box+BoxChild
                this.hbox3 = new global::Gtk.HBox ();
                this.hbox3.Name = "hbox3";
                this.hbox3.Spacing = 6;
                // Container child hbox3.Gtk.Box+BoxChild
                this.search_in_names = new global::Gtk.CheckButton ();
                this.search_in_names.CanFocus = true;
                this.search_in_names.Name = "search_in_names";
                this.search_in_names.Label = global::Mono.Unix.Catalog.GetString ("Look in name");
                this.search_in_names.DrawIndicator = true;
                this.search_in_names.UseUnderline = true;
                this.hbox3.Add (this.search_in_names);
                global::Gtk.Box.BoxChild w23 = ((global::Gtk.Box.BoxChild)(this.hbox3[this.search_in_names]));
                w23.Position = 0;
                // Container child hbox3.Gtk.Box+BoxChild
                this.search_in_def = new global::Gtk.CheckButton ();
                this.search_in_def.CanFocus = true;
                this.search_in_def.Name = "search_in_def";
                this.search_in_def.Label = global::Mono.Unix.Catalog.GetString ("Look in body");
                this.search_in_def.DrawIndicator = true;
                this.search_in_def.UseUnderline = true;
                this.hbox3.Add (this.search_in_def);
                global::Gtk.Box.BoxChild w24 = ((global::Gtk.Box.BoxChild)(this.hbox3[this.search_in_def]));
                w24.Position = 1;
                // The "Look in" row goes second in vbox2, below the grid. Because it is an HBox of
                // check buttons, the handlers iterate it without changing anything.
                this.vbox2.Add (this.hbox3);
                global::Gtk.Box.BoxChild w25 = ((global::Gtk.Box.BoxChild)(this.vbox2[this.hbox3]));
                w25.Position = 1;
                w25.Expand = false;
                w25.Fill = false;
                // Position 0 is what lets the handlers find vbox2 as Children[0] of the dialog's
                // VBox. Moving vbox2 or inserting another widget before it breaks their casts.
                w1.Add (this.vbox2);
                global::Gtk.Box.BoxChild w26 = ((global::Gtk.Box.BoxChild)(w1[this.vbox2]));
                w26.Position = 0;
                w26.Expand = false;
                w26.Fill = false;
                // Internal child SqlDynamiteX.CheckBoxes.ActionArea
                global::Gtk.HButtonBox w27 = this.ActionArea;
                w27.Name = "dialog1_ActionArea";
                w27.Spacing = 10;
                w27.BorderWidth = 5;
                w27.LayoutStyle = global::Gtk.ButtonBoxStyle.End;
                // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
                this.buttonOk = new global::Gtk.Button ();
                this.buttonOk.CanDefault = true;
                this.buttonOk.CanFocus = true;
                this.buttonOk.Name = "buttonOk";
                this.buttonOk.UseUnderline = true;
                this.buttonOk.Label = global::Mono.Unix.Catalog.GetString ("OK");
                // AddActionWidget packs OK into the action area and makes a click emit the
                // dialog's Response signal with Ok. The Clicked handler attached at the end of
                // Build runs as well.
                this.AddActionWidget (this.buttonOk, global::Gtk.ResponseType.Ok);
                global::Gtk.ButtonBox.ButtonBoxChild w28 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w27[this.buttonOk]));
                w28.Expand = false;
                w28.Fill = false;
                // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
                this.buttonSelectAll = new global::Gtk.Button ();
                this.buttonSelectAll.CanFocus = true;
                this.buttonSelectAll.Name = "buttonSelectAll";
                this.buttonSelectAll.UseUnderline = true;
                this.buttonSelectAll.Label = global::Mono.Unix.Catalog.GetString ("Select all");
                // Select all also reports ResponseType.Ok. Code that waits on Response or Run gets
                // the same id for this button as for OK.
                this.AddActionWidget (this.buttonSelectAll, global::Gtk.ResponseType.Ok);
                global::Gtk.ButtonBox.ButtonBoxChild w29 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w27[this.buttonSelectAll]));
                w29.Position = 1;
                w29.Expand = false;
                w29.Fill = false;
                // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
                this.buttonDeselectAll = new global::Gtk.Button ();
                this.buttonDeselectAll.CanFocus = true;
                this.buttonDeselectAll.Name = "buttonDeselectAll";
                this.buttonDeselectAll.UseUnderline = true;
                this.buttonDeselectAll.Label = global::Mono.Unix.Catalog.GetString ("Deselect all");
                // Deselect all reports ResponseType.Ok as well, while its Clicked handler clears
                // the columns.
                this.AddActionWidget (this.buttonDeselectAll, global::Gtk.ResponseType.Ok);
                global::Gtk.ButtonBox.ButtonBoxChild w30 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w27[this.buttonDeselectAll]));
                w30.Position = 2;
                w30.Expand = false;
                w30.Fill = false;
                // Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
                this.buttonCancel = new global::Gtk.Button ();
                this.buttonCancel.CanDefault = true;
                this.buttonCancel.CanFocus = true;
                this.buttonCancel.Name = "buttonCancel";
                this.buttonCancel.UseUnderline = true;
                this.buttonCancel.Label = global::Mono.Unix.Catalog.GetString ("Cancel");
                // Only Cancel reports ResponseType.Cancel; its Clicked handler hides the dialog
                // the same way OK's does.
                this.AddActionWidget (this.buttonCancel, global::Gtk.ResponseType.Cancel);
                global::Gtk.ButtonBox.ButtonBoxChild w31 = ((global::Gtk.ButtonBox.ButtonBoxChild)(w27[this.buttonCancel]));
                w31.Position = 3;
                w31.Expand = false;
                w31.Fill = false;
                // ShowAll on the dialog's child makes every nested widget visible. The window
                // itself becomes visible through Show below.
                if ((this.Child != null)) {
                        this.Child.ShowAll();
                }
                // The 506 by 300 default size is set before Show, so it applies when the window is
                // first mapped.
                this.DefaultWidth = 506;
                this.DefaultHeight = 300;
                this.Show();
                // Handlers are attached after Show and once per Build call. Each button click runs
                // its handler in addition to emitting the response id set by AddActionWidget.
                this.buttonOk.Clicked += new global::System.EventHandler(this.OnButtonOkClicked);
                this.buttonSelectAll.Clicked += new global::System.EventHandler(this.OnButtonSelectAllClicked);
                this.buttonDeselectAll.Clicked += new global::System.EventHandler(this.OnButtonDeselectAllClicked);
                this.buttonCancel.Clicked += new global::System.EventHandler(this.OnButtonCancelClicked);
        }
        }
}
