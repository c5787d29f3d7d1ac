using System;
using System.Net;
using System.Text.RegularExpressions;

using PrivilegeManager.AdvMessageAction;

namespace PrivilegeManager.AdvMessageAction.Helpers
{
    /// <summary>
    /// Takes the HTML string built in AdvMessageActionProgram and dynamically builds the parametized elements
    /// such as the user name and the app name. Also, this was moved out of the other, as it did not have
    /// access to the items in the registry, and was less complicated than trying to figure out why it could not
    /// see the items within the registry, as the other class did. Basically, this is just another Helper class initially
    /// used to make reformatting of data easier, but was later used to resolve the lack of accessibility to the registry data 
    /// in the program class for the "Display Advanced Message" scripted action. 
    /// </summary>
    class HtmlTokenReplacer
    {
        /// <summary>
        /// Add the target attribute to the end of the hyperlink tag. Needed since the WPF WebBrowser component
        /// opens a popup, which is inherently not allowed in a Windows Forms based application.
        /// </summary>
        /// <param name="htmlVal">The value of the HTML text being sent to the browser</param>
        /// <param name="startpoint">where to start modifying the string, since the replacement will change 
        /// the string</param>
        /// <returns></returns>
        private static string AddTarget(string htmlVal, ref int startpoint)
        {
            // NOTE: do not know why, but this does not work if "ref=" is not found. INvestigated possibility of making the 
            // string from instance of "ref=" to the quotation after it a variable, but could not get it to work. "ref=" needs
            // be in the A HREF tag, as does the ">" that ends the hyperlink tag.
            int startIdx = htmlVal.IndexOf("ref=", startpoint);

            // The search starts four characters past "ref=", so the closing ">" found is the one
            // ending this tag. If "ref=" is absent, startIdx is -1 and the later Substring calls
            // fail with an exception.
            int endIdx = htmlVal.IndexOf(">", startIdx + 4);

            // Grab the string between the ref="http://" and the ">". This is the same as the hyperlink.
            string substr = htmlVal.Substring(startIdx + 4, (endIdx-startIdx)-3);

            // target has already been set if this is false.
            if (false == substr.Contains("target"))
            {
                // Set the target. 
                string newstr = substr.Replace(">", " target=\"_blank\">");

                // Take the string before the start of the hyperlinnk and then stick the hyperlink right after it.
                string frontStr = htmlVal.Substring(0, startIdx + 4);

                // Stick the suffix after the end. 
                string backStr = htmlVal.Substring(endIdx + 1);

                // Recombine the string. End result: string before hyperlink text appears + text with hyperlink + 
                // suffix of string. 
                htmlVal = frontStr + newstr + backStr;
            }

            // New start point becomes the end index. Replacing the > will change the length of the total string,
            // so we can no longer use the old value.
            startpoint = endIdx;

            // The caller's loop ends only when startpoint has moved past the last "href=".
            return htmlVal;
        }

        /// <summary>
        /// Take the value of the HTML provided and then modify it to match what we need in the WPF environment.
        /// </summary>
        /// <param name="htmlVal"></param>
        /// <returns></returns>
        public static string reformatHtml(string htmlVal, string procNameStr)
        {
            // This placeholder is returned only when htmlVal is null or empty. Any other input
            // comes back processed, even if an exception stopped processing partway.
            if (string.IsNullOrEmpty(htmlVal) == true)
            {
                return "<html>Test</html>";
            }

            // The fallback name keeps the {{app-name}} token from being replaced with an empty
            // bold tag.
            if (string.IsNullOrEmpty(procNameStr) == true)
            {
                procNameStr = "TestProcess";
            }

            // Get username info. so this can be replaced in the string.
            string loginNameLwr = Environment.UserName.ToLower();
            string domainNameLwr = Environment.UserDomainName.ToLower();

            domainNameLwr += "\\";
            domainNameLwr += loginNameLwr;

            // Replace the app name and the user name
            string appNameStr = "<b>";
            // The name is HTML-encoded, so angle brackets or entities in a file name show as text.
            appNameStr += WebUtility.HtmlEncode(procNameStr);
            appNameStr += "</b>";

            try
            {
                // Replace the logo picture... will not work in within the SRV environment, and instead displays a red
                // box with an X where the logo is supposed to be. This will surface howevever, in the actual SRV GUI.
                htmlVal = htmlVal.Replace("Logo", "Logo\" align=\"right\" width=\"100%\"; height=\"auto\"");
                // "475", "125" and "150" are rewritten only where they are a whole quoted attribute value,
                // such as width="475", so the message text and link addresses keep their digits.
                htmlVal = Regex.Replace(htmlVal, "(?<==\")475(?=\")", "100%");
                htmlVal = Regex.Replace(htmlVal, "(?<==\")125(?=\")", "30%");
                htmlVal = htmlVal.Replace("<tr>", "<tr height=\"auto\">");
                htmlVal = htmlVal.Replace("<td style=", "<td width=\"auto\" style=");

                htmlVal = Regex.Replace(htmlVal, "(?<==\")150(?=\")", "25%\" height=\"auto\"");
                // Escaped angle brackets are decoded into real markup here, so that the later
                // "href=" scan also sees links that arrived escaped.
                htmlVal = htmlVal.Replace("&lt;", "<");
                htmlVal = htmlVal.Replace("&gt;", ">");

                // WEIRD: Displays as < nbsp; . This is due to the fact it is between brackets.
                htmlVal = htmlVal.Replace("&nbsp;", "");
                // The longer forms are removed before the bare "nbsp;". Otherwise, stripping
                // "nbsp;" first would leave behind a stray "&" or "&amp;".
                htmlVal = htmlVal.Replace("&amp;nbsp;", "");
                htmlVal = htmlVal.Replace("nbsp;", "");

                // Remove blank space after head tag
                htmlVal = htmlVal.Replace("<head></head>", "");

                // Work around bug that selecting a hyperlink will not take you there, since it defaults to a # value
                htmlVal = htmlVal.Replace("\"#\"", "\"http://www.google.com\"");

                // The tokens are replaced after the markup edits above, so the inserted names come out as given.
                htmlVal = htmlVal.Replace("{{app-name}}", appNameStr);

                string userNameStr = "<b>";
                userNameStr += domainNameLwr;
                userNameStr += "</b>";
                htmlVal = htmlVal.Replace("{{user-name}}", userNameStr);

                // The scan finds every "href=". AddTarget moves startPoint forward each time, so
                // each link is processed once and the loop ends.
                int startPoint = 0;
                int htmlStart = htmlVal.IndexOf("href=", startPoint);

                // Force the hyperlinks to open up to their own page: Make sure that we do not have to worry about
                // re-entrancy.
                while (htmlStart > 0)
                {
                    // AddTarget looks for "ref=", which matches inside "href=". It therefore lands
                    // on the link just found.
                    htmlVal = AddTarget(htmlVal, ref startPoint);
                    htmlStart = htmlVal.IndexOf("href=", startPoint);
                }
            }
            catch (ArgumentException argEx)
            {
                // Both handlers write to the event log and fill the short and detailed error
                // texts. They do not rethrow, so the caller still receives the partly processed
                // HTML.
                AdvMessageActionProgram.InternalReportError(String.Format("ArgumentException: {0}", argEx.Message),
                    System.Diagnostics.EventLogEntryType.Error);

                AdvMessageActionProgram.FillShortErrorMessage(argEx.Message);
                // DetailedError is appended to, not replaced, so errors from earlier steps stay in
                // the text.
                AdvMessageActionProgram.DetailedError += "\n Exception caught reformatHtml. ArgumentException \n ";
                AdvMessageActionProgram.DetailedError += argEx.StackTrace;

            }
            catch (Exception e)
            {
                AdvMessageActionProgram.InternalReportError(String.Format("Exception: {0}", e.Message),
                    System.Diagnostics.EventLogEntryType.Error);

                AdvMessageActionProgram.FillShortErrorMessage(e.Message);
                AdvMessageActionProgram.DetailedError += "\n Exception caught reformatHtml. Exception \n ";
                AdvMessageActionProgram.DetailedError += e.StackTrace;
            }

            return htmlVal;
        }
    }
}
