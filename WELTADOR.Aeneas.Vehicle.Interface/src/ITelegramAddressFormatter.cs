using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Formatanweisung für Sender- oder Empfängeradresse im VCI-Telegramm.
    /// </summary>
    public interface ITelegramAddressFormatter
    {
        /// <summary>
        /// Gibt die Position im Meldungstelegramm an, wo der Adresstyp zu finden ist.
        /// </summary>
        int StartPosition { get; }

        /// <summary>
        /// Benötigte Bytegröße der Datenstruktur im VCI-Telegramm für den Adresstyp.
        /// </summary>
        int RequiredSize { get; }

        /// <summary>
        /// Schreibt die angegebene Adresse in den angegebenen VCI-Rahmen.
        /// </summary>
        /// <param name="telegram">Telegramm, in das die Adresse geschrieben werden soll.</param>
        /// <param name="address">Adresseinformation, die geschrieben werden soll.</param>
        void Write(byte[] telegram, byte address);

        /// <summary>
        /// Liest die Adresse aus dem angegebenen Telegramm.
        /// </summary>
        /// <param name="telegram">Telegramm, aus dem die Adresse geholt werden soll.</param>
        /// <returns>Byte-Adresse</returns>
        byte Read(byte[] telegram);
    }
}
