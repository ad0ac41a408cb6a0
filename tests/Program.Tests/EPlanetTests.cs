using System.Collections.Generic;
using System.Linq;
using WELTADOR.Common;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The ePlanet provider in the started program, with the VehicleSupplier stand-in and its
    /// two connections in stubs/data/vehiclesupplier.
    /// </summary>
    public class EPlanetTests
    {
        private static IList<IVehicleAccess> EPlanetVehicles(ITaurusPlatform platform, ErrorCode expected)
        {
            IList<IVehicleAccess> vehicles;
            Assert.Equal(expected, platform.GetVehicleList(out vehicles));
            // The filter also runs when the expected code is not OK, so even a failing
            // GetVehicleList must return a non-null list; for Invalid the test expects it to be
            // empty.
            return vehicles.Where(v => v.Id.StartsWith("EP-")).OrderBy(v => v.Id).ToList();
        }

        [Fact]
        public void ListsOneVehiclePerSupplierConnection()
        {
            using (new StandInProcess(null, "TDSServer", "vehiclesupplier"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IList<IVehicleAccess> vehicles = EPlanetVehicles(program.Platform(), ErrorCode.OK);

                // Because the helper sorts, the order is always EP-0001 then EP-0002, so
                // vehicles[1] is the second supplier connection.
                Assert.Equal(new[] { "EP-0001", "EP-0002" }, vehicles.Select(v => v.Id));
                IVehicleAccess second = vehicles[1];
                Assert.Equal("EPLANET", second.Type);
                Assert.Equal("WEP00000000000002", second.Vin);
                // This provider reports the lowercase states ready and reserved and the connection
                // type vci.
                Assert.Equal(VehicleAccessState.ready, second.State);
                Assert.Equal("127.0.0.1", second.Connection.IPAddress);
                Assert.Equal(VehicleAccessConnectionType.vci, second.Connection.Type);
                Assert.Equal(new[] { "Ethernet", "EPLANET" }, second.Channels.Select(c => c.Name));
                Assert.All(second.Channels, c => Assert.Equal("127.0.0.2:6802", c.IPAddress + ":" + c.Port));
                program.Stop();
            }
        }

        [Fact]
        public void AllocateAndReleaseMoveTheState()
        {
            using (new StandInProcess(null, "TDSServer", "vehiclesupplier"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IVehicleAccess vehicle = EPlanetVehicles(program.Platform(), ErrorCode.OK)[0];

                Assert.Equal(ErrorCode.OK, vehicle.Allocate("tester", "127.0.0.1"));
                Assert.Equal(VehicleAccessState.reserved, vehicle.State);
                Assert.Equal("tester", vehicle.Session.Owner);
                // A reservation gives a non-zero handle. Release must set the handle back to 0 and
                // the owner to an empty string, not to null.
                Assert.NotEqual(0L, vehicle.Handle);
                Assert.Equal(VehicleAccessErrorCode.AlreadyReserved, vehicle.Allocate("other", "127.0.0.1"));

                Assert.Equal(ErrorCode.OK, vehicle.Release());
                Assert.Equal(VehicleAccessState.ready, vehicle.State);
                Assert.Equal("", vehicle.Session.Owner);
                Assert.Equal(0L, vehicle.Handle);
                program.Stop();
            }
        }

        [Fact]
        public void SupplierThatComesLateGoesAndComesBack()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                // Not reachable yet: the provider lists nothing and answers OK.
                Assert.Empty(EPlanetVehicles(platform, ErrorCode.OK));

                using (new StandInProcess(null, "vehiclesupplier"))
                    Assert.Equal(2, EPlanetVehicles(platform, ErrorCode.OK).Count);

                // Gone after it was reached: the call on the kept proxy fails and the platform
                // answers Invalid.
                Assert.Empty(EPlanetVehicles(platform, ErrorCode.Invalid));

                using (new StandInProcess(null, "vehiclesupplier"))
                    Assert.Equal(2, EPlanetVehicles(platform, ErrorCode.OK).Count);
                program.Stop();
            }
        }
    }
}
