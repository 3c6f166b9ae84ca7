/*
 * Abstract base for a main view model that holds the app title and five commands, each a
 * RelayCommand wrapping one handler. The handlers for the marketplace, other apps, rating and
 * e-mail commands are private. Only OnAbout can be overridden by derived classes.
 */
using Windows.ApplicationModel.Resources;
using Windows.System;
using Windows.UI.Popups;
using System.Windows.Input;

namespace ReflectionIT.Windows8.Helpers
{
  public abstract class MainViewModelBase : ObservableObject
  {       
    public string AppTitle { get; private set; }
    public ICommand RateAndReviewCommand { get; private set; }
    public ICommand EmailUsCommand { get; private set; }
    public ICommand OtherAppsCommand { get; private set; }
    public ICommand OpenMarketplaceCommand { get; private set; }
    public ICommand AboutCommand { get; private set; }

    /// <summary>
    /// Commands are created once here and have private setters, so bindings always see the same
    /// instances.
    /// </summary>
    public MainViewModelBase(string appTitle)
    {
      this.AppTitle = appTitle;

      this.OpenMarketplaceCommand = new RelayCommand(this.OnOpenMarketplace);
      this.OtherAppsCommand = new RelayCommand(this.OnOtherApps);
      this.RateAndReviewCommand = new RelayCommand(this.OnRateAndReview);
      this.EmailUsCommand = new RelayCommand(this.OnEMailUs);
      this.AboutCommand = new RelayCommand(this.OnAbout);
    }

    private void OnOpenMarketplace()
    {
    }

    private void OnOtherApps()
    {
    }

    private void OnRateAndReview()
    {
    }

    private void OnEMailUs()
    {
    }

    /// <summary>
    /// Derived view models override this to supply the About command's behaviour.
    /// </summary>
    protected virtual void OnAbout()
    {
    }
  }
}
