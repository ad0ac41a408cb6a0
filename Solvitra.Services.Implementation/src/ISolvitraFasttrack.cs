/*
 * Exposes the same Fasttrack operations as IFasttrackNative, but each method returns its data as a
 * list or array, and the select methods return nothing. It has no init or end calls and does not
 * inherit ITypeWrapperClass.
 */
using System.Collections.Generic;
using WELTADOR.Fasttrack.Interface;
using WELTADOR.Taurus.ActivityNotifierInterface;

namespace Solvitra.Services.Implementation
{
    public interface ISolvitraFasttrack : IActivityNotifier, IDirectlyLoadedService
    {
        List<Dictionary<string, object>> fasttrackExecuteJob( string target, string jobName, Dictionary<string, object> parameters );

        List<string> fasttrackListProjects();

        void fasttrackSelectProject( string project );

        List<string> fasttrackListVehicleInfos();

        void fasttrackSelectVehicleInfo( string vehicleInfo );

        List<string> fasttrackListLogicalLinks();

        EcuDO[] fasttrackGetEcuProperties( bool option, EcuDO[] ecus );
    }
}
