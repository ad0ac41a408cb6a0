/*
 * Starts the DataProcurement program as a separate process and checks how its cache answers
 * provider calls. Each test runs it from bin/ or from a copy whose HddLogistics configuration was
 * edited, and brings up the services it needs with StandInProcess. It reaches the platform through
 * DataProcurementProcess.Platform and drives lookups through Lookup or a data source service.
 * Meanwhile it reads and changes the cache through the IPC admin (the platform cast to
 * IDataProcurementCacheAdmin) or the SOAP admin. The lookup data can be copied and edited with
 * SetVersion so that a later answer differs from the cached one. Every test ends with Stop, so the
 * program ends through its own Enter handling before Dispose would have to kill it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Core;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.Pythia.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The cache of the Procurement plugin in the started program: its execution modes, its
    /// persistence, the admin on the IPC channel, the SOAP admin and the slowdown profile, driven
    /// through the HddLogistics provider and the Pythia provider.
    /// </summary>
    public class CacheTests
    {
        /// <summary>
        /// Method key of the HddServiceRequest method: element keys start with it followed by '#',
        /// and the slowdown calls and profiles use it as their method key.
        /// </summary>
        private const string HddServiceRequest = "IHddLogisticsRequest.HddServiceRequest";
        private const string SoapAdminUrl = "http://127.0.0.1:11201/DataProcurementCacheAdmin";

        /// <summary>
        /// The same envelope text goes to Lookup and into the 'request' filter of the data source
        /// query, so both paths send an identical GetHddInfo request for one HDD id.
        /// </summary>
        private static string Request(string id)
        {
            return "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:h=\"http://www.vehiclemaker.example/hddLookup\">"
                + "<soapenv:Body><h:GetHddInfo><h:id>" + id + "</h:id></h:GetHddInfo></soapenv:Body></soapenv:Envelope>";
        }

        /// <summary>
        /// Reads the configuration of the given directory, so a run from a copied bin/ uses the
        /// copy's URL; a missing method element makes Element return null and the chained call
        /// throw NullReferenceException.
        /// </summary>
        private static string Url(string directory, string method)
        {
            return XDocument.Load(Path.Combine(directory, "cfg", "HddLogisticsProviderConfig.xml")).Root.Element(method).Attribute("url").Value;
        }

        /// <summary>
        /// The cached HddServiceRequest for an HDD, through the platform.
        /// </summary>
        private static ErrorCode Lookup(ITaurusPlatform platform, string directory, string id, out string answer)
        {
            // The ErrorCode tells whether an answer was found at all: with the service down and
            // nothing cached, the tests expect HddServiceNotAvailable and no answer.
            return platform.QueryOemInfo(out answer, "SELECT * FROM HddServiceRequest", Url(directory, "HddServiceRequest"), "GetHddInfo", Request(id));
        }

        /// <summary>
        /// A copy of bin/ whose HddLogistics configuration has the given attributes on a request
        /// method.
        /// </summary>
        private static string CopyBin(string method, params string[] attributesAndValues)
        {
            // Edits only the copy, so the shared bin/ used by other tests keeps its configuration.
            string directory = DataProcurementProcess.CopyBin();
            string file = Path.Combine(directory, "cfg", "HddLogisticsProviderConfig.xml");
            XDocument config = XDocument.Load(file);
            // The params alternate name and value, e.g. ("timeout", "2") sets timeout="2" on the
            // method element; an odd count makes index i + 1 run past the array and throw
            // IndexOutOfRangeException.
            for (int i = 0; i < attributesAndValues.Length; i += 2)
                config.Root.Element(method).SetAttributeValue(attributesAndValues[i], attributesAndValues[i + 1]);
            // Written back in place before any DataProcurementProcess is started on this
            // directory.
            config.Save(file);
            return directory;
        }

        /// <summary>
        /// A copy of the HDD lookup stand-in's data, to change what it answers.
        /// </summary>
        private static string CopyLookupData()
        {
            // The GUID in "N" format gives every call its own folder, and only hdds.xml is copied,
            // into a HddLookup subfolder laid out like StandInProcess.DataDirectory.
            string directory = Path.Combine(Path.GetTempPath(), "HddData" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(directory, "HddLookup"));
            File.Copy(Path.Combine(StandInProcess.DataDirectory, "HddLookup", "hdds.xml"), Path.Combine(directory, "HddLookup", "hdds.xml"));
            return directory;
        }

        private static void SetVersion(string dataDirectory, string id, string version)
        {
            string file = Path.Combine(dataDirectory, "HddLookup", "hdds.xml");
            XDocument hdds = XDocument.Load(file);
            // Single throws InvalidOperationException unless exactly one hdd element carries the
            // id; the version attribute is replaced or added.
            hdds.Root.Elements("hdd").Single(h => (string)h.Attribute("id") == id).SetAttributeValue("version", version);
            hdds.Save(file);
        }

        private static IDataProcurementCacheSoapAdmin SoapAdmin()
        {
            IDataProcurementCacheSoapAdmin admin;
            // Any result other than OK fails the test here, so callers always get a connected
            // admin.
            Assert.Equal(ErrorCode.OK, CommunicationServices.ConnectToService(SoapAdminUrl, CommunicationServices.Transport.Soap,
                CommunicationServices.Formatter.Soap, null, TimeSpan.Zero, out admin));
            return admin;
        }

        private static IDataProcurementCacheInfo CachedLookup(IDataProcurementCacheAdmin admin)
        {
            IList<IDataProcurementCacheInfo> infos;
            Assert.Equal(ErrorCode.OK, admin.ListCacheElements(out infos));
            // Assert.Single with a predicate fails unless exactly one listed element belongs to
            // HddServiceRequest, so a test must have made lookups that yield a single such key.
            return Assert.Single(infos, i => i.Method == HddServiceRequest);
        }

        /// <summary>
        /// Wall-clock time of the whole action, including the assertions inside it.
        /// </summary>
        private static TimeSpan Timed(Action action)
        {
            Stopwatch watch = Stopwatch.StartNew();
            action();
            return watch.Elapsed;
        }

        [Fact]
        public void SynchronousCallIsCachedAndTheAdminListsGetsSetsAndDeletesIt()
        {
            // Uses the shared bin/ unchanged, since this test edits no configuration.
            string bin = DataProcurementProcess.BinDirectory;
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IDataProcurementCacheAdmin admin = (IDataProcurementCacheAdmin)platform;
                string answer;
                // HddLookup runs only for this one call; every later lookup in the test can answer
                // only from the cache.
                using (new StandInProcess(null, "HddLookup"))
                    Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out answer));

                IDataProcurementCacheInfo info = CachedLookup(admin);
                Assert.StartsWith(HddServiceRequest + "#", info.Key);
                // Type reports the full .NET type name of the cached value.
                Assert.Equal("System.String", info.Type);
                CacheElement<string> element;
                Assert.Equal(ErrorCode.OK, admin.GetCacheElement(info.Key, out element));
                Assert.Equal(answer, element.Element);

                // The service is down: the synchronous call answers what the cache holds.
                Assert.Equal(ErrorCode.OK, admin.SetCacheElement(info.Key, new CacheElement<string>("<Envelope>set</Envelope>")));
                string again;
                Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out again));
                Assert.Equal("<Envelope>set</Envelope>", again);

                // After the delete the key is gone from the list, GetCacheElement reports Invalid,
                // and with the service down the lookup has nothing to fall back on, so it reports
                // HddServiceNotAvailable.
                Assert.Equal(ErrorCode.OK, admin.DeleteCacheElement(info.Key));
                IList<IDataProcurementCacheInfo> infos;
                Assert.Equal(ErrorCode.OK, admin.ListCacheElements(out infos));
                Assert.DoesNotContain(infos, i => i.Key == info.Key);
                Assert.Equal(ErrorCode.Invalid, admin.GetCacheElement(info.Key, out element));
                Assert.Equal(DataSourceServiceErrorCode.HddServiceNotAvailable, Lookup(platform, bin, "HDD-DIAG-2024-03", out again));

                program.Stop();
            }
        }

        [Fact]
        public void AsynchronousCallAnswersTheCachedValueAndRefreshesItBehind()
        {
            // async="true" on HddServiceRequest in a copy of bin/, so the shared configuration
            // stays synchronous.
            string bin = CopyBin("HddServiceRequest", "async", "true");
            // Own data copy, so SetVersion changes the answer without touching the shared data.
            string data = CopyLookupData();
            using (new StandInProcess(null, "TDSServer", "HddWsmAgent"))
            using (DataProcurementProcess program = new DataProcurementProcess(bin))
            {
                ITaurusPlatform platform = program.Platform();
                IList<IDataSourceService> sources;
                Assert.Equal(ErrorCode.OK, platform.GetDataSourceServiceList(out sources));
                // LoadBackend("Diagnosis") is called on each listed source during the search;
                // exactly one must load it with OK and have the Diagnosis category.
                IDataSourceService hdd = Assert.Single(sources, s => s.LoadBackend("Diagnosis") == ErrorCode.OK && s.Category == "Diagnosis");
                Dictionary<string, string> filter = new Dictionary<string, string> { { "method", "GetHddInfo" }, { "request", Request("HDD-DIAG-2024-03") } };
                // Asserts OK even when the response is null: in this mode an empty cache still
                // yields OK, only without an answer.
                Func<string> query = () =>
                {
                    string response;
                    Assert.Equal(ErrorCode.OK, hdd.Query("HDD-DIAG-2024-03", filter, out response));
                    return response;
                };
                // Polls every 200 ms for up to 20 s; a null response counts as not yet there, and
                // each poll is itself a query.
                Func<string, string> waitFor = text =>
                {
                    DateTime end = DateTime.Now.AddSeconds(20);
                    string response;
                    while ((response = query()) == null || !response.Contains(text))
                    {
                        Assert.True(DateTime.Now < end, "The cache was not refreshed");
                        Thread.Sleep(200);
                    }
                    return response;
                };

                using (new StandInProcess(data, "HddLookup"))
                {
                    // Nothing cached yet: no answer, the call runs behind.
                    Assert.Null(query());
                    waitFor("version=\"2024.03.1\"");
                    // Let the refreshes already started end before the answer changes.
                    Thread.Sleep(1000);

                    // The changed version is not answered at once: the next query still returns
                    // the cached 2024.03.1, and only a later query sees 2024.03.2.
                    SetVersion(data, "HDD-DIAG-2024-03", "2024.03.2");
                    Assert.Contains("version=\"2024.03.1\"", query());
                    waitFor("version=\"2024.03.2\"");
                }
                // The refresh fails; the cached value stays.
                Assert.Contains("version=\"2024.03.2\"", query());

                program.Stop();
            }
        }

        [Fact]
        public async Task CallOutlastingItsTimeoutFallsBackToTheCachedValueOrReportsNoHit()
        {
            // timeout="2" on HddServiceRequest; the bounds asserted below show it counts in
            // seconds.
            string bin = CopyBin("HddServiceRequest", "timeout", "2");
            string file = Path.Combine(bin, "cfg", "HddLogisticsProviderConfig.xml");
            XDocument config = XDocument.Load(file);
            // The media method gets the same timeout and cache="false", so its results are never
            // stored and a timeout on it has no value to fall back on.
            config.Root.Element("HddMediaServerRequest").SetAttributeValue("timeout", "2");
            config.Root.Element("HddMediaServerRequest").SetAttributeValue("cache", "false");
            config.Save(file);
            string data = CopyLookupData();
            using (new StandInProcess(null, "TDSServer", "HddMedia"))
            using (new StandInProcess(data, "HddLookup"))
            using (DataProcurementProcess program = new DataProcurementProcess(bin))
            {
                ITaurusPlatform platform = program.Platform();
                IDataProcurementCacheSoapAdmin admin = SoapAdmin();
                string answer;
                // With no slowdown this first call reaches the service and caches the 2024.03.1
                // answer.
                Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out answer));
                Assert.Contains("version=\"2024.03.1\"", answer);

                // The new answer is held back by the slowdown past the timeout; reset meanwhile,
                // the slowdown no longer holds the waiting caller, which takes the cached value.
                SetVersion(data, "HDD-DIAG-2024-03", "2024.03.2");
                Assert.True(admin.SetCacheSlowdown(HddServiceRequest, 8000));
                Stopwatch watch = Stopwatch.StartNew();
                // Run on another task so this thread can reset the slowdown while the call waits;
                // answer is assigned through the lambda's captured variable.
                Task<ErrorCode> call = Task.Run(() => Lookup(platform, bin, "HDD-DIAG-2024-03", out answer));
                Thread.Sleep(1000);
                Assert.True(admin.ResetCacheSlowdown());
                Assert.Equal(ErrorCode.OK, await call);
                // Traced: the call starts at 0 s with an 8000 ms slowdown; the reset comes after
                // about 1 s and the timeout at 2 s. The call therefore ends between 2 s and 7 s,
                // well before the 8 s the slowdown alone would take.
                Assert.InRange(watch.Elapsed, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(7));
                Assert.Contains("version=\"2024.03.1\"", answer);

                // Not cached: the timeout leaves no value.
                Assert.True(admin.SetCacheSlowdown("IHddLogisticsRequest.HddMediaServerRequest", 2500));
                bool present;
                Assert.Equal(DataProcurementCacheErrorCode.NoHitInCacheError,
                    platform.QueryOemInfo(out present, "SELECT * FROM HddMediaServerRequest", Url(bin, "HddMediaServerRequest") + "HDD-DIAG-2024-03.img"));

                program.Stop();
            }
        }

        [Fact]
        public void PersistentElementSurvivesARestartAndAMissingFatalOneEndsTheStart()
        {
            // A copy, because DataProcurementCache.xml is written into the run's directory.
            string bin = DataProcurementProcess.CopyBin();
            string cacheFile = Path.Combine(bin, "DataProcurementCache.xml");
            string answer, again, key;
            // TDSServer runs across all three starts of the program.
            using (new StandInProcess(null, "TDSServer"))
            {
                using (DataProcurementProcess program = new DataProcurementProcess(bin))
                {
                    ITaurusPlatform platform = program.Platform();
                    using (new StandInProcess(null, "HddLookup"))
                        Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out answer));
                    key = CachedLookup((IDataProcurementCacheAdmin)platform).Key;
                    // The key exists only once the element is cached, so registration has to
                    // follow the lookup.
                    Assert.Equal(ErrorCode.OK, ((IDataProcurementCacheControl)platform).RegisterForSerialization(key, new SerializationInfoDO(true, true)));
                    // Saved when the program ends.
                    program.Stop();
                }

                // Loaded at start: the lookup service is down, the call answers the saved value.
                using (DataProcurementProcess program = new DataProcurementProcess(bin))
                {
                    ITaurusPlatform platform = program.Platform();
                    // No HddLookup runs during this start, so an equal answer can only come from
                    // the element loaded from the file.
                    Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out again));
                    Assert.Equal(answer, again);
                    program.Stop();
                }

                // The saved value is lost: the element that must have one ends the start.
                XDocument saved = XDocument.Load(cacheFile);
                // RemoveNodes strips the element's content but keeps its attributes, so the key is
                // still listed with no value; Single needs exactly one element with that key.
                saved.Root.Elements("element").Single(e => (string)e.Attribute("key") == key).RemoveNodes();
                saved.Save(cacheFile);
                using (DataProcurementProcess program = new DataProcurementProcess(bin))
                {
                    // This start is expected to end by itself, so the test waits for exit instead
                    // of calling Platform or Stop, and then checks the printed output.
                    program.WaitForExit();
                    Assert.Contains("Fehler Nachricht: ErrorCode.Invalid", program.Output);
                }
            }
        }

        [Fact]
        public void SoapAdminServesAnotherProcess()
        {
            // A copy, because SaveCacheStorage below writes into the run's directory.
            string bin = DataProcurementProcess.CopyBin();
            using (new StandInProcess(null, "TDSServer", "HddLookup"))
            using (DataProcurementProcess program = new DataProcurementProcess(bin))
            {
                ITaurusPlatform platform = program.Platform();
                string answer;
                Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out answer));
                TDSInformationDO[] found;
                // Caches an IWrappedTDSServer.FindService element as well, which is listed and
                // fetched below.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out found, "SELECT * FROM FindService", "Nobody"));
                IDataProcurementCacheSoapAdmin admin = SoapAdmin();

                CacheSoapInfo info = Assert.Single(admin.ListCacheElements(), i => i.Method == HddServiceRequest);
                Assert.StartsWith(HddServiceRequest + "#", info.Key);
                Assert.False(string.IsNullOrEmpty(info.LastChange));
                // The SOAP admin wraps an element as RawXmlData; the text of its XML equals the
                // cached string.
                RawXmlData element = Assert.IsType<RawXmlData>(admin.GetCacheElement(info.Key));
                Assert.Equal(answer, XElement.Parse(element.Xml).Value);
                // An unknown key gives null from the SOAP admin, where the IPC admin reports
                // ErrorCode.Invalid.
                Assert.Null(admin.GetCacheElement(HddServiceRequest + "#0"));
                CacheSoapInfo directory = Assert.Single(admin.ListCacheElements(), i => i.Method == "IWrappedTDSServer.FindService");
                Assert.IsType<RawXmlData>(admin.GetCacheElement(directory.Key));
                Assert.True(admin.SaveCacheStorage());
                Assert.Equal("cacheStorage", XDocument.Load(Path.Combine(bin, "DataProcurementCache.xml")).Root.Name.LocalName);

                // The slowdown keys include both methods called above.
                Assert.Contains(HddServiceRequest, admin.GetCacheSlowdownKeys());
                Assert.Contains("IWrappedTDSServer.FindService", admin.GetCacheSlowdownKeys());
                // The phase of the shipped profile.
                Assert.Equal("Standard", admin.GetCurrentCacheSlowdownPhase());
                // Set, read back and reset: the reset brings the value back to 0.
                Assert.True(admin.SetCacheSlowdown(HddServiceRequest, 250));
                Assert.Equal(250, admin.GetCacheSlowdown(HddServiceRequest));
                Assert.True(admin.ResetCacheSlowdown());
                Assert.Equal(0, admin.GetCacheSlowdown(HddServiceRequest));
                // Loading a profile makes its first phase current, here "Loaded" with 100 for
                // HddServiceRequest.
                Assert.True(admin.LoadCacheSlowdownProfile("<cacheSlowdownProfile><phase name=\"Loaded\"><method key=\"" + HddServiceRequest + "\" slowdown=\"100\" /></phase></cacheSlowdownProfile>"));
                Assert.Equal("Loaded", admin.GetCurrentCacheSlowdownPhase());
                Assert.Equal(100, admin.GetCacheSlowdown(HddServiceRequest));

                program.Stop();
            }
        }

        [Fact]
        public void SlowdownProfilePhasesSwitchByTriggerAndDelayTheirCalls()
        {
            string bin = DataProcurementProcess.BinDirectory;
            // Two phases: Quick, without a trigger, and Slow, which a call of
            // IWrappedTDSServer.FindService switches to and which delays HddServiceRequest by 2000
            // ms.
            string profile = "<cacheSlowdownProfile>"
                + "<phase name=\"Quick\"><method key=\"" + HddServiceRequest + "\" slowdown=\"0\" /></phase>"
                + "<phase name=\"Slow\" trigger=\"IWrappedTDSServer.FindService\"><method key=\"" + HddServiceRequest + "\" slowdown=\"2000\" /></phase>"
                + "</cacheSlowdownProfile>";
            using (new StandInProcess(null, "TDSServer", "HddLookup"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();
                IDataProcurementCacheSoapAdmin admin = SoapAdmin();
                string answer;
                Action lookup = () => Assert.Equal(ErrorCode.OK, Lookup(platform, bin, "HDD-DIAG-2024-03", out answer));

                Assert.True(admin.LoadCacheSlowdownProfile(profile));
                Assert.Equal("Quick", admin.GetCurrentCacheSlowdownPhase());
                // The first lookup is left out of the timing, so quick measures a repeated call.
                lookup();
                TimeSpan quick = Timed(lookup);

                // A call of the trigger key switches to its phase.
                TDSInformationDO[] found;
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out found, "SELECT * FROM FindService", "Nobody"));
                Assert.Equal("Slow", admin.GetCurrentCacheSlowdownPhase());
                TimeSpan slow = Timed(lookup);
                // Example: with quick at 300 ms, slow must reach at least 2000 ms and exceed 600
                // ms; both hold only when the Slow phase's delay applied.
                Assert.True(slow.TotalMilliseconds >= 2000 && slow.Ticks > 2 * quick.Ticks, quick + " / " + slow);

                // Loaded again, the profile starts over; an invalid one is refused and leaves no
                // phase behind.
                Assert.True(admin.LoadCacheSlowdownProfile(profile));
                Assert.Equal("Quick", admin.GetCurrentCacheSlowdownPhase());
                // Refused: a wrong root element, and a non-numeric slowdown value.
                Assert.False(admin.LoadCacheSlowdownProfile("<slowdown />"));
                Assert.False(admin.LoadCacheSlowdownProfile(profile.Replace("slowdown=\"2000\"", "slowdown=\"slow\"")));
                // The trigger call now yields Standard instead of Slow, so the refused loads also
                // dropped the profile loaded before.
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out found, "SELECT * FROM FindService", "Nobody"));
                Assert.Equal("Standard", admin.GetCurrentCacheSlowdownPhase());

                program.Stop();
            }
        }
    }
}
