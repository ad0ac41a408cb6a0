/*
 * Tests the agent contracts and the agent backend assembly the way the WsmProvider uses them. Each
 * backend test loads the backend file by reflection from the Wsm folder under the bin directory,
 * then drives it inside a StandInProcess scope that answers the agent calls; once that scope is
 * disposed, calls are expected to fail with WebException. The tests check that the interface's
 * operations sit in its sub-interfaces without name clashes, read fixed bean values, register and
 * remove a directory entry, and reserve, refresh and release a vehicle access. The last test calls
 * the static VciFileHelper and Converter helpers directly on a hand-built DeviceInformation.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web.Services.Protocols;
using IXVIVAN.Taurus.IspiAgentService.IIvmConnector;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using Xunit;
using Channel = IXVIVAN.Taurus.IspiAgentService.IIvmConnector.Channel;
using DeviceInformation = IXVIVAN.Taurus.IspiAgentService.IIvmConnector.DeviceInformation;

namespace Program.Tests
{
    /// <summary>
    /// The agent contracts and the agent backend as the WsmProvider uses them.
    /// </summary>
    public class AgentTests
    {
        /// <summary>
        /// The backend as the WsmProvider loads it: LoadFile from the Wsm folder, then the first
        /// type that implements IIspiAgentService.
        /// </summary>
        private static IIspiAgentService LoadBackend()
        {
            // The nested two-argument Path.Combine calls build
            // BinDirectory/IXVIVAN/Environment/Wsm/ followed by the backend file name.
            string path = Path.Combine(DataProcurementProcess.BinDirectory, Path.Combine("IXVIVAN", Path.Combine("Environment", Path.Combine("Wsm", "IXVIVAN.Taurus.WsmProvider.AgentBackend.dll"))));
            // First throws InvalidOperationException when no type in the file implements the
            // interface and takes the earliest one when several do; GetInterface matches by the
            // interface's full name.
            Type type = Assembly.LoadFile(path).GetTypes().First(t => t.GetInterface(typeof(IIspiAgentService).FullName) != null);
            // Activator.CreateInstance needs a public parameterless constructor on the found type.
            return (IIspiAgentService)Activator.CreateInstance(type);
        }

        [Fact]
        public void BackendFromWsmFolderOffersEveryOperationOfTheSubInterfacesOnceUnderItsCacheName()
        {
            IIspiAgentService backend = LoadBackend();

            Assert.Equal("IspiAgentService", backend.GetType().Name);
            // GetMethods on an interface lists only the members it declares itself, so an empty
            // result shows IIspiAgentService only combines its sub-interfaces.
            Assert.Empty(typeof(IIspiAgentService).GetMethods());
            // GetInterfaces returns every inherited interface, indirect ones included, so each
            // operation is counted once per interface that declares it.
            string[] operations = typeof(IIspiAgentService).GetInterfaces().SelectMany(i => i.GetMethods()).Select(m => m.Name).ToArray();
            Assert.Equal(79, operations.Distinct().Count());
            // Equal distinct and total counts (79 each) mean no name appears twice, neither as an
            // overload nor in two sub-interfaces.
            Assert.Equal(79, operations.Length);
            // GetMethod(name) gives null when the backend has no public method by that name and
            // throws AmbiguousMatchException on overloads, so each operation must map to exactly
            // one public method.
            Assert.All(operations, name => Assert.NotNull(backend.GetType().GetMethod(name)));
        }

        [Fact]
        public void BackendReadsTheAgentsBeansKeepsDirectoryEntriesAndReportsFaultsAndAStoppedAgent()
        {
            IIspiAgentService agent = LoadBackend();
            using (new StandInProcess(null, "agent"))
            {
                DealerMasterData dealer = agent.getDealerDataBean();
                // The expected values below are the fixed ones the backend's beans carry.
                Outlet outlet = dealer.distributionPartner.outlet[0];
                Assert.Equal("12345", dealer.distributionPartner.distributionPartnerNumber);
                Assert.Equal("München", outlet.address.town1);
                // The backend is expected to set brandSpecified even though the brand is the
                // BrandNotSpecified member.
                Assert.True(outlet.contract[0].brandSpecified);
                Assert.Equal(Brand.BrandNotSpecified, outlet.contract[0].brand);
                // items[1] is the second business-hours entry, expected to cover only "SA".
                Assert.Equal(new[] { "SA" }, agent.getBusinessHours().items[1].days);
                Assert.Equal("de_DE", agent.getLocalLanguage().id);
                Assert.Equal("ISPS", agent.getHardwareInfo4Istap().deviceType);
                Assert.Equal("OSS-SESSION-0001", agent.ossGetInfo4Istap().Single().ossSessionId);
                Assert.Equal("OSS-SESSION-0001", agent.ossProvideCertificate().ossSessionId);

                agent.registerService("tcp://127.0.0.1:11010/TDSServer:Svc", new[] { new Entry { key = "service-type", value = "Svc" }, new Entry { key = "IP", value = "127.0.0.1" } });
                // The entry is found by a filter on its service-type attribute, and its IP
                // attribute comes back as registered.
                Assert.Equal("127.0.0.1", agent.findServices("*", "(service-type=Svc)").Single().attributes.Single(e => e.key == "IP").value);
                agent.deregisterService("tcp://127.0.0.1:11010/TDSServer:Svc");
                // Once nothing matches, findServices gives null rather than an empty array.
                Assert.Null(agent.findServices("*", "(service-type=Svc)"));

                // The WsmProvider maps agent faults by their type and text.
                SoapException fault = Assert.ThrowsAny<SoapException>(() => agent.deregisterService("tcp://127.0.0.1:11010/TDSServer:Svc"));
                // ThrowsAny also accepts subclasses, so this pins the exact SoapException type for
                // deregistering the same URL a second time.
                Assert.Equal(typeof(SoapException), fault.GetType());
                Assert.Contains("is not registered", fault.Message);
                // getClusterId is expected to fail with a SOAP fault whose message names the
                // operation.
                Assert.Contains("getClusterId", Assert.ThrowsAny<SoapException>(() => agent.getClusterId()).Message);
            }
            Assert.Throws<WebException>(() => agent.getLocalBrand());
        }

        [Fact]
        public void BackendReservesReleasesAndRefreshesAVehicleAccessWithTheIvmBeans()
        {
            IIspiAgentService agent = LoadBackend();
            using (new StandInProcess(null, "agent"))
            {
                // Single throws unless the active list holds exactly one device.
                ListEntryEx listed = agent.ivmGetActiveDeviceList(false).listEntryListEx.Single();
                Assert.Equal("HSFZ", listed.deviceEx.channels[0].name);
                Assert.Equal(0x7F000001, listed.connectionEx.ip);

                // Reserved as the WsmProvider does: one trigger and empty IRAM data.
                ReserveDevice reserved = agent.ivmReserveDevice(listed.deviceEx.id, "owner", "127.0.0.1", string.Empty, new[] { new Trigger() }, new IramReservationData());
                // Error 0 means the reservation succeeded, and its list entry carries the same
                // device id.
                Assert.Equal(0, reserved.error);
                Assert.Equal(listed.deviceEx.id, reserved.listEntry.device.id);
                // A second reservation of the held device by another owner gets error 2 and leaves
                // the first owner's session in place, as the next check shows.
                Assert.Equal(2, agent.ivmReserveDevice(listed.deviceEx.id, "other", string.Empty, string.Empty, new[] { new Trigger() }, new IramReservationData()).error);
                Assert.Equal("owner", agent.ivmGetDeviceState(listed.deviceEx.id).listEntryEx.session.owner);
                Assert.Equal(0, agent.ivmRefreshSession(reserved.handle).error);

                Assert.Equal(0, agent.ivmReleaseDevice(reserved.handle).error);
                // After release the handle is no longer valid: refreshing it returns a non-zero
                // error and the device state carries no session.
                Assert.NotEqual(0, agent.ivmRefreshSession(reserved.handle).error);
                Assert.Null(agent.ivmGetDeviceState(listed.deviceEx.id).listEntryEx.session);
            }
        }

        [Fact]
        public void VirgoDeviceInformationBecomesAListEntryAfterItsHsfzChannelsAreChecked()
        {
            DeviceInformation device = new DeviceInformation
            {
                id = "VIRGOACCESS_127.0.0.1",
                state = 5,
                kl30 = 125,
                sessionOwnerOrNull = "owner",
                channels = new[]
                {
                    new Channel { name = "HSFZ", type = (short)ChannelType.Ethernet, port = 6801, active = true },
                    new Channel { name = "IVM", type = (short)ChannelType.Ethernet, port = 5302, ip = 0x7F000003, active = true },
                    new Channel { name = "DCAN", type = (short)ChannelType.DCAN, active = true },
                },
                currentNetworkConfig = new NetworkConfig { ip4Address = 0x7F000002, macAddress = 0x001A2B3C4D5E, lanDiscoverMode = 1 },
            };

            // The port passed here is the IVM channel's port 5302; after this call and the
            // conversion that channel is expected to end inactive while the others stay active.
            VciFileHelper.CheckHsfzChannels(device, 5302);
            ListEntryEx entry = Converter.ConvertDeviceInfoToListEntryEx(device);

            // Device state 5 is expected to become entry state 3, and state -1 becomes 7 further
            // down.
            Assert.Equal(3, entry.state);
            // The HSFZ channel, built without an ip, ends with currentNetworkConfig's ip4Address;
            // the IVM channel keeps its own ip and DCAN stays 0.
            Assert.Equal(new[] { 0x7F000002, 0x7F000003, 0 }, entry.deviceEx.channels.Select(c => c.ip));
            Assert.Equal(new[] { true, false, true }, entry.deviceEx.channels.Select(c => c.active));
            // The connection's ip and mac both come from currentNetworkConfig.
            Assert.Equal(0x7F000002, entry.connectionEx.ip);
            Assert.Equal(0x001A2B3C4D5E, entry.connectionEx.mac);
            Assert.Equal("owner", entry.session.owner);
            // The extended entry reduces to a plain ListEntry that keeps the device id and kl30.
            ListEntry plain = Converter.ConvertDevStateExToListEntry(new DeviceStateEx { listEntryEx = entry });
            Assert.Equal("VIRGOACCESS_127.0.0.1", plain.device.id);
            Assert.Equal(125, plain.device.kl30);

            // The same device object is reused here after CheckHsfzChannels has already changed
            // its channels.
            device.state = -1;
            Assert.Equal(7, Converter.ConvertDeviceInfoToListEntryEx(device).state);
            // A null device converts to null rather than throwing.
            Assert.Null(Converter.ConvertDeviceInfoToListEntryEx(null));
        }
    }
}
