// The namespace VehicleAccessImplementation imports for the TDS server's interface. 003 uses no
// type from it: the TDS server's contract is WELTADOR.Taurus.Pythia.Interface.ITDSServer.
namespace TDSServerInterface
{
}
