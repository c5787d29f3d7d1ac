// Stand-in for the outside library's Thycotic.Serialization.IDataContractSerializer, which no registry serves.
namespace Thycotic.Serialization
{
    /// <summary>
    /// Turns the XML text of a data contract back into its object.
    /// </summary>
    public interface IDataContractSerializer
    {
        /// <summary>
        /// Reads the data contract of type <typeparamref name="T"/> held in <paramref name="xml"/>.
        /// </summary>
        T Deserialize<T>(string xml);
    }
}
