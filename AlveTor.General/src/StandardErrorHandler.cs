/*
 * Writes an exception report to the local Windows Application event log. The two shorter overloads
 * forward to the full one with an empty message and no HTTP context. The full one builds a plain
 * text report from general fields, an optional info section, an optional request section, SQL
 * Server details when a SqlException is found, and the stack trace. The event source is the simple
 * name of the first assembly on the call stack outside this library. Any exception raised while
 * building or writing the report is caught and dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AlveTor.General
{
    public class StandardErrorHandler
    {
        public static void ProcessError(Exception ex)
        {
            // An empty message makes the full overload leave out the Info section, because it only
            // adds that section for a non-empty string.
            ProcessError(ex, "");
        }
        public static void ProcessError(Exception ex, String Message)
        {
            // A null context leaves out the Web Attributes section.
            ProcessError(ex, Message, null);
        }
        public static void ProcessError(Exception ex, String Message, System.Web.HttpContext Context)
        {
            try
            {
                System.Text.StringBuilder Msg;

                // Building output
                Msg = new System.Text.StringBuilder();
                Msg.Append("Unexpected Error").Append("\r\n").Append("\r\n");
                Msg.Append("  Message:     ").Append(ex.Message).Append("\r\n");
                // This is the Windows identity the process or current thread runs under, not a web
                // user's name.
                Msg.Append("  User:        ").Append(System.Security.Principal.WindowsIdentity.GetCurrent().Name).Append("\r\n");
                Msg.Append("  Source:      ").Append(ex.Source).Append("\r\n");
                if (Message != null && Message.Length > 0)
                {
                    Msg.Append("\r\n");
                    Msg.Append("  Info:        ").Append(Message).Append("\r\n");
                }

                if (Context != null)
                {
                    Msg.Append("\r\n");
                    Msg.Append("Web Attributes").Append("\r\n");
                    Msg.Append("  URL:         ").Append(Context.Request.Url.AbsoluteUri).Append("\r\n");
                    Msg.Append("  Client:      ").Append(Context.Request.UserHostName).Append("\r\n");
                }

                // SQL Server Exception
                System.Data.SqlClient.SqlException SqlEx = null;

                // Only the exception itself and its direct inner exception are checked, so a
                // SqlException nested deeper is not reported here.
                if (ex is System.Data.SqlClient.SqlException)
                {
                    SqlEx = (System.Data.SqlClient.SqlException)ex;
                }
                else if (ex.InnerException is System.Data.SqlClient.SqlException)
                {
                    SqlEx = (System.Data.SqlClient.SqlException)ex.InnerException;
                }

                if (SqlEx != null)
                {
                    Msg.Append("\r\n");
                    Msg.Append("SQL Errors").Append("\r\n");
                    Msg.Append("  Procedure:   ").Append(SqlEx.Procedure).Append("\r\n");
                    Msg.Append("  Line Number: ").Append(SqlEx.LineNumber).Append("\r\n");
                    Msg.Append("  Number:      ").Append(SqlEx.Number).Append("\r\n");
                    Msg.Append("  Server:      ").Append(SqlEx.Server).Append("\r\n");
                    Msg.Append("  State:       ").Append(SqlEx.State).Append("\r\n");
                    Msg.Append("  Messages:    ").Append("\r\n");
                    // One SqlException can carry several server errors, so each message gets its
                    // own indented line.
                    for (int j = 0; j < SqlEx.Errors.Count; j++)
                        Msg.Append("             - ").Append(SqlEx.Errors[j].Message).Append("\r\n");
                }

                Msg.Append("\r\n");
                Msg.Append("Stack Trace").Append("\r\n");
                Msg.Append(ex.StackTrace);

                // Logging here
                char[] delimiters = new char[] { ',' };
                // The first frame outside this library names the reporting assembly, also when it
                // called one of the shorter overloads.
                string strNameAssembliesExecutingCode = new System.Diagnostics.StackTrace().GetFrames()
                    .Select(frame => frame.GetMethod().Module.Assembly)
                    .First(assembly => assembly != typeof(StandardErrorHandler).Assembly).FullName;
                // FullName reads like "MyApp, Culture=neutral, ...", so element 0 is the simple
                // name "MyApp", which becomes the event source.
                string[] strAssemblyName = strNameAssembliesExecutingCode.Split(delimiters);

                System.Diagnostics.EventLog myEvent;
                // "." is the local machine, and the entry goes to the Application log under that
                // source.
                myEvent = new System.Diagnostics.EventLog("Application", ".", strAssemblyName[0]);
                myEvent.WriteEntry(Msg.ToString(), System.Diagnostics.EventLogEntryType.Error);
                myEvent.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
