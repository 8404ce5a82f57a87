namespace Stetic
{
	/// <summary>
	/// The designer's start-up hook that every generated Build calls first. The dialogs use
	/// stock icons only, so there is nothing to register.
	/// </summary>
	internal class Gui
	{
		private static bool initialized;

		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			if (!initialized)
				initialized = true;
		}
	}
}
