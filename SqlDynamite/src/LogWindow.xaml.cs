using System.Windows;

namespace SqlDynamite
{
    /// <summary>
    /// Interaction logic for LogWindow.xaml
    /// </summary>
    public partial class LogWindow : Window
    {
        /// <summary>
        /// LogTextBox is read-only, so only code can write text into it.
        /// </summary>
        public LogWindow()
        {
            InitializeComponent();
        }
    }
}
