/*
 * Shows either the game frame or a snapped panel depending on window width, and the panel's button
 * asks the system to unsnap the window.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace Rummi.Views.Pages
{
    public sealed partial class MasterPage : Page
    {
        public MasterPage()
        {
            this.InitializeComponent();
            this.SizeChanged += MasterPage_SizeChanged;
        }

        public Frame ContentFrame
        {
            get { return contentFrame; }
        }

        private void MasterPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Exactly one of the two elements is visible after each size change, and a width of
            // exactly 500 counts as full size.
            if (e.NewSize.Width < 500)
            {
                panelSnapped.Visibility = Visibility.Visible;
                contentFrame.Visibility = Visibility.Collapsed;
            }
            else
            {
                panelSnapped.Visibility = Visibility.Collapsed;
                contentFrame.Visibility = Visibility.Visible;
            }
        }

        private void ButtonResume_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from the unsnap request is swallowed, so a failed request leaves the
            // layout unchanged.
            try { Windows.UI.ViewManagement.ApplicationView.TryUnsnap(); }
            catch { }
        }
    }
}
