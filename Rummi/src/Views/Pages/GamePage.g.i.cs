namespace Rummi.Views.Pages
{
    partial class GamePage : global::Windows.UI.Xaml.Controls.Page
    {
        private global::Windows.UI.Xaml.Controls.Page pageRoot;
        private global::Windows.UI.Xaml.Media.Animation.Storyboard StoryboardYourTurn;
        private global::Windows.UI.Xaml.Controls.AppBar TopBar;
        private global::Windows.UI.Xaml.Controls.Button backButton;
        private global::Windows.UI.Xaml.Controls.RowDefinition rowRack;
        private global::Windows.UI.Xaml.Controls.Primitives.Popup popupPlayerName;
        private global::Windows.UI.Xaml.Controls.ItemsControl vbHeader;
        private global::Windows.UI.Xaml.Controls.Grid panelGame;
        private global::Windows.UI.Xaml.Controls.Grid panelRack;
        private global::Windows.UI.Xaml.Controls.ItemsControl Bordje;
        private global::Windows.UI.Xaml.Media.Animation.TransitionCollection rackTransitionCollection;
        private global::Windows.UI.Xaml.Controls.ItemsControl Spelbord;
        private global::Windows.UI.Xaml.Controls.Grid panelSpelBord;
        private global::Windows.UI.Xaml.Controls.Grid panelStartValue;
        private global::Windows.UI.Xaml.Controls.Grid panelStartCount;
        private global::Windows.UI.Xaml.Controls.Grid panelButtons;
        private global::Windows.UI.Xaml.Controls.Button buttonExecute;
        private global::Windows.UI.Xaml.Controls.Grid panelAds;
        private global::Windows.UI.Xaml.Controls.Button btnRemoveAds;
        private global::Microsoft.Advertising.WinRT.UI.AdControl ad160;
        private global::Windows.UI.Xaml.Controls.Border panelYourTurn;
        private global::Rummi.Views.Controls.MenuControl startCtrl;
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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///Views/Pages/GamePage.xaml"));
        }
    }
}
