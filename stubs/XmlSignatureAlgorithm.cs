// Stand-in for the outside library's XML signature verifier, which no registry serves. It hands on to
// System.Security.Cryptography.Xml.SignedXml.
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Thycotic.Security.Cryptography.Algorithms
{
    /// <summary>
    /// Verifies a document's XML-DSig signature against the key in its KeyInfo.
    /// </summary>
    public class XmlSignatureAlgorithm : IXmlSignatureAlgorithm
    {
        /// <summary>
        /// True when <paramref name="document"/> holds a Signature element that checks; false where there is
        /// none or it does not check.
        /// </summary>
        public bool VerifySignature(XmlDocument document)
        {
            XmlNodeList signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count == 0)
            {
                return false;
            }

            SignedXml signedXml = new SignedXml(document);
            signedXml.LoadXml((XmlElement)signatures[0]);
            return signedXml.CheckSignature();
        }
    }
}
