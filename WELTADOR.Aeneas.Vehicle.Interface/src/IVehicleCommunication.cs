using System;
using System.Collections.Generic;
using WELTADOR.Aeneas.Vehicle.Interface;
using WELTADOR.Common;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Schnittstellenbeschreibung zum TestingInterface-Dienst.
    /// </summary>
    [WELTADOR.Common.Version("1.0.0.0")]
    public interface IVehicleCommunication
    {
        /// <summary>
        /// Eröffnet die Fahrzeugkommunikationsinteraktion.
        /// </summary>
        /// <param name="oem">Eigentümerbezeichner</param>
        /// <param name="deviceType">Bezeichner des Kommunikationsmediums (z.B. "PassThru").</param>
        /// <param name="settings">Initialisierungsparameter des Kommunikationsmediums.</param>
        /// <param name="id">Liefert die Identifikationscookie der erstellten Kommunikationssitzung.
        /// Die Cookie ist dafür zuständig, die Fahrzeugkommunikationsinteraktion wieder zu finden.</param>
        /// <returns>Ergebniscode (0=OK)</returns>
        int Open( string oem, string deviceType, Dictionary<String, String> settings, out ConnectionCookieDO id );

        /// <summary>
        /// Beendet die Fahrzeugkommunikationsinteraktion.
        /// </summary>
        /// <param name="id">Identifikationcookie, welcher bei <see cref="IVehicleCommunication.Open"/> bestimmt wurde.</param>
        /// <returns>Ergebniscode (0=OK)</returns>
        int Close( ConnectionCookieDO id );

        /// <summary>
        /// Neukonfiguration eines Telegrammkanals.
        /// </summary>
        /// <param name="id">Identifikationcookie, welcher bei <see cref="IVehicleCommunication.Open"/> bestimmt wurde.</param>
        /// <param name="settings">Zu übergebende Kommunikationsparameter</param>
        /// <returns>Ergebniscode (0=OK)</returns>
        int ChangeSettings( ConnectionCookieDO id, Dictionary<String, String> settings );

        /// <summary>
        /// Versendet ein Telegramm auf einem Telegrammkanal und fragt anschließend Antworten ab.
        /// </summary>
        /// <param name="id">Identifikationcookie, welcher bei <see cref="IVehicleCommunication.Open"/> bestimmt wurde.</param>
        /// <param name="settings">Zu übergebende Kommunikationsparameter</param>
        /// <param name="messages">Auszusendende Telegramme</param>
        /// <param name="responses">Antworttelegramme des Steuergeräts</param>
        /// <returns>Ergebniscode (0=OK)</returns>
        int SendTelegram( ConnectionCookieDO id, Dictionary<String, String> settings, TelegramBase[] messages, out TelegramBase[] responses );

        /// <summary>
        /// Ermittelt die Objektinstanz, um die Fahrzeugkommunikationszustände zu manipulieren.
        /// </summary>
        IVehicleCommunicationConfigurator GetConfigurator();
    }
}
