// Stand-in for the outside library's Thycotic.Security.Cryptography.Algorithms.IXmlSignatureAlgorithm,
// which no registry serves.
using System.Xml;

namespace Thycotic.Security.Cryptography.Algorithms
{
    /// <summary>
    /// Verifies the XML signature of a document.
    /// </summary>
    public interface IXmlSignatureAlgorithm
    {
        /// <summary>
        /// True when <paramref name="document"/> holds a signature that checks.
        /// </summary>
        bool VerifySignature(XmlDocument document);
    }
}
