using System;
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
    // The jobs of the main window, driven through its own controls, menus and keys.
    public class SunShowFormTests
    {
        // Points the user's config folder at a fresh temporary one; returns the settings file's path.
        public static string UseTempConfig()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sunfact-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            return Path.Combine(folder, "AlveTor", "SunSettings.xml");
        }

        // Shows the main window as Application.Run does.
        private static T Start<T>(T form) where T : Form
        {
            form.Show();
            return form;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static TimeSpan Time(Control form, string name)
        {
            return DateTime.Parse(Find<TextBox>(form, name).Text).TimeOfDay;
        }

        [Fact]
        public void StartShowsTodaysFacts()
        {
            UseTempConfig();
            using (SunShowForm form = Start(new SunShowForm()))
            {
                Assert.Equal(DateTime.Today.DayOfYear, Find<TrackBar>(form, "dateTrackBar").Value);
                Assert.Equal(DateTime.Today.DayOfYear, Find<SunGraph>(form, "graph").DayOfYear);
                Assert.Equal(DateTime.Today.ToString("MMMM d"), Find<GroupBox>(form, "trialDateGroupBox").Text);
                Assert.Equal("49.1° North", Find<TextBox>(form, "latitudeTextBox").Text);
                Assert.True(Time(form, "sunSetTextBox") > Time(form, "sunRiseTextBox"));
                Assert.Matches(@"^\d\d?:\d\d:\d\d$", Find<TextBox>(form, "dayLengthTextBox").Text);
                Assert.Equal(SunGraph.GraphTypes.RiseSet, Find<SunGraph>(form, "graph").GraphType);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), open => open is SunSplash);
            }
        }
    }
}
