using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Konstantendklasse, um ComParameter international verwenden zu können
    /// </summary>
    public static class ComParamConsts
    {
        /// <summary>
        /// Protokoll-Identifizierer für UDS-Diagnose
        /// </summary>
        public static readonly string ProtocolUds = "ISO14229";

        /// <summary>
        /// mit dem Parameter DIAG_ADDRESS wird die Adresse des Senders im Telegramm festgelegt.
        /// <para>Empfänger</para>
        /// </summary>
        public static readonly string DiagAddress = "DIAG_ADDRESS";

        /// <summary>
        /// DIAGADDR_TESTER gibt die Adresse des Senders an.
        /// <para>Sender</para>
        /// </summary>
        public static readonly string DiagAddressTester = "DIAGADDR_TESTER";

        /// <summary>
        /// Gibt an, wer für das Senden von TesterPresent zuständig ist.
        /// </summary>
        public static readonly string TesterPresentHandling = "TesterPresentHandling";

        /// <summary>
        /// Antwortwunsch für TesterPresent wird per Parameter bestimmt.
        /// </summary>
        public static readonly string TesterPresentResponseReq = "CP_RSP_TP";

        /// <summary>
        /// TesterPresentTelegramm.  
        /// </summary>
        public static readonly string TesterPresentMessage = "TesterPresentMessage";

        /// <summary>
        /// Service-Id des TesterPresent-Telegramms .  
        /// </summary>
        public static readonly Byte TesterPresentServiceId = 0x3E;

        /// <summary>
        /// Funktionale Adresse, an die ein Broadcast an alle KWP2000-Steuergeräte gesendet werden kann.
        /// </summary>
        public static readonly Byte FunctionalAddrKwp = 0xEF;

        /// <summary>
        /// Funktionale Adresse, an die ein Broadcast an alle UDS-Steuergeräte gesendet werden kann.
        /// </summary>
        public static readonly Byte FunctionalAddrUds = 0xDF;

        /// <summary>
        /// Funktionale Adresse, an die ein Broadcast an alle OBD-Steuergeräte gesendet werden kann.
        /// </summary>
        public static readonly Byte FunctionalAddrObd = 0x33;

        /// <summary>
        /// TCPIP-Adresse für TestServer
        /// </summary>
        public static readonly string TcpIpAddress = "TCPIP_Address";

        /// <summary>
        /// Upper-case spelling of the TcpIpAddress key. The two strings differ only in case, so a
        /// Dictionary&lt;String, String&gt; with the default comparer treats them as two separate
        /// keys.
        /// </summary>
        public static readonly string TcpIpAddressAllCaps = "TCPIP_ADDRESS";

        /// <summary>
        /// TCPIP_Port für TestServer
        /// </summary>
        public static readonly string TcpIpPort = "TCPIP_Port";

        /// <summary>
        /// Upper-case spelling of the TcpIpPort key. As with the address, a dictionary with the
        /// default comparer keeps both spellings as separate entries.
        /// </summary>
        public static readonly string TcpIpPortAllCaps = "TCPIP_PORT";

        /// <summary>
        /// Zeit, nach der sich der TestServer abmeldet.
        /// </summary>
        public static readonly string TcpIpAutoCloseTime = "TCPIP_AUTOCLOSETIME";

        /// <summary>
        /// Zeitparameter UDS
        /// <para>SwitchTime für TesterPresent</para>
        /// </summary>
        public static readonly string TimeTesterPresentUDS = "S3";

        /// <summary>
        /// Zeitparameter KWP
        /// <para>SwitchTime für TesterPresent</para>
        /// </summary>
        public static readonly string TimeTesterPresentKWP = "TimeTesterPresent";

        /// <summary>
        /// Zeitparameter
        /// <para>ACK Wartezeit</para>
        /// </summary>
        public static readonly string T2TxAckTimeout = "TXACK_MAX";

        /// <summary>
        /// Zeitparameter
        /// <para>Antwortwartezeit</para>
        /// </summary>
        public static readonly string P2Max = "P2max";

        /// <summary>
        /// Zeitparameter
        /// <para>Max-Wartezeit auf eine ResponsePending (7Fxx78) Message</para>
        /// </summary>
        public static readonly string P2Star = "P2Star";

        /// <summary>
        /// Zeitparameter
        /// <para>Max Wartezeit für Execution</para>
        /// </summary>
        public static readonly string P2MaxExecution = "P2_MAX_RX";

        /// <summary>
        /// Max Wartezeit für Wiederholung nach Timeout.
        /// </summary>
        public static readonly string P2MaxRepetitionsOnTimeout = "MAX_REPEAT_ON_TIMEOUTP2";

        /// <summary>
        /// Bestimmt, ob auf RC78 gewartet werden soll, oder nicht.
        /// </summary>
        public static readonly string Rc78Handling = "RC78Handling";

        /// <summary>
        /// Anzahl der Wiederholungen auf RC78.
        /// </summary>
        public static readonly string Rc78Repetitions = "RC78Repetitions";

        /// <summary>
        /// P2Star
        /// Wartezeit für die erste RC78.
        /// </summary>
        public static readonly string Rc78ResponseTimeout = "RC78ResponseTimeout";

        /// <summary>
        /// P2Max
        /// Wartezeit für erwartete Antwort.
        /// </summary>
        public static readonly string Rc78CompletionTimeout = "RC78CompletionTimeout";

        /// <summary>
        /// SAG nach der Antwortpflicht.
        /// Wird es gesetzt, bekommt man keine Rückantwort vom Steuergerät, und muss auch auf keine warten.
        /// </summary>
        public static readonly string ResponseRequired = "ResponseRequired";

        /// <summary>
        /// Wert für <see cref="ResponseRequired"/>, wenn eine Antwort vom Steuergerät zu erwarten ist.
        /// </summary>
        public static readonly string Required = "required";

        /// <summary>
        /// Wert für <see cref="ResponseRequired"/>, wenn keine Antwort vom Steuergerät zu erwarten ist.
        /// </summary>
        public static readonly string NotRequired = "not required";

        /// <summary>
        /// Generic on/off values. Unlike Required and NotRequired, this class ties them to no
        /// particular key.
        /// </summary>
        public static readonly string Enabled = "enabled";
        public static readonly string Disabled = "disabled";

        /// <summary>
        /// Klasse für eigene Steuerparameter innerhalb des VCI, wie z.B. AenasInternal_AutoGenTesterPresent
        /// <para>Steuerparameter sollten immer mit dem folgenden Präfix beginnen: "AENEAS_INTERNAL_"</para>
        /// </summary>
        public class AeneasInternal
        {
            /// <summary>
            /// Must stay declared before the members that use it. Static fields are initialised in
            /// textual order, and if it were moved below them, the concatenations would run while
            /// it is still null and yield names without the prefix.
            /// </summary>
            public static readonly string AeneasInternalPrefix = "AENEAS_INTERNAL_";

            /// <summary>
            /// Resolves to "AENEAS_INTERNAL_AutoGenTesterPresent".
            /// </summary>
            public static readonly string AutoGenTesterPresent = AeneasInternalPrefix + "AutoGenTesterPresent";

            /// <summary>
            /// Resolves to "AENEAS_INTERNAL_IsMultiple".
            /// </summary>
            public static readonly string IsMultiple = AeneasInternalPrefix + "IsMultiple";

        }
    }
}
