using System;
using System.Linq;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Telegrammbasisklasse für BAP-kompatible Telegramme.
    /// Abgeleitete Klassen müssen die Formatanweisungen für Sender und Empfängeradresse definieren.
    /// </summary>
    [Serializable]
    public abstract class TransportLayerTelegramBase
        : TelegramBase
    {
        /// <summary>
        /// Versorgt die von dieser Basisklasse abgeleiteten Klassen.
        /// </summary>
        protected TransportLayerTelegramBase()
        { }
        #region Properties
        private ITelegramAddressFormatter senderAddressFormatter;
        private ITelegramAddressFormatter targetAddressFormatter;
        /// <summary>
        /// Stellt die Formatanweisung für die Senderadresse bereit.
        /// </summary>
        public ITelegramAddressFormatter SenderAddressFormatInfo
        {
            get { return senderAddressFormatter; }
            protected set { senderAddressFormatter = value; }
        }

        /// <summary>
        /// Stellt die Formatanweisung für die Empfängeradresse bereit.
        /// </summary>
        public ITelegramAddressFormatter TargetAddressFormatInfo
        {
            get { return targetAddressFormatter; }
            protected set { targetAddressFormatter = value; }
        }

        /// <summary>
        /// Gibt die Position im Transportlayer-Telegramm an, an der die StEg-Meldung beginnt.
        /// </summary>
        public virtual int MessageStartPosition
        {
            get
            {
                if (SenderAddressFormatInfo == null) { throw new InvalidOperationException("Formatanweisung für Senderadresse ist nicht gesetzt."); }
                if (TargetAddressFormatInfo == null) { throw new InvalidOperationException("Formatanweisung für Empfängeradresse ist nicht gesetzt."); }

                // The message starts right after whichever address field ends later. Example:
                // sender at 0 and target at 1, each 1 byte wide, end at 1 and 2, so the message
                // starts at 2.
                int senderStartPos = SenderAddressFormatInfo.StartPosition + SenderAddressFormatInfo.RequiredSize;
                int targetStartPos = TargetAddressFormatInfo.StartPosition + TargetAddressFormatInfo.RequiredSize;
                int messageStartPos = Math.Max(senderStartPos, targetStartPos);
                return messageStartPos;
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Konvertiert das Telegramm in einen Byte-Array.
        /// <para>Ist nur verfügbar, wenn die Adress-Formatanweisung gesetzt wurden.</para>
        /// </summary>
        /// <exception cref="InvalidOperationException">Wird ausgelöst, wenn die Adressformatanweisungen fehlen.</exception>
        /// <returns>Byte-Array.</returns>
        public override byte[] ToByteArray()
        {
            if (SenderAddressFormatInfo == null) { throw new InvalidOperationException("Formatanweisung für Senderadresse ist nicht gesetzt."); }
            if (TargetAddressFormatInfo == null) { throw new InvalidOperationException("Formatanweisung für Empfängeradresse ist nicht gesetzt."); }

            int messageStartPos = MessageStartPosition;
            // Message must be set. Example: a start position of 2 and 5 message bytes give a
            // 7-byte buffer.
            int totalMessageLength = messageStartPos + Message.Length;
            // A new array is zero-filled, so header bytes that neither formatter writes stay 0.
            byte[] buffer = new byte[totalMessageLength];

            // The target is written second. If both formatters report the same StartPosition, the
            // target address overwrites the sender address.
            SenderAddressFormatInfo.Write(buffer, SenderAddress);
            TargetAddressFormatInfo.Write(buffer, TargetAddress);
            Array.Copy(Message, 0, buffer, messageStartPos, Message.Length);

            return buffer;
        }
        #endregion
    }
}
