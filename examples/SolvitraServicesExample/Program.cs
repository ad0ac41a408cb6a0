/*
 * Drives one diagnostic service from the command line. Main reads the FDType, channel and options,
 * asks the service factory for the matching service proxy and hands each remaining call to Run.
 * Run checks which proxy interfaces the service implements, turns the call arguments into ECU
 * objects, calls the matching method and prints what it filled in. An exception from any call is
 * caught in Main, skips the remaining calls and gives exit code 1. Once a service was created, it
 * is ended in every case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solvitra.Common;
using Solvitra.DataModel;
using Solvitra.Ibs.Vehicle;
using Solvitra.Services.Implementation;
using Solvitra.Services.Interface;

namespace SolvitraServicesExample
{
    /// <summary>
    /// Example for Solvitra.Services.Implementation: does the host's part. It creates the service factory, gets the service of
    /// the FDType on the given channel, runs the named calls, prints their results and ends the
    /// service.
    /// </summary>
    public static class Program
    {
        private const string Usage = "Usage: SolvitraServicesExample.exe <FDType> <Channel> [-handle <iVMHandle>] [-series <ModelSeries>] [-oem <Oem>] <Call>[=<arg>,...] ...\n"
            + "  Fasttrack, FasttrackDirect: ReadDtc[=<ecu>,...] ClearDtc[=<ecu>,...] IdentifySingleEcu=<ecu> IdentifyEcuList[=<ecu>,...]\n"
            + "      ReadVin=<ecu> ReadVehicleConfiguration=<ecu> PerformEcuFunction=<ecu>,<job>\n"
            + "  AsterionDirect: UpdateContext=<Complete|Update>[,<name>:<value>,...]\n"
            + "  Echion: GetVciInfo GetChannels GetVoltage\n"
            + "  any: GetOEMPropertyName=<DeterminationData_2|DeterminationData_3>";

        public static int Main(string[] args)
        {
            // The program needs the FDType, the channel and at least one more argument.
            if (args.Length < 3)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            // Oem starts empty, so -oem is optional.
            SolvitraServiceChannelInfo channel = new SolvitraServiceChannelInfo { FDType = args[0], Channel = args[1], Oem = "" };
            string modelSeries = "";
            List<string> calls = new List<string>();
            for (int i = 2; i < args.Length; i++)
            {
                // An option takes the next argument only when one exists. A trailing "-series"
                // with nothing after it becomes a call name and is rejected by Run as unknown.
                if (args[i] == "-handle" && i + 1 < args.Length)
                    channel.iVMHandle = args[++i];
                else if (args[i] == "-series" && i + 1 < args.Length)
                    modelSeries = args[++i];
                else if (args[i] == "-oem" && i + 1 < args.Length)
                    channel.Oem = args[++i];
                else
                    calls.Add(args[i]);
            }
            // Both extension names get the same model series, which is empty when -series is not
            // given.
            Dictionary<string, string> extensionModelSeries = new Dictionary<string, string>
            {
                { Const.FastTrackMgmExtensionWeltador7Name, modelSeries },
                { Const.AsterionMgmExtensionWeltador7Name, modelSeries },
            };

            SolvitraServiceFactory factory = new SolvitraServiceFactory();
            ISolvitraServiceProxy service = null;
            try
            {
                // A null service means none exists for the FDType, and the program ends with exit
                // code 1.
                service = ((ISolvitraServiceFactory)factory).GetService(new SolvitraSessionUID(1), channel, extensionModelSeries, false, false);
                if (service == null)
                {
                    Console.WriteLine("No service for FDType " + channel.FDType);
                    return 1;
                }
                Console.WriteLine("Service: " + service.GetType().Name);
                foreach (string call in calls)
                {
                    // "ReadDtc=a,b" gives the name ReadDtc and the arguments ["a","b"].
                    // "GetVoltage" alone gives an empty argument array.
                    int split = call.IndexOf('=');
                    string name = split < 0 ? call : call.Substring(0, split);
                    string[] callArgs = split < 0 ? new string[0] : call.Substring(split + 1).Split(',');
                    Run(factory, service, name, callArgs);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message);
                return 1;
            }
            finally
            {
                // This runs after an early return or an exception as well, but only for a service
                // that was created.
                if (service != null)
                    service.End();
            }
        }

        private static void Run(SolvitraServiceFactory factory, ISolvitraServiceProxy service, string call, string[] args)
        {
            // Each as-cast yields null when the service lacks that interface. Each case uses only
            // the proxy its call belongs to.
            IVehicleProxy vehicle = service as IVehicleProxy;
            ILogisticsProxy logistics = service as ILogisticsProxy;
            IAccessProxy access = service as IAccessProxy;
            // Every argument becomes an ECU object, even for calls whose arguments are not ECUs.
            // PerformEcuFunction uses only ecus[0] and reads the job name from args[1].
            List<SolvitraEcuDO2> ecus = args.Select(a => new SolvitraEcuDO2(a)).ToList();
            // A new context is built for every call, so values filled in by one call are not seen
            // by the next.
            SolvitraCurrentLogicalContextDO context = new SolvitraCurrentLogicalContextDO();
            switch (call)
            {
                case "GetOEMPropertyName":
                    // Enum.Parse matches the name case-sensitively. An unknown name throws
                    // ArgumentException, which Main reports.
                    Console.WriteLine("OEM property name: " + factory.GetOEMOperationsImplementation().GetOEMPropertyName((SolvitraEcuPropertyType)Enum.Parse(typeof(SolvitraEcuPropertyType), args[0])));
                    break;
                case "ReadDtc":
                case "ClearDtc":
                    // Both calls fill dtcs by ref and share the printing below. For ClearDtc, the
                    // returned list is labeled as rejected.
                    List<SolvitraDtcDO> dtcs = null;
                    if (call == "ReadDtc")
                        vehicle.ReadDtc(new SolvitraContextConfigurationDO(), ecus, false, new List<SolvitraDtcDO>(), ref dtcs);
                    else
                        vehicle.ClearDtc(new SolvitraContextConfigurationDO(), ecus, false, new List<SolvitraDtcDO>(), ref dtcs);
                    Console.WriteLine(call + ": " + dtcs.Count + " DTC(s)" + (call == "ClearDtc" ? " rejected" : ""));
                    foreach (SolvitraDtcDO dtc in dtcs)
                        Console.WriteLine("  DTC " + string.Join(" ", dtc.Properties.Data.Select(p => p.key + "=" + p.value).ToArray()));
                    break;
                case "IdentifySingleEcu":
                    // PrintEcus prints the same ECU objects that were passed in, so it shows
                    // whatever the call set on them.
                    vehicle.IdentifySingleEcu(context.SharedSettings, context.LogicalVehicle, ecus[0], new List<SolvitraEcuDO2>());
                    PrintEcus(ecus);
                    break;
                case "IdentifyEcuList":
                    List<SolvitraEcuDO2> discovered = new List<SolvitraEcuDO2>();
                    vehicle.IdentifyEcuList(context.SharedSettings, context.LogicalVehicle, ecus, new List<SolvitraEcuDO2>(), AddressingMode.Physical, discovered);
                    // The requested ECUs are printed first, then the ones the call added to
                    // discovered.
                    PrintEcus(ecus.Concat(discovered));
                    break;
                case "ReadVin":
                    vehicle.ReadVin(context, ecus);
                    // The VIN is read from the context that ReadVin was given.
                    Console.WriteLine("VIN: " + context.SharedSettings.Vin17);
                    break;
                case "ReadVehicleConfiguration":
                    SolvitraVehicleOrderDO2 order = null;
                    vehicle.ReadVehicleConfiguration(context, ecus[0], ref order);
                    // Each vehicle order element is printed as key=values, with the values joined
                    // by commas.
                    Console.WriteLine("Vehicle order: " + order.ModelSeries + " " + string.Join(" ", order.VOElements.Select(e => e.Key + "=" + string.Join(",", e.Value.ToArray())).ToArray()));
                    break;
                case "PerformEcuFunction":
                    Hashtable results = null;
                    vehicle.PerformEcuFunction(ecus[0], args[1], new SolvitraEcuFunctionParameters(), null, ref results);
                    // The results are read by integer index from 0 to Count-1, and each entry is
                    // cast to a parameter dictionary.
                    for (int i = 0; i < results.Count; i++)
                        Console.WriteLine("Result[" + i + "]: " + string.Join(" ", ((Dictionary<string, SolvitraEcuFunctionParameter>)results[i]).Select(p => p.Key + "=" + p.Value.GetLogString()).ToArray()));
                    break;
                case "UpdateContext":
                    UpdateContextActions actions = new UpdateContextActions();
                    actions.UpdateDtcByService = (UpdateContextActionMode)Enum.Parse(typeof(UpdateContextActionMode), args[0]);
                    // "UpdateContext=Update,a:1,b" gives the mode Update and the properties a="1"
                    // and b=null. In "a:1:2" only "1" is kept, and a repeated property name makes
                    // ToDictionary throw.
                    actions.Properties = args.Skip(1).Select(a => a.Split(':')).ToDictionary(p => p[0], p => new SolvitraStringDO(p.Length > 1 ? p[1] : null));
                    logistics.UpdateContext(context, null, new List<SolvitraEcuDO2>(), actions);
                    // The properties are printed after the call, so any values the call set show
                    // here.
                    foreach (KeyValuePair<string, SolvitraStringDO> property in actions.Properties)
                        Console.WriteLine("Property " + property.Key + "=" + property.Value);
                    // A null Objects list counts as empty, and only entries that are string
                    // dictionaries are printed.
                    foreach (IDictionary<string, string> node in (actions.Objects ?? new List<object>()).OfType<IDictionary<string, string>>())
                        Console.WriteLine("Node " + string.Join(" ", node.Select(p => p.Key + "=" + p.Value).ToArray()));
                    break;
                case "GetVciInfo":
                    SolvitraVciInfo vci = null;
                    access.GetVciInfo(ref vci);
                    Console.WriteLine("VCI: name=" + vci.Name + " type=" + vci.VciType + " ip=" + vci.IP + " mac=" + vci.MAC + " state=" + vci.State + " connection=" + vci.ConnectionType);
                    foreach (SolvitraVciChannelInfo vciChannel in vci.Channels)
                        Console.WriteLine("  VCI channel " + vciChannel.Name + " " + vciChannel.IP + ":" + vciChannel.Port + " state=" + vciChannel.State + " type=" + vciChannel.ChannelType);
                    break;
                case "GetChannels":
                    List<SolvitraChannelDescriptorDO> channels = null;
                    access.GetChannels(ref channels);
                    foreach (SolvitraChannelDescriptorDO descriptor in channels)
                        Console.WriteLine("Channel " + descriptor.Name + " type=" + descriptor.Type + " state=" + descriptor.State);
                    break;
                case "GetVoltage":
                    Hashtable voltages = null;
                    access.GetVoltage(ref voltages);
                    foreach (DictionaryEntry voltage in voltages)
                        Console.WriteLine("Voltage " + voltage.Key + "=" + voltage.Value + " V");
                    break;
                default:
                    // Main catches this exception, so the calls after an unknown one are not run.
                    throw new ArgumentException("Unknown call " + call + " for " + service.GetType().Name);
            }
        }

        private static void PrintEcus(IEnumerable<SolvitraEcuDO2> ecus)
        {
            // Each line shows the ECU address, its states joined by commas, then each property as
            // name=value read through the indexer.
            foreach (SolvitraEcuDO2 ecu in ecus)
                Console.WriteLine("ECU " + ecu.EcuAddress + ": " + string.Join(",", ecu.States.ToArray()) + " " + string.Join(" ", ecu.PropertyNames.Select(n => n + "=" + ecu[n]).ToArray()));
        }
    }
}
