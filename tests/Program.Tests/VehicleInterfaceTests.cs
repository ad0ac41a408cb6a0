using System;
using System.Diagnostics;
using System.IO;
using WELTADOR.Aeneas.Vehicle.Interface;
using Xunit;

namespace Program.Tests
{
    public class VehicleInterfaceTests
    {
        private static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(VehicleInterfaceTests).Assembly.CodeBase).LocalPath);

        private static int RunExample(out string output, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(BinPath, "VehicleInterfaceExample.exe") + "\" \"" + string.Join("\" \"", args) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(info))
            {
                output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void ExamplePrintsPartsChannelsBytesAndOpensOrRejectsMalformedUri()
        {
            string output;
            Assert.Equal(0, RunExample(out output, "vci://127.0.0.1:13400@VCP://InProcess", "PassThru[PChannels={CH1:tcp:13400,CH2:}]"));
            Assert.Contains("VCI: 127.0.0.1:13400", output);
            Assert.Contains("VCP: InProcess", output);
            Assert.Contains("Vehicle info: PassThru[PChannels={CH1:tcp:13400,CH2:?}]", output);
            Assert.Contains("Channel CH1: tcp:13400", output);
            Assert.Contains("UDS bytes: 22-F1-90", output);
            Assert.Contains("Frame bytes: F4-10-22-F1-90", output);
            Assert.Contains("Open: 0", output);
            Assert.Contains("Close: 0", output);

            Assert.Equal(1, RunExample(out output, "127.0.0.1:13400", "PassThru"));
            Assert.Contains("Malformed vehicle URI", output);
            Assert.DoesNotContain("Open:", output);
        }

        [Fact]
        public void VehicleInfoGrammarKeepsChannelsSkipsJunkAndRejectsOtherBrackets()
        {
            VehicleInfo info;
            Assert.True(VehicleInfo.TryParse("Vci1", out info));
            Assert.Equal("Vci1", info.VciType);
            Assert.Empty(info.PChannels);

            Assert.True(VehicleInfo.TryParse("Vci1[PChannels={CH1:a:1,junk,CH2:?}]", out info));
            Assert.Equal(new[] { "CH1", "CH2" }, Array.ConvertAll(info.PChannels, c => c.Name));
            Assert.Equal("a:1", info.PChannels[0].Connection);
            Assert.Equal("Vci1[PChannels={CH1:a:1,CH2:?}]", info.ToString());
            Assert.Equal("Vci1[PChannels={}]", VehicleInfo.Create("Vci1", (string)null).ToString());

            Assert.False(VehicleInfo.TryParse("Vci1[Channels=CH1:a]", out info));
            Assert.Null(info);
        }

        [Fact]
        public void TransportTelegramPlacesAddressesBeforeMessageAndNeedsBothFormatters()
        {
            Frame gap = new Frame(new ConstPosByteAddressFormatProvider(2), new ConstPosByteAddressFormatProvider(0)) { SenderAddress = 0xF4, TargetAddress = 0x10, Message = new byte[] { 0x3E, 0x00 } };
            Assert.Equal(3, gap.MessageStartPosition);
            Assert.Equal(new byte[] { 0x10, 0x00, 0xF4, 0x3E, 0x00 }, gap.ToByteArray());

            Frame missing = new Frame(new ConstPosByteAddressFormatProvider(0), null) { Message = new byte[] { 0x3E } };
            Assert.Throws<InvalidOperationException>(() => missing.ToByteArray());
        }

        [Fact]
        public void FactoryReturnsNullForUnknownClassThenLoadsAndKeepsTheStack()
        {
            string path = Path.Combine(BinPath, "WELTADOR.Aeneas.VehicleCommunication.dll");
            Assert.Null(VehicleCommunicationFactory.GetVehicleCommunicationInstance(path, "NoSuchClass"));

            IVehicleCommunication communication = VehicleCommunicationFactory.GetVehicleCommunicationInstance();
            Assert.NotNull(communication);
            Assert.Same(communication, VehicleCommunicationFactory.GetVehicleCommunicationInstance(path + ".missing", "NoSuchClass"));

            ConnectionCookieDO cookie;
            Assert.Equal(0, communication.Open("Test", "PassThru", null, out cookie));
            Assert.Equal(0, communication.Close(cookie));
        }

        private class Frame : TransportLayerTelegramBase
        {
            public Frame(ITelegramAddressFormatter sender, ITelegramAddressFormatter target)
            {
                SenderAddressFormatInfo = sender;
                TargetAddressFormatInfo = target;
            }
        }
    }
}
