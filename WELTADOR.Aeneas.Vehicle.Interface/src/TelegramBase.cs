using System;
using System.Linq;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Telegrammstruktur der Fahrzeugkommunikation
    /// </summary>
    [Serializable]
    public abstract class TelegramBase
    {
        #region Properties
        private byte senderAddress;
        private byte targetAddress;
        /// <summary>
        /// The Message setter stores the array reference without copying it, so later changes by
        /// the caller show up in the telegram.
        /// </summary>
        private byte[] message;
        #endregion
        /// <summary>
        /// Versorgt die abgeleiteten Klassen bereit.
        /// </summary>
        protected TelegramBase()
        { }

        /// <summary>
        /// Adresse des Telegrammsenders
        /// </summary>
        public byte SenderAddress
        {
            get { return senderAddress; }
            set { senderAddress = value; }
        }
        /// <summary>
        /// Adresse des Empfängers
        /// </summary>
        public byte TargetAddress
        {
            get { return targetAddress; }
            set { targetAddress = value; }
        }
        /// <summary>
        /// Rohdaten der Meldungsnutzdaten, ab dem ersten Diag-Byte bis einschließlich zur CRC.
        /// </summary>
        public byte[] Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Liefert die Repräsentation des Telegramms in BAP-Format.
        /// </summary>
        /// <returns>Bytearray im BAP-Format.</returns>
        public abstract byte[] ToByteArray();

        #region Overrides
        /// <summary>
        /// Liefert eine Beschreibung des Telegramms mit höchstens 32 Meldungsdaten-Byte.
        /// </summary>
        /// <returns>Beschreibung des Telegramms.</returns>
        public override string ToString()
        {
            return ToString(32);
        }

        /// <summary>
        /// Liefert eine Beschreibung des Telegramms.
        /// </summary>
        /// <param name="maxMessageBytes">Maximale Anzahl an Meldungsdaten-Byte, die im Ergebnis enthalten sein sollen.</param>
        /// <returns>Beschreibung des Telegramms.</returns>
        public virtual string ToString(int maxMessageBytes)
        {
            Type t = GetType();
            // Addresses are printed as two upper-case hex digits, e.g. "UdsTelegram(F4->10): ".
            string msg = string.Format("{0}({1:X2}->{2:X2}): ", t.Name, SenderAddress, TargetAddress);
            if (Message == null)
                msg += "<null>";
            else
            {
                // maxMessageBytes must not be negative, because BitConverter.ToString rejects a
                // negative length. With 40 bytes and a limit of 32, this prints 32 hex pairs
                // followed by "-... (40 Bytes)".
                msg += BitConverter.ToString(Message, 0, Math.Min(maxMessageBytes, Message.Length));
                if (Message.Length > maxMessageBytes)
                    msg += String.Format("-... ({0} Bytes)", Message.Length);
            }
            return msg;
        }
        #endregion
    }
}
