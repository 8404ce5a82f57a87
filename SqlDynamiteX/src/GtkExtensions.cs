/*
 * Extension helpers for Gtk widgets and Pango colors: reading a column of a TreeView's selected
 * row, selecting a ComboBox row by its text, comparing colors by channel, and turning a Pango
 * color into a System.Drawing color name.
 */
using Pango;
using System;
using Gtk;

namespace SqlDynamiteX {

	public static class GtkExtensions {
		public static object GetSelectedItem (this TreeView view, int index) {
			TreeModel model; TreeIter iter;
			// Returns null when no row is selected.
			if (view.Selection.GetSelected (out model, out iter))
				return model.GetValue (iter, index);
			else
				return null;
		}

		public static void SetComboBoxText (this ComboBox box, String value) {
			int rows = box.Model.IterNChildren ();
			// Compares against column 0 as text; the first match wins, and no match leaves Active
			// unchanged.
			for (int i = 0; i < rows; i++) {
				TreeIter iter; box.Model.IterNthChild (out iter, i);
				var item = box.Model.GetValue (iter, 0).ToString ();
				if (item == value) {
					box.Active = i;
					return;
				}
			}
		}

		public static bool Equal (this Color c1, Color c2) {
			return c1.Red == c2.Red && c1.Green == c2.Green && c1.Blue == c2.Blue;
		}

		public static string ToColorString (this Color color) {
			var hexStr = color.ToString ();
			// Takes two hex digits from each channel of the color's string form to build a
			// "#rrggbb" string.
			var sysColorStr = "#" + hexStr.Substring (3, 2) + hexStr.Substring (7, 2) + hexStr.Substring (11, 2);
			// Removes the "Color [" wrapper from the converted color's text.
			return new System.Drawing.ColorConverter ().ConvertFromString (sysColorStr).ToString ().Replace ("Color [", "").Replace ("]", "");
		}
	}
}
