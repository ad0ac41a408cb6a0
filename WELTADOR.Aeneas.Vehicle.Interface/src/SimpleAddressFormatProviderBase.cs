using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Stellt die gemeinsamen Eigenschaften für ein Byte-große Adressbereiche bereit.
    /// </summary>
    [Serializable]
    public abstract class SimpleAddressFormatProviderBase
        : ITelegramAddressFormatter
    {
        /// <summary>
        /// Erstellt eine neue format Instanz -
        /// abgeleitete Klassen setzen die StartPosition entsprechend.
        /// </summary>
        protected SimpleAddressFormatProviderBase()
        { }

        /// <summary>
        /// Dieser Formattyp benötigt immer 1 Byte.
        /// </summary>
        public int RequiredSize
        {
            // Fixed width, so the next header field can start at StartPosition + 1.
            // TransportLayerTelegramBase relies on this to place the message.
            get { return 1; }
        }

        /// <summary>
        /// Stellt den Startbereich im Meldungsheader bereit, an dem dieser Adresstyp gesetzt werden muss.
        /// </summary>
        public abstract int StartPosition
        {
            get;
        }

        /// <summary>
        /// Schreibt die angegebene Adresse in den angegebenen VCI-Rahmen.
        /// </summary>
        /// <param name="telegram">Telegramm, in das die Adresse geschrieben werden soll.</param>
        /// <param name="address">Adresseinformation, die geschrieben werden soll.</param>
        public void Write(byte[] telegram, byte address)
        {
            // No bounds check. The array must be at least StartPosition + 1 bytes long, otherwise
            // an IndexOutOfRangeException is thrown.
            telegram[StartPosition] = address;
        }

        /// <summary>
        /// Liest die Adresse aus dem angegebenen Telegramm.
        /// </summary>
        /// <param name="telegram">Telegramm, aus dem die Adresse geholt werden soll.</param>
        /// <returns>Byte-Adresse</returns>
        public byte Read(byte[] telegram)
        {
            return telegram[StartPosition];
        }
    }
}
