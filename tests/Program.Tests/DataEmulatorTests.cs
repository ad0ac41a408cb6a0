/*
 * Checks that entries in DataEmulator.xml, in the DataProcurement\cfg directory of the copied
 * program, replace members of the dealer that GetDealerInfo returns while the program keeps
 * running. WriteEmulation rewrites the whole file between calls, and Dealer asks the platform
 * again each time, so each assertion sees the file as it was last written. The test covers a full
 * entry, entries that cannot be built, a live edit and a schema error, then runs the program with
 * -diagnostic to see the error reported.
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
    /// The DataEmulator: preset values from DataProcurement\cfg\DataEmulator.xml written into
    /// the result of GetDealerInfo.
    /// </summary>
    public class DataEmulatorTests
    {
        /// <summary>
        /// Format template for one entry: {0} is the functionID attribute and {1} the DealerName
        /// value. Nested values carry ClassName and ClassAssembly so the Address and Contracts
        /// objects can be built, and the Contracts value holds one unnamed array item.
        /// </summary>
        private const string DealerEntry =
            "<WELTADOR.Taurus.DealerInfo.Interface.DealerInfoDO functionID=\"{0}\">" +
            "<value name=\"DealerName\">{1}</value>" +
            "<value name=\"Address\" ClassName=\"WELTADOR.Taurus.DealerInfo.Interface.AddressInfoDO\" ClassAssembly=\"WELTADOR.Interfaces.dll\">" +
            "<value name=\"Town1\">Esslingen</value></value>" +
            "<value name=\"Contracts\" ClassName=\"WELTADOR.Taurus.DealerInfo.Interface.ContractInfoDO\" ClassAssembly=\"WELTADOR.Interfaces.dll\">" +
            "<value><value name=\"ContractId\">C-EMU</value><value name=\"StartDate\">2020-02-01</value></value></value>" +
            "</WELTADOR.Taurus.DealerInfo.Interface.DealerInfoDO>";

        /// <summary>
        /// Overwrites the file's whole content each time and wraps the entries in a DataEmulator
        /// root element.
        /// </summary>
        private static void WriteEmulation(string directory, string entries)
        {
            File.WriteAllText(Path.Combine(directory, "DataProcurement", "cfg", "DataEmulator.xml"), "<DataEmulator>" + entries + "</DataEmulator>");
        }

        /// <summary>
        /// Asserts OK and the exact type DealerInfoDO, so a failing call or another result type
        /// fails the test at the call that caused it.
        /// </summary>
        private static DealerInfoDO Dealer(ITaurusPlatform platform)
        {
            IDealerInfo info;
            Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out info));
            return Assert.IsType<DealerInfoDO>(info);
        }

        [Fact]
        public void EntryOverridesDealerInfoMembersAndEditsTakeEffectWhileRunning()
        {
            string directory = DataProcurementProcess.CopyBin();
            // The entry for another function is not used for GetDealerInfo.
            WriteEmulation(directory, string.Format(DealerEntry, "GetDealerInfo", "Emuliert") + string.Format(DealerEntry, "GetSystemInfo", "Falsch"));

            // Disposal runs in reverse order, so the program is disposed before the TDSServer
            // process it runs against.
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess(directory))
            {
                ITaurusPlatform platform = program.Platform();

                DealerInfoDO dealer = Dealer(platform);
                Assert.Equal("Emuliert", dealer.DealerName);
                // DealerId is not named in the entry, so it keeps the value of the regular dealer
                // configuration.
                Assert.Equal("D-10452", dealer.DealerId);
                // The nested object keeps the members the entry does not name.
                Assert.Equal("Esslingen", dealer.Address.Town1);
                Assert.Equal("Industriestrasse 12", dealer.Address.Street1);
                ContractInfoDO contract = Assert.IsType<ContractInfoDO>(Assert.Single(dealer.Contracts));
                Assert.Equal("C-EMU", contract.ContractId);
                Assert.Equal(new DateTime(2020, 2, 1), contract.StartDate);

                // A class value without ClassName, a ClassName that its assembly lacks, and array
                // items of a type without a constructor each leave their member empty, and the
                // other members are still set.
                foreach (string unusable in new[] {
                    "<value name=\"Address\"><value name=\"Town1\">Esslingen</value></value>",
                    "<value name=\"Address\" ClassName=\"WELTADOR.Taurus.DealerInfo.Interface.UnknownDO\" ClassAssembly=\"WELTADOR.Interfaces.dll\" />",
                    "<value name=\"Contracts\" ClassName=\"WELTADOR.Taurus.DealerInfo.Interface.IContractInfo\" ClassAssembly=\"WELTADOR.Interfaces.dll\"><value /></value>" })
                {
                    // Each pass writes DealerName plus one unusable value and asserts only the
                    // name, which shows that the unusable member does not block the rest of the
                    // entry.
                    WriteEmulation(directory, "<WELTADOR.Taurus.DealerInfo.Interface.DealerInfoDO><value name=\"DealerName\">Teilweise</value>" + unusable + "</WELTADOR.Taurus.DealerInfo.Interface.DealerInfoDO>");
                    Assert.Equal("Teilweise", Dealer(platform).DealerName);
                }

                WriteEmulation(directory, string.Format(DealerEntry, "GetDealerInfo", "Geaendert"));
                Assert.Equal("Geaendert", Dealer(platform).DealerName);

                // A file that breaks the schema changes nothing: the last valid one stays in force.
                WriteEmulation(directory, string.Format(DealerEntry, "GetDealerInfo", "Ungueltig").Replace("<value name=\"DealerName\">", "<value nam=\"DealerName\">"));
                Assert.Equal("Geaendert", Dealer(platform).DealerName);

                // Stops the running program before the diagnostic run starts on the same
                // directory, which still holds the invalid file.
                program.Stop();
            }

            using (DataProcurementProcess program = new DataProcurementProcess(directory, "-diagnostic"))
            {
                program.WaitForExit();
                // The diagnostic line names the file with its line and column in parentheses and
                // the misspelled attribute 'nam'.
                Assert.Matches(@"DataEmulator: .*DataEmulator\.xml\(\d+,\d+\): .*'nam'", program.Output);
                Assert.Contains("DiagnosticState: Error", program.Output);
            }
        }
    }
}
