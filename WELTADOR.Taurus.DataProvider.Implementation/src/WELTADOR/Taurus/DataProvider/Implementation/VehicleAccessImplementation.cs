using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;

namespace WELTADOR.Taurus.DataProvider.Implementation
{
	/// <summary>
	/// The device object this provider offers is the pass-through device object of the simulation
	/// provider.
	/// </summary>
	public class VehicleAccessImplementation : WELTADOR.Taurus.SimulationProvider.Implementation.VehicleAccessImplementation
	{
		#region Constructor

		public VehicleAccessImplementation(IDataProcurementProvider prov, IDataProcurementCache cache)
			: base(prov, cache)
		{
		}

		#endregion Constructor
	}
}
