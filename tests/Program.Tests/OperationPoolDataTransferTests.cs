using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IXVIVAN.Taurus.OperationPools.DataTransfer;
using OperationPoolDataTransferExample;
using WELTADOR.Common;
using WELTADOR.Common.Configuration;
using WELTADOR.Taurus.OperationPool.Interface;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The data transfer operation pool, created as the workflow host does (with the host
    /// objects of the example), against the data transfer stand-in and, where it reads the dealer,
    /// the DataProcurement process.
    /// </summary>
    public class OperationPoolDataTransferTests
    {
        /// <summary>
        /// This hint text is set on a client that waits behind a holder of its own model series
        /// group; a client waiting behind another group does not get it.
        /// </summary>
        private const string HintGroup = "Client.Layout.popupDataTransferWait.HINT_GROUP";

        /// <summary>
        /// One workflow client with its own SOLVITRA vehicle context.
        /// </summary>
        private sealed class Client : IDisposable
        {
            /// <summary>
            /// Collects the values the pool sets. Changes reads them back in the order they were
            /// recorded, which the progress checks rely on when they take the last value.
            /// </summary>
            public readonly DataAdministration Data = new DataAdministration();
            public readonly OperationPoolDataTransfer Pool;

            /// <summary>
            /// The default action list mixes commas, semicolons, a space and an empty entry. The
            /// flash request checked later lists SWU-1001 to SWU-1006 once each, separated by
            /// commas.
            /// </summary>
            public Client(string modelSeriesGroup, string actionList = "SWU-1001,SWU-1002;SWU-1003, SWU-1004,,SWU-1005;SWU-1006")
            {
                SolvitraPool solvitra = new SolvitraPool();
                solvitra.SetData("Vehicle.Context.ModelSeriesGroup", modelSeriesGroup);
                solvitra.SetData("Vehicle.Context.Vin7", "WA12345");
                solvitra.SetData("Vehicle.Context.ModelSeries", "F01");
                solvitra.SetData("ActionList", actionList);
                WorkflowController controller = new WorkflowController();
                controller.RegisterOperationPool(solvitra);
                Pool = new OperationPoolDataTransfer("DataTransfer", controller, new CommandQueue(), Data, new ClientController());
            }

            public string Run(string operation)
            {
                object result;
                // Every operation sent through Run must answer OK, and its string result is what
                // the tests compare. Operations expected to fail are sent to Pool directly
                // instead.
                Assert.Equal(ErrorCode.OK, Pool.ProcessOperation(operation, new EventMessageDO(), out result));
                return (string)result;
            }

            public object Value(string dataId)
            {
                object value;
                // The return code of ProvideData is ignored, and the value is returned as it
                // stands.
                Pool.ProvideData(dataId, false, out value);
                return value;
            }

            public List<object> Changes(string dataId)
            {
                // Returns every value ever set for the id, in recorded order, so tests can check
                // the whole sequence and not only the last value.
                return Data.Changes.Where(c => c.Key == dataId).Select(c => c.Value).ToList();
            }

            public string WaitForStatus()
            {
                // Polls every 200 ms while the status is active, for at most 90 seconds, and
                // returns the last status. If the deadline passes that status is still active, and
                // the caller's comparison fails.
                DateTime end = DateTime.Now.AddSeconds(90);
                string status;
                while ((status = Run("GetDownloadStatus")) == "active" && DateTime.Now < end)
                    Thread.Sleep(200);
                return status;
            }

            /// <summary>
            /// Waits for the first progress report of the running transfer.
            /// </summary>
            public void WaitForProgress()
            {
                // Progress counts as started once remainingElements has been set to anything other
                // than -, the first value it gets; after 30 seconds the test fails with No
                // progress.
                DateTime end = DateTime.Now.AddSeconds(30);
                while (!Changes("remainingElements").Any(v => !"-".Equals(v)))
                {
                    Assert.True(DateTime.Now < end, "No progress");
                    Thread.Sleep(50);
                }
            }

            public void Dispose()
            {
                object result;
                // The answer to AbortDownload is ignored, because a client may have no running
                // transfer and then gets error. Shutdown then gives up the client's place in the
                // queue.
                Pool.ProcessOperation("AbortDownload", new EventMessageDO(), out result);
                Pool.Shutdown();
            }
        }

        [Fact]
        public void CheckOperationsFindNothingToDownload()
        {
            using (new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F001"))
            {
                Assert.Equal("noDownload", client.Run("CheckBaseData"));
                Assert.Equal("noDownload", client.Run("CheckFlashData"));
                Assert.Equal(true, client.Value("online"));

                object result;
                Assert.Equal(ErrorCode.Undefined, client.Pool.ProcessOperation("GetAllData", new EventMessageDO(), out result));
            }
        }

        [Fact]
        public void SecondClientWaitsWhileTheFirstHoldsTheQueueAndClientsOfOneGroupQueueTogether()
        {
            using (new StandInProcess(null, "DataTransfer"))
            using (Client first = new Client("F001"))
            using (Client other = new Client("F002"))
            using (Client second = new Client("F001"))
            {
                // The first client takes the queue, and other, of group F002, must wait. The
                // second client, of F001, waits too, but it gets the hint of its own group because
                // it queues ahead of other.
                Assert.Equal("no", first.Run("IsAnotherTransferActive"));
                Assert.Equal("yes", other.Run("IsAnotherTransferActive"));
                // Queued behind the first of its group, ahead of the other group.
                Assert.Equal("yes", second.Run("IsAnotherTransferActive"));
                Assert.Equal(HintGroup, second.Value("hintText"));
                Assert.NotEqual(HintGroup, other.Value("hintText"));

                // Shutting down the holder passes the queue to second before other, although other
                // asked first, because second shares the holder's group.
                first.Pool.Shutdown();
                Assert.Equal("no", second.Run("IsAnotherTransferActive"));
                Assert.Equal("yes", other.Run("IsAnotherTransferActive"));
                second.Pool.Shutdown();
                Assert.Equal("no", other.Run("IsAnotherTransferActive"));
            }
        }

        [Fact]
        public void BaseDataDownloadRunsToCompleteWithMovingProgress()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            using (StandInProcess standIn = new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F001"))
            using (Client next = new Client("F001"))
            {
                // Platform is called only to make sure the program is up before the transfer reads
                // the dealer from it.
                program.Platform();
                Assert.Equal("no", client.Run("IsAnotherTransferActive"));
                Assert.Equal("yes", next.Run("IsAnotherTransferActive"));
                Assert.Equal("ok", client.Run("GetBaseData"));
                Assert.Equal("complete", client.WaitForStatus());

                // The percent value must take more than ten distinct values and end at 100, so
                // progress has to move in many steps rather than jump.
                List<double> percent = client.Changes("percent").Cast<double>().ToList();
                Assert.True(percent.Distinct().Count() > 10);
                Assert.Equal(100.0, percent.Last());
                // Distinct keeps the first occurrence of each value in order. After the initial -,
                // the remaining elements must count down from 4 to 0 and the remaining size must
                // go from 0/2 to 2/2.
                Assert.Equal(new object[] { "-", "4", "3", "2", "1", "0" }, client.Changes("remainingElements").Distinct());
                Assert.Equal(new object[] { "-", "0/2", "1/2", "2/2" }, client.Changes("remainingSize").Distinct());
                List<TimeSpan> times = client.Changes("remainingTime").OfType<TimeSpan>().ToList();
                // OfType drops the non-TimeSpan values such as -. Remaining time must be reported
                // at least three times, start above 30 seconds, and end more than 20 seconds below
                // its start.
                Assert.True(times.Count > 2 && times.First() > TimeSpan.FromSeconds(30) && times.Last() < times.First() - TimeSpan.FromSeconds(20));
                Assert.Equal(100.0, client.Value("percent"));

                // The OEM data of the client went to the service, and the queue is free again.
                Assert.Contains("vin=WA12345", standIn.Output);
                // The client's VIN and model series must reach the service; next then gets the
                // queue that the completed transfer has freed.
                Assert.Contains("series=F01", standIn.Output);
                Assert.Equal("no", next.Run("IsAnotherTransferActive"));
                program.Stop();
            }
        }

        [Fact]
        public void DealerContractsChooseTheModelSeriesGroupsOfTheInitData()
        {
            using (new StandInProcess(null, "TDSServer"))
            using (DataProcurementProcess program = new DataProcurementProcess())
            using (StandInProcess standIn = new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F001"))
            {
                program.Platform();
                Assert.Equal("no", client.Run("IsAnotherTransferActive"));
                Assert.Equal("ok", client.Run("GetBaseData"));
                // The test needs only the requests sent, so it waits for the first progress report
                // and then aborts instead of running the transfer to its end.
                client.WaitForProgress();
                Assert.Equal("ok", client.Run("AbortDownload"));

                // The dealer's contracts WELTADOR/Service and WELTADOR/Sales cover F001, F002 and
                // F003 in F001's vehicle generation; not E001 (other generation) nor F004 (other brand).
                string[] requested = standIn.Output.Split('\n').Select(l => l.Trim()).Where(l => l.EndsWith("[]")).ToArray();
                // Only output lines ending in an empty list are kept, which are the requests that
                // carry no SWUs. The three InitData requests must come before the one BaseData
                // request.
                Assert.Equal(new[] { "DataTransfer: F001/InitData []", "DataTransfer: F002/InitData []", "DataTransfer: F003/InitData []", "DataTransfer: F001/BaseData []" }, requested);
                program.Stop();
            }
        }

        [Fact]
        public void AbortDownloadEndsTheTransferAsAbortedAndFreesTheQueue()
        {
            using (new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F001"))
            using (Client next = new Client("F001"))
            {
                Assert.Equal("no", client.Run("IsAnotherTransferActive"));
                // GetFlashData answers ok once the transfer starts; the final state comes later
                // from GetDownloadStatus.
                Assert.Equal("ok", client.Run("GetFlashData"));
                client.WaitForProgress();
                Assert.Equal("ok", client.Run("AbortDownload"));
                Assert.Equal("aborted", client.WaitForStatus());
                Assert.Equal("no", next.Run("IsAnotherTransferActive"));
                // Nothing runs any more.
                Assert.Equal("error", client.Run("AbortDownload"));
            }
        }

        [Fact]
        public void RetryDownloadRestartsTheTransferWhichRunsToComplete()
        {
            using (StandInProcess standIn = new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F001"))
            using (Client next = new Client("F001"))
            {
                Assert.Equal("no", client.Run("IsAnotherTransferActive"));
                Assert.Equal("ok", client.Run("GetFlashData"));
                client.WaitForProgress();
                Assert.Equal("ok", client.Run("RetryDownload"));
                // The client keeps its place in the queue during the retry.
                Assert.Equal("yes", next.Run("IsAnotherTransferActive"));
                Assert.Equal("complete", client.WaitForStatus());

                // The missing SWUs of all actions, twice requested.
                string request = "DataTransfer: F001/FlashData [SWU-1001,SWU-1002,SWU-1003,SWU-1004,SWU-1005,SWU-1006]";
                // The same request line must appear exactly twice, once for the first run and once
                // for the retry. Its SWUs are those of the action list without separators and
                // empty entries.
                Assert.Equal(2, standIn.Output.Split('\n').Count(l => l.Trim() == request));
                Assert.Contains("aborted", standIn.Output);
                Assert.Equal("no", next.Run("IsAnotherTransferActive"));
            }
        }

        [Fact]
        public void BundleTheServiceDoesNotHoldIsDenied()
        {
            using (new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F002"))
            {
                Assert.Equal("no", client.Run("IsAnotherTransferActive"));
                Assert.Equal("ok", client.Run("GetFlashData"));
                Assert.Equal("downloadDenied", client.WaitForStatus());
            }
        }

        [Fact]
        public void GetDataNeedsTheQueueAndSkipsAFlashDownloadWithoutMissingSwus()
        {
            using (StandInProcess standIn = new StandInProcess(null, "DataTransfer"))
            using (Client client = new Client("F001", ""))
            using (Client next = new Client("F001"))
            {
                // Before IsAnotherTransferActive the client holds no place in the queue, so
                // GetFlashData answers error.
                Assert.Equal("error", client.Run("GetFlashData"));

                Assert.Equal("no", client.Run("IsAnotherTransferActive"));
                Assert.Equal("yes", next.Run("IsAnotherTransferActive"));
                Assert.Equal("ok", client.Run("GetFlashData"));
                Assert.Equal("no", next.Run("IsAnotherTransferActive"));
                Assert.DoesNotContain("FlashData", standIn.Output);
            }
        }

        [Fact]
        public void ConfigurationCheckerValidatesTheContractMapping()
        {
            string file = Path.Combine(DataProcurementProcess.BinDirectory, "IXVIVAN", "Common", "ModelSeriesGroupContractMapping.xml");
            ConfigurationErrorEntry[] errors;
            // The shipped mapping file must pass the checker without errors.
            Assert.True(new ConfigurationChecker().IsValidConfigurationFile(file, out errors));

            string broken = Path.GetTempFileName();
            // The copy drops the name attribute of the F003 group. The checker must then report
            // exactly one error, and Single throws if there are more, with a message that names
            // the attribute.
            File.WriteAllText(broken, File.ReadAllText(file).Replace("<modelSeriesGroup name=\"F003\" />", "<modelSeriesGroup />"));
            Assert.False(new ConfigurationChecker().IsValidConfigurationFile(broken, out errors));
            Assert.Contains("name", errors.Single().Message.startText);
            File.Delete(broken);
        }
    }
}
