/*
 * Holds one day's sun facts, built once from raw tick values and then read through properties. The
 * constructor treats a pair of values that are both Constants.TICKS_IN_DAY, or both zero, as a day
 * with no such event, and stores zero for those times. Daylight and twilight lengths come from the
 * unshifted inputs, while only the stored rise, set and twilight times get the offset added. Tick
 * properties return the stored longs, and the matching ...Time properties wrap the same longs in a
 * DateTime.
 */
using System;

namespace AlveTor.SunShow
{
    public struct SunFact
    {
        /// <summary>
        /// The four event-time fields include the constructor's offset; the two ...TicksInDay
        /// lengths do not.
        /// </summary>
        private long civilTwilightStart;
        private long civilTwilightEnd;
        private DateTime date;
        private long daylightTicksInDay;
        private Boolean doesSunRiseAndSet;
        private Boolean doesCivilTwilightStartAndEnd;
        private long sunRise;
        private long sunSet;
        private long twilightTicksInDay;

        /// <summary>
        /// A default-constructed value leaves every field zero, so it reads as a day with no rise,
        /// set or civil twilight.
        /// </summary>
        public SunFact(DateTime date, long offset, long sunRise, long sunSet,
            long civilTwilightStart, long civilTwilightEnd)
        {
            this.date = date;
            // Process sun rise and sun set
            if (sunRise == Constants.TICKS_IN_DAY && sunSet == Constants.TICKS_IN_DAY)
            {
                this.sunRise = 0;
                this.sunSet = 0;
                this.doesSunRiseAndSet = false;
                this.daylightTicksInDay = Constants.TICKS_IN_DAY;
            }
            else if (sunRise == 0 && sunSet == 0)
            {
                this.sunRise = 0;
                this.sunSet = 0;
                this.doesSunRiseAndSet = false;
                this.daylightTicksInDay = 0;
            }
            else
            {
                this.sunRise = sunRise + offset;
                this.sunSet = sunSet + offset;
                this.doesSunRiseAndSet = true;
                // Uses the raw values, so the offset cancels out. With D = TICKS_IN_DAY, sunRise
                // D/4 and sunSet 3D/4 give D/2.
                this.daylightTicksInDay = sunSet - sunRise;
            }
            // Process civil twilight start and end
            if (civilTwilightStart == Constants.TICKS_IN_DAY && civilTwilightEnd == Constants.TICKS_IN_DAY)
            {
                this.civilTwilightStart = 0;
                this.civilTwilightEnd = 0;
                this.doesCivilTwilightStartAndEnd = false;
                if (Constants.TICKS_IN_DAY > this.daylightTicksInDay)
                {
                    this.twilightTicksInDay = Constants.TICKS_IN_DAY - this.daylightTicksInDay;
                }
                else
                {
                    this.twilightTicksInDay = 0;
                }
            }
            else if (civilTwilightStart == 0 && civilTwilightEnd == 0)
            {
                this.civilTwilightStart = 0;
                this.civilTwilightEnd = 0;
                this.doesCivilTwilightStartAndEnd = false;
                this.twilightTicksInDay = 0;
            }
            else
            {
                this.civilTwilightStart = civilTwilightStart + offset;
                this.civilTwilightEnd = civilTwilightEnd + offset;
                this.doesCivilTwilightStartAndEnd = true;
                // Twilight is the civil span minus daylight. Start D/5 and end 4D/5 span 3D/5, and
                // with D/2 of daylight that leaves D/10.
                this.twilightTicksInDay = civilTwilightEnd - civilTwilightStart - this.daylightTicksInDay;
            }
            // Caps the twilight length at one day for every branch above.
            if (this.twilightTicksInDay > Constants.TICKS_IN_DAY)
            {
                this.twilightTicksInDay = Constants.TICKS_IN_DAY;
            }
        }

        public DateTime Date
        {
            get { return this.date; }
        }

        public int DayOfYear
        {
            get { return this.Date.DayOfYear; }
        }

        public long DaylightTicksInDay
        {
            get { return this.daylightTicksInDay; }
        }

        public long TwilightTicksInDay 
        {
            get 
            { 
                return this.twilightTicksInDay; 
            }
            // The setter stores the value as given, without the constructor's cap.
            set { this.twilightTicksInDay = value; }
        }

        public DateTime DayLength
        {
            // The DateTime's Ticks equal the daylight length, so it carries a length rather than a
            // moment.
            get { return new DateTime(this.daylightTicksInDay); }
        }

        public long CivilTwilightStart
        {
            get { return this.civilTwilightStart; }
        }

        public DateTime CivilTwilightStartTime
        {
            get { return new DateTime(this.civilTwilightStart); }
        }

        public long CivilTwilightEnd
        {
            get { return this.civilTwilightEnd; }
        }

        public DateTime CivilTwilightEndTime
        {
            get { return new DateTime(this.civilTwilightEnd); }
        }

        public long SunRise
        {
            get { return this.sunRise; }
        }

        public DateTime SunRiseTime
        {
            get { return new DateTime(this.SunRise); }
        }

        public long SunSet
        {
            get { return this.sunSet; }
        }

        public DateTime SunSetTime
        {
            get { return new DateTime(this.SunSet); }
        }

        public Boolean DoesCivilTwilightStartAndEnd 
        {
            get { return this.doesCivilTwilightStartAndEnd; }
        }

        public Boolean DoesSunRiseAndSet 
        {
            get { return this.doesSunRiseAndSet; }
        }

        public int Year 
        {
            get { return this.Date.Year; }
        }
    }
}
