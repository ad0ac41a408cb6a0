using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Repräsentiert das UDS-Ausführungsergebnis.
    /// </summary>
    [Serializable]
    public enum TelegramExecutionState
    {
        /// <summary>
        /// Antwort erhalten.
        /// </summary>
        Success,

        /// <summary>
        /// Acknowledge des Tx-Vorgangs erhalten (Empfang auf Datenverbindungsebene empfangen).
        /// </summary>
        Acknowleged,

        /// <summary>
        /// Wiederholtes Verstreichen der AntwortTimeouts.
        /// </summary>
        Timeout,

        /// <summary>
        /// Negative Response eines sendeseitigen Fehler.
        /// </summary>
        NegativeResponse,

        #region Error

        /// <summary>
        /// Zugriff auf Communication FZI fehlgeschlagen.
        /// </summary>
        ErrorFziAccess = 10,

        /// <summary>
        /// Fehler bei Sendevorgang.
        /// <para>Dazu zählen z.B. Sendungefehler und Zeittoleranz überschritten.</para>
        /// </summary>
        ErrorSending,

        /// <summary>
        /// Öffnen des Kanals ist fehlgeschlagen (Kanal wahrscheinlich bereits geöffnet).
        /// </summary>
        ErrorAlreadyOpen,

        /// <summary>
        /// Argument ungültig
        /// </summary>
        ErrorInvalidArgument,

        /// <summary>
        /// Der ICflash-Layer erwartet einen session start vor dem Aufruf von execute_diag_job
        /// </summary>
        ErrorMissingConfig = 20,

        #endregion

        /// <summary>
        /// Unspezifischer Fehler.
        /// </summary>
        UnspecificFailure = 100,
    }
}
