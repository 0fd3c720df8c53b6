namespace AlveTor.SunShow
{
    /// <summary>
    /// Values shared by the sun facts and the graph.
    /// </summary>
    public class Constants
    {
        // The ticks in one day: 24 hours of 36,000,000,000 ticks.
        public const long TICKS_IN_DAY = 864000000000L;
    }
}
