// Stand-in for the outside library's serializer, which no registry serves. It hands on to
// System.Runtime.Serialization.DataContractSerializer.
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Thycotic.Serialization
{
    /// <summary>
    /// Deserializes data contracts from XML text with <see cref="DataContractSerializer"/>.
    /// </summary>
    public class XmlDataContractSerializer : IDataContractSerializer
    {
        /// <summary>
        /// Reads the data contract of type <typeparamref name="T"/> held in <paramref name="xml"/>.
        /// </summary>
        public T Deserialize<T>(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
