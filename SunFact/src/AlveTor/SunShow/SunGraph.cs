/*
 * Draws a year-long chart of sun data from a SunCalculator onto a WinForms control. OnPaint asks
 * the calculator for a SunFact for each day and maps the day number to x. It maps ticks within a
 * day to y, with zero at the bottom and TICKS_IN_DAY at the top. It then draws either total
 * daylight and twilight hours as whole lines, or rise, set and civil twilight times as lines that
 * drawLineSegments breaks wherever a day lacks the event. The public properties only set fields
 * that OnPaint reads, so a change shows on the next paint, which OnResize forces by invalidating.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace AlveTor.SunShow
{
    public class SunGraph : Control
    {
        /// <summary>
        /// Hours plots daily totals; RiseSet plots the time of each event.
        /// </summary>
        public enum GraphTypes
        {
            Hours,
            RiseSet
        }

        private SunCalculator calculator = null;
        private GraphTypes graphType = GraphTypes.Hours;
        private bool includeSunlight = true;
        private bool includeTwilight = true;
        private bool showLegend = true;
        /// <summary>
        /// 1-based day number where the vertical date line is drawn, scaled to x the same way as
        /// the data days.
        /// </summary>
        private int dayOfYear = 1;

        public SunGraph()
        {
        }

        public SunCalculator Calculator
        {
            get { return this.calculator; }
            set { this.calculator = value; }
        }

        public int DayOfYear
        {
            get { return this.dayOfYear; }
            set { this.dayOfYear = value; }
        }

        public GraphTypes GraphType
        {
            get { return this.graphType; }
            set { this.graphType = value; }
        }

        public bool IncludeSunlight
        {
            get { return this.includeSunlight; }
            set { this.includeSunlight = value; }
        }

        public bool IncludeTwilight
        {
            get { return this.includeTwilight; }
            set { this.includeTwilight = value; }
        }

        public bool ShowLegend
        {
            get { return this.showLegend; }
            set { this.showLegend = value; }
        }

        /// <summary>
        /// Nothing past the base call is drawn until a calculator is set. Layout is rebuilt from
        /// ClientRectangle on every paint, with fixed pixel margins around a plot area of width by
        /// height.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.calculator == null)
            {
                return;
            }
            // Every x position is left + width * day / daysInYear in integer arithmetic, so day
            // daysInYear lands on the plot's right edge.
            int daysInYear = this.calculator.Calendar.GetDaysInYear(this.calculator.Year);

            int left = 20; // Left margin
            int right = 5; // Right margin
            int bottom = 20; // Bottom margin 
            int top = 25; // Top margin

            float x, y;  // Points on which to draw
            int width = this.ClientRectangle.Width - (left + right);
            int height = this.ClientRectangle.Height - (top + bottom);

            // Colors we are going to use
            Brush darkRed = Brushes.DarkRed;
            Brush dimGray = Brushes.DimGray;
            Brush orange = Brushes.Orange;
            Brush oliveDrab = Brushes.OliveDrab;
            Brush purple = Brushes.Purple;
            Brush green = Brushes.Green;
            Brush black = Brushes.Black;
            Brush darkSlateBlue = Brushes.DarkSlateBlue;
            Brush brown = Brushes.Brown;
            Brush navy = Brushes.Navy;
            Brush background = Brushes.AliceBlue;
            Brush txt = Brushes.Black;

            Pen axisPen = new Pen(darkRed, 2);
            Pen dateRangePen = new Pen(dimGray, .5f);
            Pen sunlightPen = new Pen(orange, 3);
            Pen twilightPen = new Pen(oliveDrab, 3);
            Pen sunsetPen = new Pen(purple, 3);
            Pen twilightEndPen = new Pen(green, 3);
            Pen dayOfYearPen = new Pen(darkSlateBlue);
            Pen legendpen = new Pen(navy, 4);

            // This is the font we'll use for the scale
            Font small = new Font("Microsoft Sans Serif", 8.25f);
            // This is the font we'll use for the title
            Font title = new Font("Microsoft Sans Serif", 10, FontStyle.Bold);
            // And this font is lighter than the title
            Font legendFont = new Font("Microsoft Sans Serif", 8.25f);
            // The format for anything written
            StringFormat format = new StringFormat();
            // Align it to the left
            format.Alignment = StringAlignment.Near;

            // Labels for each month of the year
            int monthsInYear = DateTimeFormatInfo.CurrentInfo.Calendar.GetMonthsInYear(this.calculator.Year);
            string[] monthNames = DateTimeFormatInfo.CurrentInfo.AbbreviatedMonthNames;
            // This will be common for all the below names
            y = this.ClientRectangle.Height - bottom + 3;

            int loop, i;
            for (loop = 0; loop < monthsInYear; loop++)
            {
                // Each label starts at the x of its month's first day. With 365 days, a width of
                // 730 and a left margin of 20, a month starting on day 60 lands at 20 + 120 = 140.
                i = new DateTime(this.calculator.Year, loop + 1, 1).DayOfYear;
                x = left + (width * i / daysInYear);
                e.Graphics.DrawString(monthNames[loop], small, black, x, y, format);
            }

            x = left - 2;
            // We reverse the loop here
            format.Alignment = StringAlignment.Far;
            // Draws grid lines every two hours, from 24 at the top down to 0 at the bottom.
            // Integer division puts 12 at top + height / 2 + 1. Labels are right-aligned just left
            // of the axis and lifted 6 pixels to sit beside their line.
            for (i = 24; i >= 0; i -= 2)
            {
                y = top + (height * (24 - i) / 24) + 1;
                e.Graphics.DrawString(i.ToString(), small, black, x, y - 6, format);
                e.Graphics.DrawLine(dateRangePen, left + 1, y, left + width, y);
            }

            // The vertical axis runs along the left margin and the horizontal one along the bottom
            // of the plot.
            e.Graphics.DrawLine(axisPen, left, top + 1, left, top + height + 1);
            e.Graphics.DrawLine(axisPen, left, top + height + 1, left + width, top + height + 1);

            // Marks the selected day with the same x mapping used for the data points.
            x = left + width * DayOfYear / daysInYear;
            e.Graphics.DrawLine(dayOfYearPen, x, top + 1, x, top + height);

            // Inspect the user selction so we can draw 
            // the title and correct data lines
            StringBuilder title_text = new StringBuilder();
            // With both series on, Hours mode gives "Total Sunlight & Twilight Hours"; with
            // neither on, it gives "Total Hours".
            switch (this.GraphType)
            {
                case GraphTypes.Hours:
                    title_text.Append("Total ").Append(this.getTitleContents())
                        .Append("Hours");
                    break;
                case GraphTypes.RiseSet:
                    title_text.Append(this.getTitleContents()).Append(" Events");
                    break;
            }

            format.Alignment = StringAlignment.Near;
            e.Graphics.DrawString(title_text.ToString(), title, brown, left + 1, 3, format);

            // Each array has one slot per day at index day - 1. Slots left unset stay
            // PointF.Empty, which drawLineSegments treats as a gap.
            PointF[] sunLight = new PointF[daysInYear];
            PointF[] twilight = new PointF[daysInYear];
            PointF[] sunSet = new PointF[daysInYear];
            PointF[] twilightEnd = new PointF[daysInYear];
            SunFact sunFact;

            switch (this.GraphType)
            {
                case GraphTypes.Hours:
                    // Every day gets a point in each enabled series, so DrawLines can take the
                    // whole array. The calculator is indexed by the same 1-based day number used
                    // for x.
                    for (loop = 1; loop <= daysInYear; loop++)
                    {
                        sunFact = this.calculator[loop];
                        x = left + (width * loop / daysInYear);
                        if (this.IncludeSunlight)
                        {
                            // The multiply runs in long before the divide, so no precision is
                            // lost. Full daylight maps to top, none to top + height, and half a
                            // day to top + height / 2.
                            y = top + (height * (Constants.TICKS_IN_DAY - sunFact.DaylightTicksInDay)
                                        / Constants.TICKS_IN_DAY);
                            sunLight[loop - 1] = new PointF(x, y);
                        }
                        if (this.IncludeTwilight)
                        {
                            y = top + (height * (Constants.TICKS_IN_DAY - sunFact.TwilightTicksInDay)
                                        / Constants.TICKS_IN_DAY);
                            twilight[loop - 1] = new PointF(x, y);
                        }
                    }
                    // Arrays for disabled series are never filled and never drawn.
                    if (this.IncludeSunlight)
                    {
                        e.Graphics.DrawLines(sunlightPen, sunLight);
                    }
                    if (this.IncludeTwilight)
                    {
                        e.Graphics.DrawLines(twilightPen, twilight);
                    }
                    break;
                case GraphTypes.RiseSet:
                    for (loop = 1; loop <= daysInYear; loop++)
                    {
                        sunFact = this.calculator[loop];
                        x = left + (width * loop / daysInYear);
                        // Days without the event leave their slot empty, so the line breaks there
                        // instead of running to the origin. The offset-shifted times are used, and
                        // larger tick values plot higher, which matches the hour scale.
                        if (this.IncludeSunlight && sunFact.DoesSunRiseAndSet)
                        {
                            y = top + height * (Constants.TICKS_IN_DAY - sunFact.SunRise) / Constants.TICKS_IN_DAY;
                            sunLight[loop - 1] = new PointF(x, y);
                            y = top + height * (Constants.TICKS_IN_DAY - sunFact.SunSet) / Constants.TICKS_IN_DAY;
                            sunSet[loop - 1] = new PointF(x, y);
                        }
                        if (this.IncludeTwilight && sunFact.DoesCivilTwilightStartAndEnd)
                        {
                            y = top + height * (Constants.TICKS_IN_DAY - sunFact.CivilTwilightStart) / Constants.TICKS_IN_DAY;
                            twilight[loop - 1] = new PointF(x, y);
                            y = top + height * (Constants.TICKS_IN_DAY - sunFact.CivilTwilightEnd) / Constants.TICKS_IN_DAY;
                            twilightEnd[loop - 1] = new PointF(x, y);
                        }
                    }
                    // Each event gets its own pen and is drawn as separate runs between gaps.
                    if (this.IncludeSunlight)
                    {
                        this.drawLineSegments(e.Graphics, sunlightPen, sunLight);
                        this.drawLineSegments(e.Graphics, sunsetPen, sunSet);
                    }
                    if (this.IncludeTwilight)
                    {
                        this.drawLineSegments(e.Graphics, twilightPen, twilight);
                        this.drawLineSegments(e.Graphics, twilightEndPen, twilightEnd);
                    }
                    break;
            }

            // The legend box is pinned to the top-right corner of the plot and sized by the number
            // of rows it will hold.
            if (this.ShowLegend)
            {
                // Align it to the left
                format.Alignment = StringAlignment.Near;

                int legendWidth = 140;
                int legendLineWidth = 15;
                int legendPadding = 4;
                int legendTopPadding = 3;
                int legendIndent = 16;
                int legendTextSpacing = 2;
                // Starts at one for the Date Line row, which is always present. Each enabled
                // series adds one row in Hours mode and two (start and end) in RiseSet mode. With
                // both series on in RiseSet, 5 rows give a height of 5 * 15 + 2 * 3 = 81.
                int lineCount = 1;

                if (this.IncludeSunlight)
                {
                    lineCount += GraphType == GraphTypes.Hours ? 1 : 2;
                }
                if (this.IncludeTwilight)
                {
                    lineCount += GraphType == GraphTypes.Hours ? 1 : 2;
                }

                x = width + left - legendWidth;
                y = top + 1;
                int legendHeight = lineCount * legendLineWidth + 2 * legendTopPadding;
                // The fill comes after the border, so it paints over the part of the 4-pixel
                // border that lies inside the rectangle.
                e.Graphics.DrawRectangle(legendpen, x, y, legendWidth, legendHeight);
                e.Graphics.FillRectangle(background, x, y, legendWidth, legendHeight);

                float legendlinex = x + legendPadding;
                float legendtextx = legendlinex + legendIndent + legendTextSpacing;
                float legendliney = y + legendTopPadding + 1;

                // The Date Line sample is a short vertical stroke centred in the indent, matching
                // the vertical date marker in the plot.
                e.Graphics.DrawLine(dayOfYearPen, legendlinex + legendIndent / 2, legendliney,
                    legendlinex + legendIndent / 2, legendliney + legendLineWidth - 5);
                e.Graphics.DrawString("Date Line", legendFont, txt, legendtextx,
                    legendliney, format);
                switch (this.GraphType)
                {
                    case GraphTypes.Hours:
                        if (this.IncludeSunlight)
                        {
                            // Each row first moves down by legendLineWidth. Its sample line sits
                            // 15 / 2 = 7 pixels into the row, while its text aligns to the row's
                            // top.
                            legendliney += legendLineWidth;
                            e.Graphics.DrawLine(sunlightPen, legendlinex, legendliney + legendLineWidth / 2,
                                legendlinex + legendIndent, legendliney + legendLineWidth / 2);
                            e.Graphics.DrawString("Total Hours Of Sunlight", legendFont, txt,
                                legendtextx, legendliney, format);
                        }
                        if (this.IncludeTwilight)
                        {
                            legendliney += legendLineWidth;
                            e.Graphics.DrawLine(twilightPen, legendlinex, legendliney + legendLineWidth / 2,
                                legendlinex + legendIndent, legendliney + legendLineWidth / 2);
                            e.Graphics.DrawString("Total Hours Of Twilight", legendFont, txt,
                                legendtextx, legendliney, format);
                        }
                        break;
                    case GraphTypes.RiseSet:
                        if (this.IncludeSunlight)
                        {
                            legendliney += legendLineWidth;
                            e.Graphics.DrawLine(sunlightPen, legendlinex, legendliney + legendLineWidth / 2,
                                legendlinex + legendIndent, legendliney + legendLineWidth / 2);
                            e.Graphics.DrawString("Sun Rise", legendFont, txt,
                                legendtextx, legendliney, format);

                            legendliney += legendLineWidth;
                            e.Graphics.DrawLine(sunsetPen, legendlinex, legendliney + legendLineWidth / 2,
                                legendlinex + legendIndent, legendliney + legendLineWidth / 2);
                            e.Graphics.DrawString("Sun Set", legendFont, txt,
                                legendtextx, legendliney, format);
                        }
                        if (this.IncludeTwilight)
                        {
                            legendliney += legendLineWidth;
                            e.Graphics.DrawLine(twilightPen, legendlinex, legendliney + legendLineWidth / 2,
                                legendlinex + legendIndent, legendliney + legendLineWidth / 2);
                            e.Graphics.DrawString("Start Of Civil Twilight", legendFont, txt,
                                legendtextx, legendliney, format);

                            legendliney += legendLineWidth;
                            e.Graphics.DrawLine(twilightEndPen, legendlinex, legendliney + legendLineWidth / 2,
                                legendlinex + legendIndent, legendliney + legendLineWidth / 2);
                            e.Graphics.DrawString("End Of Civil Twilight", legendFont, txt,
                                legendtextx, legendliney, format);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Splits points into runs of consecutive non-empty entries and draws each run on its own.
        /// For [A, B, empty, C, D, E] it draws indices 0-1 and then 3-5.
        /// </summary>
        protected void drawLineSegments(Graphics graphics, Pen pen, PointF[] points)
        {
            int segmentStart = -1;
            int segmentLength = 0;
            for (int loop = 0; loop < points.Length; loop++)
            {
                if (points[loop].IsEmpty)
                {
                    if (segmentLength > 0) // Save to DrawLines
                    {
                        this.drawLineSegment(graphics, pen, points, segmentStart, segmentLength);
                        segmentStart = -1;
                        segmentLength = 0;
                    }
                }
                else
                {
                    if (segmentLength == 0)
                    {
                        segmentStart = loop;
                    }
                    segmentLength++;
                }
            }
            // Draws a run that reaches the end of the array, since no trailing empty point closes
            // it.
            if (segmentLength > 0) // Save to DrawLines
            {
                this.drawLineSegment(graphics, pen, points, segmentStart, segmentLength);
            }
        }

        /// <summary>
        /// Copies the run into its own array because DrawLines takes a whole array. A one-point run
        /// is skipped, since DrawLines needs at least two points, so an isolated day shows no mark.
        /// </summary>
        protected void drawLineSegment(Graphics graphics, Pen pen, PointF[] points, int startIndex,
            int length)
        {
            PointF[] segment = new PointF[length];
            int i = startIndex;
            for (int loop = 0; loop < length; loop++)
            {
                segment[loop] = points[i];
                i++;
            }
            try
            {
                if (segment.Length > 1)
                {
                    graphics.DrawLines(pen, segment);
                }
            }
            catch (Exception error)
            {
                throw error;
            }
        }

        /// <summary>
        /// Joins the enabled series names with "&amp; ". The ref flag passed to addTitleItem turns
        /// false after the first item. Each item ends in a space, so both series give "Sunlight
        /// &amp; Twilight " and neither gives an empty string.
        /// </summary>
        private string getTitleContents()
        {
            StringBuilder returnStr = new StringBuilder();
            Boolean isFirstInstance = true;
            if (this.IncludeSunlight)
            {
                returnStr.Append(this.addTitleItem("Sunlight", ref isFirstInstance));
            }
            if (this.IncludeTwilight)
            {
                returnStr.Append(this.addTitleItem("Twilight", ref isFirstInstance));
            }
            return returnStr.ToString();
        }

        private string addTitleItem(string item, ref Boolean isFirst)
        {
            if (isFirst)
            {
                isFirst = false;
                return item + " ";
            }
            else
            {
                return "& " + item + " ";
            }
        }

        /// <summary>
        /// Replaces the default background with a white-to-light-sky-blue gradient at 125 degrees
        /// across the client area. The brush and pen are created on each call and disposed here.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            System.Drawing.Drawing2D.LinearGradientBrush lgb =
                new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, Color.White, Color.LightSkyBlue,
                125);
            Pen bpen = new Pen(lgb);
            pevent.Graphics.DrawRectangle(bpen, this.ClientRectangle);
            pevent.Graphics.FillRectangle(lgb, this.ClientRectangle);
            bpen.Dispose();
            lgb.Dispose();
        }

        /// <summary>
        /// The whole layout depends on the client size, so a resize invalidates the control to
        /// force a full repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }
    }
}
