/*
 * Starts the program with the shipped cfg\DealerInfo.xml and reads the dealer and its nested
 * address, contact, contracts and business hours through the platform. The second test removes a
 * required element from that file, then checks three things: the normal start fails, the log names
 * the failed validation, and a -diagnostic run names the missing element. Last, it calls the
 * provider class directly, with no configuration loaded.
 */
using System;
using System.IO;
using WELTADOR.Common;
using WELTADOR.Taurus.DealerInfo.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The DealerInfo provider: the dealer of cfg\DealerInfo.xml through the platform, and a
    /// DealerInfo.xml that breaks its schema.
    /// </summary>
    public class DealerInfoTests
    {
        [Fact]
        public void PlatformServesTheDealerOfDealerInfoXml()
        {
            // The TDSServer process is created first and disposed last, so it outlasts the
            // program.
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();

                IDealerInfo info;
                Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out info));
                // IsType requires exactly DealerInfoDO, not a derived type, before its members are
                // read.
                DealerInfoDO dealer = Assert.IsType<DealerInfoDO>(info);
                Assert.Equal("D-10452", dealer.DealerId);
                Assert.Equal("Autohaus Lindner GmbH", dealer.DealerName);
                Assert.Equal("Authorized", dealer.BusinessRelationship);
                Assert.Equal("Industriestrasse 12", dealer.Address.Street1);
                Assert.Equal("Stuttgart", dealer.Address.Town1);
                Assert.Equal("Berger", dealer.Contact.LastName);
                Assert.Equal("service@lindner.example", dealer.Contact.Email);

                // Indexes 0 and 1 are checked, so these assertions depend on the order in which
                // the items come back.
                Assert.Equal(2, dealer.Contracts.Length);
                ContractInfoDO first = Assert.IsType<ContractInfoDO>(dealer.Contracts[0]);
                Assert.Equal("C-2019-001", first.ContractId);
                Assert.Equal("Workshop", first.ContractType);
                Assert.Equal(new DateTime(2019, 1, 1), first.StartDate);
                Assert.Equal(new DateTime(2029, 12, 31), first.EndDate);
                // Without EndDate the contract has no end.
                ContractInfoDO second = Assert.IsType<ContractInfoDO>(dealer.Contracts[1]);
                Assert.Equal("Sales", second.Product);
                Assert.Equal(DateTime.MaxValue, second.EndDate);

                Assert.Equal(2, dealer.BusinessHours.Length);
                BusinessHoursDO saturday = Assert.IsType<BusinessHoursDO>(dealer.BusinessHours[1]);
                Assert.Equal("Saturday", saturday.Day);
                Assert.Equal("8:00", saturday.From);
                Assert.Equal("12:00", saturday.To);

                program.Stop();
            }
        }

        [Fact]
        public void DealerInfoXmlBreakingItsSchemaStopsTheStartAndIsNamedByTheDiagnosticRun()
        {
            string directory = DataProcurementProcess.CopyBin();
            string file = Path.Combine(directory, "cfg", "DealerInfo.xml");
            // Removing the DealerName element together with its value makes the file fail schema
            // validation, while the rest of the file stays as shipped.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<DealerName>Autohaus Lindner GmbH</DealerName>", ""));

            // The provider fails its Initialize, so the Procurement plugin does not start and the
            // program ends by itself.
            using (DataProcurementProcess program = new DataProcurementProcess(directory))
            {
                // There is no Stop call: the program is expected to end by itself, and WaitForExit
                // blocks until it does.
                program.WaitForExit();
                Assert.Contains("Fehler Nachricht: ErrorCode.Invalid", program.Output);
            }
            // The log is read only after the using block has disposed the process.
            string log = File.ReadAllText(Path.Combine(directory, "log", "WELTADOR.Taurus.DataProcurement.log"));
            Assert.Contains("Die Schemavalidierung der Konfigurationsdatei", log);
            Assert.Contains("DealerInfo.xml' ist fehlgeschlagen", log);

            using (DataProcurementProcess program = new DataProcurementProcess(directory, "-diagnostic"))
            {
                program.WaitForExit();
                // The diagnostic message gives the file position in parentheses and the name of
                // the missing element.
                Assert.Matches(@"DealerInfoProvider: .*DealerInfo\.xml\(\d+,\d+\): .*'DealerName'", program.Output);
                Assert.Contains("DiagnosticState: Error", program.Output);
            }

            // A provider whose configuration was never loaded has no dealer to give.
            IDealerInfo info;
            // A new Provider whose Initialize was never called answers Invalid and sets info to
            // null.
            Assert.Equal(ErrorCode.Invalid, new WELTADOR.Taurus.DealerInfoProvider.Implementation.Provider().GetDealerInfo(out info));
            Assert.Null(info);
        }
    }
}
