/*
 * Checks SunCalculator, SunFact, SunSettings and SunGraph directly, without the main window. The
 * calculator is indexed by day of year and recomputes its facts from year, time zone, longitude
 * and latitude. SunFact turns raw tick times into rise, set, twilight and day lengths, with
 * separate cases for days that lack a rise, a set or twilight. SunSettings reads the settings file
 * into a calculator when it is constructed and writes it back with write(). The graph is checked
 * by counting the painted pixels of the colour each part uses.
 */
using System;
using System.Drawing;
using System.IO;
using AlveTor.SunShow;
using Xunit;

namespace AlveTor.SunShow.Tests
{
    // The rules under the main window: the calculator, one day's facts, the settings file and the graph.
    public class SunRulesTests
    {
        /// <summary>
        /// Tick counts below are written in hours so the expected times read plainly.
        /// </summary>
        private const long HOUR = TimeSpan.TicksPerHour;

        private static SunCalculator Calculator(string zone, double longitude, double latitude)
        {
            // The zone is set before the longitude because changing the zone moves the longitude
            // to the zone's meridian, which would undo an earlier longitude.
            SunCalculator calculator = new SunCalculator();
            calculator.Year = 2023;
            calculator.TrialTimeZone = TimeZoneInfo.FindSystemTimeZoneById(zone);
            calculator.TrialLongitude = longitude;
            calculator.TrialLatitude = latitude;
            return calculator;
        }

        [Fact]
        public void DayLengthFollowsLatitudeAndSeason()
        {
            SunCalculator calculator = Calculator("Etc/UTC", 0, 0);
            // Day 80 is near the equinox, when the equator gets about twelve hours of daylight;
            // the range allows a little over that.
            Assert.InRange(new TimeSpan(calculator[80].DaylightTicksInDay).TotalHours, 12, 12.2);
            calculator.TrialLatitude = 50;
            // At 50° North the long days near day 172 give 16 to 16.5 hours, and the short days
            // near day 355 give about 8.
            Assert.InRange(new TimeSpan(calculator[172].DaylightTicksInDay).TotalHours, 16, 16.5);
            Assert.InRange(new TimeSpan(calculator[355].DaylightTicksInDay).TotalHours, 8, 8.3);
            calculator.TrialLatitude = -50;
            // South of the equator the seasons swap, so December outlasts June by more than seven
            // hours.
            Assert.True(calculator[355].DaylightTicksInDay > calculator[172].DaylightTicksInDay + 7 * HOUR);
            Assert.True(calculator[172].SunRise < calculator[172].SunSet);
        }

        [Fact]
        public void PolarDayAndPolarNight()
        {
            // At 80° North the sun never sets in June and never rises in December.
            SunCalculator calculator = Calculator("Etc/UTC", 0, 80);
            SunFact june = calculator[172];
            Assert.False(june.DoesSunRiseAndSet);
            Assert.False(june.DoesCivilTwilightStartAndEnd);
            // With no rise or set, the whole day, TICKS_IN_DAY, counts as daylight and no twilight
            // is left.
            Assert.Equal(Constants.TICKS_IN_DAY, june.DaylightTicksInDay);
            Assert.Equal(0, june.TwilightTicksInDay);
            SunFact december = calculator[355];
            Assert.False(december.DoesSunRiseAndSet);
            Assert.Equal(0, december.DaylightTicksInDay);
        }

        [Fact]
        public void LeapYearHasAFactForEachDay()
        {
            SunCalculator calculator = Calculator("Etc/UTC", 0, 45);
            calculator.Year = 2024;
            // The facts array has one more slot than the year has days, so index i is day of year
            // i, from 1 to 366; day 60 is the leap day.
            Assert.Equal(367, calculator.SunFacts.Length);
            Assert.Equal(new DateTime(2024, 12, 31), calculator[366].Date);
            Assert.Equal(new DateTime(2024, 2, 29), calculator[60].Date);
        }

        [Fact]
        public void ZoneOffsetOnTheDateShiftsTheTimes()
        {
            SunCalculator paris = Calculator("Europe/Paris", 2, 48);
            SunCalculator utc = Calculator("Etc/UTC", 2, 48);
            // Both calculators sit at the same longitude, so the sun behaves the same in each. The
            // clock times differ only by the zone's offset on that date: one hour in winter and
            // two in summer under daylight saving. Day length does not depend on the zone.
            Assert.Equal(HOUR, paris[15].SunRise - utc[15].SunRise);
            Assert.Equal(2 * HOUR, paris[196].SunSet - utc[196].SunSet);
            Assert.Equal(2 * HOUR, paris[196].CivilTwilightStart - utc[196].CivilTwilightStart);
            Assert.Equal(utc[196].DaylightTicksInDay, paris[196].DaylightTicksInDay);
        }

        [Fact]
        public void ZoneChangeResetsLongitudeToItsMeridian()
        {
            // Setting the zone first moved the longitude to Tokyo's meridian; the helper then set
            // 130 explicitly.
            SunCalculator calculator = Calculator("Asia/Tokyo", 130, 35);
            Assert.Equal(130, calculator.TrialLongitude);
            calculator.TrialTimeZone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            // Five hours west of UTC times 15° per hour gives the meridian −75.
            Assert.Equal(-75, calculator.TrialLongitude);
        }

        [Fact]
        public void SunlightBranches()
        {
            DateTime day = new DateTime(2023, 6, 1);
            // The second argument is added to the times: 5 + 1 gives a rise at 6, and 21 + 1 a set
            // at 22. Daylight is the raw set minus the raw rise, 16 hours. Twilight is the two
            // gaps, (5 − 4) + (22 − 21) = 2 hours.
            SunFact normal = new SunFact(day, HOUR, 5 * HOUR, 21 * HOUR, 4 * HOUR, 22 * HOUR);
            Assert.True(normal.DoesSunRiseAndSet);
            Assert.Equal(6 * HOUR, normal.SunRise);
            Assert.Equal(22 * HOUR, normal.SunSet);
            Assert.Equal(16 * HOUR, normal.DaylightTicksInDay);
            Assert.True(normal.DoesCivilTwilightStartAndEnd);
            Assert.Equal(5 * HOUR, normal.CivilTwilightStart);
            Assert.Equal(2 * HOUR, normal.TwilightTicksInDay);

            // Rise and set both at TICKS_IN_DAY mark a day the sun never leaves: there is no rise
            // or set, the rise time reads 0, and the whole day is light.
            SunFact fullDay = new SunFact(day, HOUR, Constants.TICKS_IN_DAY, Constants.TICKS_IN_DAY,
                Constants.TICKS_IN_DAY, Constants.TICKS_IN_DAY);
            Assert.False(fullDay.DoesSunRiseAndSet);
            Assert.Equal(0, fullDay.SunRise);
            Assert.Equal(Constants.TICKS_IN_DAY, fullDay.DaylightTicksInDay);
            Assert.Equal(0, fullDay.TwilightTicksInDay);

            // All zeros mark a day the sun never comes up, so there is neither daylight nor
            // twilight.
            SunFact noDay = new SunFact(day, HOUR, 0, 0, 0, 0);
            Assert.False(noDay.DoesSunRiseAndSet);
            Assert.False(noDay.DoesCivilTwilightStartAndEnd);
            Assert.Equal(0, noDay.DaylightTicksInDay);
            Assert.Equal(0, noDay.TwilightTicksInDay);
        }

        [Fact]
        public void TwilightBranchesAndClamp()
        {
            DateTime day = new DateTime(2023, 6, 1);
            // Light all night: twilight fills what daylight leaves of the day.
            SunFact whiteNight = new SunFact(day, 0, 3 * HOUR, 21 * HOUR, Constants.TICKS_IN_DAY, Constants.TICKS_IN_DAY);
            Assert.False(whiteNight.DoesCivilTwilightStartAndEnd);
            Assert.Equal(0, whiteNight.CivilTwilightStart);
            // Twilight is the day minus the 18 hours from rise at 3 to set at 21, giving 6 hours.
            // Its start reads 0 because it never begins.
            Assert.Equal(6 * HOUR, whiteNight.TwilightTicksInDay);

            // Twilight that spans more than a day is held to one day.
            SunFact longTwilight = new SunFact(day, 0, 0, 0, -2 * HOUR, 26 * HOUR);
            Assert.True(longTwilight.DoesCivilTwilightStartAndEnd);
            // From −2 to 26 hours is 28 hours of twilight, which is cut to TICKS_IN_DAY.
            Assert.Equal(Constants.TICKS_IN_DAY, longTwilight.TwilightTicksInDay);
        }

        [Fact]
        public void SettingsRoundTripThroughTheFile()
        {
            // Each settings test starts from an empty config folder, so earlier runs leave nothing
            // behind.
            SunShowFormTests.UseTempConfig();
            SunCalculator saved = new SunCalculator();
            // Constructing SunSettings before any file exists leaves the calculator's defaults in
            // place.
            new SunSettings(saved);
            saved.TrialTimeZone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            saved.TrialLongitude = -71.1;
            saved.TrialLatitude = -42.4;
            // write() saves the calculator's current values, so a fresh SunSettings built after
            // the changes writes the new zone, longitude and latitude.
            new SunSettings(saved).write();

            SunCalculator loaded = new SunCalculator();
            new SunSettings(loaded);
            // A new calculator given a SunSettings picks up all three saved values on
            // construction.
            Assert.Equal("America/New_York", loaded.TrialTimeZone.Id);
            Assert.Equal(-71.1, loaded.TrialLongitude);
            Assert.Equal(-42.4, loaded.TrialLatitude);

            // A valid file is updated in place.
            SunSettings settings = new SunSettings(loaded);
            loaded.TrialLatitude = 10;
            settings.write();
            SunCalculator reloaded = new SunCalculator();
            new SunSettings(reloaded);
            Assert.Equal(10, reloaded.TrialLatitude);
        }

        [Fact]
        public void SettingsOutOfRangeAreIgnored()
        {
            string settingsFile = SunShowFormTests.UseTempConfig();
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
            // Latitude must lie within ±90, and longitude within 30° of the zone's meridian, which
            // is −105 to −45 for New York. Each of these files breaks both limits.
            foreach (string outOfRange in new[] { "<Longitude>-106</Longitude><Latitude>90.5</Latitude>",
                "<Longitude>-44</Longitude><Latitude>-90.5</Latitude>" })
            {
                File.WriteAllText(settingsFile, "<Settings>" + outOfRange + "<TimeZone>America/New_York</TimeZone></Settings>");
                SunCalculator calculator = new SunCalculator();
                new SunSettings(calculator);
                // The zone is still taken, while the out-of-range longitude and latitude fall back
                // to the zone's meridian and the 49.1 default.
                Assert.Equal("America/New_York", calculator.TrialTimeZone.Id);
                Assert.Equal(-75, calculator.TrialLongitude);
                Assert.Equal(49.1, calculator.TrialLatitude);
            }

            // Both limits are inclusive, so −105 and −90 are accepted as written.
            File.WriteAllText(settingsFile, "<Settings><Longitude>-105</Longitude><Latitude>-90</Latitude>"
                + "<TimeZone>America/New_York</TimeZone></Settings>");
            SunCalculator edge = new SunCalculator();
            new SunSettings(edge);
            Assert.Equal(-105, edge.TrialLongitude);
            Assert.Equal(-90, edge.TrialLatitude);
        }

        [Fact]
        public void MissingOrBrokenSettingsLeaveDefaultsAndAreWrittenAfresh()
        {
            string settingsFile = SunShowFormTests.UseTempConfig();
            SunCalculator calculator = new SunCalculator();
            // With no file, the default latitude of 49.1 stays.
            new SunSettings(calculator);
            Assert.Equal(49.1, calculator.TrialLatitude);

            // The unclosed root makes the file unreadable, so nothing in it is applied.
            File.WriteAllText(settingsFile, "<Settings><Latitude>12</Latitude>");
            SunSettings settings = new SunSettings(calculator);
            Assert.Equal(49.1, calculator.TrialLatitude);
            // Writing after a failed read replaces the file with a complete one holding the
            // calculator's values.
            settings.write();
            Assert.Equal("49.1", SunShowFormTests.SavedValue(settingsFile, "Latitude"));
            Assert.Equal(calculator.TrialTimeZone.Id, SunShowFormTests.SavedValue(settingsFile, "TimeZone"));

            // A readable file that lacks some elements gets them added on write, filled from the
            // calculator's current values.
            File.WriteAllText(settingsFile, "<Settings><Latitude>12</Latitude></Settings>");
            settings = new SunSettings(calculator);
            settings.write();
            Assert.Equal(calculator.TrialLongitude.ToString(), SunShowFormTests.SavedValue(settingsFile, "Longitude"));
        }

        [Fact]
        public void GraphPaintsBothTypesWithBrokenLines()
        {
            SunGraph graph = new SunGraph();
            // CountPixels draws at the control's size, and the column ranges below assume this
            // width.
            graph.Size = new Size(740, 380);
            graph.Calculator = Calculator("Etc/UTC", 0, 70);
            graph.GraphType = SunGraph.GraphTypes.RiseSet;
            graph.ShowLegend = false;
            // Orange is painted for the sunlight series.
            Assert.NotEqual(0, SunShowFormTests.CountPixels(graph, Color.Orange));
            // Mid December has no sun rise or set at 70° North, so the lines break over those days.
            Assert.Equal(0, SunShowFormTests.CountPixels(graph, Color.Purple, 700, 725));
            // The first columns, at the start of the year, carry no purple either.
            Assert.Equal(0, SunShowFormTests.CountPixels(graph, Color.Purple, 0, 15));

            graph.GraphType = SunGraph.GraphTypes.Hours;
            // In the Hours graph those December columns still hold orange. OliveDrab is the
            // twilight series.
            Assert.NotEqual(0, SunShowFormTests.CountPixels(graph, Color.Orange, 700, 725));
            Assert.NotEqual(0, SunShowFormTests.CountPixels(graph, Color.OliveDrab));
        }

        [Fact]
        public void GraphTitleFollowsTheContents()
        {
            SunGraph graph = new SunGraph();
            graph.Size = new Size(740, 380);
            graph.Calculator = Calculator("Etc/UTC", 0, 45);
            // Brown is the title's colour. The title loses text as each series is turned off, so
            // fewer brown pixels are painted each time.
            int both = SunShowFormTests.CountPixels(graph, Color.Brown);
            graph.IncludeTwilight = false;
            int sunlight = SunShowFormTests.CountPixels(graph, Color.Brown);
            graph.IncludeSunlight = false;
            int neither = SunShowFormTests.CountPixels(graph, Color.Brown);
            Assert.True(both > sunlight);
            Assert.True(sunlight > neither);
        }
    }
}
