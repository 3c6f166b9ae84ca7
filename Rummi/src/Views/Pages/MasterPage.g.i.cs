namespace Rummi.Views.Pages
{
    partial class MasterPage : global::Windows.UI.Xaml.Controls.Page
    {
        private global::Windows.UI.Xaml.Controls.Frame contentFrame;
        private global::Windows.UI.Xaml.Controls.Grid panelSnapped;
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///Views/Pages/MasterPage.xaml"));
        }
    }
}
