using System.Collections.Generic;
using System.IO;
using System.Linq;
using WELTADOR.Common;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.DataStorage.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;
using WELTADOR.Taurus.SystemInfo.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The DataProcurement process from the shipped configuration: start and end, the diagnostic
    /// run, and the platform as another process sees it.
    /// </summary>
    public class DataProcurementTests
    {
        [Fact]
        public void StartsServesTheSimulatedDeviceAndEndsOnEnter()
        {
            // The VCI provider's directory, without which the vehicle list reports Invalid.
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                // Every later call goes through this one platform object, and the device taken
                // from it below is reused for the whole allocation cycle.
                ITaurusPlatform platform = program.Platform();

                IList<IVehicleAccess> vehicles;
                Assert.Equal(ErrorCode.OK, platform.GetVehicleList(out vehicles));
                // Assert.Single with a predicate fails only if no vehicle or more than one vehicle
                // has the Id DurangoSim, so other providers may add vehicles to the list without
                // breaking the test.
                IVehicleAccess device = Assert.Single(vehicles, v => v.Id == "DurangoSim");
                Assert.Equal("EP11025", device.Vin);
                IVehicleAccessChannelInfo channel = Assert.Single(device.Channels);
                Assert.Equal("ETHERNET", channel.Name);
                Assert.Equal("127.0.0.1", channel.IPAddress);
                Assert.Equal(9300, channel.Port);

                // The state must go from ONLINE to RESERVED and back to ONLINE, so Release has to
                // undo Allocate. While the first reservation holds, a second Allocate by another
                // owner must be refused with AlreadyReserved.
                Assert.Equal(VehicleAccessState.ONLINE, device.State);
                Assert.Equal(ErrorCode.OK, device.Allocate("tester", "127.0.0.1"));
                Assert.Equal(VehicleAccessState.RESERVED, device.State);
                Assert.Equal("tester", device.Session.Owner);
                Assert.Equal(VehicleAccessErrorCode.AlreadyReserved, device.Allocate("other", "127.0.0.1"));
                Assert.Equal(ErrorCode.OK, device.Release());
                Assert.Equal(VehicleAccessState.ONLINE, device.State);

                // The output returned by Stop must hold the result line with code 0, and the
                // program must then also exit with code 0.
                string output = program.Stop();
                Assert.Contains("Fehler Nachricht: ErrorCode.OK Code: 0", output);
                Assert.Equal(0, program.WaitForExit());
            }
        }

        [Fact]
        public void PlatformCallsWithoutProvidersOfTheirKind()
        {
            // The shipped list without the WSM provider, the one provider of these kinds.
            string directory = DataProcurementProcess.CopyBin();
            string list = Path.Combine(directory, "cfg", "ApplicationConfig.xml");
            // Every line that contains the quoted provider name is dropped, so the provider's
            // whole entry has to sit on that one line of ApplicationConfig.xml. The program is
            // then started from this directory.
            File.WriteAllLines(list, File.ReadAllLines(list).Where(line => !line.Contains("\"WsmProvider\"")));
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess(directory))
            {
                ITaurusPlatform platform = program.Platform();

                ISecureConnectionInfo secure;
                // Without a provider of these kinds the platform still answers OK, giving a null
                // secure connection info and an empty storage list. Only the system info call
                // answers Invalid.
                Assert.Equal(ErrorCode.OK, platform.GetSecureConnectionInfo(out secure));
                Assert.Null(secure);
                IList<IDataStorage> storages;
                Assert.Equal(ErrorCode.OK, platform.GetDataStorageList(out storages));
                Assert.Empty(storages);
                IList<IDataSourceService> sources;
                Assert.Equal(ErrorCode.OK, platform.GetDataSourceServiceList(out sources));
                // The shipped dataMapping.xml takes the system info from the missing WSM provider.
                ISystemInfo system;
                Assert.Equal(ErrorCode.Invalid, platform.GetSystemInfo(out system));
                Assert.Null(system);
                string answer;
                // A query that no provider answers gives NoQueryAnswer rather than a general error
                // code.
                Assert.Equal(DataProcurementProviderErrorCode.NoQueryAnswer, platform.QueryOemInfo(out answer, "SELECT * FROM Nothing"));

                // The output of Stop is not checked here, because the test only needs the platform
                // answers above.
                program.Stop();
            }
        }

        [Fact]
        public void DiagnosticRunReportsTheState()
        {
            using (DataProcurementProcess program = new DataProcurementProcess(null, "-diagnostic"))
            {
                Assert.Equal(0, program.WaitForExit());
                Assert.Contains("DiagnosticState: OK Code: 0", program.Output);
            }
        }
    }
}
