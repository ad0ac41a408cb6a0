using System;
using System.Collections.Generic;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary> VCI-Treiber Schnittstelle </summary>
    public interface IVciDriver
    {
        /// <summary> Öffnen der Verbindung </summary>
        int Open(Dictionary<String, String> settings);
        /// <summary> Schließen der Verbindung </summary>
        int Close();
        /// <summary> Änderung der Einstellungen </summary>
        int ChangeSettings(Dictionary<String, String> settings);
        /// <summary> Senden des Telegramms </summary>
        int SendTelegram(TelegramBase telegram);
        /// <summary> Empfangen von Telegrammen </summary>
        int ReceiveTelegrams(out TelegramBase[] telegrams, TimeSpan timeout, Boolean collectResponses);

        /// <summary>
        /// Eine Kommunikation zu einem Steuergerät beginnt.
        /// 
        /// Wenn es sich um eine funktionale Adresse (Broadcast) handelt, handelt es sich um die Synchrone Kommunikation. Hier erfolgt der TesterPresent-Timeout vorgabengesteuert.
        /// </summary>
        int ServiceStart(byte address);

        /// <summary>
        /// Eine Kommunikation zu einem Steuergerät endet.
        /// 
        /// Wenn es sich um eine funktionale Adresse (Broadcast) handelt, handelt es sich um die Synchrone Kommunikation und der TesterPresent-Timeout wird zurück gesetzt.
        /// </summary>
        int ServiceFinished(byte address);
    }
}
