using System;

namespace WELTADOR.Taurus.ClientController.Interface
{
    /// <summary>
    /// Steuerung eines Clients des Workflows.
    /// </summary>
    public interface IClientController
    {
        /// <summary>
        /// Kennung der Sitzung dieses Clients.
        /// </summary>
        Guid SessionId { get; }
    }
}
