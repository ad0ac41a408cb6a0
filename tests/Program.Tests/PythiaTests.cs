/*
 * Each test starts the StandInProcess named TDSServer and then the program, and works through the
 * program's ITaurusPlatform. The tests register, find and deregister entries in the directory
 * service picked by name, and run QueryOemInfo's small SELECT or PARSE language over the
 * FindService answer. They also read the vehicle list. The nested using blocks dispose the program
 * before the server, so the server answers for as long as the program lives.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.Pythia.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The Pythia directory and the VCI provider in the program started with the
    /// shipped configuration, with the TDS server stand-in.
    /// </summary>
    public class PythiaTests
    {
        /// <summary>
        /// Fails the test unless the platform answers OK and exactly one directory has this name;
        /// Assert.Single with a predicate fails on none as well as on several.
        /// </summary>
        private static IDirectoryService Directory(ITaurusPlatform platform)
        {
            IList<IDirectoryService> directories;
            Assert.Equal(ErrorCode.OK, platform.GetDirectoryServiceList(out directories));
            // Beside the WSM provider's directory service.
            return Assert.Single(directories, d => d.Name == "TaurusDirectoryService");
        }

        private static DirectoryServiceInformationDO Service(string name, string uri, DirectoryServiceLocation location, int performance)
        {
            return new DirectoryServiceInformationDO { ServiceName = name, Uri = uri, Protocol = "tcp", Format = "binary", Location = location, Performance = performance };
        }

        [Fact]
        public void RegistersFindsAndDeregistersAService()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDirectoryService directory = Directory(program.Platform());
                // A fresh name per run (32 hex digits from the Guid's N format) keeps entries that
                // other runs left on the server out of Find's answer, so the exact counts below
                // hold.
                string name = "Test" + Guid.NewGuid().ToString("N");
                DirectoryServiceInformationDO service = Service(name, "tcp://127.0.0.1:4711/Test", DirectoryServiceLocation.Remote, 3);
                service.Attributes.Add("IP", "127.0.0.1");

                Assert.Equal(ErrorCode.OK, directory.Register(service));
                IList<IDirectoryServiceInformation> found;
                Assert.Equal(ErrorCode.OK, directory.Find(name, out found));
                // Exactly one entry must come back for this name, with every registered field
                // intact, attributes included.
                IDirectoryServiceInformation entry = Assert.Single(found);
                Assert.Equal("tcp://127.0.0.1:4711/Test", entry.Uri);
                Assert.Equal(DirectoryServiceLocation.Remote, entry.Location);
                Assert.Equal(3, entry.Performance);
                Assert.Equal("127.0.0.1", entry.Attributes["IP"]);

                Assert.Equal(ErrorCode.OK, directory.Deregister(service));
                // A name the server no longer holds still answers OK, with an empty list rather
                // than an error code.
                Assert.Equal(ErrorCode.OK, directory.Find(name, out found));
                Assert.Empty(found);
                // The server refuses to deregister what it does not hold.
                Assert.Equal(ErrorCode.Invalid, directory.Deregister(service));
                Assert.Equal(ErrorCode.OK, directory.Find("Nobody" + name, out found));
                Assert.Empty(found);

                program.Stop();
            }
        }

        [Fact]
        public void QueriesTheCachedFindService()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IDirectoryService directory = Directory(platform);
                string name = "Test" + Guid.NewGuid().ToString("N");
                DirectoryServiceInformationDO local = Service(name, "tcp://127.0.0.1:4711/Local", DirectoryServiceLocation.Local, 1);
                DirectoryServiceInformationDO remote = Service(name, "tcp://127.0.0.1:4712/Remote", DirectoryServiceLocation.Remote, 2);
                Assert.Equal(ErrorCode.OK, directory.Register(local));
                Assert.Equal(ErrorCode.OK, directory.Register(remote));

                TDSInformationDO[] all;
                // The type of the out parameter chooses the shape of the answer: an array for
                // SELECT *, and below a string, a Location or a dictionary. The last argument is
                // the service name the FindService call is made with.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out all, "SELECT * FROM FindService", name));
                Assert.Equal(2, all.Length);
                string uri;
                // The index is zero-based and follows registration order, so [1] is the second
                // entry registered, the remote one.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out uri, "SELECT [1].Uri FROM FindService", name));
                Assert.Equal(remote.Uri, uri);
                // Keywords are accepted in lower case, and WHERE keeps only the entry with
                // performance 2, so one field can be read without an index.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out uri, "select Uri from FindService where Performance is 2", name));
                Assert.Equal(remote.Uri, uri);
                // The server names the sites the other way round.
                Location location;
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out location, "SELECT Location FROM FindService WHERE Performance IS 1", name));
                Assert.Equal(Location.Bob, location);
                IDictionary<string, string> parsed;
                // PARSE gives the chosen entry as field names mapped to text, so Performance reads
                // as the string 1. The WHERE value runs to the end of the query, including the
                // URI's colons and slashes.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out parsed, "PARSE * FROM FindService WHERE Uri IS " + local.Uri, name));
                Assert.Equal("1", parsed["Performance"]);
                Assert.Equal(name, parsed["ServiceName"]);

                // CACHED reads the last answer without asking the server.
                Assert.Equal(ErrorCode.OK, directory.Deregister(local));
                Assert.Equal(ErrorCode.OK, directory.Deregister(remote));
                // Both entries are gone from the server, yet the cached answer for this name still
                // holds them; the query without CACHED asks again and gets none.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out all, "SELECT * FROM CACHED FindService", name));
                Assert.Equal(2, all.Length);
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out all, "SELECT * FROM FindService", name));
                Assert.Empty(all);

                program.Stop();
            }
        }

        [Fact]
        public void QueryRules()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                string name = "Test" + Guid.NewGuid().ToString("N");
                Assert.Equal(ErrorCode.OK, Directory(platform).Register(Service(name, "tcp://127.0.0.1:4711/Test", DirectoryServiceLocation.Local, 1)));

                string text;
                // Each malformed query answers Invalid without throwing: the first has no source
                // name, the second a doubled space between tokens, the third a verb other than
                // SELECT or PARSE.
                Assert.Equal(ErrorCode.Invalid, platform.QueryOemInfo(out text, "SELECT * FROM", name));
                Assert.Equal(ErrorCode.Invalid, platform.QueryOemInfo(out text, "SELECT  Uri FROM FindService", name));
                Assert.Equal(ErrorCode.Invalid, platform.QueryOemInfo(out text, "DELETE Uri FROM FindService", name));
                // A path that cannot be followed, an index on a value that is no array.
                Assert.Equal(ErrorCode.Invalid, platform.QueryOemInfo(out text, "SELECT [0].Nothing FROM FindService", name));
                Assert.Equal(ErrorCode.Invalid, platform.QueryOemInfo(out text, "SELECT [0].Uri[0] FROM FindService", name));
                // Nothing cached yet for these arguments.
                TDSInformationDO[] all;
                // The cache is kept per argument; this name was never queried, so CACHED has
                // nothing to read and the call is Invalid rather than empty.
                Assert.Equal(ErrorCode.Invalid, platform.QueryOemInfo(out all, "SELECT * FROM CACHED FindService", "Nobody" + name));
                // A WHERE that matches nothing leaves the whole answer.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out all, "SELECT * FROM FindService WHERE Performance IS 9", name));
                Assert.Single(all);

                program.Stop();
            }
        }

        [Fact]
        public void ListsTheVirgoAccessDeviceBesideTheSimulatedOne()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IList<IVehicleAccess> vehicles;
                Assert.Equal(ErrorCode.OK, program.Platform().GetVehicleList(out vehicles));
                Assert.Single(vehicles, v => v.Id == "DurangoSim");
                IVehicleAccess device = Assert.Single(vehicles, v => v.Id == "VIRGOACCESS_127.0.0.1");
                // VIN, battery voltage and the one channel's port are the values the running
                // program reports for this device.
                Assert.Equal("VG000000000000042", device.Vin);
                Assert.Equal(12800, device.BatteryVoltage);
                IVehicleAccessChannelInfo channel = Assert.Single(device.Channels);
                Assert.Equal(13400, channel.Port);
                Assert.Equal(VehicleAccessConnectionType.Ethernet, device.Connection.Type);

                // Allocate takes an owner and an address; afterwards the device is Reserved, its
                // session names that owner, and Release must answer OK.
                Assert.Equal(ErrorCode.OK, device.Allocate("tester", "127.0.0.1"));
                Assert.Equal(VehicleAccessState.Reserved, device.State);
                Assert.Equal("tester", device.Session.Owner);
                Assert.Equal(ErrorCode.OK, device.Release());

                program.Stop();
            }
        }

        [Fact]
        public void WithoutTheTDSServer()
        {
            // The Pythia provider connects to its server when it registers its methods: without
            // the server it does not start, and the program ends.
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                // Without a server the program ends by itself; once WaitForExit returns, the
                // captured output must contain the error code line.
                program.WaitForExit();
                Assert.Contains("Fehler Nachricht: ErrorCode.Invalid", program.Output);
            }

            StandInProcess tds = new StandInProcess(null, "TDSServer");
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                tds.Dispose();
                IList<IVehicleAccess> vehicles;
                // The code of the last vehicle provider, the VCI provider, which finds no directory.
                Assert.Equal(ErrorCode.Invalid, platform.GetVehicleList(out vehicles));
                // The list still holds the simulated device even though the call as a whole
                // answers Invalid.
                Assert.Single(vehicles, v => v.Id == "DurangoSim");
                IList<IDirectoryServiceInformation> found;
                // Find answers Invalid yet returns an empty list rather than null, so Assert.Empty
                // passes.
                Assert.Equal(ErrorCode.Invalid, Directory(platform).Find("Nobody", out found));
                Assert.Empty(found);

                program.Stop();
            }
        }
    }
}
