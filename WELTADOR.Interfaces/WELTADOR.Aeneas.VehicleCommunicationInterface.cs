namespace WELTADOR.Aeneas.VehicleCommunicationInterface
{
    /// <summary>
    /// Namensraum der Schnittstelle zur Fahrzeugkommunikation. Ihre Verträge (IVehicleConnection,
    /// VehicleConnectionInfoDO, IVehicleCommunication) liegen in WELTADOR.Aeneas.Vehicle.Interface;
    /// hier liegt sonst nichts.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
