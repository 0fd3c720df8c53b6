/*
 * Loads and saves the calculator's trial time zone, longitude and latitude as a small XML file in
 * the user's application data folder. The constructor reads the file into the calculator's Trial
 * properties and records in isValid whether the whole read succeeded. write then either updates
 * the loaded nodes in place or builds them anew, and saves the document.
 */
using AlveTor.General;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace AlveTor.SunShow
{
    public class SunSettings
    {
        const string FILE_NAME = "SunSettings.xml";

        private Boolean isValid;
        private SunCalculator calculator;
        private XmlDocument document = new XmlDocument();

        public SunSettings(SunCalculator calculator)
        {
            this.calculator = calculator;
            XmlTextReader reader = new XmlTextReader(this.GetFullFileName());
            try
            {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.MoveToContent();
                document.Load(reader);
                // Values are applied as they are read, so a failure on a later node leaves the
                // time zone, and possibly the longitude, already set on the calculator.
                string strTimeZone = document.SelectSingleNode("Settings/TimeZone").InnerText;
                calculator.TrialTimeZone = TimeZoneInfo.FindSystemTimeZoneById(strTimeZone);
                double longitude = double.Parse(document.SelectSingleNode("Settings/Longitude").InnerText);
                // Out-of-range values are skipped without marking the read invalid; a longitude
                // more than 30 from the calculator's default, or a latitude outside -90..90,
                // leaves that Trial value unchanged.
                if (longitude >= calculator.getDefaultLongitude() - 30
                    && longitude <= calculator.getDefaultLongitude() + 30)
                {
                    calculator.TrialLongitude = longitude;
                }
                double latitude = double.Parse(document.SelectSingleNode("Settings/Latitude").InnerText);
                if (latitude >= -90 && latitude <= 90)
                {
                    calculator.TrialLatitude = latitude;
                }
                this.isValid = true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or node, a DTD, an unparsable number or an
                // unknown time zone id, lands here.
                this.isValid = false;
            }
            finally
            {
                reader.Close();
            }
        }

        public void write()
        {
            try
            {
                TimeZoneInfo timeZone = calculator.TrialTimeZone;
                if (this.isValid)
                {
                    // Numbers are written with the current culture's ToString, the same culture
                    // double.Parse reads them with.
                    document.SelectSingleNode("Settings/Latitude").InnerText = calculator.TrialLatitude.ToString();
                    document.SelectSingleNode("Settings/Longitude").InnerText = calculator.TrialLongitude.ToString();
                    document.SelectSingleNode("Settings/TimeZone").InnerText = timeZone.Id;
                }
                else
                {
                    XmlNode settings = XMLGeneral.AddSimpleRoot(document, "Settings");
                    XMLGeneral.AddSimpleElement(settings, "Longitude", calculator.TrialLongitude);
                    XMLGeneral.AddSimpleElement(settings, "Latitude", calculator.TrialLatitude);
                    XMLGeneral.AddSimpleElement(settings, "TimeZone", timeZone.Id);
                    this.isValid = true;
                }
                XmlTextWriter writer = new XmlTextWriter(this.GetFullFileName(), Encoding.Unicode);
                try
                {
                    document.WriteContentTo(writer);
                    writer.Flush();
                }
                finally
                {
                    writer.Close();
                }
            }
            catch (Exception error)
            {
                // Resetting isValid makes the next write rebuild the elements instead of updating
                // nodes.
                this.isValid = false;
                MessageBox.Show(error.Message);
                StandardErrorHandler.ProcessError(error);
            }
        }

        /// <summary>
        /// Creates the AlveTor folder if needed, so both reading and writing can open the file
        /// there.
        /// </summary>
        private string GetFullFileName()
        {
            string dataPath = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.ApplicationData),
                "AlveTor");
            string fileName = Path.Combine(dataPath, FILE_NAME);
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            return fileName;
        }
    }
}
