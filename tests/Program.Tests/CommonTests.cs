/*
 * Checks shared library pieces inside the test process, without starting the program. It covers
 * the ErrorCode classes with their numbering and names, and publishing a MarshalByRefObject on IPC
 * and TCP channels and calling it from a second AppDomain. It also covers ConfigurationBase's
 * schema check of an XML file. Probe runs in the second domain and calls Echo, which reports the
 * domain it runs in. SampleChecker points ConfigurationBase at the test assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Configuration;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;
using Xunit;

namespace Program.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ErrorCodeClassesHaveTheirOwnNamedRanges()
        {
            // Members of different classes are all ErrorCode, so they compare with each other and
            // with OK and Invalid.
            ErrorCode noAnswer = DataProcurementProviderErrorCode.NoQueryAnswer;
            ErrorCode first = DataSourceServiceErrorCode.NoAttributeFound;
            ErrorCode last = DataSourceServiceErrorCode.HddFileResponseError;

            Assert.NotEqual(noAnswer, first);
            // NoAttributeFound and HddFileResponseError lie 14 numbers apart.
            Assert.Equal(14, (int)last - (int)first);
            Assert.NotEqual(ErrorCode.OK, noAnswer);
            Assert.NotEqual(ErrorCode.Invalid, noAnswer);
            Assert.Equal("DataProcurementProviderErrorCode.NoQueryAnswer", noAnswer.ToString());
            Assert.Equal("DataSourceServiceErrorCode.HddFileResponseError", last.ToString());
            Assert.Equal("ErrorCode.OK", ErrorCode.OK.ToString());
            // A cast to int and back gives an equal ErrorCode.
            Assert.True((ErrorCode)(int)DataSourceServiceErrorCode.WsmNotAvailable == DataSourceServiceErrorCode.WsmNotAvailable);
            // GetErrorCode takes the class type and a number within it; 13 yields
            // InvalidFilterKey.
            Assert.Equal(DataSourceServiceErrorCode.InvalidFilterKey, ErrorCode.GetErrorCode(typeof(DataSourceServiceErrorCode), 13));
            Assert.Throws<ArgumentOutOfRangeException>(() => ErrorCode.GetAbsoluteErrorNumber("DataSourceServiceErrorCode", 1000));
        }

        [Fact]
        public void PublishedServiceIsReachedOverIpcAndTcpFromAnotherDomain()
        {
            // A unique IPC name, so leftovers of other runs can't collide with this channel.
            string ipcName = "ProgramTests" + Guid.NewGuid().ToString("N");
            IChannel ipc, tcp;
            Assert.Equal(ErrorCode.OK, CommunicationServices.ProvideChannel(CommunicationServices.Transport.IPC, CommunicationServices.Formatter.None, CommunicationServices.Direction.Server, ipcName, TimeSpan.Zero, out ipc));
            // Port "0" lets the system choose a free TCP port; the real URL is read back from the
            // channel below.
            Assert.Equal(ErrorCode.OK, CommunicationServices.ProvideChannel(CommunicationServices.Transport.Tcp, CommunicationServices.Formatter.Binary, CommunicationServices.Direction.Server, "0", TimeSpan.Zero, out tcp));
            AppDomain other = null;
            try
            {
                ObjRef objRef;
                // Published once under "echo" and reachable over both channels.
                Assert.Equal(ErrorCode.OK, CommunicationServices.PublishService(new Echo(), "echo", typeof(Echo), out objRef));
                string tcpUrl = ((IChannelReceiver)tcp).GetUrlsForUri("echo")[0];
                Assert.StartsWith("tcp://127.0.0.1:", tcpUrl);

                // Same setup information, so the new domain can load the test assembly;
                // CreateInstanceAndUnwrap yields a proxy, so Probe.Call runs in that domain.
                other = AppDomain.CreateDomain("client", null, AppDomain.CurrentDomain.SetupInformation);
                Probe probe = (Probe)other.CreateInstanceAndUnwrap(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);

                // The returned Id is this domain's, which shows that Echo ran here and not in the
                // calling domain.
                Assert.Equal("ipc:" + AppDomain.CurrentDomain.Id, probe.Call("ipc://" + ipcName + "/echo", CommunicationServices.Transport.IPC, "ipc"));
                Assert.Equal("tcp:" + AppDomain.CurrentDomain.Id, probe.Call(tcpUrl, CommunicationServices.Transport.Tcp, "tcp"));
                // Port 1 has no listener, and the connection then fails with "no proxy" rather
                // than a null answer.
                Assert.Equal("no proxy", probe.Call("tcp://127.0.0.1:1/echo", CommunicationServices.Transport.Tcp, "none"));
            }
            finally
            {
                // The second domain is unloaded before the channels it used are closed.
                if (other != null)
                    AppDomain.Unload(other);
                CommunicationServices.CloseChannel(ipc);
                CommunicationServices.CloseChannel(tcp);
            }
        }

        [Fact]
        public void ConfigurationBaseReportsEachSchemaFault()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<sample>\n  <entry key=\"a\" count=\"1\" />\n  <entry count=\"x\" />\n</sample>");
            try
            {
                ConfigurationErrorEntry[] errors;
                Assert.False(new SampleChecker().IsValidConfigurationFile(file, out errors));
                Assert.Equal(2, errors.Length);
                Assert.All(errors, e => Assert.Equal(file, e.FileName));
                Assert.All(errors, e => Assert.Equal(3, e.Line));
                Assert.Contains(errors, e => e.Message.ToString().Contains("key"));

                // An entry without count passes, and errors is then empty, not null.
                File.WriteAllText(file, "<sample><entry key=\"a\" /></sample>");
                Assert.True(new SampleChecker().IsValidConfigurationFile(file, out errors));
                Assert.Empty(errors);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// MarshalByRefObject, so calls over a channel or from another domain reach this instance;
        /// Who answers via plus the Id of the domain it runs in.
        /// </summary>
        public class Echo : MarshalByRefObject
        {
            public string Who(string via)
            {
                return via + ":" + AppDomain.CurrentDomain.Id;
            }
        }

        public class Probe : MarshalByRefObject
        {
            public string Call(string url, CommunicationServices.Transport transport, string via)
            {
                Echo echo;
                // The Binary formatter matches the TCP server channel, and ConnectToService fails
                // for an unreachable URL.
                if (CommunicationServices.ConnectToService(url, transport, CommunicationServices.Formatter.Binary, null, TimeSpan.Zero, out echo) != ErrorCode.OK)
                    return "no proxy";
                try
                {
                    // A failing call gives null, which keeps it apart from a failed connection
                    // ("no proxy").
                    return echo.Who(via);
                }
                catch (RemotingException)
                {
                    return null;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    return null;
                }
            }
        }

        private class SampleChecker : ConfigurationBase
        {
            public SampleChecker()
            {
                // Sets the inherited asm field to the test assembly.
                asm = Assembly.GetExecutingAssembly();
            }
        }
    }
}
