using System;
using System.Security.Cryptography;
using System.Xml;
using Arellia.Data.Contracts.Agent.ApplicationControl.Actions;
using Thycotic.Security.Cryptography.Algorithms;
using Microsoft.Win32;
using Thycotic.Serialization;

namespace PrivilegeManager.AdvMessageAction.Helpers
{
    /// <summary>
    /// Provides a means to load XML based privilege definitions from the registry and populate a privilege definition
    /// contract that may be used to make decisions regarding privileges.
    /// </summary>
    internal partial class XmlLoader : IXmlLoader
    {
        /// <summary>
        /// This path is relative. The hive it is opened under is decided by the code that reads it.
        /// </summary>
        private const string RegistryActionPath = @"SOFTWARE\Arellia\Agent\ApplicationControl\Actions";
        private readonly IDataContractSerializer _serializer;
        private readonly IXmlSignatureAlgorithm _xmlSignatureVerifier;

        /// <summary>
        /// Main constructor. Takes an <see cref="IDataContractSerializer"/> to deserialize Xml
        /// and a <see cref="IXmlSignatureAlgorithm"/> to verify signatures.
        /// </summary>
        public XmlLoader(IDataContractSerializer serializer, IXmlSignatureAlgorithm xmlSignatureVerifier)
        {
            // Both dependencies are checked here, so a missing serializer or signature verifier
            // fails at construction rather than at the first load.
            _serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
            _xmlSignatureVerifier = xmlSignatureVerifier ?? throw new ArgumentNullException(nameof(xmlSignatureVerifier));
        }

        /// <summary>
        /// Loads the action <paramref name="actionId"/> from the signed XML action lists whose paths are the
        /// string values of HKLM\<see cref="RegistryActionPath"/>\Files.
        /// </summary>
        public DisplayAdvancedMessageContract LoadAdvancedMessageAction(Guid actionId)
        {
            using (RegistryKey filesKey = Registry.LocalMachine.OpenSubKey(RegistryActionPath + @"\Files"))
            {
                foreach (string valueName in filesKey?.GetValueNames() ?? new string[0])
                {
                    if (!(filesKey.GetValue(valueName) is string filePath))
                    {
                        continue;
                    }

                    // The signature checks the exact text, whitespace included.
                    XmlDocument document = new XmlDocument { PreserveWhitespace = true };
                    document.Load(filePath);
                    if (!_xmlSignatureVerifier.VerifySignature(document))
                    {
                        throw new CryptographicException(String.Format("The signature of the action list {0} does not verify.", filePath));
                    }

                    foreach (XmlElement element in document.GetElementsByTagName(nameof(DisplayAdvancedMessageContract), "*"))
                    {
                        DisplayAdvancedMessageContract action = _serializer.Deserialize<DisplayAdvancedMessageContract>(element.OuterXml);
                        if (action.Id == actionId)
                        {
                            return action;
                        }
                    }
                }
            }

            throw new ApplicationActionNotFoundException(String.Format("The application action {0} was not found.", actionId));
        }
    }
}
