/*
 * Exercises the XML helpers and StandardErrorHandler of AlveTor.General. Error reports are read
 * back from a temporary Mono event log set up by SunShowFormTests, so each case points the log at
 * a new folder before it writes. Two helpers build exceptions that look like real failures: one
 * with a filled-in stack trace, and one SqlException carrying two SQL errors, made by reflection
 * because SqlException has no public constructor.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Web;
using System.Xml;
using AlveTor.General;
using Xunit;

namespace AlveTor.SunShow.Tests
{
    // The library calls of AlveTor.General.
    public class GeneralTests
    {
        /// <summary>
        /// Throwing and catching fills in the stack trace, which the report must show. A new
        /// exception that was never thrown has none.
        /// </summary>
        private static Exception Thrown(Exception error)
        {
            try
            {
                throw error;
            }
            catch (Exception caught)
            {
                return caught;
            }
        }

        /// <summary>
        /// Reaches non-public constructors and methods of System.Data.SqlClient by reflection, so
        /// it depends on those internals staying as they are.
        /// </summary>
        private static SqlException SqlError()
        {
            SqlErrorCollection errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            foreach (string message in new[] { "Invalid object name 'Place'.", "Statement could not be prepared." })
            {
                object error = Activator.CreateInstance(typeof(System.Data.SqlClient.SqlError), flags, null,
                    new object[] { 208, (byte)1, (byte)16, "dbhost", message, "GetPlaces", 12, null }, null);
                typeof(SqlErrorCollection).GetMethod("Add", flags).Invoke(errors, new[] { error });
            }
            return (SqlException)typeof(SqlException).GetMethod("CreateException", flags, null,
                new[] { typeof(SqlErrorCollection), typeof(string) }, null).Invoke(null, new object[] { errors, "11.0" });
        }

        [Fact]
        public void XmlElementsAreAddedUnderANewRoot()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<Old><Kept/></Old>");
            // Replaces the loaded Old root, so only the new Settings element is left in the
            // document.
            XmlNode root = XMLGeneral.AddSimpleRoot(document, "Settings");
            XMLGeneral.AddSimpleElement(root, "Latitude", 42.5);
            XMLGeneral.AddSimpleElement(root, "Empty");
            // DBNull is the value that is skipped: the call returns null and adds nothing. A plain
            // null below still adds an empty element.
            Assert.Null(XMLGeneral.AddSimpleElementIfNotNull(root, "Skipped", DBNull.Value));
            XMLGeneral.AddSimpleElementIfNotNull(root, "Flag", true);
            XMLGeneral.AddSimpleElementIfNotNull(root, "Nothing", null);
            Assert.Equal("<Settings><Latitude>42.5</Latitude><Empty /><Flag>True</Flag><Nothing /></Settings>",
                document.OuterXml);
            // With no name given, the root is called Root.
            Assert.Equal("<Root></Root>", XMLGeneral.AddSimpleRoot(document).OuterXml);
        }

        [Fact]
        public void ErrorReportsCarryInfoWebAndSqlDetails()
        {
            string log = SunShowFormTests.UseTempEventLog();
            // A plain exception with no info, no web context and no SQL inner exception, so the
            // report must leave out all three sections.
            StandardErrorHandler.ProcessError(Thrown(new InvalidOperationException("plain failure")));
            string report = SunShowFormTests.ReadEventLog(log);
            Assert.Contains("Unexpected Error", report);
            Assert.Contains("Message:     plain failure", report);
            Assert.Contains("GeneralTests.Thrown", report);
            Assert.DoesNotContain("Info:", report);
            Assert.DoesNotContain("Web Attributes", report);
            Assert.DoesNotContain("SQL Errors", report);

            log = SunShowFormTests.UseTempEventLog();
            StandardErrorHandler.ProcessError(new Exception("with info"), "while saving");
            Assert.Contains("Info:        while saving", SunShowFormTests.ReadEventLog(log));

            log = SunShowFormTests.UseTempEventLog();
            HttpContext context = new HttpContext(new HttpRequest("page.aspx", "http://example.test/page.aspx?x=1", "x=1"),
                new HttpResponse(TextWriter.Null));
            // An empty info string is left out of the report, just as a missing one is.
            StandardErrorHandler.ProcessError(new Exception("web failure"), "", context);
            report = SunShowFormTests.ReadEventLog(log);
            Assert.Contains("Web Attributes", report);
            Assert.Contains("URL:         http://example.test/page.aspx?x=1", report);
            Assert.DoesNotContain("Info:", report);

            log = SunShowFormTests.UseTempEventLog();
            // The SqlException is the direct inner exception here, and each of its errors is
            // listed with its own message.
            StandardErrorHandler.ProcessError(new Exception("outer", SqlError()), "query");
            report = SunShowFormTests.ReadEventLog(log);
            Assert.Contains("SQL Errors", report);
            Assert.Contains("Procedure:   GetPlaces", report);
            Assert.Contains("Line Number: 12", report);
            Assert.Contains("Number:      208", report);
            Assert.Contains("Server:      dbhost", report);
            Assert.Contains("- Invalid object name 'Place'.", report);
            Assert.Contains("- Statement could not be prepared.", report);
        }

        [Fact]
        public void ProcessErrorNeverThrows()
        {
            string log = SunShowFormTests.UseTempEventLog();
            // A null exception produces no report carrying its info.
            StandardErrorHandler.ProcessError(null, "no exception");
            // Here the SqlException sits two levels down. The report is still written but has no
            // SQL section, so only the direct inner exception is searched.
            StandardErrorHandler.ProcessError(new Exception("deep", new Exception("middle", SqlError())));
            string report = SunShowFormTests.ReadEventLog(log);
            Assert.DoesNotContain("no exception", report);
            Assert.Contains("deep", report);
            Assert.DoesNotContain("SQL Errors", report);
        }
    }
}
