using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common.Logger;

namespace IXVIVAN.Taurus.IspiAgentService.IIvmConnector {
    /// <summary>
    /// Prüft die Angaben, die ein Virgo-Fahrzeugzugang über sich meldet.
    /// </summary>
    public static class VciFileHelper {
        /// <summary>
        /// Die HSFZ-Kanäle (Ethernet) eines Virgo-Fahrzeugzugangs laufen über dessen eigene
        /// Adresse: ein Kanal ohne Adresse bekommt die Adresse des Zugangs. Ein Kanal auf dem Port
        /// des Connector-Dienstes ist kein HSFZ-Kanal und wird als inaktiv gemeldet.
        /// </summary>
        /// <param name="device">Geräteinformation des Zugangs (wird angepasst)</param>
        /// <param name="port">Port des Connector-Dienstes</param>
        public static void CheckHsfzChannels(DeviceInformation device, int port) {
            LocalLogger.Enter(device, port);

            if (device != null && device.channels != null) {
                foreach (Channel channel in device.channels) {
                    if (channel == null || channel.type != (short)ChannelType.Ethernet) {
                        continue;
                    }

                    if (channel.ip == 0 && device.currentNetworkConfig != null) {
                        channel.ip = device.currentNetworkConfig.ip4Address;
                    }

                    // Der Port wird wie beim Auswerten der Kanäle als vorzeichenlose 16 Bit gelesen.
                    if ((channel.port & 0xFFFF) == port) {
                        channel.active = false;
                        LocalLogger.Log(LogLevel.Warning, "HSFZ-Kanal " + channel.name + " liegt auf dem Port des Connector-Dienstes", device.id, port);
                    }
                }
            }

            LocalLogger.Leave(device, port);
        }
    }
}
