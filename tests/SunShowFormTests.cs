/*
 * Drives SunShowForm as a user would, through its sliders, time zone list, menus, shortcut keys
 * and buttons. Results are read back from its controls, its graph, the saved settings file and the
 * event log. Helpers redirect the config folder and Mono's event log through environment
 * variables, so each test that touches settings or logging first calls UseTempConfig or
 * UseTempEventLog. The assembly attribute turns off parallel runs because those variables and
 * Application.OpenForms are shared across the process. Modal dialogs are closed by a timer that
 * keeps ticking inside their message loops, and one test launches the built program under a faked
 * clock.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using AlveTor.SunShow;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlveTor.SunShow.Tests
{
    // What the main window does, driven through its own controls, menus and keys.
    public class SunShowFormTests
    {
        // A SunShowForm whose menu shortcuts can be pressed as the keyboard does.
        private class KeyedForm : SunShowForm
        {
            /// <summary>
            /// Feeds a key combination to the form's shortcut handling without a real key message;
            /// only the keys value matters here.
            /// </summary>
            public void Press(Keys keys)
            {
                Message message = new Message();
                // ProcessCmdKey returns true when something handled the keys, so a shortcut with
                // no handler fails the test.
                Assert.True(this.ProcessCmdKey(ref message, keys));
            }
        }

        // Points the user's config folder at a fresh temporary one; returns the settings file's path.
        public static string UseTempConfig()
        {
            // A new GUID-named folder for each call keeps tests from seeing each other's settings.
            string folder = Path.Combine(Path.GetTempPath(), "sunfact-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The program looks up its settings under this variable, so the returned path is where
            // SunSettings reads and writes.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            // The AlveTor folder is not created here, so the settings file starts out missing.
            return Path.Combine(folder, "AlveTor", "SunSettings.xml");
        }

        // Points Mono's Application event log at a fresh temporary folder.
        public static string UseTempEventLog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sunfact-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The local: prefix makes Mono's EventLog write its entries as files under this
            // folder, which ReadEventLog then reads back.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
            return folder;
        }

        public static string ReadEventLog(string folder)
        {
            // Files in the folder and all its subfolders are joined into one string, so asserts
            // can search every entry at once. An empty folder gives an empty string.
            return string.Join("\n", Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
        }

        public static string SavedValue(string settingsFile, string name)
        {
            XmlDocument document = new XmlDocument();
            document.Load(settingsFile);
            // Throws if the element is missing, because SelectSingleNode then returns null.
            return document.SelectSingleNode("Settings/" + name).InnerText;
        }

        // Counts the pixels of one colour that the control paints, in columns firstX up to lastX.
        public static int CountPixels(Control control, Color color, int firstX = 0, int lastX = int.MaxValue)
        {
            // DrawToBitmap paints the control off screen at its current size.
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
                int count = 0;
                // lastX is inclusive and is capped at the bitmap's width, so the default covers
                // every column. Colours must match exactly, so blended edge pixels do not count.
                for (int x = firstX; x < bitmap.Width && x <= lastX; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                            count++;
                return count;
            }
        }

        // Shows the main window as Application.Run does.
        private static T Start<T>(T form) where T : Form
        {
            form.Show();
            return form;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches child controls at every depth; a name that is not found throws at the
            // index.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static TimeSpan Time(Control form, string name)
        {
            // Parses the box's text as a time of day. A box showing n/a would throw here, so call
            // it only on days with a rise and a set.
            return DateTime.Parse(Find<TextBox>(form, name).Text).TimeOfDay;
        }

        private static void SelectZone(Form form, string id)
        {
            ComboBox zones = Find<ComboBox>(form, "timeZoneComboBox");
            // Setting SelectedItem raises the combo box's change event, as a user's pick would.
            // First throws if the zone is not in the list.
            zones.SelectedItem = zones.Items.Cast<TimeZoneInfo>().First(zone => zone.Id == id);
        }

        // Closes every open form that the predicate picks, from a timer that ticks in a modal loop.
        private static Timer CloseSoon(Func<Form, bool> pick, Action<Form> before = null)
        {
            Timer timer = new Timer();
            // The 200 ms interval gives the modal form time to open before the first close
            // attempt. The timer keeps ticking until it is disposed.
            timer.Interval = 200;
            timer.Tick += delegate {
                // The list is copied first because closing a form removes it from
                // Application.OpenForms while the loop is walking it.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(pick).ToList())
                {
                    // before runs while the form is still open, so its controls can still be read.
                    if (before != null)
                        before(open);
                    open.Close();
                }
            };
            // The timer must be running before the call that opens the modal loop, since that call
            // does not return until the form closes.
            timer.Start();
            return timer;
        }

        [Fact]
        public void StartShowsTodaysFacts()
        {
            UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                // The date slider and the graph both start on today's day of year, and the default
                // latitude of 49.1 is shown.
                Assert.Equal(DateTime.Today.DayOfYear, Find<TrackBar>(form, "dateTrackBar").Value);
                Assert.Equal(DateTime.Today.DayOfYear, Find<SunGraph>(form, "graph").DayOfYear);
                Assert.Equal(DateTime.Today.ToString("MMMM d"), Find<GroupBox>(form, "trialDateGroupBox").Text);
                Assert.Equal("49.1° North", Find<TextBox>(form, "latitudeTextBox").Text);
                Assert.True(Time(form, "sunSetTextBox") > Time(form, "sunRiseTextBox"));
                Assert.Matches(@"^\d\d?:\d\d:\d\d$", Find<TextBox>(form, "dayLengthTextBox").Text);
                Assert.Equal(SunGraph.GraphTypes.RiseSet, Find<SunGraph>(form, "graph").GraphType);
                // The splash is closed by the time the constructor returns.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), open => open is SunSplash);
            }

            // On the last day of a leap year the date slider reaches day 366 and the program starts.
            string log = UseTempEventLog();
            // faketime runs mono with the clock set to the given day, so the date slider has to
            // accept day 366.
            ProcessStartInfo start = new ProcessStartInfo("faketime", "\"2028-12-31 12:00:00\" mono \""
                + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SunFact.exe") + "\"");
            // Turning shell execute off lets Process.Start run the command line directly.
            start.UseShellExecute = false;
            using (Process program = Process.Start(start))
            {
                // A program still running after ten seconds has got past start-up, while a crash
                // would exit early. The event log becomes the failure message if it did exit.
                bool exited = program.WaitForExit(10000);
                // The running program is killed so it does not outlive the test.
                if (!exited)
                    program.Kill();
                Assert.False(exited, ReadEventLog(log));
            }
        }

        [Fact]
        public void DateSliderShowsThatDaysFactsAndDaylightSaving()
        {
            UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                SelectZone(form, "Europe/Paris");
                TrackBar date = Find<TrackBar>(form, "dateTrackBar");
                // Setting Value raises the slider's change event as dragging would, and the form
                // updates the date, zone name and times from it.
                date.Value = 15;
                Assert.Equal("January 15", Find<GroupBox>(form, "trialDateGroupBox").Text);
                // In January Paris is on standard time, so the daylight saving label is hidden and
                // the zone shows as CET.
                Assert.False(Find<Label>(form, "daylightSavingLabel").Visible);
                Assert.Equal("CET", Find<Label>(form, "timeZoneLabel").Text);
                TimeSpan januaryRise = Time(form, "sunRiseTextBox");
                TimeSpan januaryLength = TimeSpan.Parse(Find<TextBox>(form, "dayLengthTextBox").Text);

                // Day 196 falls in summer time: the label shows and the zone name becomes CEST.
                date.Value = 196;
                Assert.Equal("July 15", Find<GroupBox>(form, "trialDateGroupBox").Text);
                Assert.Equal(196, Find<SunGraph>(form, "graph").DayOfYear);
                Assert.True(Find<Label>(form, "daylightSavingLabel").Visible);
                Assert.Equal("CEST", Find<Label>(form, "timeZoneLabel").Text);
                // In summer the sun rises earlier, and the day lasts more than six hours longer
                // than in January.
                Assert.True(Time(form, "sunRiseTextBox") < januaryRise);
                Assert.True(TimeSpan.Parse(Find<TextBox>(form, "dayLengthTextBox").Text) > januaryLength + TimeSpan.FromHours(6));
                // Civil twilight starts before sunrise and ends after sunset.
                Assert.True(Time(form, "civilTwilightStartTextBox") < Time(form, "sunRiseTextBox"));
                Assert.True(Time(form, "civilTwilightEndTextBox") > Time(form, "sunSetTextBox"));
            }
        }

        [Fact]
        public void LatitudeSliderRecomputesAndSaves()
        {
            string settingsFile = UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                // The date is fixed to day 172 so the day length check does not depend on today.
                Find<TrackBar>(form, "dateTrackBar").Value = 172;
                // Slider units are tenths of a degree: −335 is 33.5° South, where day 172 falls in
                // winter and lasts about ten hours.
                Find<TrackBar>(form, "latitudeTrackBar").Value = -335;
                Assert.Equal("33.5° South", Find<TextBox>(form, "latitudeTextBox").Text);
                Assert.Equal(-33.5, Find<SunGraph>(form, "graph").Calculator.TrialLatitude);
                Assert.InRange(TimeSpan.Parse(Find<TextBox>(form, "dayLengthTextBox").Text).TotalHours, 9.5, 10.5);
                // The change is saved to the settings file at once, without closing the form.
                Assert.Equal("-33.5", SavedValue(settingsFile, "Latitude"));

                // Polar day: no rise or set, no civil twilight, a full day of light.
                Find<TrackBar>(form, "latitudeTrackBar").Value = 800;
                // 800 tenths is 80° North.
                Assert.Equal("n/a", Find<TextBox>(form, "sunRiseTextBox").Text);
                Assert.Equal("n/a", Find<TextBox>(form, "civilTwilightEndTextBox").Text);
                Assert.Equal("24:00:00", Find<TextBox>(form, "dayLengthTextBox").Text);
            }
        }

        [Fact]
        public void LongitudeSliderRecomputesAndSaves()
        {
            string settingsFile = UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                TrackBar longitude = Find<TrackBar>(form, "longitudeTrackBar");
                double start = Find<SunGraph>(form, "graph").Calculator.TrialLongitude;
                TimeSpan rise = Time(form, "sunRiseTextBox");
                // Adding 100 tenths moves the place 10° east. At four minutes of clock time per
                // degree, the sun rises about 40 minutes earlier.
                longitude.Value += 100;
                Assert.Equal(start + 10, Find<SunGraph>(form, "graph").Calculator.TrialLongitude);
                Assert.InRange((rise - Time(form, "sunRiseTextBox")).TotalMinutes, 39.5, 40.5);
                // The new longitude is saved in the same text form that ToString gives.
                Assert.Equal((start + 10).ToString(), SavedValue(settingsFile, "Longitude"));
            }
        }

        [Fact]
        public void TimeZoneListRecentresLongitudeAndFollowsItsClock()
        {
            string settingsFile = UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                // Day 355 keeps the sunrise checks clear of summer time.
                Find<TrackBar>(form, "dateTrackBar").Value = 355;
                SelectZone(form, "Asia/Tokyo");
                // The longitude slider spans 30° either side of the zone's meridian. Tokyo's +9
                // hours gives 135°, so the range runs from 105° to 165° East.
                Assert.Equal("105° East", Find<Label>(form, "longitudeLeftLabel").Text);
                Assert.Equal("135°", Find<Label>(form, "longitudeCenterLabel").Text);
                Assert.Equal("East 165°", Find<Label>(form, "longitudeRightLabel").Text);
                Assert.Equal("135° East", Find<TextBox>(form, "longitudeTextBox").Text);
                Assert.Equal("JST", Find<Label>(form, "timeZoneLabel").Text);
                // On the zone's own meridian the sun rises near 8 o'clock local time at 49.1° North.
                Assert.InRange(Time(form, "sunRiseTextBox").TotalHours, 7.5, 8.5);
                // Picking a zone saves it right away.
                Assert.Equal("Asia/Tokyo", SavedValue(settingsFile, "TimeZone"));

                // New York's meridian is −75°, so its range runs from 105° West to 45° West, and
                // the saved longitude becomes −75.
                SelectZone(form, "America/New_York");
                Assert.Equal("105° West", Find<Label>(form, "longitudeLeftLabel").Text);
                Assert.Equal("West 45°", Find<Label>(form, "longitudeRightLabel").Text);
                Assert.InRange(Time(form, "sunRiseTextBox").TotalHours, 7.5, 8.5);
                Assert.Equal("-75", SavedValue(settingsFile, "Longitude"));

                // West of the date line the range's left end wraps round to the East.
                SelectZone(form, "Pacific/Pago_Pago");
                // Pago Pago's meridian is −165°, and 30° further west is −195°, which is shown as
                // 165° East.
                Assert.Equal("165° East", Find<Label>(form, "longitudeLeftLabel").Text);
            }
        }

        [Fact]
        public void SettingsAreRememberedAcrossStarts()
        {
            UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                SelectZone(form, "Europe/Paris");
                // Picking Paris first moved the longitude to its meridian. These slider values
                // then set 2.3° and 48.8°, and each is saved as it changes.
                Find<TrackBar>(form, "longitudeTrackBar").Value = 23;
                Find<TrackBar>(form, "latitudeTrackBar").Value = 488;
            }
            // A second form, built after the first is disposed, reads the same settings file back.
            using (SunShowForm form = Start(new SunShowForm()))
            {
                SunCalculator calculator = Find<SunGraph>(form, "graph").Calculator;
                Assert.Equal("Europe/Paris", calculator.TrialTimeZone.Id);
                // The zone list also shows the saved zone as selected.
                Assert.Equal("Europe/Paris", ((TimeZoneInfo)Find<ComboBox>(form, "timeZoneComboBox").SelectedItem).Id);
                Assert.Equal(2.3, calculator.TrialLongitude);
                Assert.Equal(48.8, calculator.TrialLatitude);
                Assert.Equal("48.8° North", Find<TextBox>(form, "latitudeTextBox").Text);
            }
        }

        [Fact]
        public void GraphTypeMenuAndShortcuts()
        {
            UseTempConfig();
            using (KeyedForm form = Start(new KeyedForm()))
            {
                SunGraph graph = Find<SunGraph>(form, "graph");
                // The first top-level menu's first item is the graph type submenu, with Hours
                // first and RiseSet second.
                MenuItem graphType = form.Menu.MenuItems[0].MenuItems[0];
                graphType.MenuItems[0].PerformClick();
                Assert.Equal(SunGraph.GraphTypes.Hours, graph.GraphType);
                // The two graph type items work as a pair: checking one clears the other.
                Assert.True(graphType.MenuItems[0].Checked);
                Assert.False(graphType.MenuItems[1].Checked);
                // Ctrl+R and Ctrl+H are the shortcuts for the two graph types.
                form.Press(Keys.Control | Keys.R);
                Assert.Equal(SunGraph.GraphTypes.RiseSet, graph.GraphType);
                Assert.True(graphType.MenuItems[1].Checked);
                form.Press(Keys.Control | Keys.H);
                Assert.Equal(SunGraph.GraphTypes.Hours, graph.GraphType);
            }
        }

        [Fact]
        public void GraphContentsMenuDrivesSeriesTitleAndLegend()
        {
            UseTempConfig();
            using (KeyedForm form = Start(new KeyedForm()))
            {
                SunGraph graph = Find<SunGraph>(form, "graph");
                // Brown is the title and AliceBlue the legend; their counts before any change
                // serve as the baseline.
                int title = CountPixels(graph, Color.Brown);
                int legend = CountPixels(graph, Color.AliceBlue);
                Assert.NotEqual(0, CountPixels(graph, Color.Orange));

                // The first item of the second submenu toggles the sunlight series.
                form.Menu.MenuItems[0].MenuItems[1].MenuItems[0].PerformClick();
                Assert.False(graph.IncludeSunlight);
                Assert.False(form.Menu.MenuItems[0].MenuItems[1].MenuItems[0].Checked);
                Assert.Equal(0, CountPixels(graph, Color.Orange));
                // With sunlight gone, the title gets shorter and the legend shrinks, so both
                // colours cover fewer pixels.
                Assert.True(CountPixels(graph, Color.Brown) < title);
                Assert.True(CountPixels(graph, Color.AliceBlue) < legend);

                // Ctrl+S turns sunlight back on and Ctrl+T turns twilight off; no OliveDrab pixels
                // remain once twilight is off.
                form.Press(Keys.Control | Keys.S);
                form.Press(Keys.Control | Keys.T);
                Assert.True(graph.IncludeSunlight);
                Assert.False(graph.IncludeTwilight);
                Assert.Equal(0, CountPixels(graph, Color.OliveDrab));
            }
        }

        [Fact]
        public void LegendButtonHidesAndShowsTheLegend()
        {
            UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                SunGraph graph = Find<SunGraph>(form, "graph");
                Button legend = Find<Button>(form, "legendButton");
                // Each click flips the legend and the button text. The text keeps its ampersand,
                // so the L mnemonic stays.
                legend.PerformClick();
                Assert.False(graph.ShowLegend);
                Assert.Equal("Show &Legend", legend.Text);
                Assert.Equal(0, CountPixels(graph, Color.AliceBlue));
                legend.PerformClick();
                Assert.True(graph.ShowLegend);
                Assert.Equal("Hide &Legend", legend.Text);
            }
        }

        [Fact]
        public void HelpAboutOpensTheDialog()
        {
            UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                string version = null;
                DialogResult result = DialogResult.None;
                // The About dialog is modal, so the timer reads its label and presses OK. The
                // results go into locals because the dialog is gone by the time the menu click
                // returns.
                using (CloseSoon(open => open is SunAbout, about => {
                    version = Find<Label>(about, "versionLabel").Text;
                    Find<Button>(about, "okButton").PerformClick();
                    result = about.DialogResult;
                }))
                {
                    // This click blocks in the dialog's message loop until the timer closes it.
                    form.Menu.MenuItems[1].MenuItems[0].PerformClick();
                }
                Assert.Equal("Version " + typeof(SunShowForm).Assembly.GetName().Version, version);
                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Fact]
        public void FailedSaveIsShownAndLogged()
        {
            string settingsFile = UseTempConfig();
            string log = UseTempEventLog();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                // A folder placed where the settings file goes makes the next save fail.
                File.Delete(settingsFile);
                Directory.CreateDirectory(settingsFile);
                bool shown = false;
                // The message box window is matched by its type name, MessageBoxForm.
                using (CloseSoon(open => open.GetType().Name == "MessageBoxForm", box => shown = true))
                {
                    // Moving the slider triggers a save, which fails. The timer closes the message
                    // box before this assignment returns.
                    Find<TrackBar>(form, "latitudeTrackBar").Value = 100;
                }
                Assert.True(shown);
                // The failure is also logged, together with the path that could not be written.
                Assert.Contains("Unexpected Error", ReadEventLog(log));
                Assert.Contains(settingsFile, ReadEventLog(log));
            }
        }

        [Fact]
        public void StartUpFailureIsLogged()
        {
            // With a plain file as the config folder, no settings folder can be made under it.
            string notAFolder = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", notAFolder);
            string log = UseTempEventLog();
            // Main is non-public and static, so it is called by reflection. The test expects it to
            // log the failure and return.
            typeof(SunShowForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Any form that Main left open is closed so later tests start clean.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                open.Close();
            Assert.Contains("Unexpected Error", ReadEventLog(log));
            // The report must mention SunSettings.
            Assert.Contains("SunSettings", ReadEventLog(log));
        }
    }
}
