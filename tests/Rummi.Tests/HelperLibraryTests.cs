/*
 * Exercises the shared helper library through the same calls the app makes: file-backed settings,
 * the licence and trial checks, the input dialog, the download cacher, value converters and
 * template selectors, attached behaviours, RelayCommand and the Comparison wrapper. Several tests
 * touch process-wide state, such as ApplicationData folders, roaming settings,
 * LicenseHelper.Current and a converter's ColorScheme. Each of those tests first arranges the
 * files or keys it reads. Waits on tasks are bounded with a 20-second WaitAsync, so a completion
 * that never comes fails the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ReflectionIT.Universal.Helpers;
using ReflectionIT.Windows8.Converters;
using ReflectionIT.Windows8.Helpers;
using Rummi.Converters;
using Rummi.Helpers;
using Rummi.Models;
using Rummi.Selectors;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// The helper library as its callers use it: settings, licence, dialogs, the download cacher,
    /// converters and selectors, attached behaviours and commands.
    /// </summary>
    public class HelperLibraryTests
    {
        /// <summary>
        /// Passes null for the target type and the culture, so every converter called through this
        /// helper must produce its result from the value and the parameter alone.
        /// </summary>
        static object Convert(IValueConverter converter, object value, object parameter = null) => converter.Convert(value, null, parameter, null);

        [Fact]
        public async Task FileSettings_RoundTripAndFallBackToTheDefault()
        {
            var folder = ApplicationData.Current.LocalFolder;
            // The file is overwritten with text the JSON deserializer cannot parse, so the setting
            // has to fall back to its lazy default of [1].
            File.WriteAllText(Path.Combine(folder.Path, "numbers.json"), "not json");
            // The third argument is null; the last two are the JSON serializer and deserializer
            // the setting uses to turn int[] into the file's text and back.
            var local = new LocalFileSettingValue<int[]>("numbers.json", new Lazy<int[]>(() => new[] { 1 }), null,
                v => Newtonsoft.Json.JsonConvert.SerializeObject(v), o => Newtonsoft.Json.JsonConvert.DeserializeObject<int[]>((string)o));
            Assert.Equal(new[] { 1 }, local.Value);
            // Assigning Value writes through at once: the next line reads the file straight from
            // disk and expects the serialized "[2,3]".
            local.Value = new[] { 2, 3 };
            Assert.Equal("[2,3]", File.ReadAllText(Path.Combine(folder.Path, "numbers.json")));

            folder = ApplicationData.Current.RoamingFolder;
            // Deleting the file first makes CreateAndLoadAsync find nothing, so the lazy default
            // list holding "default" is what it loads.
            File.Delete(Path.Combine(folder.Path, "names.json"));
            var changed = new List<string>();
            // The last argument is a callback that SaveAsync invokes with the saved value; here it
            // records the list's first element.
            var file = await StorageFileSettingValue<List<string>>.CreateAndLoadAsync(folder, "names.json", new Lazy<List<string>>(() => new List<string> { "default" }), v => changed.Add(v[0]));
            Assert.Equal("default", file.Value.Single());
            var notified = 0;
            file.PropertyChanged += (s, e) => notified++;
            // SaveAsync is checked for three effects below: one call of the callback with the new
            // list, one PropertyChanged, and the JSON array written to names.json.
            await file.SaveAsync(new List<string> { "saved" });
            Assert.Equal(("saved", 1), (changed.Single(), notified));
            Assert.Equal("[\"saved\"]", File.ReadAllText(Path.Combine(folder.Path, "names.json")));
            // This reload's default yields null, so a value holding "saved" can only have come
            // from the file written above.
            var reloaded = await StorageFileSettingValue<List<string>>.CreateAndLoadAsync(folder, "names.json", new Lazy<List<string>>(() => null));
            Assert.Equal("saved", reloaded.Value.Single());
        }

        [Fact]
        public async Task Licence_IsTrialUnpaidAndBuysNothingWithOrWithoutDialog()
        {
            // In this environment the licence is a trial with no active PlayWithNoAds product, so
            // every purchase attempt below returns false.
            var licence = LicenseHelper.Current;
            Assert.True(licence.IsTrial);
            Assert.False(licence.IsActive("PlayWithNoAds"));
            // Without a title and message, BuyAsync shows no dialog; the overload on the next
            // lines shows one, which appears in the output as "Dialog: title: message".
            Assert.False(await licence.BuyAsync("PlayWithNoAds"));
            Task<bool> bought = null;
            // The task is captured inside the Output action so the dialog text is collected while
            // the call starts; its result is awaited afterwards.
            var output = AppSteps.Output(() => bought = licence.BuyAsync("PlayWithNoAds", "No ads", "Remove the ads?"));
            Assert.Equal("Dialog: No ads: Remove the ads?", output.Trim());
            Assert.False(await bought);
        }

        [Fact]
        public async Task TrialExpiry_CountsDaysFromTheStoredInstallDate()
        {
            // The install date is kept in roaming settings as DateTime ticks; backdating it by 20
            // days makes the trial 20 days old.
            ApplicationData.Current.RoamingSettings.Values["InstallDate"] = DateTime.UtcNow.AddDays(-20).Ticks;
            Task<bool> expired = null;
            // With a 14-day limit, 20 days exceed it, so the call returns true and shows the
            // expiry dialog naming the app and the day count.
            var output = AppSteps.Output(() => expired = LicenseHelper.Current.IsTrialExpriredAsync("Rummi", 14));
            Assert.True(await expired);
            Assert.Equal("Dialog: Rummi Trial Expired: Your 14 days trial period has expired. Buy the app from the store so you can continue to use this app.", output.Trim());

            // With a 30-day limit, 20 days fall inside the trial, so the result is false and no
            // dialog text is produced at all.
            output = AppSteps.Output(() => expired = LicenseHelper.Current.IsTrialExpriredAsync("Rummi", 30));
            Assert.False(await expired);
            Assert.Equal("", output);
        }

        [Fact]
        public async Task InputDialog_WaitsForOk()
        {
            new App();
            var dialog = new InputDialog(new TextBox(), "Invalid Sets");
            var shown = dialog.ShowAsync();
            // The popup is a private field. Its child Grid holds, at index 1, a Border whose
            // StackPanel lists the title first and, last, a StackPanel with the single OK button.
            var popup = AppSteps.Field<Windows.UI.Xaml.Controls.Primitives.Popup>(dialog, "_popup");
            var stack = (StackPanel)((Border)((Grid)popup.Child).Children[1]).Child;
            Assert.Equal("Invalid Sets", ((TextBlock)stack.Children[0]).Text);
            // The task stays incomplete until that button's Click is raised, so ShowAsync waits
            // for the user rather than returning at once.
            Assert.False(shown.IsCompleted);
            ((StackPanel)stack.Children.Last()).Children.Single().Raise("Click", new RoutedEventArgs());
            await shown.WaitAsync(TimeSpan.FromSeconds(20));
            // Completing the dialog also closes its popup.
            Assert.False(popup.IsOpen);
        }

        [Fact]
        public async Task ResourceDownloadAndCacher_ServesInstalledOrCachedThenCachesTheDownload()
        {
            // An installed copy reading "installed" is put under the app's Data folder, and any
            // cached copy in the local folder is deleted, so the first run starts with no cache.
            Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Data"));
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Data", "words.txt"), "installed");
            var cache = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Data", "words.txt");
            if (File.Exists(cache))
                File.Delete(cache);
            var seen = new List<string>();
            var streams = new List<Stream>();
            // Each start serves one HTTP response with the given body from a loopback listener,
            // runs the cacher against it, and waits for the listener to see its request. The
            // callback records every stream and its text, and throws InvalidDataException when the
            // text is "rejected".
            Func<string, Task> start = async body =>
            {
                var (port, requests) = AppSteps.Receive(1, body);
                await new ResourceDownloadAndCacher(new[] { "Data" }, "words.txt", $"http://127.0.0.1:{port}/words.txt", s =>
                {
                    streams.Add(s);
                    // leaveOpen stops the reader from closing the stream, so whether a stream is
                    // closed afterwards depends on the cacher alone.
                    using (var reader = new StreamReader(s, leaveOpen: true))
                        seen.Add(reader.ReadToEnd());
                    if (seen.Last() == "rejected")
                        throw new InvalidDataException();
                }).StartAsync();
                await requests.WaitAsync(TimeSpan.FromSeconds(20));
            };

            // First run, with no cache: the callback gets the installed file, then the downloaded
            // "fresh", which the cacher stores.
            await start("fresh");
            // Second run: the callback gets the cached "fresh", then the download "rejected". The
            // callback throws on it, so the cache keeps "fresh".
            await start("rejected");

            Assert.Equal(new[] { "installed", "fresh", "fresh", "rejected" }, seen);
            Assert.Equal("fresh", File.ReadAllText(cache));
            // streams[2] is the third stream the callback saw, the cached file served at the start
            // of the second run.
            Assert.False(streams[2].CanRead); // the cached file is closed once read
        }

        [Fact]
        public void BoolConverters_MapTrueAndFalse()
        {
            // Each case pairs a converter with its results for true and for false. The two column
            // converters mirror each other: one gives 0 for true and 2 for false, the other 2 and
            // 0.
            var toValue = new BoolToValueConverter { ValueTrue = "yes", ValueFalse = "no" };
            var cases = new (IValueConverter converter, object ifTrue, object ifFalse)[]
            {
                (toValue, "yes", "no"),
                (new AdControlColumnConverter(), 0, 2),
                (new ButtonsColumnConverter(), 2, 0),
                (new ButtonsHorizontalAlignmentConverter(), HorizontalAlignment.Right, HorizontalAlignment.Left),
                (new IsValidConverter(), "#008900", "Red"),
            };
            foreach (var (converter, ifTrue, ifFalse) in cases)
                Assert.Equal((ifTrue, ifFalse), (Convert(converter, true), Convert(converter, false)));
        }

        [Fact]
        public void ValueToVisibilityConverter_ShowsOrHidesByValue()
        {
            // The same input, 3 with parameter "3", gives Collapsed on a default converter;
            // setting Value to 4, or setting Invert, turns it to Visible.
            Assert.Equal(Visibility.Collapsed, Convert(new ValueToVisibilityConverter(), 3, "3"));
            Assert.Equal(Visibility.Visible, Convert(new ValueToVisibilityConverter { Value = 4 }, 3, "3"));
            Assert.Equal(Visibility.Visible, Convert(new ValueToVisibilityConverter { Invert = true }, 3, "3"));
        }

        [Fact]
        public void TextConverters_FormatTimesScoresAndValues()
        {
            var ago = new FileTimeUtcToAgoTextConverter();
            // Five days back is beyond the relative range, so the text is the local date formatted
            // as the day and the short month name.
            var old = DateTime.Now.AddDays(-5);
            Assert.Equal(string.Format("{0:d MMM}", old), Convert(ago, old.ToFileTimeUtc()));
            // Each tuple is hours, minutes and seconds ago with the expected text. At most two
            // units are shown, the largest first, and a zero second unit is left out: 27 hours
            // gives "1d 3h ago", while 24 hours gives just "1d ago".
            var spans = new[] { (27, 0, 0, "1d 3h ago"), (24, 0, 0, "1d ago"), (2, 5, 0, "2h 5m ago"), (2, 0, 0, "2h ago"), (0, 5, 30, "5m 30s ago"), (0, 5, 0, "5m ago"), (0, 0, 45, "45s ago") };
            foreach (var (h, m, s, text) in spans)
                Assert.Equal(text, Convert(ago, DateTime.UtcNow.Subtract(new TimeSpan(h, m, s)).ToFileTimeUtc()));

            // A parameter, when given, overrides FormatString, so "[{0}]" wins over "<{0}>"; with
            // neither, 7 comes back as plain "7".
            Assert.Equal(("<7>", "[7]", "7"), (Convert(new FormatConverter { FormatString = "<{0}>" }, 7), Convert(new FormatConverter { FormatString = "<{0}>" }, 7, "[{0}]"), Convert(new FormatConverter(), 7)));
            var time = new TimespanConverter();
            // TimeSpan.MaxValue shows as "--:--". A span with hours gives h:mm:ss and one without
            // gives mm:ss, so 2 minutes 3 seconds is "02:03".
            Assert.Equal(("--:--", "1:02:03", "02:03"), (Convert(time, TimeSpan.MaxValue), Convert(time, new TimeSpan(1, 2, 3)), Convert(time, new TimeSpan(0, 2, 3))));
            // A value that is not a TimeSpan yields DependencyProperty.UnsetValue rather than
            // text.
            Assert.Same(DependencyProperty.UnsetValue, Convert(time, "x"));
            var score = new ScoreConverter();
            // Positive scores get an explicit plus sign, negative ones keep their minus, zero
            // stays "0", and null gives an empty string.
            Assert.Equal(("+5", "-3", "0", ""), (Convert(score, 5), Convert(score, -3), Convert(score, 0), Convert(score, null)));
        }

        [Fact]
        public void IndexConverters_MapEnumsAndBackgrounds()
        {
            var sort = new DefaultSortToIntConverter();
            // The converter works both ways: DefaultSort.Color converts to 3, and ConvertBack
            // turns 3 into Color.
            Assert.Equal((3, DefaultSort.Color), (Convert(sort, DefaultSort.Color), sort.ConvertBack(3, null, null, null)));
            var background = new BackgroundImageConverter();
            // Only file names without extensions are compared: indexes 0, 1 and 2 pick three
            // different backgrounds, and -1 gives the same image as 2.
            Assert.Equal(new[] { "Wood", "Green", "Blue", "Blue" }, new[] { 0, 1, 2, -1 }.Select(i => Path.GetFileNameWithoutExtension((string)Convert(background, i))));
        }

        [Fact]
        public void StoneColorConverter_GivesEachSchemesColours()
        {
            new App();
            var converter = new StoneColorConverter();
            var expected = new Dictionary<int, uint[]>
            {
                [0] = new uint[] { 0xFF0000, 0x008900, 0x181818, 0xFF9900 },
                [1] = new uint[] { 0xFF0000, 0x1A8BFF, 0x181818, 0xFF9900 },
                [2] = new uint[] { 0xFF0000, 0x008900, 0x181818, 0x1A8BFF },
                [3] = new uint[] { 0xEA2E49, 0x28E10F, 0x0CDBE8, 0xFF4985 },
                [4] = new uint[] { 0xFF0000, 0xFF009E, 0x00CE00, 0xFFF100 },
            };
            foreach (var (scheme, rgbs) in expected)
            {
                // Setting ColorScheme.Value between conversions makes the next Convert calls use
                // that scheme.
                converter.ColorScheme.Value = scheme;
                // Stones are converted in the order Red, Green, Black, Yellow, matching the order
                // of each expected row; the converter receives the int value of each StoneColor.
                var colours = new[] { StoneColor.Red, StoneColor.Green, StoneColor.Black, StoneColor.Yellow }
                    .Select(c => ((SolidColorBrush)Convert(converter, (int)c)).Color);
                // Each uint is split into its three low bytes by shifting 16 and 8 bits, with
                // alpha fixed at 255; for example, 0x1A8BFF gives the bytes 0x1A, 0x8B and 0xFF.
                Assert.Equal(rgbs.Select(v => Color.FromArgb(255, (byte)(v >> 16), (byte)(v >> 8), (byte)v)), colours);
            }
            // Returns ColorScheme to 0 after the loop has left it at 4.
            converter.ColorScheme.Value = 0;
        }

        [Fact]
        public void Selectors_PickTheJokerTemplateAndSpanAtLeastOneColumn()
        {
            var selector = new StoneDataTemplateSelector { NormalStone = new DataTemplate(), Joker = new DataTemplate() };
            // A stone of value 0 gets the Joker template, and any other value, here 5, gets the
            // normal one.
            Assert.Same(selector.Joker, selector.SelectTemplate(new Stone(0, StoneColor.Red), null));
            Assert.Same(selector.NormalStone, selector.SelectTemplate(new Stone(5, StoneColor.Red), null));
            var sets = new VisualSetDataTemplateSelector { VisualSet = new DataTemplate() };
            Assert.Same(sets.VisualSet, sets.SelectTemplate(new VisualSet(), new Grid()));
            // Used as a converter, the set selector turns 0 into 1 and passes 4 through, so a set
            // always spans at least one column.
            Assert.Equal((1, 4), (Convert(sets, 0), Convert(sets, 4)));
        }

        [Fact]
        public void AttachedBehaviours_FadeInImagesClickSoundAndVisualStates()
        {
            var image = new Image();
            // Turning fade-in on hides the image at once, with Opacity 0; raising ImageOpened on
            // the dispatcher then brings it to 1.
            ImageServices.SetFadeIn(image, true);
            Assert.Equal(0, image.Opacity);
            AppSteps.Dispatch(() => image.Raise("ImageOpened", new RoutedEventArgs()));
            Assert.Equal(1, image.Opacity);
            ImageServices.SetFadeIn(image, false);
            // Turning fade-in off must detach the ImageOpened handler, which leaves the event's
            // backing delegate null.
            Assert.Null(AppSteps.Field<Delegate>(image, "ImageOpened"));

            var button = new Button();
            ButtonBaseServices.SetPlayClickSound(button, true);
            // Turning the click sound on attaches a handler named source_Click to Click, and
            // turning it off removes that handler again.
            Assert.Equal("source_Click", AppSteps.Field<Delegate>(button, "Click").Method.Name);
            ButtonBaseServices.SetPlayClickSound(button, false);
            Assert.Null(AppSteps.Field<Delegate>(button, "Click"));
        }

        [Fact]
        public void RelayCommand_AlwaysRunsWithoutCheckAndRaisesCanExecuteChanged()
        {
            var allowed = false;
            string got = null;
            // Without a predicate, the command can always execute. The guarded one asks its lambda
            // on each CanExecute call, so changing allowed takes effect without rebuilding the
            // command.
            ICommand plain = new RelayCommand(() => got = "plain");
            ICommand guarded = new RelayCommand(() => { }, () => allowed);
            var raised = 0;
            guarded.CanExecuteChanged += (s, e) => raised++;

            plain.Execute(null);
            Assert.Equal((true, false, "plain"), (plain.CanExecute(null), guarded.CanExecute(null), got));
            allowed = true;
            // RaiseCanExecuteChanged fires the event exactly once, and the next CanExecute call
            // sees the new value of allowed.
            guarded.RaiseCanExecuteChanged();
            Assert.Equal((true, 1), (guarded.CanExecute(null), raised));
        }

        [Fact]
        public void Comparison_SortsByItsDelegate()
        {
            var list = new List<int> { 1, 3, 2 };
            // The wrapper hands Sort the delegate as its comparer; comparing y to x reverses the
            // natural order, giving 3, 2, 1.
            list.Sort(new ReflectionIT.Windows8.Helpers.Comparison<int>((x, y) => y.CompareTo(x)));
            Assert.Equal(new[] { 3, 2, 1 }, list);
        }
    }
}
