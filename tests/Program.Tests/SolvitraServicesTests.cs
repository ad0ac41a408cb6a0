/*
 * Exercises the proxies that SolvitraServiceFactory returns for each service type. These are the
 * Echion access proxy, built from a VCI URI or from the device handle of a running program; the
 * Fasttrack vehicle proxy, both direct and through the session manager; and the Asterion logistics
 * proxy. The OEM property names are checked as well. GetService builds every request the same way,
 * with session 1 and one model series under both extension keys, so each test varies only the
 * service type, channel, handle and model series. Only the handle-based Echion test starts the
 * program; the others call the factory in-process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solvitra.Common;
using Solvitra.DataModel;
using Solvitra.Ibs.Vehicle;
using Solvitra.Isoml.Types;
using Solvitra.Services.Implementation;
using Solvitra.Services.Interface;
using WELTADOR.Common;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The Solvitra services as the Solvitra platform gets them from SolvitraServiceFactory, on the
    /// Fasttrack and Asterion library stand-ins (stubs/data/fasttrack, stubs/data/asterion).
    /// </summary>
    public class SolvitraServicesTests
    {
        /// <summary>
        /// fdType selects which proxy the factory builds, and the caller casts the result to the
        /// matching interface. modelSeries goes under both extension names, and tests pass S999
        /// where they expect a rejection.
        /// </summary>
        private static ISolvitraServiceProxy GetService(string fdType, string channel, string handle, string modelSeries = "S100")
        {
            ISolvitraServiceFactory factory = new SolvitraServiceFactory();
            Dictionary<string, string> extensionModelSeries = new Dictionary<string, string>
            {
                { Const.FastTrackMgmExtensionWeltador7Name, modelSeries },
                { Const.AsterionMgmExtensionWeltador7Name, modelSeries },
            };
            // Oem is empty, and iVMHandle carries whatever the service type needs: a VCI URI, a
            // device handle, a string such as S100@CH7, or null.
            SolvitraServiceChannelInfo channelInfo = new SolvitraServiceChannelInfo { FDType = fdType, Oem = "", Channel = channel, iVMHandle = handle };
            return factory.GetService(new SolvitraSessionUID(1), channelInfo, extensionModelSeries, false, false);
        }

        /// <summary>
        /// Builds one SolvitraEcuDO2 per address, in argument order. With no arguments it returns
        /// an empty list, which the functional IdentifyEcuList call uses.
        /// </summary>
        private static List<SolvitraEcuDO2> Ecus(params string[] addresses)
        {
            return addresses.Select(a => new SolvitraEcuDO2(a)).ToList();
        }

        [Fact]
        public void EchionFromVciUriListsItsChannelsWithoutVoltage()
        {
            // The URI lists three channels in PChannels, and the third, CH3, maps to the Unknown
            // channel type in GetChannels.
            IAccessProxy echion = (IAccessProxy)GetService(Const.EchionServiceType_StringDirect, "CH1", "VCI://ENET[PChannels={Ethernet:13400,KLine,CH3:1}]@VCP://InProcess");

            SolvitraVciInfo vci = null;
            echion.GetVciInfo(ref vci);
            Assert.Equal(new[] { "Ethernet", "KLine", "CH3" }, vci.Channels.Select(c => c.Name));
            List<SolvitraChannelDescriptorDO> channels = null;
            echion.GetChannels(ref channels);
            Assert.Equal(new[] { SolvitraChannelTypeType.Ethernet, SolvitraChannelTypeType.KLine, SolvitraChannelTypeType.Unknown }, channels.Select(c => c.Type));
            Assert.All(channels, c => Assert.Equal(SolvitraChannelStateType.Assigned, c.State));
            Hashtable voltages = null;
            echion.GetVoltage(ref voltages);
            // The proxy built from a URI reports BatteryVoltage as 0.0.
            Assert.Equal(0.0, voltages["BatteryVoltage"]);

            SolvitraServicePanic panic = Assert.Throws<SolvitraServicePanic>(() => GetService(Const.EchionServiceType_StringDirect, "CH1", "ENET:13400"));
            Assert.Equal(SolvitraServicePanicType.NotReceivedEnoughInformation, panic.PanicType);
        }

        [Fact]
        public void EchionWithHandleReadsTheVehicleOfTheRunningProcess()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IList<IVehicleAccess> vehicles;
                Assert.Equal(ErrorCode.OK, program.Platform().GetVehicleList(out vehicles));
                IVehicleAccess device = vehicles.Single(v => v.Id == "DurangoSim");
                // The address given to Allocate is the IP that GetVciInfo reports below.
                Assert.Equal(ErrorCode.OK, device.Allocate("tester", "127.0.0.1"));

                IAccessProxy echion = (IAccessProxy)GetService(Const.EchionServiceType_StringDirect, "CH1", device.Handle.ToString());
                SolvitraVciInfo vci = null;
                echion.GetVciInfo(ref vci);
                Assert.Equal("EPLANET", vci.VciType);
                Assert.Equal("127.0.0.1", vci.IP);
                SolvitraVciChannelInfo vciChannel = Assert.Single(vci.Channels);
                Assert.Equal("ETHERNET", vciChannel.Name);
                Assert.Equal(9300, vciChannel.Port);
                List<SolvitraChannelDescriptorDO> channels = null;
                echion.GetChannels(ref channels);
                Assert.Equal(SolvitraChannelStateType.Assigned, Assert.Single(channels).State);
                Hashtable voltages = null;
                echion.GetVoltage(ref voltages);
                // The handle-based proxy reports IgnitionVoltage, whereas the URI-based one
                // reported BatteryVoltage; both are 0.0.
                Assert.Equal(0.0, voltages["IgnitionVoltage"]);

                // Handle + 1 is not the handle of the allocated device, so the factory panics.
                Assert.Throws<SolvitraServicePanic>(() => GetService(Const.EchionServiceType_StringDirect, "CH1", (device.Handle + 1).ToString()));
                program.Stop();
            }
        }

        [Fact]
        public void FasttrackDirectRunsTheDiagnosticJobs()
        {
            // The direct Fasttrack handle joins the model series and the channel with @, and the
            // model series matches the one GetService passes in the extensions.
            IVehicleProxy fasttrack = (IVehicleProxy)GetService(Const.FastTrackServiceType_StringDirect, "CH7", "S100@CH7");

            // The default entry of ECU 64 is dropped; each DTC carries its ECU's properties.
            List<SolvitraDtcDO> dtcs = null;
            // Both remaining DTCs carry ECU_ID MOTOR, so both come from ECU 18 and reading ECU 64
            // adds none.
            fasttrack.ReadDtc(new SolvitraContextConfigurationDO(), Ecus("18", "64"), false, new List<SolvitraDtcDO>(), ref dtcs);
            Assert.Equal(new[] { "2A82", "2F44" }, dtcs.Select(d => d["DTC_ID"].DefaultString));
            Assert.All(dtcs, d => Assert.Equal("MOTOR", d["ECU_ID"].DefaultString));
            List<SolvitraDtcDO> rejected = null;
            // ClearDtc fills the ref list with the DTCs it rejects; for ECU 18 there are two.
            fasttrack.ClearDtc(new SolvitraContextConfigurationDO(), Ecus("18"), false, new List<SolvitraDtcDO>(), ref rejected);
            Assert.Equal(2, rejected.Count);

            SolvitraCurrentLogicalContextDO context = new SolvitraCurrentLogicalContextDO();
            SolvitraEcuDO2 motor = new SolvitraEcuDO2("18");
            fasttrack.IdentifySingleEcu(context.SharedSettings, context.LogicalVehicle, motor, new List<SolvitraEcuDO2>());
            // IdentifySingleEcu changes the ECU object it is given, setting its states and
            // properties such as PART_NUMBER on it.
            Assert.Equal(new[] { "PRESENT", "IDENTIFIED" }, motor.States);
            Assert.Equal("7612345", motor["PART_NUMBER"]);
            List<SolvitraEcuDO2> requested = Ecus("64", "99");
            List<SolvitraEcuDO2> discovered = new List<SolvitraEcuDO2>();
            // Physical addressing only fills the requested ECUs: 64 gets its ECU_ID, 99 is marked
            // SILENT and ERRONEOUS, and discovered stays empty.
            fasttrack.IdentifyEcuList(context.SharedSettings, context.LogicalVehicle, requested, new List<SolvitraEcuDO2>(), AddressingMode.Physical, discovered);
            Assert.Equal("BODY", requested[0]["ECU_ID"]);
            Assert.Equal(new[] { "SILENT", "ERRONEOUS" }, requested[1].States);
            Assert.Empty(discovered);
            // Functional addressing with no requested ECUs fills discovered with three addresses.
            fasttrack.IdentifyEcuList(context.SharedSettings, context.LogicalVehicle, Ecus(), new List<SolvitraEcuDO2>(), AddressingMode.Functional, discovered);
            Assert.Equal(new[] { "18", "64", "96" }, discovered.Select(e => e.EcuAddress));

            // ReadVin writes the VIN into the context's SharedSettings instead of returning it.
            fasttrack.ReadVin(context, Ecus("18"));
            Assert.Equal("TESTVIN0000017342", context.SharedSettings.Vin17);
            SolvitraVehicleOrderDO2 order = null;
            fasttrack.ReadVehicleConfiguration(context, new SolvitraEcuDO2("64"), ref order);
            Assert.Equal("S100", order.ModelSeries);
            // VOElements maps a group name to its list of codes, and here that group holds two
            // codes.
            Assert.Equal(new[] { "0230", "0302" }, order.VOElements["SonderAusstattung"]);

            Hashtable results = null;
            // Results come back as a Hashtable of rows keyed by integer index, each row a
            // dictionary from result name to parameter; STATUS_VOLTAGE gives two rows.
            fasttrack.PerformEcuFunction(new SolvitraEcuDO2("18"), "STATUS_VOLTAGE", new SolvitraEcuFunctionParameters(), null, ref results);
            Assert.Equal(2, results.Count);
            Dictionary<string, SolvitraEcuFunctionParameter> row = (Dictionary<string, SolvitraEcuFunctionParameter>)results[0];
            Assert.Equal(12.6, row["VOLTAGE"].Value);
            Assert.Equal("{NAME=terminal 30, CHANNEL=2}", row["SENSOR"].GetLogString());
            fasttrack.End();
        }

        [Fact]
        public void FasttrackDirectRejectsUnknownProjectMissingModelSeriesAndForeignLinks()
        {
            // Using model series S999 in both the handle and the extensions makes the factory
            // panic.
            Assert.Throws<SolvitraServicePanic>(() => GetService(Const.FastTrackServiceType_StringDirect, "CH7", "S999@CH7", "S999"));
            ISolvitraServiceFactory factory = new SolvitraServiceFactory();
            SolvitraServiceChannelInfo channelInfo = new SolvitraServiceChannelInfo { FDType = Const.FastTrackServiceType_StringDirect, Channel = "CH7", iVMHandle = "S100@CH7" };
            // Without the model series extensions the factory throws ArgumentException instead of
            // a panic.
            Assert.Throws<ArgumentException>(() => factory.GetService(new SolvitraSessionUID(1), channelInfo, new Dictionary<string, string>(), false, false));

            // ECU 96 has a KWP2000 link, which the direct proxy's link names do not match.
            IVehicleProxy fasttrack = (IVehicleProxy)GetService(Const.FastTrackServiceType_StringDirect, "CH7", "S100@CH7");
            Hashtable results = null;
            Assert.Throws<SolvitraServiceArgumentValueException>(() => fasttrack.PerformEcuFunction(new SolvitraEcuDO2("96"), "STATUS_DOORS", new SolvitraEcuFunctionParameters(), null, ref results));
        }

        [Fact]
        public void FasttrackThroughTheSessionManagerRunsEcuFunctions()
        {
            // The Fasttrack type without the direct suffix gets only the channel K2 and no handle.
            IVehicleProxy fasttrack = (IVehicleProxy)GetService(Const.FastTrackServiceType_String, "K2", null);
            Hashtable results = null;
            fasttrack.PerformEcuFunction(new SolvitraEcuDO2("96"), "STATUS_DOORS", new SolvitraEcuFunctionParameters(), null, ref results);
            // Calling Single on the Hashtable values requires STATUS_DOORS to return exactly one
            // row.
            Dictionary<string, SolvitraEcuFunctionParameter> row = (Dictionary<string, SolvitraEcuFunctionParameter>)Assert.Single(results.Values.Cast<object>());
            Assert.Equal("front left", row["DOOR"].Value);
            // OPEN is compared with an unsigned 0, so the value must be a uint; an int 0 would not
            // be equal.
            Assert.Equal(0u, row["OPEN"].Value);
            // A given logical link name is the one the function runs on.
            fasttrack.PerformEcuFunction(new SolvitraEcuDO2("18"), "STATUS_DOORS", new SolvitraEcuFunctionParameters(), "Kwp2000_Direct_CC.Kwp2000_Direct_CC_60_ToCh_K2", ref results);
            Assert.Equal("front left", ((Dictionary<string, SolvitraEcuFunctionParameter>)Assert.Single(results.Values.Cast<object>()))["DOOR"].Value);
            fasttrack.End();

            Assert.Throws<SolvitraServicePanic>(() => GetService(Const.FastTrackServiceType_String, "K2", null, "S999"));
        }

        [Fact]
        public void AsterionCompletesPropertiesAndListsNodes()
        {
            ILogisticsProxy asterion = (ILogisticsProxy)GetService(Const.AsterionServiceType_StringDirect, "CH1", null);
            SolvitraCurrentLogicalContextDO context = new SolvitraCurrentLogicalContextDO();

            // Complete mode finds the node that matches the given properties and adds its other
            // properties to the same dictionary.
            UpdateContextActions complete = new UpdateContextActions { UpdateDtcByService = UpdateContextActionMode.Complete };
            complete.Properties = new Dictionary<string, SolvitraStringDO> { { "PART_NUMBER", new SolvitraStringDO("7612399") } };
            asterion.UpdateContext(context, null, new List<SolvitraEcuDO2>(), complete);
            Assert.Equal("MOTOR", complete.Properties["ECU"].DefaultString);
            Assert.Equal("08", complete.Properties["HW_VERSION"].DefaultString);
            // The text id, number and text category merge into the property they extend.
            Assert.Equal("TXT_HW_08", complete.Properties["HW_VERSION"].TextId);
            Assert.Equal("ELECTRONICS", complete.Properties["HW_VERSION"].TextCategory);
            Assert.Equal("4711", complete.Properties["SUPPLIER"].DefaultString);
            // The key named here is not kept as an entry of its own once its parts are merged into
            // HW_VERSION.
            Assert.False(complete.Properties.ContainsKey("HW_VERSION_TEXTID_IFR_TECHNOLOGIE"));

            UpdateContextActions update = new UpdateContextActions { UpdateDtcByService = UpdateContextActionMode.Update };
            // Update mode returns the nodes that match the given properties in update.Objects, as
            // string dictionaries; with ECU MOTOR there are two nodes.
            update.Properties = new Dictionary<string, SolvitraStringDO> { { "ECU", new SolvitraStringDO("MOTOR") }, { "SUPPLIER", null } };
            asterion.UpdateContext(context, null, new List<SolvitraEcuDO2>(), update);
            Assert.Equal(new[] { "7612345", "7612399" }, update.Objects.Cast<Dictionary<string, string>>().Select(n => n["PART_NUMBER"]));

            complete.Properties = new Dictionary<string, SolvitraStringDO> { { "PART_NUMBER", new SolvitraStringDO("0000000") } };
            // A part number that no node has makes Complete throw SolvitraServiceException.
            Assert.Throws<SolvitraServiceException>(() => asterion.UpdateContext(context, null, new List<SolvitraEcuDO2>(), complete));
            // For Asterion the unknown model series fails with SolvitraServiceException, not with
            // the panic that Fasttrack throws.
            Assert.Throws<SolvitraServiceException>(() => GetService(Const.AsterionServiceType_StringDirect, "CH1", null, "S999"));
        }

        [Fact]
        public void OemPropertyNamesAndNoServiceForAnUnknownType()
        {
            IOEMOperations operations = new SolvitraServiceFactory().GetOEMOperationsImplementation();
            // Each determination data type maps to its own ECU_DATA_TYPE property name, and -1, a
            // value outside the enum, throws.
            Assert.Equal("ECU_DATA_TYPE_2", operations.GetOEMPropertyName(SolvitraEcuPropertyType.DeterminationData_2));
            Assert.Equal("ECU_DATA_TYPE_3", operations.GetOEMPropertyName(SolvitraEcuPropertyType.DeterminationData_3));
            Assert.Throws<SolvitraServiceArgumentValueException>(() => operations.GetOEMPropertyName((SolvitraEcuPropertyType)(-1)));

            // An unknown service type makes the factory return null instead of throwing.
            Assert.Null(GetService("Unknown", "CH1", null));
        }
    }
}
