/*
 * Gives the simulation provider its identity, a fixed name and weight, and its lifecycle:
 * Initialize runs the base initialization and then creates the simulated device, while Shutdown
 * only defers to the base class.
 */
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;

namespace WELTADOR.Taurus.SimulationProvider.Implementation
{
	public partial class Provider : AbstractBaseProvider, IVehicleAccessProvider, IDataProcurementProvider
	{
		#region Defines

		#region constants

		private const string NAME = "SimulationProvider";
		private const int WEIGHT = 100;

		#endregion // constants

		#region attributes

		private VehicleAccessImplementation simulationDevice = null;

		#endregion // attributes

		#endregion Defines

		#region Constructor

		public Provider ()
			: base ()
		{
		}


		#endregion // Constructor

		#region Public Methods

		public override ErrorCode Initialize ()
		{
			LocalLogger.Enter (new object[] { }, "Initialize");

			// The base result is kept and returned, but the simulated device is created regardless
			// of it, so GetVehicleList lists the device even when base initialization reports an
			// error.
			ErrorCode error = base.Initialize ();
			VehicleAccessInit ();

			LocalLogger.Leave (error, new object[] { }, "Initialize");
			return error;
		}

		public override ErrorCode Shutdown ()
		{
			return base.Shutdown ();
		}




		public override string Name
		{
			get
			{
				return Provider.NAME;
			}
		}


		public override int Weight
		{
			get
			{
				return Provider.WEIGHT;
			}
		}

		#endregion // Public Methods
	}
}
