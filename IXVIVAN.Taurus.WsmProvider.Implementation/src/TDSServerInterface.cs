// The namespace VehicleAccessImplementation imports for the TDS server's interface. The WSM
// provider uses no type from it: the TDS server's contract is WELTADOR.Taurus.Pythia.Interface.ITDSServer.
namespace TDSServerInterface
{
}
