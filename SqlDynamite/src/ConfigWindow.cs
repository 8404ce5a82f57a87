namespace SqlDynamite
{
    /// <summary>
    /// Holds the syntax provider that this part's windows share, as the Gtk# program's
    /// ConfigWindow does.
    /// </summary>
    public static class ConfigWindow
    {
        public static WpfSyntaxProvider SyntaxProvider { get; } = new WpfSyntaxProvider();
    }
}
