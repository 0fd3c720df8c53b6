/*
 * Computes, for every day of a chosen year, the sunrise, sunset and civil twilight start and end
 * at a trial latitude, longitude and time zone, and keeps them as SunFact objects in an array
 * indexed by day of year. The results are built lazily on first read through SunFacts or the
 * indexer, and rebuilt at once whenever latitude, longitude, time zone or year is set.
 * calculateDay derives MELOTS, ELOPOTSA, the declination and the equation of time, all in radians.
 * computePhenomenon then turns them into tick counts for each event.
 */
namespace AlveTor.SunShow
{
    using System;
    using System.Globalization;

    public class SunCalculator
    {
        /// <summary>
        /// Chooses the sign of the arcsine term in computePhenomenon: Rise subtracts it from the
        /// mean time and Set adds it.
        /// </summary>
        private enum PhenomenonPhase
        {
            Rise = 0, // Lever or Rise               
            Set // Coucher or Set
        }

        /// <summary>
        /// Selects which modifier computePhenomenon adds to the hour-angle cosine.
        /// </summary>
        private enum PhenomenonType
        {
            Visible = 0, // Soleil visible
            civilTwilight, // Crepuscule civil
            nauticalTwilight, // Crepuscule nautique
            astronomicalTwilight // Crepuscule astronomique
        }

        // constants
        private const double trueDaysInYear = 365.242199;
        /// <summary>
        /// Multiplies the sine of the anomaly in trueLongitude and is added to a radian value.
        /// </summary>
        private const double elipseAdjustment = 0.033423055175691406;

        // approximation of the extent which the upper limb and the lower limb of the sun rise or set
        // above/below the horizon
        private const double SunRiseOrSetModifier = 0.01454;
        private const double civilTwilightModifier = 0.10453;
        private const double nauticalTwilightModifier = 0.20791;
        private const double astronomicalTwilightModifier = 0.30902;

        private const double MELOTSCABase = -0.57681;
        private const double MELOTSCA1 = 0.12818;
        private const double MELOTSYABase = -0.3702;
        private const double MELOTSYA1 = 0.03085;
        private const double MELOTSDA1 = 0.9105;

        private const double ELOPOTSCABase = 251.97;
        private const double ELOPOTSCA1 = 6.881;
        private const double ELOPOTSYABase = -0.8284;
        private const double ELOPOTSYA1 = 0.06912;


        // member vars

        private double trialLongitude;
        /// <summary>
        /// Indexed directly by day of year, so slot 0 stays null; the whole array is null until
        /// calculate first runs.
        /// </summary>
        private SunFact[] sunFacts;

        /// <summary>
        /// These tables are indexed by the century quotient or the year of century modulo 4; for
        /// 2024 both remainders are 0, picking 0.322 and 0.358.
        /// </summary>
        private double[] MELOTSCA2 = new double[] {0.322, 0.107, -0.107, -0.322};
        private double[] MELOTSYA2 = new double[] {0.358, 0.119, -0.119, -0.358};
        private double[] ELOPOTSCA2 = new double[] {-2.58, -0.86, 0.86, 2.58};
        private double[] ELOPOTSYA2 = new double[] {-0.03, -0.01, 0.01, 0.03};

        private GregorianCalendar calendar = new GregorianCalendar(GregorianCalendarTypes.Localized);
        private TimeZoneInfo trialTimeZone = TimeZoneInfo.Local;

        private double trialLatitude = 49.1;

        private int year = DateTime.Today.Year;

        // methods
        public SunCalculator()
        {
            // Field initializers have already set trialTimeZone to the local zone, so the default
            // longitude comes from it; no days are calculated here.
            trialLongitude = getDefaultLongitude();
        }

        // calculation
        protected void calculate()
        {
            int dayNumber;
            int daysInYear = calendar.GetDaysInYear(year);

            // Holds one extra slot so that dayNumber, from 1 to 365 or 366, needs no offset.
            sunFacts = new SunFact[daysInYear + 1];

            for (dayNumber = 1; dayNumber <= daysInYear; dayNumber++)
            {
                sunFacts[dayNumber] = calculateDay(new DateTime(year, 1, 1).AddDays(dayNumber - 1));
            }
        }

        protected SunFact calculateDay(DateTime date)
        {
            // need to adjust all sun facts for the trial timezone (to which the facts relate)
            // NOT the local timezone (as used by TimeSpan)
            long trialZoneOffSetTicks = TrialTimeZone.GetUtcOffset(date).Ticks;

            double daysFromComparisonDate;
            double MELOTS;
            double ELOPOTSA;

            int dateYear;
            int centuryQuotient;
            int yearOfCentury;

            double MELOTSCA;
            double MELOTSYA;
            double ELOPOTSCA;
            double ELOPOTSYA;

            double equationOfTime;
            double meanAnomaly;
            double degreesPerDay;

            double latitudeRad = (TrialLatitude* Math.PI)/180;

            // Uses the year field, not date.Year; in 2024 March 23 is day 83, so January 1 gives
            // -82.
            DateTime comparisonDate = new DateTime(year, 3, 23);
            daysFromComparisonDate = date.DayOfYear - comparisonDate.DayOfYear;
            dateYear = date.Year;

            // Integer division splits the year: for example 2024 gives 20 here and 24 in the next
            // line.
            centuryQuotient = dateYear / 100;
            yearOfCentury = dateYear % 100;

            // For 2024: Floor(20/4)=5, so -0.57681+0.12818*5 rounds to 0.064; Floor(24/4)=6 gives
            // -0.185 on the next line; adding 0.322 and 0.358 makes MELOTS 0.559.
            MELOTSCA = Math.Round(MELOTSCABase + MELOTSCA1 * Math.Floor(centuryQuotient*1D/4D), 3);
            MELOTSYA = Math.Round(MELOTSYABase + MELOTSYA1 * Math.Floor(yearOfCentury*1D/4D), 3);

            MELOTS = MELOTSCA
                + MELOTSCA2[centuryQuotient%4] + MELOTSYA + MELOTSYA2[yearOfCentury%4];
            degreesPerDay = 360/trueDaysInYear;

            // January 1 2024: 0.559 - 82*0.985647 + 0.9105 gives about -79.354, which the next
            // line wraps to 280.646. Only values at or below zero get one 360 added; later uses
            // are periodic or subtract MELOTS back out.
            MELOTS = Math.Round(MELOTS + daysFromComparisonDate*degreesPerDay + MELOTSDA1, 3);
            MELOTS = MELOTS > 0 ? MELOTS : 360 + MELOTS;
            MELOTS *= ((Math.PI)/180);

            // For 2024 this sums to about 283.4 degrees after the table entries -2.58 and -0.03
            // are added.
            ELOPOTSCA = Math.Round(ELOPOTSCABase + ELOPOTSCA1*Math.Floor(centuryQuotient*1D/4),2);
            ELOPOTSYA = Math.Round(ELOPOTSYABase + ELOPOTSYA1 * Math.Floor(yearOfCentury*1D/4),2);

            ELOPOTSA = ELOPOTSCA
                + ELOPOTSCA2[centuryQuotient%4] + ELOPOTSYA + ELOPOTSYA2[yearOfCentury%4];
            ELOPOTSA *= ((Math.PI)/180);

            // January 1 2024 gives about 280.6 - 283.4, roughly -2.7 degrees, before feeding the
            // sine terms below.
            meanAnomaly
                = MELOTS - ELOPOTSA;

            double trueLongitude = MELOTS + elipseAdjustment*Math.Sin(meanAnomaly)
                       + Math.PI/9000*Math.Sin(meanAnomaly*2);

            double sunDeclination =
                    Math.Asin(Math.Sin(trueLongitude)*0.39777);


            double rightAscension
                = trueLongitude - Math.Atan(Math.Sin(trueLongitude*2)/(23.2377 + Math.Cos(trueLongitude*2)));



            // trueLongitude contains MELOTS plus small terms, so this difference stays a small
            // radian correction whatever wrap MELOTS received.
            equationOfTime = rightAscension - MELOTS;
            // An angle of 2π later maps to a full day, so 90 degrees is a quarter day, and each
            // degree of longitude shifts the event by 1/360 of a day; longitude 15 gives 75
            // degrees, or five hours.
            double meanTimeOfRise
                = (90 - TrialLongitude)*Math.PI/180;

            long rise
                = computePhenomenon(meanTimeOfRise, PhenomenonType.Visible, PhenomenonPhase.Rise, equationOfTime,
                                    latitudeRad, sunDeclination);
            long civilTwilightStart = computePhenomenon(meanTimeOfRise,
                                                           PhenomenonType.civilTwilight, PhenomenonPhase.Rise,
                                                           equationOfTime,
                                                           latitudeRad, sunDeclination);

            double meanTimeOfSet
                = (270 - TrialLongitude)*Math.PI/180;
            long set = computePhenomenon(meanTimeOfSet, PhenomenonType.Visible, PhenomenonPhase.Set, equationOfTime,
                                         latitudeRad, sunDeclination);

            long civilTwilightEnd = computePhenomenon(meanTimeOfSet,
                                                          PhenomenonType.civilTwilight, PhenomenonPhase.Set,
                                                          equationOfTime,
                                                          latitudeRad, sunDeclination);

            return new SunFact(date, trialZoneOffSetTicks, rise, set, civilTwilightStart, civilTwilightEnd);
        }

        /// <summary>
        /// Returns the event as ticks: the angle meanTime plus the signed hour-angle term plus the
        /// equation of time, as a fraction of 2π times Constants.TICKS_IN_DAY.
        /// </summary>
        private long computePhenomenon(double meanTime, PhenomenonType phenomenonType, PhenomenonPhase phase,
                                       double equationOfTime, double latitude, double sunDeclination)
        {
            double descent = 0;
            long sunEvent;
            double cosHA;

            switch (phenomenonType)
            {
                case PhenomenonType.Visible:
                    descent = SunRiseOrSetModifier;
                    break;
                case PhenomenonType.civilTwilight:
                    descent = civilTwilightModifier;
                    break;
                case PhenomenonType.nauticalTwilight:
                    descent = nauticalTwilightModifier;
                    break;
                case PhenomenonType.astronomicalTwilight:
                    descent = astronomicalTwilightModifier;
                    break;
            }

            // A larger descent raises cosHA, moving rise earlier and set later, and reaching the
            // limits below at lower latitudes.
            cosHA = (Math.Tan(latitude)*Math.Tan(sunDeclination)) + (descent)
                                                                           /Math.Cos(latitude)/Math.Cos(sunDeclination);

            // Outside [-1, 1] Math.Asin would give NaN, so both rise and set return the same fixed
            // value: TICKS_IN_DAY above 1 and 0 below -1.
            if (cosHA > 1)
            {
                return Constants.TICKS_IN_DAY;
            }
            if (cosHA < -1)
            {
                return 0;
            }

            int phaseSign = (phase == PhenomenonPhase.Rise) ? -1 : 1;

            // Recomputes the cosHA expression; its arcsine, in radians, is subtracted for Rise and
            // added for Set.
            double revolutionFraction = meanTime + Math.Asin(Math.Tan(latitude)*Math.Tan(sunDeclination) + descent
                                                                                                           /Math.Cos(
                                                                                                               latitude
                                                                                                               )
                                                                                                           /Math.Cos(
                                                                                                               sunDeclination
                                                                                                               ))
                                         *phaseSign
                                         + equationOfTime;
            // For example, a revolutionFraction of π/2 yields a quarter of TICKS_IN_DAY.
            sunEvent = (long) Math.Round(Constants.TICKS_IN_DAY*revolutionFraction/(Math.PI*2));

            return sunEvent;
        }

        public double getDefaultLongitude()
        {
            long trialZoneBaseOffSetTicks = TrialTimeZone.BaseUtcOffset.Ticks;
            // One hour is 36,000,000,000 ticks, so dividing by 2.4e9 gives 15 degrees per hour:
            // UTC+1 yields 15 and UTC-5 yields -75.
            return trialZoneBaseOffSetTicks/2400000000d;
        }

        public GregorianCalendar Calendar
        {
            get { return calendar; }
        }


        public SunFact[] SunFacts
        {
            get
            {
                // Builds the array on first read, using whatever settings are current at that
                // moment.
                if (sunFacts == null)
                {
                    calculate();
                }
                return sunFacts;
            }
        }

        public SunFact this[int dayOfYear]
        {
            get
            {
                if (sunFacts == null)
                {
                    calculate();
                }
                // Valid indexes run from 1 to the year's day count; 0 returns null and larger
                // values throw IndexOutOfRangeException.
                return sunFacts[dayOfYear];
            }
        }

        public double TrialLatitude
        {
            get { return trialLatitude; }
            set
            {
                trialLatitude = value;
                // Every assignment recomputes the whole year, even when the value is unchanged.
                calculate();
            }
        }

        public double TrialLongitude
        {
            get { return trialLongitude; }
            set
            {
                trialLongitude = value;
                calculate();
            }
        }

        public TimeZoneInfo TrialTimeZone
        {
            get { return trialTimeZone; }
            set
            {
                // The value must not be null. An equal zone leaves everything untouched; otherwise
                // the longitude is reset before calculate, discarding any TrialLongitude set
                // earlier.
                if (!value.Equals(trialTimeZone))
                {
                    trialTimeZone = value;
                    trialLongitude = getDefaultLongitude();
                    calculate();
                }
            }
        }

        public int Year
        {
            get { return year; }
            set
            {
                year = value;
                // The new year also changes the array length and the March 23 comparison date used
                // by calculateDay.
                calculate();
            }
        }
    }
}
