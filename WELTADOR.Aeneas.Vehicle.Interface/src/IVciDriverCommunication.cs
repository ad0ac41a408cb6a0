using System;
using System.Collections.Generic;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Schnittstellenbeschreibung zum <see cref="IVciDriverCommunication"/>-Dienst.
    /// </summary>
    [WELTADOR.Common.Version("1.0.0.0")]
    public interface IVciDriverCommunication
    {
        #region Methods Override

        /// <summary>
        /// Öffnet den Kanal
        /// </summary>
        /// <param name="settings"> Schlüssel-Wert Liste der Einstellungen </param>
        /// <exception cref="KeyNotFoundException">
        /// Ein erwarteter Parameter wird nicht mitgeliefert (z.B. Schnittstelle)
        /// </exception>
        /// <returns> Fehlercode </returns>
        int Open(Dictionary<String, String> settings);

        /// <summary>
        /// Schließt den Kanal
        /// </summary>
        /// <returns> Fehlercode </returns>
        int Close();

        /// <summary>
        /// Änderung der Einstellungen.
        /// </summary>
        /// <param name="settings"> Schlüssel-Wert Liste der Einstellungen </param>
        /// <exception cref="KeyNotFoundException">
        /// Ein erwarteter Parameter wird nicht mitgeliefert (z.B. Schnittstelle)
        /// </exception>
        /// <returns> Fehlercode </returns>
        int ChangeSettings(Dictionary<String, String> settings);

        /// <summary>
        /// Sende und Empfangsprozedur.
        /// </summary>
        /// <param name="tempSettings"> Schlüssel-Wert Liste der temporären Einstellungen, die nur für diese Abfrage gelten </param>
        /// <param name="messages"> Liste der Meldungen </param>
        /// <param name="responses">out Liste der Antworten </param>
        /// <returns> Fehlercode </returns>
        int SendTelegram(Dictionary<String, String> tempSettings, TelegramBase[] messages, out TelegramBase[] responses);

        #endregion
    }
}
