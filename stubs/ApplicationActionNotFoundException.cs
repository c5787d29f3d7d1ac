// Stand-in for the outside library's exception for an action that is not in the action list, which no
// registry serves.
using System;

namespace Arellia.Data.Contracts.Agent.ApplicationControl.Actions
{
    /// <summary>
    /// Thrown when an application action does not exist.
    /// </summary>
    public class ApplicationActionNotFoundException : Exception
    {
        /// <summary>
        /// Creates the exception with its <paramref name="message"/>.
        /// </summary>
        public ApplicationActionNotFoundException(string message) : base(message)
        {
        }
    }
}
