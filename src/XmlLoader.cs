using System;
using Arellia.Data.Contracts.Agent.ApplicationControl.Actions;
using Thycotic.Security.Cryptography.Algorithms;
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
    }
}
