/*
 * Routes vehicle access management calls to the providers that implement
 * `IVehicleAccessManagement`, in the weight order of the `provider` list. Add, remove and query
 * stop at the first provider whose answer is not `NotManaged`, while listing merges every
 * provider's entries. None of these methods catches exceptions, and with no matching provider each
 * returns `Invalid`.
 */
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.VehicleAccessManagement.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
	public partial class Procurement : IVehicleAccessManagement
	{
		#region IVehicleAccessManagement

		public ErrorCode AddAccess(IVehicleAccessManagementAccessSetup vamaSetup)
		{			
            LocalLogger.Enter(vamaSetup);
			ErrorCode erg = ErrorCode.Invalid;

			foreach (IDataProcurementProvider item in provider)
			{
			    var providerItem = item as IVehicleAccessManagement;
			    if (providerItem != null)
			    {
			        // The first provider that does not answer `NotManaged` owns the request, even
			        // if its answer is an error; only when all say `NotManaged` does that code
			        // come back.
			        erg = providerItem.AddAccess(vamaSetup);
			        if (erg != VehicleAccessManagementErrorCode.NotManaged)
			        {
			            break;
			        }
			    }
			}
            LocalLogger.Leave(erg, vamaSetup);
			return erg;
		}

		public ErrorCode ListAccess(out IList<IVehicleAccessManagementAccess> accessList)
		{
			LocalLogger.Enter();
			ErrorCode erg = ErrorCode.Invalid;
			accessList = new List<IVehicleAccessManagementAccess>();

			foreach (IDataProcurementProvider item in provider)
			{
			    var providerItem = item as IVehicleAccessManagement;
			    if (providerItem != null)
			    {
			        // This list is only a placeholder, because the `out` call always assigns a new
			        // value.
			        IList<IVehicleAccessManagementAccess> providerAccessList = new List<IVehicleAccessManagementAccess>();
			        // `erg` holds the last matching provider's code, so one failing provider at
			        // the end makes the whole call report failure even though earlier entries were
			        // added.
			        erg = providerItem.ListAccess(out providerAccessList);
			        if (erg == ErrorCode.OK)
			        {
			            foreach(var accessElement in providerAccessList)
			            {
			                accessList.Add(accessElement);
			            }
			        }
			    }
			}
			LocalLogger.Leave(erg);
			return erg;
		}

		public ErrorCode Query<T>(out T result, string property, params object[] args)
		{
			LocalLogger.Enter();
			ErrorCode erg = ErrorCode.Invalid;
			result = default(T);

			foreach (IDataProcurementProvider item in provider)
			{
			    var providerItem = item as IVehicleAccessManagement;
			    if (providerItem != null)
			    {
			        // Each provider asked writes `result`, so when every one answers `NotManaged`
			        // the caller receives the last provider's value alongside that code.
			        erg = providerItem.Query(out result, property, args);
			        if (erg != VehicleAccessManagementErrorCode.NotManaged)
			        {
			            break;
			        }
			    }
			}
			LocalLogger.Leave(erg);
			return erg;
		}

		public ErrorCode RemoveAccess(IVehicleAccessManagementAccess vama)
		{
			LocalLogger.Enter(vama);
			ErrorCode erg = ErrorCode.Invalid;

			foreach (IDataProcurementProvider item in provider)
			{
			    var providerItem = item as IVehicleAccessManagement;
			    if (providerItem != null)
			    {
			        erg = providerItem.RemoveAccess(vama);
			        if (erg != VehicleAccessManagementErrorCode.NotManaged)
			        {
			            break;
			        }
			    }
			}
			LocalLogger.Leave(erg, vama);
			return erg;
		}

		#endregion
	}
}
