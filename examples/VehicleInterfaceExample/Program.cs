/*
 * Parses a vehicle URI and a vehicle info string from the command line and prints their parts. It
 * serializes one request both as a UDS telegram and as a plain addressed transport telegram. It
 * then opens and closes a connection through the communication stack. Exit codes: 2 for a wrong
 * argument count, 1 for malformed input, 3 for no communication stack, 4 for a failed open or
 * close, and 0 for success.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Aeneas.Vehicle.Interface;

namespace VehicleInterfaceExample
{
    /// <summary>
    /// Example for WELTADOR.Aeneas.Vehicle.Interface: parses a vehicle address and vehicle info, builds a UDS telegram and opens
    /// and closes a connection through the vehicle communication stack.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Steuergeräteadresse, an die das Beispieltelegramm geht.
        /// </summary>
        private const byte TargetAddress = 0x10;

        /// <summary>
        /// Eigentümerbezeichner der Verbindung.
        /// </summary>
        private const string Oem = "Example";

        /// <summary>
        /// Transportlayer-Telegramm: Sender an Position 0, Empfänger an Position 1, danach die Meldung.
        /// </summary>
        private class AddressedTelegram : TransportLayerTelegramBase
        {
            public AddressedTelegram()
            {
                SenderAddressFormatInfo = new ConstPosByteAddressFormatProvider(0);
                TargetAddressFormatInfo = new ConstPosByteAddressFormatProvider(1);
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: VehicleInterfaceExample.exe \"VCI://<vci>@VCP://<vcp>\" \"<VciType>[PChannels={<name>:<connection>,...}]\"");
                return 2;
            }

            #region Parse
            VehicleUri uri;
            if (!VehicleUri.TryParse(args[0], out uri))
            {
                Console.Error.WriteLine("Malformed vehicle URI: " + args[0]);
                return 1;
            }
            Console.WriteLine("VCI: " + uri.VciUri);
            Console.WriteLine("VCP: " + uri.VcpUri);

            VehicleInfo info;
            if (!VehicleInfo.TryParse(args[1], out info))
            {
                Console.Error.WriteLine("Malformed vehicle info: " + args[1]);
                return 1;
            }
            Console.WriteLine("Vehicle info: " + info);
            // Each parsed channel is listed with its name, connection and connection state.
            foreach (VehiclePChannelInfo channel in info.PChannels)
            {
                Console.WriteLine("  Channel " + channel.Name + ": " + channel.Connection + " (" + channel.ConnectionState + ")");
            }
            #endregion

            #region Telegram
            // UDS ReadDataByIdentifier 0xF190 (VIN).
            UdsTelegram uds = new UdsTelegram() { SenderAddress = UdsTelegram.UDSSender, TargetAddress = TargetAddress, Message = new byte[] { 0x22, 0xF1, 0x90 } };
            // The frame copies the addresses and message of the UDS telegram, so both byte lines
            // printed below come from the same values.
            AddressedTelegram frame = new AddressedTelegram() { SenderAddress = uds.SenderAddress, TargetAddress = uds.TargetAddress, Message = uds.Message };
            Console.WriteLine("Telegram: " + uds);
            // BitConverter.ToString writes the bytes as dash-separated hex, for example 22-F1-90.
            Console.WriteLine("UDS bytes: " + BitConverter.ToString(uds.ToByteArray()));
            Console.WriteLine("Frame bytes: " + BitConverter.ToString(frame.ToByteArray()));
            #endregion

            #region Connection
            IVehicleCommunication communication = VehicleCommunicationFactory.GetVehicleCommunicationInstance();
            if (communication == null)
            {
                Console.Error.WriteLine("Vehicle communication stack not found.");
                return 3;
            }
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // Both addresses are stored as two-digit uppercase hex, so TargetAddress becomes "10".
            settings[ComParamConsts.DiagAddressTester] = uds.SenderAddress.ToString("X2");
            settings[ComParamConsts.DiagAddress] = uds.TargetAddress.ToString("X2");
            ConnectionCookieDO cookie;
            // Only 0 counts as success. Any other value returns 4 without calling Close.
            int openResult = communication.Open(Oem, info.VciType, settings, out cookie);
            Console.WriteLine("Open: " + openResult);
            if (openResult != 0) return 4;
            // The connection is closed with the cookie that Open returned.
            int closeResult = communication.Close(cookie);
            Console.WriteLine("Close: " + closeResult);
            return closeResult == 0 ? 0 : 4;
            #endregion
        }
    }
}
