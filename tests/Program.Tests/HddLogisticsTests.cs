using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WELTADOR.Common;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The HddLogistics data source of the started program, against the stand-ins of the HDD
    /// lookup service, the WSM agent and the media server.
    /// </summary>
    public class HddLogisticsTests
    {
        private static readonly string[] Servers = { "HddLookup", "HddWsmAgent", "HddMedia" };

        /// <summary>
        /// The address of a request method in the shipped configuration.
        /// </summary>
        private static string Url(string method)
        {
            // Reads the url attribute of the root's child element named after the method. If the
            // child or the attribute is missing, Element or Attribute returns null and the chain
            // throws a NullReferenceException.
            return XDocument.Load(Path.Combine(DataProcurementProcess.BinDirectory, "cfg", "HddLogisticsProviderConfig.xml")).Root.Element(method).Attribute("url").Value;
        }

        private static string GetHddInfo(string id)
        {
            // The id is joined into the XML text as it is, so it must hold no markup characters;
            // the tests pass only plain ids such as HDD-DIAG-2024-03.
            return "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:h=\"http://www.vehiclemaker.example/hddLookup\">"
                + "<soapenv:Body><h:GetHddInfo><h:id>" + id + "</h:id></h:GetHddInfo></soapenv:Body></soapenv:Envelope>";
        }

        /// <summary>
        /// Reads the arguments as key, value, key, value, so Pairs("method", "GetHddInfo",
        /// "request", x) gives two entries. An odd count makes i + 1 run past the end and throw,
        /// and a repeated key makes Add throw. No arguments give an empty dictionary.
        /// </summary>
        private static Dictionary<string, string> Pairs(params string[] keysAndValues)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                pairs.Add(keysAndValues[i], keysAndValues[i + 1]);
            return pairs;
        }

        /// <summary>
        /// The OK check is made here, so every caller gets a list back.
        /// </summary>
        private static IList<IDataSourceService> Sources(ITaurusPlatform platform)
        {
            IList<IDataSourceService> sources;
            Assert.Equal(ErrorCode.OK, platform.GetDataSourceServiceList(out sources));
            return sources;
        }

        [Fact]
        public void ServesTheHddsTheStandInsHold()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(null, Servers))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                // The predicate calls LoadBackend on every entry as a side effect, and && skips
                // the Category check when loading fails. Single then requires exactly one source
                // that ends with Diagnosis loaded.
                IDataSourceService hdd = Assert.Single(Sources(program.Platform()), s => s.LoadBackend("Diagnosis") == ErrorCode.OK && s.Category == "Diagnosis");

                List<string> ids;
                // An empty filter must list both HDDs and the version filter only one. The ids are
                // sorted before the comparison, so the order of GetDataSources does not matter.
                Assert.Equal(ErrorCode.OK, hdd.GetDataSources(Pairs(), out ids));
                Assert.Equal(new[] { "HDD-DIAG-2023-12", "HDD-DIAG-2024-03" }, ids.OrderBy(id => id));
                Assert.Equal(ErrorCode.OK, hdd.GetDataSources(Pairs("version", "2024.03.1"), out ids));
                Assert.Equal("HDD-DIAG-2024-03", Assert.Single(ids));

                Dictionary<string, string> properties;
                Assert.Equal(ErrorCode.OK, hdd.GetProperties("HDD-DIAG-2023-12", out properties));
                Assert.Equal("HDD-DIAG-2023-12.img", properties["file"]);
                Assert.Equal("2023.12.2", properties["version"]);

                bool present;
                // Verify looks up the file name. The 2024-03 image counts as present and the
                // 2023-12 one as absent, and both calls answer OK, so the result is only in
                // present.
                Assert.Equal(ErrorCode.OK, hdd.Verify(Pairs("file", "HDD-DIAG-2024-03.img"), out present));
                Assert.True(present);
                Assert.Equal(ErrorCode.OK, hdd.Verify(Pairs("file", "HDD-DIAG-2023-12.img"), out present));
                Assert.False(present);

                string response;
                // Query takes the method name and the full SOAP request in the filter. The answer
                // must name the HDD and its successor.
                Assert.Equal(ErrorCode.OK, hdd.Query("HDD-DIAG-2023-12", Pairs("method", "GetHddInfo", "request", GetHddInfo("HDD-DIAG-2023-12")), out response));
                Assert.Contains("<hdd id=\"HDD-DIAG-2023-12\"", response);
                Assert.Contains("successor=\"HDD-DIAG-2024-03\"", response);

                program.Stop();
            }
        }

        [Fact]
        public void QueryOemInfoStripsNamespacesAndAnswersFromTheCache()
        {
            // The URL is read from the shipped configuration before any process starts.
            string url = Url("HddServiceRequest");
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                string answer, again;
                using (new StandInProcess(null, "HddLookup"))
                {
                    Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out answer, "SELECT * FROM HddServiceRequest", url, "GetHddInfo", GetHddInfo("HDD-DIAG-2024-03")));
                    Assert.StartsWith("<Envelope", answer);
                    Assert.Contains("<Body><GetHddInfoResponse ><hdd id=\"HDD-DIAG-2024-03\" category=\"Diagnosis\"", answer);
                    Assert.DoesNotContain("xmlns", answer);
                    Assert.DoesNotContain(":", answer.Replace("http://", ""));
                }

                // The lookup service is down: the same call comes from the cache, another one fails.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out again, "SELECT * FROM HddServiceRequest", url, "GetHddInfo", GetHddInfo("HDD-DIAG-2024-03")));
                Assert.Equal(answer, again);
                // A request for another HDD cannot come from the cache while the service is down,
                // so it gives HddServiceNotAvailable instead of OK.
                Assert.Equal(DataSourceServiceErrorCode.HddServiceNotAvailable, platform.QueryOemInfo(out again, "SELECT * FROM HddServiceRequest", url, "GetHddInfo", GetHddInfo("HDD-PROG-2024-02")));

                program.Stop();
            }
        }

        [Fact]
        public void FailingOrDownEndpointsAndUnknownNamesGiveTheirCodes()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IDataSourceService hdd;
                string response;
                bool present;
                using (new StandInProcess(null, Servers))
                {
                    hdd = Assert.Single(Sources(platform), s => s.LoadBackend("Diagnosis") == ErrorCode.OK && s.Category == "Diagnosis");

                    // HTTP 500: a SOAP fault for an HDD the lookup service does not know, and a
                    // request the WSM agent does not take.
                    Assert.Equal(DataSourceServiceErrorCode.HddServiceNotAvailable, hdd.Query("HDD-DIAG-2024-03", Pairs("method", "GetHddInfo", "request", GetHddInfo("HDD-NONE")), out response));
                    Assert.Equal(DataSourceServiceErrorCode.WsmNotAvailable, platform.QueryOemInfo(out response, "SELECT * FROM WsmAgentRequest", Url("WsmAgentRequest"), "GetHddCount", "<GetHddCount />"));

                    // Each missing piece has its own code: an id outside the ones listed gives
                    // DataSourceNotFound, and a filter without a request key gives
                    // InvalidFilterKey.
                    Assert.Equal(DataSourceServiceErrorCode.DataSourceNotFound, hdd.Query("HDD-PROG-2024-02", Pairs("method", "GetHddInfo", "request", GetHddInfo("HDD-PROG-2024-02")), out response));
                    Assert.Equal(DataSourceServiceErrorCode.InvalidFilterKey, hdd.Query("HDD-DIAG-2024-03", Pairs("method", "GetHddInfo"), out response));
                    // Verify needs a file key, so a filter with only an id gives NoAttributeFound.
                    Assert.Equal(DataSourceServiceErrorCode.NoAttributeFound, hdd.Verify(Pairs("id", "HDD-DIAG-2024-03"), out present));
                    // An unknown backend name gives DataSourceNotFound and leaves the source with
                    // Category NO_BACKEND. GetProperties then fails even for an id that was listed
                    // before.
                    Assert.Equal(DataSourceServiceErrorCode.DataSourceNotFound, hdd.LoadBackend("Unknown"));
                    Assert.Equal("NO_BACKEND", hdd.Category);
                    Dictionary<string, string> properties;
                    Assert.Equal(DataSourceServiceErrorCode.DataSourceNotFound, hdd.GetProperties("HDD-DIAG-2024-03", out properties));
                }

                // All three are down.
                Assert.Equal(DataSourceServiceErrorCode.WsmNotAvailable, hdd.LoadBackend("Programming"));
                Assert.Equal(ErrorCode.OK, hdd.Verify(Pairs("file", "HDD-DIAG-2024-03.img"), out present));
                Assert.False(present);

                program.Stop();
            }
        }
    }
}
