using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SqlDynamite.Common;
using SqlDynamite.Util;

namespace SqlDynamite
{
    /// <summary>
    /// Connects to the saved default profile, as the Gtk# program does, and opens this part's
    /// windows: the class generator on that connection, the providers and the log.
    /// </summary>
    public class MainWindow : Window
    {
        /// <summary>
        /// The profiles file that the Gtk# program's Connections keeps.
        /// </summary>
        internal static readonly string ConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SQL Dynamite", "SQL_Dynamite.xml");

        private MetadataFinder _finder;

        public MainWindow()
        {
            Title = "SQL Dynamite";
            SizeToContent = SizeToContent.WidthAndHeight;
            var status = new TextBlock { Margin = new Thickness(5) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(Open("Class generator", () => new ClassGeneratorWindow { MetadataFinder = _finder }));
            buttons.Children.Add(Open("Drivers", () => new DriverWindow()));
            buttons.Children.Add(Open("Log", () => new LogWindow()));
            var panel = new StackPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(status);
            Content = panel;
            status.Text = Connect();
        }

        private static Button Open(string label, Func<Window> window)
        {
            var button = new Button { Content = label, Margin = new Thickness(5), Padding = new Thickness(5, 2, 5, 2) };
            button.Click += (sender, e) => window().Show();
            return button;
        }

        /// <summary>
        /// Connects to the profile marked as default, the last one marked; says how it went.
        /// </summary>
        private string Connect()
        {
            string name = File.Exists(ConfigFile) ? XmlUtil.SelectConfig(ConfigFile).LastOrDefault(c => c.Item2)?.Item1 : null;
            if (name == null)
                return "No default connection";
            try
            {
                ServerInfo info = XmlUtil.SelectConfig(ConfigFile, name);
                ConnectionType connectionType = info.ConnectionType == "ODBC" ? ConnectionType.ODBC : ConnectionType.NET;
                MetadataFinder finder = MetadataFinderHelper.CreateMetadataFinder(info.ServerType);
                finder.EstablishConnection(finder.MakeConnectionString(info.Driver ?? "", info.Server, info.Database, info.User, info.Password, bool.Parse(info.SSPI), connectionType), connectionType, info.Database);
                _finder = finder;
                return "Connected to " + name + " (" + info.ServerType + ")";
            }
            catch (Exception ex)
            {
                return ex.GetExceptionMessages();
            }
        }
    }
}
