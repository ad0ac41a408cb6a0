using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Stellt ein Diagnosemeldungstelegramm bereit.
    /// </summary>
    [Serializable]
    public class UdsTelegram
        : TelegramBase
    {
        /// <summary>
        /// UDS-Adresse für Diagnose-Tester.
        /// </summary>
        public const byte UDSSender = 0xF4;

        /// <summary>
        /// Erstellt ein UdsTelegramm
        /// </summary>
        public UdsTelegram() { }

        /// <summary>
        /// Liefert eine Kopie der Meldungsdaten als Byte-Array.
        /// </summary>
        /// <returns>Byte-Array.</returns>
        public override byte[] ToByteArray()
        {
            // Returns a copy, so changing the result does not affect Message. No address bytes are
            // added, and Message must not be null.
            byte[] buffer = new byte[Message.Length];
            Array.Copy(Message, 0, buffer, 0, Message.Length);
            return buffer;
        }

    }
}
