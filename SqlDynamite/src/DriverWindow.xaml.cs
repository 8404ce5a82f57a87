/*
 * When the window loads, fills its list view with the known database providers. Each provider is a
 * pair of strings, shown under the columns DB and Provider.
 */
using SqlDynamite.Common;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SqlDynamite
{
    /// <summary>
    /// Interaction logic for DriverWindow.xaml
    /// </summary>
    public partial class DriverWindow : Window
    {
        public DriverWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var collection = new ObservableCollection<Tuple<string, string>>();

            GridView gridView = new GridView();
            // The bindings name the Tuple properties Item1 and Item2, so the columns follow the
            // order of the pair.
            gridView.Columns.Add(new GridViewColumn() { Header = "DB", DisplayMemberBinding = new System.Windows.Data.Binding("Item1") });
            gridView.Columns.Add(new GridViewColumn() { Header = "Provider", DisplayMemberBinding = new System.Windows.Data.Binding("Item2") });

            // Distinct drops repeated pairs; tuples compare by value, so both strings must match.
            foreach (var prov in MetadataFinderHelper.ProvidersList.Distinct())
                collection.Add(prov);

            Providers.View = gridView;

            Providers.ItemsSource = collection;
        }
    }
}
