using System;
using System.Collections.Generic;
using System.Linq;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessManagement.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The WSM provider's vehicle accesses in the program started with the shipped
    /// configuration: the agent's IVM devices, the Virgo VCI and the vehicle access management,
    /// with the agent and Virgo stand-ins.
    /// </summary>
    public class WsmVehicleAccessTests
    {
        private const string VirgoId = "VIRGOACCESS_127.0.0.1";

        private static IList<IVehicleAccess> Vehicles(ITaurusPlatform platform)
        {
            IList<IVehicleAccess> vehicles;
            Assert.Equal(ErrorCode.OK, platform.GetVehicleList(out vehicles));
            return vehicles;
        }

        /// <summary>
        /// The Virgo VCI of the WSM provider; the VCI provider's remote device of the TDS stand-in
        /// has the same id.
        /// </summary>
        private static IVehicleAccess Virgo(ITaurusPlatform platform)
        {
            return Vehicles(platform).Single(v => v.Id == VirgoId && v.Name == VirgoId);
        }

        private static ErrorCode AgentError(int error)
        {
            return ErrorCode.GetErrorCode(typeof(VehicleAccessErrorCode), error + 20);
        }

        [Fact]
        public void VehicleListHoldsTheAgentsDevicesAndTheVirgoVciWhileItAnswers()
        {
            using (new StandInProcess(null, "TDSServer", "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IVehicleAccess icom = Vehicles(platform).Single(v => v.Id == "ICOM_0001");
                Assert.Equal("ICOM_0001", icom.Name);
                Assert.Equal("WIX00000000000001", icom.Vin);
                Assert.Equal("ICOM", icom.Type);
                Assert.Equal("1,2,3", icom.Firmware);
                Assert.Equal(125, icom.BatteryVoltage);
                // The agent's state 1 (available).
                Assert.Equal(VehicleAccessState.Available, icom.State);
                IVehicleAccessChannelInfo[] channels = icom.Channels;
                Assert.Equal(new[] { "HSFZ", "DCAN" }, channels.Select(c => c.Name));
                Assert.Equal(new[] { "Ethernet", "D-CAN" }, channels.Select(c => c.Type));
                Assert.Equal("127.0.0.1", channels[0].IPAddress);
                Assert.Equal(6801, channels[0].Port);
                Assert.Equal(new[] { VehicleAccessChannelState.Active, VehicleAccessChannelState.Inactive }, channels.Select(c => c.State).ToArray());
                IVehicleAccessConnectionInfo connection = icom.Connection;
                Assert.Equal("127.0.0.1", connection.IPAddress);
                Assert.Equal("00:1a:2b:3c:4d:5e", connection.MACAddress);
                Assert.Equal("255.0.0.0", connection.NetworkMask);
                Assert.Equal(VehicleAccessConnectionType.Ethernet, connection.Type);
                Assert.DoesNotContain(VirgoId, Vehicles(platform).Select(v => v.Name));

                using (new StandInProcess(null, "virgo"))
                {
                    // Named after its address, whatever the VCI calls itself; the VCI provider
                    // lists the TDS stand-in's remote device under the same id.
                    Assert.Equal(new[] { "VG000000000000042", "WIX00000000000815" }, Vehicles(platform).Where(v => v.Id == VirgoId).Select(v => v.Vin).OrderBy(v => v));
                    IVehicleAccess virgo = Virgo(platform);
                    Assert.Equal(VirgoId, virgo.Serial);
                    Assert.Equal("L6-Fahrzeug", virgo.Type);
                    Assert.Equal(124, virgo.BatteryVoltage);
                    Assert.Equal(VehicleAccessState.Available, virgo.State);
                    // The HSFZ channel runs over the VCI's own address.
                    IVehicleAccessChannelInfo hsfz = virgo.Channels.Single(c => c.Name == "HSFZ");
                    Assert.Equal("127.0.0.1", hsfz.IPAddress);
                    Assert.Equal(6801, hsfz.Port);
                    Assert.Equal("00:1a:2b:3c:4d:5f", virgo.Connection.MACAddress);
                }

                // A VCI that no longer answers leaves the list.
                Assert.DoesNotContain(VirgoId, Vehicles(platform).Select(v => v.Name));

                program.Stop();
            }
        }

        [Fact]
        public void AnAgentDeviceIsAllocatedRefreshedQueriedAndReleasedAtTheAgent()
        {
            using (new StandInProcess(null, "TDSServer", "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IVehicleAccess device = Vehicles(platform).Single(v => v.Id == "ICOM_0001");

                Assert.Equal(ErrorCode.OK, device.Allocate("tester", "127.0.0.1"));
                Assert.Equal("tester", device.Session.Owner);
                // The agent's state 3 (connected).
                Assert.Equal(VehicleAccessState.Connected, Vehicles(platform).Single(v => v.Id == "ICOM_0001").State);
                Assert.Equal(AgentError(2), device.Allocate("other", "127.0.0.1"));
                Assert.Equal(ErrorCode.OK, device.Refresh());

                string vin;
                Assert.Equal(ErrorCode.OK, device.Query(out vin, "deviceEx.vin"));
                Assert.Equal("WIX00000000000001", vin);
                short state;
                Assert.Equal(ErrorCode.OK, device.Query(out state, "state"));
                Assert.Equal(3, state);
                Assert.Equal(ErrorCode.Invalid, device.Query(out vin, "deviceEx.vin FROM getLocalBrand"));

                Assert.Equal(ErrorCode.OK, device.Release());
                Assert.Equal(VehicleAccessState.Released, device.State);
                // The agent no longer knows the session.
                Assert.Equal(AgentError(3), device.Refresh());
                Assert.Equal(VehicleAccessState.Available, Vehicles(platform).Single(v => v.Id == "ICOM_0001").State);
                Assert.Equal(ErrorCode.OK, device.Allocate("other", "127.0.0.1"));
                Assert.Equal("other", device.Session.Owner);
                Assert.Equal(ErrorCode.OK, device.Release());

                program.Stop();
            }
        }

        [Fact]
        public void TheVirgoVciIsAllocatedRefreshedAndReleasedAtTheVci()
        {
            using (new StandInProcess(null, "TDSServer", "agent", "virgo"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IVehicleAccess virgo = Virgo(platform);

                Assert.Equal(ErrorCode.OK, virgo.Allocate("tester", "127.0.0.1"));
                // The VCI's state 5 (reserved) is the agent's state 3.
                Assert.Equal(VehicleAccessState.Connected, Virgo(platform).State);
                Assert.Equal(AgentError(2), virgo.Allocate("other", "127.0.0.1"));
                Assert.Equal(ErrorCode.OK, virgo.Refresh());
                Assert.Equal(ErrorCode.OK, virgo.Release());
                Assert.Equal(VehicleAccessState.Available, Virgo(platform).State);
                Assert.Equal(ErrorCode.OK, virgo.Allocate("other", "127.0.0.1"));
                Assert.Equal(ErrorCode.OK, virgo.Release());

                program.Stop();
            }
        }

        [Fact]
        public void VehicleAccessManagementAddsAndListsAnAccessByItsAddress()
        {
            using (new StandInProcess(null, "TDSServer", "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IVehicleAccessManagement management;
                Assert.Equal(ErrorCode.OK, CommunicationServices.ConnectToService(TaurusPlatformFactory.PlatformUrl, CommunicationServices.Transport.IPC,
                    CommunicationServices.Formatter.Binary, null, TimeSpan.Zero, out management));

                IList<IVehicleAccessManagementAccess> accesses;
                Assert.Equal(ErrorCode.OK, management.ListAccess(out accesses));
                Assert.Empty(accesses.Select(a => a.Setup.IpAddress));
                Assert.Equal(ErrorCode.OK, management.AddAccess(new ForeignVehicleAccessSetupDO { Type = VehicleAccessType.Local, IpAddress = "127.0.0.2" }));
                Assert.Equal(ErrorCode.OK, management.ListAccess(out accesses));
                IVehicleAccessManagementAccess access = accesses.Single();
                Assert.Equal("127.0.0.2", access.Setup.IpAddress);
                Assert.Equal("127.0.0.2", access.Vehicle.Id);
                Assert.Equal("127.0.0.2", Vehicles(platform).Single(v => v.Id == "127.0.0.2").Connection.IPAddress);

                object result;
                Assert.Equal(VehicleAccessManagementErrorCode.NotManaged, management.Query(out result, "Setup"));
                // The agent backend cannot remove a device from the agent's list.
                Assert.Equal(VehicleAccessManagementErrorCode.NotManaged, management.RemoveAccess(access));
                Assert.Equal(ErrorCode.OK, management.ListAccess(out accesses));
                Assert.Equal("127.0.0.2", accesses.Single().Vehicle.Id);

                program.Stop();
            }
        }
    }
}
