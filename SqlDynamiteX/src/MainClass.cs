/*
 * Starts GTK, shows the main window and runs the event loop until it quits.
 */
using System;
using Gtk;

namespace SqlDynamiteX
{
	class MainClass
	{
		public static void Main (string[] args)
		{
			Application.Init ();
			MainWindow win = new MainWindow ();
			win.Show ();

			try
			{
				Application.Run();
			}
			catch (AccessViolationException ex)
			{
			}
		}
	}
}
