using System;
using System.Diagnostics;
using Arellia.Data.Contracts.Agent.ApplicationControl.Actions;
using PrivilegeManager.AdvMessageAction.Helpers;
using Thycotic.Security.Cryptography.Algorithms;
using Thycotic.Serialization;

namespace PrivilegeManager.AdvMessageAction
{
    /// <summary>
    /// The "Display Advanced Message" scripted action: loads the action from the signed action list, fills its
    /// message HTML with the app and user names and prints the page. Errors go to the event log and to the short
    /// and detailed error texts.
    /// </summary>
    static class AdvMessageActionProgram
    {
        /// <summary>
        /// The source name the program writes to the event log under.
        /// </summary>
        private const string EventLogSource = "AdvMessageAction";

        /// <summary>
        /// The short text of the last error.
        /// </summary>
        public static string ShortErrorMessage;

        /// <summary>
        /// The details of every error so far. It is only appended to.
        /// </summary>
        public static string DetailedError = string.Empty;

        /// <summary>
        /// args[0] is the action id, args[1] the name of the process being run. Returns 0 when the page was
        /// printed without error.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: AdvMessageAction.exe <action id> [process name]");
                return 1;
            }

            try
            {
                IXmlLoader loader = new XmlLoader(new XmlDataContractSerializer(), new XmlSignatureAlgorithm());
                DisplayAdvancedMessageContract action = loader.LoadAdvancedMessageAction(new Guid(args[0]));

                // The page is shown in a WPF window on Windows; here it is printed.
                Console.WriteLine(HtmlTokenReplacer.reformatHtml(action.Message, args.Length > 1 ? args[1] : null));
            }
            catch (Exception e)
            {
                InternalReportError(String.Format("Exception: {0}", e.Message), EventLogEntryType.Error);
                FillShortErrorMessage(e.Message);
                DetailedError += "\n Exception caught Main. Exception \n ";
                DetailedError += e.StackTrace;
            }

            if (string.IsNullOrEmpty(ShortErrorMessage))
            {
                return 0;
            }

            Console.Error.WriteLine(ShortErrorMessage);
            return 1;
        }

        /// <summary>
        /// Writes <paramref name="message"/> to the event log under the program's source name.
        /// </summary>
        public static void InternalReportError(string message, EventLogEntryType type)
        {
            EventLog.WriteEntry(EventLogSource, message, type);
        }

        /// <summary>
        /// Sets the short error text.
        /// </summary>
        public static void FillShortErrorMessage(string message)
        {
            ShortErrorMessage = message;
        }
    }
}
