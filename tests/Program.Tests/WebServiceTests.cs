using System.Collections.Generic;
using System.IO;
using WELTADOR.Common;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The WebService data source of the started program with its backend, against the
    /// stand-in of the part information web service, which the TDS stand-in lists.
    /// </summary>
    public class WebServiceTests
    {
        private const string ServiceUri = "http://127.0.0.1:23120/PartInfoService";

        private static Dictionary<string, string> Pairs(params string[] keysAndValues)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                pairs.Add(keysAndValues[i], keysAndValues[i + 1]);
            return pairs;
        }

        private static IDataSourceService WebService(ITaurusPlatform platform)
        {
            IList<IDataSourceService> sources;
            Assert.Equal(ErrorCode.OK, platform.GetDataSourceServiceList(out sources));
            return Assert.Single(sources, s => s.LoadBackend("WebService") == ErrorCode.OK && s.Category == "WebService");
        }

        [Fact]
        public void FindsTheServiceAndQueriesItWithAFilledTemplate()
        {
            using (new StandInProcess(null, "TDSServer", "WebService"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDataSourceService web = WebService(program.Platform());
                List<string> ids;
                Dictionary<string, string> properties;

                // Registered by its URI, without the directory.
                Assert.Equal(ErrorCode.OK, web.GetDataSources(Pairs("uri", ServiceUri, "username", "workshop", "password", "secret"), out ids));
                Assert.Equal(ServiceUri, Assert.Single(ids));
                // Registering the same URI again replaces the entry.
                Assert.Equal(ErrorCode.OK, web.GetDataSources(Pairs("uri", ServiceUri, "username", "workshop", "password", "secret"), out ids));
                Assert.Equal(ErrorCode.OK, web.GetProperties(ServiceUri, out properties));
                Assert.Equal("ClientServer", properties["location"]);
                Assert.Equal("webservice", properties["format"]);
                Assert.Equal("http", properties["protocol"]);

                // Found by its name in the directory: the entry carries the directory's attributes.
                Assert.Equal(ErrorCode.OK, web.GetDataSources(Pairs("serviceName", "PartInfoService"), out ids));
                Assert.Equal(ServiceUri, Assert.Single(ids));
                Assert.Equal(ErrorCode.OK, web.GetProperties(ServiceUri, out properties));
                Assert.Equal("PartInfoService", properties["serviceName"]);
                Assert.Equal(ServiceUri, properties["uri"]);
                Assert.Equal("1.0", properties["version"]);

                // partNumber.1 and .2 repeat the element; the fields are XML.
                string response;
                Assert.Equal(ErrorCode.OK, web.Query(ServiceUri, Pairs("TEMPLATE", "GetPartInfo.xml",
                    "PARAM_partNumber.1", "11427953129", "PARAM_partNumber.2", "61217555721",
                    "PARAM_XML_fields", "<p:field>name</p:field><p:field>price</p:field>"), out response));
                Assert.Contains("<p:part number=\"11427953129\" name=\"Oil filter\" price=\"14.90\" /><p:part number=\"61217555721\" name=\"Battery 80Ah\" price=\"219.00\" />", response);
                Assert.DoesNotContain("stock", response);

                program.Stop();
            }
        }

        [Fact]
        public void BadTemplatesAndHttpErrorsGiveInvalid()
        {
            using (new StandInProcess(null, "TDSServer", "WebService"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                IDataSourceService web = WebService(program.Platform());
                List<string> ids;
                string response;
                Assert.Equal(ErrorCode.OK, web.GetDataSources(Pairs("serviceName", "PartInfoService"), out ids));

                // A template outside RequestTemplates, though it exists, and one that does not.
                string outside = Path.Combine(DataProcurementProcess.BinDirectory, "cfg", "ApplicationConfig.xml");
                Assert.Equal(ErrorCode.Invalid, web.Query(ServiceUri, Pairs("TEMPLATE", outside, "PARAM_partNumber", "11427953129", "PARAM_XML_fields", ""), out response));
                Assert.Equal("", response);
                Assert.Equal(ErrorCode.Invalid, web.Query(ServiceUri, Pairs("TEMPLATE", "Missing.xml", "PARAM_partNumber", "11427953129", "PARAM_XML_fields", ""), out response));
                Assert.Equal("", response);

                // HTTP 500 with a SOAP fault: the fault is the response.
                Assert.Equal(ErrorCode.Invalid, web.Query(ServiceUri, Pairs("TEMPLATE", "GetPartInfo.xml", "PARAM_partNumber", "0000", "PARAM_XML_fields", ""), out response));
                Assert.Contains("<faultstring>Unknown part 0000</faultstring>", response);

                // No answer at all: an error document.
                Assert.Equal(ErrorCode.OK, web.GetDataSources(Pairs("uri", "http://127.0.0.1:23129/PartInfoService"), out ids));
                Assert.Equal(ErrorCode.Invalid, web.Query(ids[0], Pairs("TEMPLATE", "GetPartInfo.xml", "PARAM_partNumber", "11427953129", "PARAM_XML_fields", ""), out response));
                Assert.StartsWith("<?xml version='1.0' encoding='utf-8'?><error state=\"ConnectFailure\"", response);

                // A category of the OEM has no backend installed.
                Assert.Equal(ErrorCode.Invalid, web.LoadBackend("IXVIVAN.Parts"));
                Assert.Equal("NO_BACKEND", web.Category);

                program.Stop();
            }
        }
    }
}
