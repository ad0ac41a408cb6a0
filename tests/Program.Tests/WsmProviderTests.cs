using System;
using System.IO;
using WELTADOR.Common;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DealerInfo.Interface;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;
using WELTADOR.Taurus.SystemInfo.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The WSM provider in the shipped configuration: dealer, system and secure-connection
    /// info and OEM queries from the agent stand-in, and the program without the agent.
    /// </summary>
    public class WsmProviderTests
    {
        /// <summary>
        /// A self-signed certificate with the subject the provider looks for with the stand-in's
        /// OSS session.
        /// </summary>
        private const string OssCertificate =
            "MIIDaTCCAlGgAwIBAgIUaT9XlQKaGmGPw9RQHKAcByeKCU8wDQYJKoZIhvcNAQELBQAwQzERMA8GA1UEAwwIT1NTIFVzZXIxGTAXBgNVBAsMEE9TUy1TRVNTSU9OLTAw" +
            "MDExEzARBgNVBAoMCk9TUyBDbGllbnQwIBcNMjYxMjE1MTI1NjM4WhgPMjEyNjExMjExMjU2MzhaMEMxETAPBgNVBAMMCE9TUyBVc2VyMRkwFwYDVQQLDBBPU1MtU0VT" +
            "U0lPTi0wMDAxMRMwEQYDVQQKDApPU1MgQ2xpZW50MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA0ntrTeE/vx0tCi+GL+7bqDUVpHIXZiuzh2YDjtwqub5i" +
            "bGwzPzCRjco1ffFlNqXrPBszwZ2k9hL4Cs1vgk5nXBTDTe4OSLqbWCQ4PzNCrX5xCKPFAVH5B19Z8VpvcDcWdMvz1kQhjS51MdYQeZnX2rRnYdGIM7t/NzcPpD4fvgIR" +
            "s8+M9q3zRfHPSnobIwr4eBOmXIOIgYFgTawtyioKJlRkgd3AbRXmNWYrIekubAEIhNSKFdb95IKyHTCPy5GUdAS1sFkCk1z8pL/nfFinZ7E2TyTPCxVUI85/tJ87q4vM" +
            "yn0ugCoPNmF4X6zL1itYX1qPVWTkY3VOAXodOeB2KwIDAQABo1MwUTAdBgNVHQ4EFgQUnq8NwU4YtZIv+4x7QGNY/QldZ+8wHwYDVR0jBBgwFoAUnq8NwU4YtZIv+4x7" +
            "QGNY/QldZ+8wDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOCAQEAE+Zcx2hnwOAUrW5wVlYu/XW9d6TPt9FfGAsL75Vt+rXKqopnSuHQY343/kYTdEGpA/k+" +
            "KhiOeCI/eM5j1SX7mZXsO3sXPfIKAX4SRejTf5OuRLpgrjfJvJESbc1mkexNExXtTxXpmVsQjjKmXh5+zh/aVoDPttS6t9iWCsD675/FXTtQ6uxs4/5ANkostqb0srCU" +
            "HoTrJFmhF2A/WOAe3nprZH8opqRix+5O+35tzpbdkYQ5mFccLeklSjzOIePn/hrYOY5f3C4RlRS1QS4cZFgX1+jCQvqrrqNOpy+92K7QL5wB/Z3jKgJwDNKx4ZfOb4nj" +
            "EZ4JQHdsfpRvu5EgKg==";

        /// <summary>
        /// A copy of the agent stand-in's data files, for a run that changes them.
        /// </summary>
        internal static string CopyAgentData()
        {
            string target = Path.Combine(Path.GetTempPath(), "AgentData" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(target, "agent"));
            foreach (string file in Directory.GetFiles(Path.Combine(StandInProcess.DataDirectory, "agent")))
                File.Copy(file, Path.Combine(target, "agent", Path.GetFileName(file)));
            return target;
        }

        [Fact]
        public void DealerInfoComesFromTheAgentAheadOfDealerInfoXml()
        {
            using (new StandInProcess(null, "TDSServer", "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();

                IDealerInfo info;
                Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out info));
                DealerInfoDO dealer = Assert.IsType<DealerInfoDO>(info);
                Assert.Equal("Mustermann", dealer.Contact.LastName);
                Assert.Equal("service@autohaus-muster.example", dealer.Contact.Email);
                Assert.Equal("Autohaus Muster", dealer.DealerName);
                Assert.Equal("12345", dealer.DealerId);
                Assert.Equal("München", dealer.Address.Town1);
                Assert.Equal("IXVIVAN", dealer.CurrentUIBrand);

                // What the agent leaves unspecified gets the provider's defaults; the brand is
                // named as on the wire.
                Assert.Equal("BusinessLineNotSpecified", dealer.BusinessRelationship);
                ContractInfoDO contract = Assert.IsType<ContractInfoDO>(Assert.Single(dealer.Contracts));
                Assert.Equal("DE-12345-01", contract.ContractId);
                Assert.Equal("BRAND_NOT_SPECIFIED", contract.Brand);
                Assert.Equal("BusinessLineDealerGroup", contract.ContractType);
                Assert.Equal(new DateTime(2020, 1, 1), contract.StartDate);
                Assert.Equal(DateTime.MaxValue, contract.EndDate);

                // One entry per weekday from Monday; minutes since midnight become hours:minutes.
                Assert.Equal(7, dealer.BusinessHours.Length);
                BusinessHoursDO monday = Assert.IsType<BusinessHoursDO>(dealer.BusinessHours[0]);
                Assert.Equal("Monday", monday.Day);
                Assert.Equal("7:00", monday.From);
                Assert.Equal("18:00", monday.To);
                Assert.Equal("12:00", ((BusinessHoursDO)dealer.BusinessHours[5]).To);
                Assert.Null(((BusinessHoursDO)dealer.BusinessHours[6]).Day);

                program.Stop();
            }
        }

        [Fact]
        public void SystemInfoIsMergedFromTheAgentAndFollowsItsDataFiles()
        {
            string data = CopyAgentData();
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(data, "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();

                ISystemInfo info;
                Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out info));
                SystemInfoDO system = Assert.IsType<SystemInfoDO>(info);
                Assert.Equal("de-DE", system.CurrentLanguage);
                Assert.Equal("transfer/jetstream", system.LogTransferDirectory);
                Assert.Equal("transfer/pdf", system.PrintTransferDirectory);
                Assert.Equal("ISPS-2.1", system.HardwarePlatform);
                Assert.Equal(InputDeviceFlags.InputCardReader, system.InputDevices);

                // Each call asks the agent, which reads its files anew.
                string file = Path.Combine(data, "agent", "getHardwareInfo4Istap.xml");
                File.WriteAllText(file, File.ReadAllText(file).Replace(">ISPS<", ">ISID<"));
                Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out info));
                Assert.Equal(InputDeviceFlags.InputIDCard, info.InputDevices);
                File.WriteAllText(file, File.ReadAllText(file).Replace(">ISID<", ">IMIB<"));
                Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out info));
                Assert.Equal(InputDeviceFlags.InputOTG, info.InputDevices);

                program.Stop();
            }
        }

        [Fact]
        public void SecureConnectionInfoCarriesTheOssSessionAndTheCertificateOnceItIsInTheStore()
        {
            // The program gets a user configuration folder of its own, so its certificate store
            // starts empty.
            string configuration = Path.Combine(Path.GetTempPath(), "WsmConfig" + Guid.NewGuid().ToString("N"));
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            using (new StandInProcess(null, "TDSServer", "agent"))
            {
                DataProcurementProcess started;
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configuration);
                try
                {
                    started = new DataProcurementProcess();
                }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                }

                using (DataProcurementProcess program = started)
                {
                    ITaurusPlatform platform = program.Platform();

                    ISecureConnectionInfo info;
                    Assert.Equal(ErrorCode.OK, platform.GetSecureConnectionInfo(out info));
                    SecureConnectionInfoDO secure = Assert.IsType<SecureConnectionInfoDO>(info);
                    Assert.Equal("https://localhost:8443/oss/istap", secure.SecureUrl);
                    Assert.Equal("OSS-SESSION-0001", secure.SessionId);
                    Assert.Null(secure.SslCertificate);

                    // The current user's personal store as the provider's new X509Store() opens it
                    // under Mono.
                    string store = Path.Combine(configuration, ".mono", "certs", "MY");
                    Directory.CreateDirectory(store);
                    byte[] certificate = Convert.FromBase64String(OssCertificate);
                    File.WriteAllBytes(Path.Combine(store, "OssUser.cer"), certificate);
                    Assert.Equal(ErrorCode.OK, platform.GetSecureConnectionInfo(out info));
                    Assert.Equal(certificate, info.SslCertificate);

                    program.Stop();
                }
            }
        }

        [Fact]
        public void OemQueriesReadTheAgentsOperations()
        {
            using (new StandInProcess(null, "TDSServer", "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();

                string language;
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out language, "SELECT id FROM getLocalLanguage"));
                Assert.Equal("de_DE", language);
                language = null;
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out language, "SELECT id FROM CACHED getLocalLanguage"));
                Assert.Equal("de_DE", language);
                Assert.Equal(DataProcurementProviderErrorCode.NoQueryAnswer, platform.QueryOemInfo(out language, "SELECT id FROM getNoSuchOperation"));

                IDealerInfo dealer;
                ISystemInfo system;
                Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out dealer));
                Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out system));
                bool fallback;
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out fallback, "GET IsFallbackLanguageOrBrand FROM *"));
                Assert.False(fallback);

                program.Stop();
            }
        }

        [Fact]
        public void WithoutBrandAndLanguageFromTheAgentTheDefaultsAreTakenAndFlagged()
        {
            string data = CopyAgentData();
            File.Delete(Path.Combine(data, "agent", "getLocalBrand.xml"));
            File.Delete(Path.Combine(data, "agent", "getLocalLanguage.xml"));
            using (new StandInProcess(null, "TDSServer"))
            using (new StandInProcess(data, "agent"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();

                bool fallback;
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out fallback, "GET IsFallbackLanguageOrBrand FROM *"));
                Assert.False(fallback);

                IDealerInfo info;
                Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out info));
                DealerInfoDO dealer = Assert.IsType<DealerInfoDO>(info);
                Assert.Equal("IXVIVANGroup", dealer.CurrentUIBrand);
                Assert.Equal("Autohaus Muster", dealer.DealerName);
                Assert.Equal(ErrorCode.OK, platform.QueryOemInfo(out fallback, "GET IsFallbackLanguageOrBrand FROM *"));
                Assert.True(fallback);

                ISystemInfo system;
                Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out system));
                Assert.Equal("en-GB", system.CurrentLanguage);
                Assert.Equal("ISPS-2.1", system.HardwarePlatform);

                program.Stop();
            }
        }

        [Fact]
        public void WithoutTheAgentTheInfoCallsFailUntilItAnswersThenItsLastAnswersStandIn()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            {
                ITaurusPlatform platform = program.Platform();

                ISystemInfo system;
                Assert.Equal(ErrorCode.Invalid, platform.GetSystemInfo(out system));
                Assert.Null(system);
                ISecureConnectionInfo secure;
                Assert.Equal(ErrorCode.Invalid, platform.GetSecureConnectionInfo(out secure));
                Assert.Null(secure);
                // The dealer info then comes from the next dealer info provider, DealerInfo.xml.
                IDealerInfo dealer;
                Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out dealer));
                Assert.Equal("Autohaus Lindner GmbH", ((DealerInfoDO)dealer).DealerName);

                using (new StandInProcess(null, "agent"))
                {
                    Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out system));
                    Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out dealer));
                    Assert.Equal("Autohaus Muster", ((DealerInfoDO)dealer).DealerName);
                }

                // The agent stopped again: the cached answers stand in.
                Assert.Equal(ErrorCode.OK, platform.GetSystemInfo(out system));
                Assert.Equal("de-DE", system.CurrentLanguage);
                Assert.Equal(ErrorCode.OK, platform.GetDealerInfo(out dealer));
                Assert.Equal("Autohaus Muster", ((DealerInfoDO)dealer).DealerName);

                Assert.Contains("Fehler Nachricht: ErrorCode.OK", program.Stop());
            }
        }
    }
}
