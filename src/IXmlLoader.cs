using System;
using Arellia.Data.Contracts.Agent.ApplicationControl.Actions;

namespace PrivilegeManager.AdvMessageAction.Helpers
{
    /// <summary>
    /// Provides a means to load XML based privilege definitions from the registry and populate a privilege definition
    /// contract that may be used to make decisions regarding privileges.
    /// </summary>
    internal interface IXmlLoader
    {
        /// <summary>
        /// Downloads an Application Action from file at the
        /// registry HKLM\Software\Arellia\Agent\ApplicationControl\Actions\Files\filepath name.
        /// If the application action does not exist the agent
        /// will throw an exception of type <see cref="ApplicationActionNotFoundException"/>.
        /// </summary>
        /// <param name="actionId">ActionId that corresponds to an element in the xml list file.</param>
        /// <returns>Resolved application privilege contract</returns>
        DisplayAdvancedMessageContract LoadAdvancedMessageAction(Guid actionId);
    }
}
