/*
 * Builds source code for a class from the shape of a query's result. Pressing Enter in the script
 * box or clicking the run button calls GenerateCode. That method runs the script through the
 * assigned MetadataFinder, takes the first result table and hands it to ClassGenerator with the
 * chosen language, namespace, class name and options. Errors appear as plain text in the output
 * box.
 */
using SqlDynamite.Common;
using SqlDynamite.Util;
using System;
using System.Windows;
using System.Windows.Input;

namespace SqlDynamite
{
    /// <summary>
    /// Interaction logic for ClassGeneratorWindow.xaml
    /// </summary>
    public partial class ClassGeneratorWindow : Window
    {
        /// <summary>
        /// Must be set before generating; if it is null, the dereference in GenerateCode throws and
        /// the catch shows that error.
        /// </summary>
        public MetadataFinder MetadataFinder { private get; set; }

        public ClassGeneratorWindow()
        {
            InitializeComponent();
        }

        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            GenerateCode();
        }

        private void txtScript_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                GenerateCode();
        }

        void GenerateCode()
        {
            try
            {
                // Highlighting is set up for the selected language before the generated text is
                // assigned.
                ConfigWindow.SyntaxProvider.LoadLanguage(LanguageComboBox.Text);
                ConfigWindow.SyntaxProvider.InitializeSyntaxHighlighter(CodeOutputBox, true);

                var dataSet = MetadataFinder.CreateDataSet(ScriptTextBox.Text);
                var table = dataSet.Tables[0];
                // Unchecked and indeterminate (null) checkbox states both count as false.
                var code = ClassGenerator.GenerateClass(LanguageComboBox.Text, AnnotateCheckBox.IsChecked != null && (bool)AnnotateCheckBox.IsChecked, TextBoxNamespace.Text, TextBoxTableName.Text, table, NullableCheckBox.IsChecked != null && (bool)NullableCheckBox.IsChecked);
                CodeOutputBox.Text = code;
            }
            catch (Exception ex)
            {
                // Resets the highlighter with no language before showing the exception messages.
                ConfigWindow.SyntaxProvider.UnloadLanguage();
                ConfigWindow.SyntaxProvider.InitializeSyntaxHighlighter(CodeOutputBox, true);
                CodeOutputBox.Text = ex.GetExceptionMessages();
            }
        }

    }
}
