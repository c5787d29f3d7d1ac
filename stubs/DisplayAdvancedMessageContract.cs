// Stand-in for the outside library's data contract of a "Display Advanced Message" action, which no
// registry serves.
using System;
using System.Runtime.Serialization;

namespace Arellia.Data.Contracts.Agent.ApplicationControl.Actions
{
    /// <summary>
    /// A "Display Advanced Message" action of the action list.
    /// </summary>
    [DataContract]
    public class DisplayAdvancedMessageContract
    {
        /// <summary>
        /// The action's id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// The message HTML.
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
