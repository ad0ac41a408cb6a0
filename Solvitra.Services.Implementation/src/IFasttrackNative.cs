/*
 * Declares the native-style Fasttrack contract, which combines activity notification, type
 * wrapping and direct loading. Every operation returns an int, and any data comes back through out
 * parameters. Projects and vehicle infos each have a list and a select method, and logical links
 * can be listed. ISolvitraFasttrack exposes the same list, select, job and ECU operations, but it
 * returns their data directly.
 */
using System.Collections.Generic;
using WELTADOR.Fasttrack.Interface;
using WELTADOR.Taurus.ActivityNotifierInterface;
using Solvitra.Common;

namespace Solvitra.Services.Implementation
{
    public interface IFasttrackNative : IActivityNotifier, ITypeWrapperClass, IDirectlyLoadedService
    {
        int fasttrackInit( string arg1, string arg2, string arg3, string arg4, string arg5, string arg6 );

        int fasttrackEnd();

        int fasttrackListProjects( out string[] projects );

        int fasttrackSelectProject( string project );

        int fasttrackListVehicleInfos( out string[] vehicleInfos );

        int fasttrackSelectVehicleInfo( string vehicleInfo );

        int fasttrackListLogicalLinks( out string[] logicalLinks );

        int fasttrackExecuteJob( string target, string jobName, Dictionary<string, object> parameters, out List<Dictionary<string, object>> results );

        int fasttrackGetEcuProperties( bool option, EcuDO[] ecus, out EcuDO[] result );
    }
}
