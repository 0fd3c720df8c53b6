/*
 * Shows a window where the user picks a date, latitude, longitude and time zone, and sees sunrise,
 * sunset, civil twilight and day length for that choice beside a graph. One shared calculator
 * holds the trial location, zone and year. Each slider or combo box handler writes its value into
 * that calculator, refreshes the text boxes from the calculator's entry for the selected day, and
 * invalidates the graph. Location and zone handlers also write the settings. Layout handlers
 * stretch the group boxes with the window and place tick labels under the track bars in proportion
 * to their ranges. The calculator and month labels must exist before InitializeComponent, because
 * dateTrackBar_Layout reads both.
 */
using System;

using System.Drawing;

using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using AlveTor.General;


namespace AlveTor.SunShow {
	/// <summary>
	/// Owns the calculator, the settings and the graph. Every user control routes its change
	/// through the calculator before anything is redrawn.
	/// </summary>
	public class SunShowForm : System.Windows.Forms.Form {
		private System.Windows.Forms.GroupBox dateGroupBox;
		private System.Windows.Forms.TrackBar dateTrackBar;
		private System.Windows.Forms.GroupBox latitudeGroupBox;
		private System.Windows.Forms.TrackBar latitudeTrackBar;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox trialDateGroupBox;
		private System.Windows.Forms.TextBox sunRiseTextBox;
		private System.Windows.Forms.TextBox dayLengthTextBox;
		private System.Windows.Forms.Label dayLengthLabel;
		private System.Windows.Forms.Label sunSetLabel;
		private System.Windows.Forms.Label sunRiseLabel;
		private System.Windows.Forms.TextBox sunSetTextBox;
		private System.Windows.Forms.TextBox latitudeTextBox;
		private System.Windows.Forms.Label latitudeLabel;
		private System.Windows.Forms.TextBox longitudeTextBox;
		private System.Windows.Forms.Label longitudeLabel;
		private System.Windows.Forms.Label timeZoneLabel;
		private System.Windows.Forms.GroupBox longitudeGroupBox;
		private System.Windows.Forms.Label longitudeRightLabel;
		private System.Windows.Forms.ComboBox timeZoneComboBox;
		private System.Windows.Forms.Label longitudeLeftLabel;
		private System.Windows.Forms.TrackBar longitudeTrackBar;
		private System.Windows.Forms.Label longitudeCenterLabel;
		private System.Windows.Forms.Label daylightSavingLabel;
		/// <summary>
		/// Holds one label per month of the calculator's year. Each label is a child of
		/// dateTrackBar and is placed by dateTrackBar_Layout at that month's first day.
		/// </summary>
		private System.Windows.Forms.Label[] monthLabels;
		private System.Windows.Forms.Label latitudeLabel2;
		private System.Windows.Forms.Label latitudeLabel4;
		private System.Windows.Forms.Label latitudeLabel1;
		private System.Windows.Forms.Label latitudeLabel5;
		private System.Windows.Forms.Label latitudeLabel3;
		private System.Windows.Forms.Label timeZoneComboBoxLabel;
		/// <summary>
		/// Draws from the same calculator as the text boxes. Its DayOfYear follows the date slider.
		/// </summary>
		private SunGraph graph;
		private System.Windows.Forms.TextBox civilTwilightStartTextBox;
		private System.Windows.Forms.Label civilTwilightEndLabel;
		private System.Windows.Forms.Label civilTwilightStartLabel;
		private System.Windows.Forms.TextBox civilTwilightEndTextBox;
		private MainMenu generalMainMenu;
		private MenuItem graphTypeMenuItem;
		private MenuItem hoursMenuItem;
		private MenuItem graphContentsMenuItem;
		private MenuItem sunlightContentsMenuItem;
		private MenuItem twilightContentsMenuItem;
		private MenuItem aboutMenuItem;
		private MenuItem riseSetMenuItem;
		private MenuItem graphMenuItem;
		private MenuItem helpMenuItem;
		private Button legendButton;

		/// <summary>
		/// Holds the trial latitude, longitude, time zone, year and calendar. Every ValueChanged
		/// handler writes to it, and refreshSunFacts and the layout handlers read from it.
		/// </summary>
		private SunCalculator calculator;
		/// <summary>
		/// Is built on the calculator and written after each latitude, longitude or zone change.
		/// </summary>
		private SunSettings settings;



		/// <summary>
		/// The splash is shown and repainted by hand because no message loop runs until
		/// Application.Run. The month labels are built before InitializeComponent but can only be
		/// added once dateTrackBar exists.
		/// </summary>
		public SunShowForm() {
			Form splashForm = new SunSplash();
			splashForm.Show();
			splashForm.Refresh();
			this.calculator = new SunCalculator();
			this.settings = new SunSettings(this.calculator);
			// The month count comes from the current culture's calendar for the calculator's year.
			// The names come from the same culture and are indexed by the same month number.
			int numberOfMonths = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar.GetMonthsInYear(calculator.Year);
			string[] abbreviatedMonthNames = System.Globalization.DateTimeFormatInfo.CurrentInfo.AbbreviatedMonthNames;
			this.monthLabels = new Label[numberOfMonths];
			for(int iMonth = 0; iMonth < numberOfMonths; iMonth++) {
				Label thisLabel = new Label();
				this.monthLabels[iMonth]=thisLabel;
				// This location is a placeholder; dateTrackBar_Layout sets the real X.
				thisLabel.Location = new System.Drawing.Point(12, 30);
				thisLabel.Name = abbreviatedMonthNames[iMonth] + "Label";
				thisLabel.Size = new System.Drawing.Size(40, 14);
				thisLabel.TabIndex = 4;
				thisLabel.Text = abbreviatedMonthNames[iMonth];
			}

			InitializeComponent();
			// Layout is held off so the month labels are placed once, on ResumeLayout(true).
			dateTrackBar.SuspendLayout();
			for (int iMonth = 0; iMonth < numberOfMonths; iMonth++) {
				this.dateTrackBar.Controls.Add(this.monthLabels[iMonth]);
			}
			this.dateTrackBar.ResumeLayout(true);
			// Set after InitializeComponent, which leaves Calculator null.
			this.graph.Calculator = this.calculator;
			// Matches riseSetMenuItem, which the designer marks as checked while leaving the graph
			// on Hours.
			this.graph.GraphType = SunGraph.GraphTypes.RiseSet;
			// The combo box holds the TimeZoneInfo objects themselves. DisplayMember shows their
			// DisplayName, and the handler casts SelectedItem back to TimeZoneInfo.
			ReadOnlyCollection<TimeZoneInfo> systemTimeZones = TimeZoneInfo.GetSystemTimeZones();
			this.timeZoneComboBox.Items.Clear();
			foreach (TimeZoneInfo thisTimeZone in systemTimeZones) {
				this.timeZoneComboBox.Items.Add(thisTimeZone);
				// Selecting the item raises SelectedIndexChanged, which sets the trial zone,
				// rebuilds the longitude range and writes the settings.
				if (thisTimeZone.Id == this.calculator.TrialTimeZone.Id) {
					this.timeZoneComboBox.SelectedItem = thisTimeZone;
				}
			}
			// Called again even though SelectedIndexChanged already does it, so the range is also
			// set when no system zone has the calculator's zone id.
			this.initializeLongitudeTrackBar();
			// This is 365 or 366, set before Value so that day 366 of a leap year is accepted. The
			// designer's Maximum is 365.
			this.dateTrackBar.Maximum = this.calculator.Calendar.GetDaysInYear(this.calculator.Year);
			// Setting Value raises ValueChanged, which fills in the sun facts for today.
			this.dateTrackBar.Value = DateTime.Today.DayOfYear;
			// Set directly as well, because TrackBar raises ValueChanged only when the value
			// differs, and the designer starts it at 335.
			this.graph.DayOfYear = DateTime.Today.DayOfYear;
			// Latitude is kept in tenths of a degree, so 42.5 becomes 425.
			this.latitudeTrackBar.Value = (int)(this.calculator.TrialLatitude*10);
			splashForm.Close();
		}
		protected void initializeLongitudeTrackBar() {
			// The cast truncates toward zero, so a default of -74.9 gives a center of -74.
			int center = (int) this.calculator.getDefaultLongitude();
			// The track bar holds tenths of a degree and spans 30° either side of the zone's
			// default longitude. A center of -75 gives -1050 to -450, which is -105.0° to -45.0°.
			this.longitudeTrackBar.Minimum = center * 10 - 300;
			this.longitudeTrackBar.Maximum = center * 10 + 300;
			// Minimum/10 is exact because both ends are multiples of 10. The left text reads "105°
			// West" and the right text reverses the order to "West 45°" so both read outward from
			// the center.
			string[] thisLabel =  this.getLongitudeLabels(this.longitudeTrackBar.Minimum/10);
			this.longitudeLeftLabel.Text = thisLabel[0] + " " + thisLabel[1];
			thisLabel =  this.getLongitudeLabels(center);
			this.longitudeCenterLabel.Text = thisLabel[0].Trim();
			thisLabel =  this.getLongitudeLabels(this.longitudeTrackBar.Maximum/10);
			this.longitudeRightLabel.Text = thisLabel[1] + " " + thisLabel[0];
			// The range is set first because a TrackBar rejects a Value outside Minimum..Maximum.
			// TrialLongitude must lie within 30° of the zone's default longitude.
			this.longitudeTrackBar.Value = (int)(this.calculator.TrialLongitude * 10);
		}
		/// <summary>
		/// Returns two strings: the magnitude with a degree sign, then "West" for negative, "East"
		/// for positive or an empty string at zero. A value past ±180 is wrapped once first, so
		/// -190 becomes 170 East.
		/// </summary>
		protected string[] getLongitudeLabels(double longitude) {
			string[] result = new string[2];
			double thisLongitude = longitude;
			if(longitude < -180) {thisLongitude = 180 + (longitude + 180);}
			// Wraps past the date line, so 190 becomes -170 and shows as "170° West".
			if(longitude > 180) {thisLongitude = -180 + (longitude - 180);}
			// Uses default double formatting, so 105 shows as "105°" and 74.5 as "74.5°".
			result[0] = Math.Abs(thisLongitude) + "°";
			if (thisLongitude < 0) {
				result[1] = "West";
			} else if(thisLongitude > 0) {
				result[1] = "East";
			} else {
				result[1] = "";
			}
			return result;
		}
		protected void refreshSunFacts() {
			// The calculator is indexed by the slider's day of year, 1 to 365 or 366. The fact it
			// returns carries the date that the DST test further down uses.
			SunFact sunFact = this.calculator[dateTrackBar.Value];
			this.trialDateGroupBox.Text = sunFact.Date.ToString("MMMM d");
			// Uses default number formatting with the sign dropped, so -33.9 shows "33.9° South"
			// and 0 shows "0°" with no side.
			this.latitudeTextBox.Text = Math.Abs(this.calculator.TrialLatitude).ToString()+"°";
			if(this.calculator.TrialLatitude < 0) {
				this.latitudeTextBox.Text += " South";
			} else if(this.calculator.TrialLatitude > 0) {
				this.latitudeTextBox.Text += " North";
			}
			
			string[] thisLabel =  this.getLongitudeLabels(this.calculator.TrialLongitude);
			this.longitudeTextBox.Text = thisLabel[0] + " " + thisLabel[1];
			// When the sun neither rises nor sets on that date, both boxes show "n/a" rather than
			// a time.
			if(sunFact.DoesSunRiseAndSet){
				this.sunSetTextBox.Text = sunFact.SunSetTime.ToLongTimeString();
				this.sunRiseTextBox.Text = sunFact.SunRiseTime.ToLongTimeString();
			} else {
				this.sunSetTextBox.Text = "n/a";
				this.sunRiseTextBox.Text = "n/a";
			}
			// Twilight is tested separately from sunrise, so one pair can show times while the
			// other shows "n/a".
			if(sunFact.DoesCivilTwilightStartAndEnd){
				this.civilTwilightStartTextBox.Text = sunFact.CivilTwilightStartTime.ToLongTimeString();
				this.civilTwilightEndTextBox.Text = sunFact.CivilTwilightEndTime.ToLongTimeString();
			} else {
				this.civilTwilightStartTextBox.Text = "n/a";
				this.civilTwilightEndTextBox.Text = "n/a";
			}
			// A span of exactly one day has a zero hours component, so a full day of light is
			// written out as 24:00:00 by hand.
			if(sunFact.DayLength.Ticks == TimeSpan.TicksPerDay) {
				this.dayLengthTextBox.Text = "24:00:00";
			} else {
				this.dayLengthTextBox.Text =  sunFact.DayLength.ToString("H:mm:ss");
			}
			// DST is tested on the shown date, so the zone name changes as the date slider moves.
			if(this.calculator.TrialTimeZone.IsDaylightSavingTime(sunFact.Date)) {
				this.daylightSavingLabel.Visible = true;
				this.timeZoneLabel.Text = this.calculator.TrialTimeZone.DaylightName;
			}else {
				this.daylightSavingLabel.Visible = false;
				this.timeZoneLabel.Text = this.calculator.TrialTimeZone.StandardName;
			}
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {

			try {
				// Any exception that escapes the message loop goes to the shared error handler
				// rather than ending unreported.
				Application.Run(new SunShowForm());
			} catch (Exception e) {
				StandardErrorHandler.ProcessError(e);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// components owns the main menu, which was created with it. The finalizer path, with
			// disposing false, touches no managed members.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SunShowForm));
			this.dateGroupBox = new System.Windows.Forms.GroupBox();
			this.dateTrackBar = new System.Windows.Forms.TrackBar();
			this.latitudeGroupBox = new System.Windows.Forms.GroupBox();
			this.latitudeLabel2 = new System.Windows.Forms.Label();
			this.latitudeLabel4 = new System.Windows.Forms.Label();
			this.latitudeLabel1 = new System.Windows.Forms.Label();
			this.latitudeLabel5 = new System.Windows.Forms.Label();
			this.latitudeLabel3 = new System.Windows.Forms.Label();
			this.latitudeTrackBar = new System.Windows.Forms.TrackBar();
			this.trialDateGroupBox = new System.Windows.Forms.GroupBox();
			this.civilTwilightStartTextBox = new System.Windows.Forms.TextBox();
			this.civilTwilightEndTextBox = new System.Windows.Forms.TextBox();
			this.civilTwilightEndLabel = new System.Windows.Forms.Label();
			this.civilTwilightStartLabel = new System.Windows.Forms.Label();
			this.daylightSavingLabel = new System.Windows.Forms.Label();
			this.timeZoneLabel = new System.Windows.Forms.Label();
			this.longitudeTextBox = new System.Windows.Forms.TextBox();
			this.longitudeLabel = new System.Windows.Forms.Label();
			this.latitudeTextBox = new System.Windows.Forms.TextBox();
			this.latitudeLabel = new System.Windows.Forms.Label();
			this.sunRiseTextBox = new System.Windows.Forms.TextBox();
			this.dayLengthTextBox = new System.Windows.Forms.TextBox();
			this.dayLengthLabel = new System.Windows.Forms.Label();
			this.sunSetLabel = new System.Windows.Forms.Label();
			this.sunRiseLabel = new System.Windows.Forms.Label();
			this.sunSetTextBox = new System.Windows.Forms.TextBox();
			this.longitudeGroupBox = new System.Windows.Forms.GroupBox();
			this.longitudeCenterLabel = new System.Windows.Forms.Label();
			this.timeZoneComboBoxLabel = new System.Windows.Forms.Label();
			this.timeZoneComboBox = new System.Windows.Forms.ComboBox();
			this.longitudeRightLabel = new System.Windows.Forms.Label();
			this.longitudeLeftLabel = new System.Windows.Forms.Label();
			this.longitudeTrackBar = new System.Windows.Forms.TrackBar();
			this.graph = new SunGraph();
			this.generalMainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.graphMenuItem = new System.Windows.Forms.MenuItem();
			this.graphTypeMenuItem = new System.Windows.Forms.MenuItem();
			this.hoursMenuItem = new System.Windows.Forms.MenuItem();
			this.riseSetMenuItem = new System.Windows.Forms.MenuItem();
			this.graphContentsMenuItem = new System.Windows.Forms.MenuItem();
			this.sunlightContentsMenuItem = new System.Windows.Forms.MenuItem();
			this.twilightContentsMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuItem = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.legendButton = new System.Windows.Forms.Button();
			this.dateGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dateTrackBar)).BeginInit();
			this.latitudeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.latitudeTrackBar)).BeginInit();
			this.trialDateGroupBox.SuspendLayout();
			this.longitudeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.longitudeTrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// dateGroupBox
			// 
			this.dateGroupBox.Controls.Add(this.dateTrackBar);
			this.dateGroupBox.Location = new System.Drawing.Point(4, 380);
			this.dateGroupBox.Name = "dateGroupBox";
			this.dateGroupBox.Size = new System.Drawing.Size(732, 68);
			this.dateGroupBox.TabIndex = 4;
			this.dateGroupBox.TabStop = false;
			this.dateGroupBox.Text = "Date";
			// 
			// dateTrackBar
			// 
			this.dateTrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTrackBar.LargeChange = 7;
			this.dateTrackBar.Location = new System.Drawing.Point(3, 16);
			this.dateTrackBar.Maximum = 365;
			this.dateTrackBar.Minimum = 1;
			this.dateTrackBar.Name = "dateTrackBar";
			this.dateTrackBar.Size = new System.Drawing.Size(726, 49);
			this.dateTrackBar.TabIndex = 1;
			this.dateTrackBar.Value = 335;
			this.dateTrackBar.ValueChanged += new System.EventHandler(this.dateTrackBar_ValueChanged);
			this.dateTrackBar.Layout += new System.Windows.Forms.LayoutEventHandler(this.dateTrackBar_Layout);
			// 
			// latitudeGroupBox
			// 
			this.latitudeGroupBox.Controls.Add(this.latitudeLabel2);
			this.latitudeGroupBox.Controls.Add(this.latitudeLabel4);
			this.latitudeGroupBox.Controls.Add(this.latitudeLabel1);
			this.latitudeGroupBox.Controls.Add(this.latitudeLabel5);
			this.latitudeGroupBox.Controls.Add(this.latitudeLabel3);
			this.latitudeGroupBox.Controls.Add(this.latitudeTrackBar);
			this.latitudeGroupBox.Location = new System.Drawing.Point(4, 448);
			this.latitudeGroupBox.Name = "latitudeGroupBox";
			this.latitudeGroupBox.Size = new System.Drawing.Size(732, 68);
			this.latitudeGroupBox.TabIndex = 11;
			this.latitudeGroupBox.TabStop = false;
			this.latitudeGroupBox.Text = "Latitude";
			// 
			// latitudeLabel2
			// 
			this.latitudeLabel2.Location = new System.Drawing.Point(176, 48);
			this.latitudeLabel2.Name = "latitudeLabel2";
			this.latitudeLabel2.Size = new System.Drawing.Size(26, 12);
			this.latitudeLabel2.TabIndex = 10;
			this.latitudeLabel2.Text = "45°";
			this.latitudeLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// latitudeLabel4
			// 
			this.latitudeLabel4.Location = new System.Drawing.Point(528, 48);
			this.latitudeLabel4.Name = "latitudeLabel4";
			this.latitudeLabel4.Size = new System.Drawing.Size(26, 12);
			this.latitudeLabel4.TabIndex = 9;
			this.latitudeLabel4.Text = "45°";
			this.latitudeLabel4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// latitudeLabel1
			// 
			this.latitudeLabel1.Location = new System.Drawing.Point(8, 48);
			this.latitudeLabel1.Name = "latitudeLabel1";
			this.latitudeLabel1.Size = new System.Drawing.Size(96, 12);
			this.latitudeLabel1.TabIndex = 8;
			this.latitudeLabel1.Text = "90° South";
			// 
			// latitudeLabel5
			// 
			this.latitudeLabel5.Location = new System.Drawing.Point(624, 48);
			this.latitudeLabel5.Name = "latitudeLabel5";
			this.latitudeLabel5.Size = new System.Drawing.Size(96, 12);
			this.latitudeLabel5.TabIndex = 7;
			this.latitudeLabel5.Text = "North 90°";
			this.latitudeLabel5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// latitudeLabel3
			// 
			this.latitudeLabel3.Location = new System.Drawing.Point(358, 48);
			this.latitudeLabel3.Name = "latitudeLabel3";
			this.latitudeLabel3.Size = new System.Drawing.Size(24, 12);
			this.latitudeLabel3.TabIndex = 6;
			this.latitudeLabel3.Text = "0°";
			this.latitudeLabel3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// latitudeTrackBar
			// 
			this.latitudeTrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.latitudeTrackBar.LargeChange = 15;
			this.latitudeTrackBar.Location = new System.Drawing.Point(3, 16);
			this.latitudeTrackBar.Maximum = 900;
			this.latitudeTrackBar.Minimum = -900;
			this.latitudeTrackBar.Name = "latitudeTrackBar";
			this.latitudeTrackBar.Size = new System.Drawing.Size(726, 49);
			this.latitudeTrackBar.TabIndex = 2;
			this.latitudeTrackBar.ValueChanged += new System.EventHandler(this.latitudeTrackBar_ValueChanged);
			this.latitudeTrackBar.Layout += new System.Windows.Forms.LayoutEventHandler(this.latitudeTrackBar_Layout);
			// 
			// trialDateGroupBox
			// 
			this.trialDateGroupBox.Controls.Add(this.civilTwilightStartTextBox);
			this.trialDateGroupBox.Controls.Add(this.civilTwilightEndTextBox);
			this.trialDateGroupBox.Controls.Add(this.civilTwilightEndLabel);
			this.trialDateGroupBox.Controls.Add(this.civilTwilightStartLabel);
			this.trialDateGroupBox.Controls.Add(this.daylightSavingLabel);
			this.trialDateGroupBox.Controls.Add(this.timeZoneLabel);
			this.trialDateGroupBox.Controls.Add(this.longitudeTextBox);
			this.trialDateGroupBox.Controls.Add(this.longitudeLabel);
			this.trialDateGroupBox.Controls.Add(this.latitudeTextBox);
			this.trialDateGroupBox.Controls.Add(this.latitudeLabel);
			this.trialDateGroupBox.Controls.Add(this.sunRiseTextBox);
			this.trialDateGroupBox.Controls.Add(this.dayLengthTextBox);
			this.trialDateGroupBox.Controls.Add(this.dayLengthLabel);
			this.trialDateGroupBox.Controls.Add(this.sunSetLabel);
			this.trialDateGroupBox.Controls.Add(this.sunRiseLabel);
			this.trialDateGroupBox.Controls.Add(this.sunSetTextBox);
			this.trialDateGroupBox.ForeColor = System.Drawing.Color.Maroon;
			this.trialDateGroupBox.Location = new System.Drawing.Point(4, 584);
			this.trialDateGroupBox.Name = "trialDateGroupBox";
			this.trialDateGroupBox.Size = new System.Drawing.Size(732, 64);
			this.trialDateGroupBox.TabIndex = 14;
			this.trialDateGroupBox.TabStop = false;
			this.trialDateGroupBox.Text = "Date";
			this.trialDateGroupBox.Layout += new System.Windows.Forms.LayoutEventHandler(this.trialDateGroupBox_Layout);
			// 
			// civilTwilightStartTextBox
			// 
			this.civilTwilightStartTextBox.Location = new System.Drawing.Point(428, 16);
			this.civilTwilightStartTextBox.Name = "civilTwilightStartTextBox";
			this.civilTwilightStartTextBox.ReadOnly = true;
			this.civilTwilightStartTextBox.Size = new System.Drawing.Size(72, 20);
			this.civilTwilightStartTextBox.TabIndex = 26;
			this.civilTwilightStartTextBox.TabStop = false;
			this.civilTwilightStartTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// civilTwilightEndTextBox
			// 
			this.civilTwilightEndTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.civilTwilightEndTextBox.Location = new System.Drawing.Point(428, 40);
			this.civilTwilightEndTextBox.Name = "civilTwilightEndTextBox";
			this.civilTwilightEndTextBox.ReadOnly = true;
			this.civilTwilightEndTextBox.Size = new System.Drawing.Size(72, 20);
			this.civilTwilightEndTextBox.TabIndex = 23;
			this.civilTwilightEndTextBox.TabStop = false;
			this.civilTwilightEndTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// civilTwilightEndLabel
			// 
			this.civilTwilightEndLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.civilTwilightEndLabel.Location = new System.Drawing.Point(336, 44);
			this.civilTwilightEndLabel.Name = "civilTwilightEndLabel";
			this.civilTwilightEndLabel.Size = new System.Drawing.Size(92, 16);
			this.civilTwilightEndLabel.TabIndex = 25;
			this.civilTwilightEndLabel.Text = "Civil Twilight End";
			// 
			// civilTwilightStartLabel
			// 
			this.civilTwilightStartLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.civilTwilightStartLabel.Location = new System.Drawing.Point(336, 20);
			this.civilTwilightStartLabel.Name = "civilTwilightStartLabel";
			this.civilTwilightStartLabel.Size = new System.Drawing.Size(100, 16);
			this.civilTwilightStartLabel.TabIndex = 24;
			this.civilTwilightStartLabel.Text = "Civil Twilight Start";
			// 
			// daylightSavingLabel
			// 
			this.daylightSavingLabel.ForeColor = System.Drawing.Color.Maroon;
			this.daylightSavingLabel.Location = new System.Drawing.Point(508, 44);
			this.daylightSavingLabel.Name = "daylightSavingLabel";
			this.daylightSavingLabel.Size = new System.Drawing.Size(220, 16);
			this.daylightSavingLabel.TabIndex = 22;
			this.daylightSavingLabel.Text = "(Daylight Savings Time)";
			// 
			// timeZoneLabel
			// 
			this.timeZoneLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.timeZoneLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.timeZoneLabel.Location = new System.Drawing.Point(508, 20);
			this.timeZoneLabel.Name = "timeZoneLabel";
			this.timeZoneLabel.Size = new System.Drawing.Size(220, 16);
			this.timeZoneLabel.TabIndex = 21;
			this.timeZoneLabel.Text = "timeZone";
			// 
			// longitudeTextBox
			// 
			this.longitudeTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.longitudeTextBox.Location = new System.Drawing.Point(60, 40);
			this.longitudeTextBox.Name = "longitudeTextBox";
			this.longitudeTextBox.ReadOnly = true;
			this.longitudeTextBox.Size = new System.Drawing.Size(72, 20);
			this.longitudeTextBox.TabIndex = 20;
			this.longitudeTextBox.TabStop = false;
			this.longitudeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// longitudeLabel
			// 
			this.longitudeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.longitudeLabel.Location = new System.Drawing.Point(4, 44);
			this.longitudeLabel.Name = "longitudeLabel";
			this.longitudeLabel.Size = new System.Drawing.Size(64, 16);
			this.longitudeLabel.TabIndex = 19;
			this.longitudeLabel.Text = "Longitude";
			// 
			// latitudeTextBox
			// 
			this.latitudeTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.latitudeTextBox.Location = new System.Drawing.Point(60, 16);
			this.latitudeTextBox.Name = "latitudeTextBox";
			this.latitudeTextBox.ReadOnly = true;
			this.latitudeTextBox.Size = new System.Drawing.Size(72, 20);
			this.latitudeTextBox.TabIndex = 18;
			this.latitudeTextBox.TabStop = false;
			this.latitudeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// latitudeLabel
			// 
			this.latitudeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.latitudeLabel.Location = new System.Drawing.Point(4, 20);
			this.latitudeLabel.Name = "latitudeLabel";
			this.latitudeLabel.Size = new System.Drawing.Size(64, 20);
			this.latitudeLabel.TabIndex = 17;
			this.latitudeLabel.Text = "Latitude";
			// 
			// sunRiseTextBox
			// 
			this.sunRiseTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.sunRiseTextBox.Location = new System.Drawing.Point(260, 16);
			this.sunRiseTextBox.Name = "sunRiseTextBox";
			this.sunRiseTextBox.ReadOnly = true;
			this.sunRiseTextBox.Size = new System.Drawing.Size(68, 20);
			this.sunRiseTextBox.TabIndex = 16;
			this.sunRiseTextBox.TabStop = false;
			this.sunRiseTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// dayLengthTextBox
			// 
			this.dayLengthTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.dayLengthTextBox.Location = new System.Drawing.Point(136, 40);
			this.dayLengthTextBox.Name = "dayLengthTextBox";
			this.dayLengthTextBox.ReadOnly = true;
			this.dayLengthTextBox.Size = new System.Drawing.Size(68, 20);
			this.dayLengthTextBox.TabIndex = 15;
			this.dayLengthTextBox.TabStop = false;
			this.dayLengthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// dayLengthLabel
			// 
			this.dayLengthLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.dayLengthLabel.Location = new System.Drawing.Point(140, 20);
			this.dayLengthLabel.Name = "dayLengthLabel";
			this.dayLengthLabel.Size = new System.Drawing.Size(64, 16);
			this.dayLengthLabel.TabIndex = 14;
			this.dayLengthLabel.Text = "Day Length";
			// 
			// sunSetLabel
			// 
			this.sunSetLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.sunSetLabel.Location = new System.Drawing.Point(208, 44);
			this.sunSetLabel.Name = "sunSetLabel";
			this.sunSetLabel.Size = new System.Drawing.Size(48, 16);
			this.sunSetLabel.TabIndex = 13;
			this.sunSetLabel.Text = "Sun Set";
			// 
			// sunRiseLabel
			// 
			this.sunRiseLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.sunRiseLabel.Location = new System.Drawing.Point(208, 20);
			this.sunRiseLabel.Name = "sunRiseLabel";
			this.sunRiseLabel.Size = new System.Drawing.Size(52, 16);
			this.sunRiseLabel.TabIndex = 12;
			this.sunRiseLabel.Text = "Sun Rise";
			// 
			// sunSetTextBox
			// 
			this.sunSetTextBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.sunSetTextBox.Location = new System.Drawing.Point(260, 40);
			this.sunSetTextBox.Name = "sunSetTextBox";
			this.sunSetTextBox.ReadOnly = true;
			this.sunSetTextBox.Size = new System.Drawing.Size(68, 20);
			this.sunSetTextBox.TabIndex = 11;
			this.sunSetTextBox.TabStop = false;
			this.sunSetTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// longitudeGroupBox
			// 
			this.longitudeGroupBox.Controls.Add(this.longitudeCenterLabel);
			this.longitudeGroupBox.Controls.Add(this.timeZoneComboBoxLabel);
			this.longitudeGroupBox.Controls.Add(this.timeZoneComboBox);
			this.longitudeGroupBox.Controls.Add(this.longitudeRightLabel);
			this.longitudeGroupBox.Controls.Add(this.longitudeLeftLabel);
			this.longitudeGroupBox.Controls.Add(this.longitudeTrackBar);
			this.longitudeGroupBox.Location = new System.Drawing.Point(4, 516);
			this.longitudeGroupBox.Name = "longitudeGroupBox";
			this.longitudeGroupBox.Size = new System.Drawing.Size(732, 66);
			this.longitudeGroupBox.TabIndex = 12;
			this.longitudeGroupBox.TabStop = false;
			this.longitudeGroupBox.Text = "Longitude";
			this.longitudeGroupBox.Layout += new System.Windows.Forms.LayoutEventHandler(this.longitudeGroupBox_Layout);
			// 
			// longitudeCenterLabel
			// 
			this.longitudeCenterLabel.Location = new System.Drawing.Point(560, 48);
			this.longitudeCenterLabel.Name = "longitudeCenterLabel";
			this.longitudeCenterLabel.Size = new System.Drawing.Size(44, 12);
			this.longitudeCenterLabel.TabIndex = 26;
			this.longitudeCenterLabel.Text = "0°";
			this.longitudeCenterLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// timeZoneComboBoxLabel
			// 
			this.timeZoneComboBoxLabel.Location = new System.Drawing.Point(4, 28);
			this.timeZoneComboBoxLabel.Name = "timeZoneComboBoxLabel";
			this.timeZoneComboBoxLabel.Size = new System.Drawing.Size(64, 20);
			this.timeZoneComboBoxLabel.TabIndex = 25;
			this.timeZoneComboBoxLabel.Text = "Time Zone";
			// 
			// timeZoneComboBox
			// 
			this.timeZoneComboBox.DisplayMember = "DisplayName";
			this.timeZoneComboBox.Location = new System.Drawing.Point(68, 24);
			this.timeZoneComboBox.Name = "timeZoneComboBox";
			this.timeZoneComboBox.Size = new System.Drawing.Size(368, 21);
			this.timeZoneComboBox.TabIndex = 4;
			this.timeZoneComboBox.ValueMember = "Id";
			this.timeZoneComboBox.SelectedIndexChanged += new System.EventHandler(this.timeZoneComboBox_SelectedIndexChanged);
			// 
			// longitudeRightLabel
			// 
			this.longitudeRightLabel.Location = new System.Drawing.Point(648, 48);
			this.longitudeRightLabel.Name = "longitudeRightLabel";
			this.longitudeRightLabel.Size = new System.Drawing.Size(68, 12);
			this.longitudeRightLabel.TabIndex = 7;
			this.longitudeRightLabel.Text = "West 90°";
			this.longitudeRightLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// longitudeLeftLabel
			// 
			this.longitudeLeftLabel.Location = new System.Drawing.Point(444, 48);
			this.longitudeLeftLabel.Name = "longitudeLeftLabel";
			this.longitudeLeftLabel.Size = new System.Drawing.Size(76, 12);
			this.longitudeLeftLabel.TabIndex = 6;
			this.longitudeLeftLabel.Text = "0° West";
			// 
			// longitudeTrackBar
			// 
			this.longitudeTrackBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.longitudeTrackBar.LargeChange = 10;
			this.longitudeTrackBar.Location = new System.Drawing.Point(433, 16);
			this.longitudeTrackBar.Maximum = 300;
			this.longitudeTrackBar.Minimum = -300;
			this.longitudeTrackBar.Name = "longitudeTrackBar";
			this.longitudeTrackBar.Size = new System.Drawing.Size(296, 47);
			this.longitudeTrackBar.TabIndex = 3;
			this.longitudeTrackBar.ValueChanged += new System.EventHandler(this.longitudeTrackBar_ValueChanged);
			this.longitudeTrackBar.Layout += new System.Windows.Forms.LayoutEventHandler(this.longitudeTrackBar_Layout);
			// 
			// graph
			// 
			this.graph.Calculator = null;
			this.graph.DayOfYear = 1;
			this.graph.GraphType = AlveTor.SunShow.SunGraph.GraphTypes.Hours;
			this.graph.IncludeSunlight = true;
			this.graph.IncludeTwilight = true;
			this.graph.Location = new System.Drawing.Point(0, 0);
			this.graph.Name = "graph";
			this.graph.ShowLegend = true;
			this.graph.Size = new System.Drawing.Size(740, 380);
			this.graph.TabIndex = 15;
			// 
			// generalMainMenu
			// 
			this.generalMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.graphMenuItem,
            this.helpMenuItem});
			// 
			// graphMenuItem
			// 
			this.graphMenuItem.Index = 0;
			this.graphMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.graphTypeMenuItem,
            this.graphContentsMenuItem});
			this.graphMenuItem.Text = "&Graph";
			// 
			// graphTypeMenuItem
			// 
			this.graphTypeMenuItem.Index = 0;
			this.graphTypeMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.hoursMenuItem,
            this.riseSetMenuItem});
			this.graphTypeMenuItem.Text = "Graph &Type";
			// 
			// hoursMenuItem
			// 
			this.hoursMenuItem.Index = 0;
			this.hoursMenuItem.RadioCheck = true;
			this.hoursMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.hoursMenuItem.Text = "&Hours";
			this.hoursMenuItem.Click += new System.EventHandler(this.hoursMenuItem_Click);
			// 
			// riseSetMenuItem
			// 
			this.riseSetMenuItem.Checked = true;
			this.riseSetMenuItem.DefaultItem = true;
			this.riseSetMenuItem.Index = 1;
			this.riseSetMenuItem.RadioCheck = true;
			this.riseSetMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.riseSetMenuItem.Text = "&Rise  Set";
			this.riseSetMenuItem.Click += new System.EventHandler(this.riseSetMenuItem_Click);
			// 
			// graphContentsMenuItem
			// 
			this.graphContentsMenuItem.Index = 1;
			this.graphContentsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.sunlightContentsMenuItem,
            this.twilightContentsMenuItem});
			this.graphContentsMenuItem.Text = "Graph &Contents";
			// 
			// sunlightContentsMenuItem
			// 
			this.sunlightContentsMenuItem.Checked = true;
			this.sunlightContentsMenuItem.Index = 0;
			this.sunlightContentsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.sunlightContentsMenuItem.Text = "&Sunlight";
			this.sunlightContentsMenuItem.Click += new System.EventHandler(this.sunlightContentsMenuItem_Click);
			// 
			// twilightContentsMenuItem
			// 
			this.twilightContentsMenuItem.Checked = true;
			this.twilightContentsMenuItem.Index = 1;
			this.twilightContentsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
			this.twilightContentsMenuItem.Text = "&Twilight";
			this.twilightContentsMenuItem.Click += new System.EventHandler(this.twilightContentsMenuItem_Click);
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Index = 1;
			this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.aboutMenuItem});
			this.helpMenuItem.Text = "&Help";
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Index = 0;
			this.aboutMenuItem.Text = "&About Sun Facts";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// legendButton
			// 
			this.legendButton.Location = new System.Drawing.Point(656, 1);
			this.legendButton.Name = "legendButton";
			this.legendButton.Size = new System.Drawing.Size(84, 23);
			this.legendButton.TabIndex = 16;
			this.legendButton.Text = "Hide &Legend";
			this.legendButton.Click += new System.EventHandler(this.legendButton_Click);
			// 
			// SunShowForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(740, 650);
			this.Controls.Add(this.legendButton);
			this.Controls.Add(this.trialDateGroupBox);
			this.Controls.Add(this.latitudeGroupBox);
			this.Controls.Add(this.dateGroupBox);
			this.Controls.Add(this.longitudeGroupBox);
			this.Controls.Add(this.graph);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.generalMainMenu;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "SunShowForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sun Facts";
			this.Load += new System.EventHandler(this.SunShowForm_Load);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.SunShowForm_Layout);
			this.dateGroupBox.ResumeLayout(false);
			this.dateGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dateTrackBar)).EndInit();
			this.latitudeGroupBox.ResumeLayout(false);
			this.latitudeGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.latitudeTrackBar)).EndInit();
			this.trialDateGroupBox.ResumeLayout(false);
			this.trialDateGroupBox.PerformLayout();
			this.longitudeGroupBox.ResumeLayout(false);
			this.longitudeGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.longitudeTrackBar)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void latitudeTrackBar_ValueChanged(object sender, System.EventArgs e) {
			// The value is cast to double before dividing, so 425 gives 42.5 rather than the
			// integer 42.
			this.calculator.TrialLatitude = ((double) latitudeTrackBar.Value/10);
			this.refreshSunFacts();
			this.graph.Invalidate();
			// Settings are written on every change so the last location is remembered; the date is
			// not saved.
			this.settings.write();
		}

		private void dateTrackBar_ValueChanged(object sender, System.EventArgs e) {
			// Only the display changes here; the date is not written to the settings.
			this.refreshSunFacts();
			this.graph.DayOfYear = this.dateTrackBar.Value;
			this.graph.Invalidate();
		}

		private void SunShowForm_Load(object sender, System.EventArgs e) {
		}

		private void timeZoneComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
			// The zone is stored first because initializeLongitudeTrackBar reads the calculator's
			// default longitude for that zone.
			this.calculator.TrialTimeZone = (TimeZoneInfo) this.timeZoneComboBox.SelectedItem;
			// The longitude range is centered on the zone, so it must be rebuilt after every zone
			// change.
			this.initializeLongitudeTrackBar();
			this.refreshSunFacts();
			this.graph.Invalidate();
			this.settings.write();
		}

		private void longitudeTrackBar_ValueChanged(object sender, System.EventArgs e) {
			// Tenths back to degrees, so -745 becomes -74.5.
			this.calculator.TrialLongitude = ((double) longitudeTrackBar.Value/10);
			this.refreshSunFacts();
			this.graph.Invalidate();
			this.settings.write();
		}

		private void SunShowForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// The graph takes the space above four group boxes stacked 68 px apart: 325, 257, 189
			// and 121 px up from the bottom.
			this.graph.Width = this.Width - 8;
			this.dateGroupBox.Width = this.Width - 16;
			this.latitudeGroupBox.Width = this.Width - 16;
			this.longitudeGroupBox.Width = this.Width - 16;
			this.trialDateGroupBox.Width = this.Width - 16;
			this.graph.Height = this.Height - 325;
			// Keeps the legend button 97 px in from the form's right edge as the window resizes.
			this.legendButton.Location = new Point(this.Width - 97, this.legendButton.Location.Y);
			this.dateGroupBox.Location = new Point(this.dateGroupBox.Location.X, this.Height - 325);
			this.latitudeGroupBox.Location = new Point(this.latitudeGroupBox.Location.X, this.Height - 257);
			this.longitudeGroupBox.Location = new Point(this.longitudeGroupBox.Location.X, this.Height - 189);
			this.trialDateGroupBox.Location = new Point(this.trialDateGroupBox.Location.X, this.Height - 121);
		}

		/// <summary>
		/// At the designer's group width of 732, this gives the 296 px track bar the designer sets.
		/// </summary>
		private void longitudeGroupBox_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// Leaves 436 px on the left for the time zone label and combo box.
			this.longitudeTrackBar.Width = this.longitudeGroupBox.Width - 436;
		}

		private void trialDateGroupBox_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// Leaves 512 px for the fields on the left. At a group width of 732, both labels get
			// 220 px, the designer's size.
			this.timeZoneLabel.Width = this.trialDateGroupBox.Width - 512;
			this.daylightSavingLabel.Width = this.trialDateGroupBox.Width - 512;
		}

		private void dateTrackBar_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			int numberOfMonths = monthLabels.Length;
			// The usable body runs from 6 px past the track bar's X to 10 px short of its width.
			// Each label's anchor is its day's share of that body.
			int leftBuffer = dateTrackBar.Location.X + 6;
			int rightBuffer = dateTrackBar.Width - 10;
			int bodyWidth = rightBuffer - leftBuffer;
			int daysInYear = calculator.Calendar.GetDaysInYear(calculator.Year);
			for (int iMonth = 0; iMonth < numberOfMonths; iMonth++) {
				Label thisLabel = monthLabels[iMonth];
				// The anchor is the first day of month iMonth+1 in the calculator's year. The
				// month labels keep the default left alignment, so each label starts at its
				// anchor.
				int dayOfYear = (new DateTime(calculator.Year, iMonth + 1, 1)).DayOfYear;
				// The offset is proportional to day of year, with integer division. At width 700,
				// March 1 in a 365-day year (day 60) sits at 700*60/365 = 115.
				this.positionLabel(thisLabel, leftBuffer, bodyWidth * dayOfYear / daysInYear);
			}
		}

		/// <summary>
		/// The range -90 to 90 holds 181 whole degrees. 46/181, 91/181 and 136/181 mark 45° South,
		/// 0° and 45° North. At a body width of 700, the 0° point is 700*91/181 = 351.
		/// </summary>
		private void latitudeTrackBar_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			int leftBuffer,rightBuffer,bodyWidth;
			Point thisLocation = this.latitudeTrackBar.Location;
			leftBuffer = thisLocation.X + 8;
			rightBuffer = this.latitudeTrackBar.Location.X + this.latitudeTrackBar.Width - 10;
			bodyWidth = rightBuffer - leftBuffer;
			// An offset of 1 and the right-aligned end label keep the "90°" texts inside the body
			// at both ends.
			this.positionLabel(latitudeLabel1,leftBuffer,1);
			this.positionLabel(latitudeLabel2,leftBuffer,(bodyWidth * 46 / 181));
			this.positionLabel(latitudeLabel3,leftBuffer,(bodyWidth * 91 / 181));
			this.positionLabel(latitudeLabel4,leftBuffer,(bodyWidth * 136 / 181));
			this.positionLabel(latitudeLabel5,leftBuffer,bodyWidth);
		}
			

		private void longitudeTrackBar_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			int leftBuffer,rightBuffer,bodyWidth;
			Point thisLocation = this.longitudeTrackBar.Location;
			leftBuffer = thisLocation.X + 8;
			rightBuffer = this.longitudeTrackBar.Location.X + this.longitudeTrackBar.Width - 10;
			bodyWidth = rightBuffer - leftBuffer;
			// The left label is left aligned, so it starts at the body's edge. The right label is
			// right aligned and ends at the body's far edge.
			this.positionLabel(longitudeLeftLabel,leftBuffer,1);
			// The range holds 61 whole degrees (±30 and the center), so the center falls at 31/61
			// of the body.
			this.positionLabel(longitudeCenterLabel,leftBuffer,(bodyWidth * 31 / 61));
			this.positionLabel(longitudeRightLabel,leftBuffer,bodyWidth);
		}
				
		/// <summary>
		/// Places a label at leftBuffer + bodyPosition by its alignment. A centered label straddles
		/// the point and a right-aligned one ends at it, so a centered 26 px label at 100 starts at
		/// 87.
		/// </summary>
		private void positionLabel(Label label, int leftBuffer, double bodyPosition) {
			int labelPosition = leftBuffer +(int)Math.Round(bodyPosition,0);
			// Left alignments match neither branch, so those labels start at the point itself.
			// Width/2 uses integer division.
			if(label.TextAlign == ContentAlignment.BottomCenter || label.TextAlign == ContentAlignment.MiddleCenter|| label.TextAlign == ContentAlignment.TopCenter) {
				labelPosition -= label.Width/2;
			}else if( label.TextAlign == ContentAlignment.BottomRight || label.TextAlign == ContentAlignment.MiddleRight|| label.TextAlign == ContentAlignment.TopRight) {
				labelPosition -= label.Width;
			}
			label.Location = new Point(labelPosition, label.Location.Y);
		}

		private void hoursMenuItem_Click(object sender, System.EventArgs e) {
			// The two graph types act as a radio pair, so clicking the checked one does nothing.
			if(!hoursMenuItem.Checked) {
				hoursMenuItem.Checked = true;
				this.riseSetMenuItem.Checked=false;
				this.graph.GraphType = SunGraph.GraphTypes.Hours;
				this.graph.Invalidate();
			}
		}

		private void riseSetMenuItem_Click(object sender, System.EventArgs e) {
			// Mirrors hoursMenuItem_Click. Exactly one of the two items stays checked, and the
			// graph type follows it.
			if(!riseSetMenuItem.Checked) {
				riseSetMenuItem.Checked = true;
				this.hoursMenuItem.Checked = false;
				this.graph.GraphType = SunGraph.GraphTypes.RiseSet;
				this.graph.Invalidate();
			}
		}

		/// <summary>
		/// Toggles the check and the graph flag together so the two never disagree.
		/// </summary>
		private void sunlightContentsMenuItem_Click(object sender, System.EventArgs e) {
			if(this.sunlightContentsMenuItem.Checked) {
				this.sunlightContentsMenuItem.Checked=false;
				this.graph.IncludeSunlight=false;
			}else {
				this.sunlightContentsMenuItem.Checked=true;
				this.graph.IncludeSunlight=true;
			}
			this.graph.Invalidate();
		}

		private void twilightContentsMenuItem_Click(object sender, System.EventArgs e) {
			// Same toggle as for sunlight, so the menu check and graph.IncludeTwilight always
			// agree.
			if(this.twilightContentsMenuItem.Checked) {
				this.twilightContentsMenuItem.Checked=false;
				this.graph.IncludeTwilight=false;
			}else {
				this.twilightContentsMenuItem.Checked=true;
				this.graph.IncludeTwilight=true;
			}
			this.graph.Invalidate();
		}

		private void aboutMenuItem_Click(object sender, EventArgs e) {
			Form aboutForm = new SunAbout();
			// ShowDialog blocks until the About box closes. A form shown modally is not disposed
			// on close, so it is disposed here.
			aboutForm.ShowDialog();
			aboutForm.Dispose();
		}

		private void legendButton_Click(object sender, EventArgs e) {
			// The button text names the next action, so it reads "Hide" while the legend is shown.
			// The &L accelerator is kept in both texts.
			if(this.graph.ShowLegend) {
				this.graph.ShowLegend = false;
				this.legendButton.Text = "Show &Legend";
			} else {
				this.graph.ShowLegend = true;
				this.legendButton.Text = "Hide &Legend";
			}
			this.graph.Invalidate();
		}
	}
}
