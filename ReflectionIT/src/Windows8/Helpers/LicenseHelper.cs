/*
 * Wraps the app's store license through a single shared instance. It reports trial state, checks a
 * trial's age against an install date kept in roaming settings, and shows an expiry message
 * followed by the store purchase flow. It also reports and buys in-app features, directly or after
 * a confirmation dialog. Store failures are swallowed, and every purchase result is read back from
 * the license afterwards.
 */
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.Store;
using Windows.UI.Popups;

namespace ReflectionIT.Windows8.Helpers
{
  public class LicenseHelper
  {
    public static readonly LicenseHelper Current = new LicenseHelper();

    private Windows.ApplicationModel.Store.LicenseInformation licenseInformation;

    /// <summary>
    /// The constructor is private, so Current is the only instance.
    /// </summary>
    private LicenseHelper()
    {
      this.licenseInformation = Windows.ApplicationModel.Store.CurrentApp.LicenseInformation;
    }

    public bool IsTrial
    {
      get
      {
        return this.licenseInformation.IsTrial;
      }
    }

    private RoamingSettingValue<DateTime> InstallDate { get; set; }

    public async Task<bool> IsTrialExpriredAsync(string appName, int days)
    {
      if (LicenseHelper.Current.IsTrial)
      {
        // The setting object is built on the first check only, with key "InstallDate", a default
        // of the current UTC time and converters to and from ticks.
        if (this.InstallDate == null)
        {
          this.InstallDate = new RoamingSettingValue<DateTime>("InstallDate", new Lazy<DateTime>(() => DateTime.UtcNow), null,
            (d) => d.Ticks, (o) => new DateTime((long)o));
        }
        var installed = this.InstallDate.Value;
        // For example, an install 10 days ago with days = 14 gives install + 14 days, which is
        // still in the future, so the trial is not expired.
        var isExpired = installed.AddDays(days) < DateTime.UtcNow;
        // Save runs on every check, after Value has been read.
        this.InstallDate.Save();

        if (isExpired)
        {
          await MessageBox.ShowAsync(
            string.Format("Your {0} days trial period has expired. Buy the app from the store so you can continue to use this app.", days),
            appName + " Trial Expired",
            MessageBoxButton.OK);
          // Once expired, the result is the trial flag after the purchase request, so it stays
          // true unless the app was bought.
          return await this.RequestAppPurchaseAsync();
        }

        return isExpired;
      }

      return false;
    }

    public bool IsActive(string featureName)
    {
      var result = licenseInformation.ProductLicenses[featureName].IsActive;
      return result;
    }

    public async Task<bool> RequestAppPurchaseAsync()
    {
      try
      {
        await Windows.ApplicationModel.Store.CurrentApp.RequestAppPurchaseAsync(false);
        // Returns the trial flag rather than a success flag: true means still on trial. It is
        // false if the request threw.
        return this.IsTrial;
      }
      catch(Exception)
      {
      }
      return false;
    }

    public async Task<bool> BuyAsync(string featureName)
    {
      if (this.IsActive(featureName))
      {
        return true;
      }

      try
      {
        await CurrentApp.RequestProductPurchaseAsync(featureName, false);
      }
      catch(Exception)
      {
      }

      // Ownership is read from the license, not from the purchase call, so a thrown or cancelled
      // request still reports the real state.
      var isActive = this.IsActive(featureName);
      return isActive;
    }

    public async Task<bool> BuyAsync(string featureName, string title, string text, string buttonOK = "OK", string buttonCancel = "Cancel")
    {
      if (this.IsActive(featureName))
      {
        return true;
      }

      var md = new MessageDialog(text);
      md.Title = title;

      var ok = false;
      // The command handlers record the user's choice in ok, which is checked after the dialog
      // closes.
      md.Commands.Add(new UICommand(buttonOK, (cmd) => ok = true));
      md.Commands.Add(new UICommand(buttonCancel, (cmd) => ok = false));
      // Index 1 makes Escape choose Cancel, and index 0 makes Enter choose OK.
      md.CancelCommandIndex = 1;
      md.DefaultCommandIndex = 0;

      await md.ShowAsync();
      if (ok)
      {
        try
        {
          await CurrentApp.RequestProductPurchaseAsync(featureName, false);
        }
        catch (Exception)
        {
        }
      }
      var isActive = this.IsActive(featureName);
      return isActive;
    }
  }
}
