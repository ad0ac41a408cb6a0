using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Stellt die Formatanweisung für ein Byte für eine immer gleiche Position im Header bereit.
    /// </summary>
    [Serializable]
    public class ConstPosByteAddressFormatProvider
        : SimpleAddressFormatProviderBase
    {
        /// <summary>
        /// Erstellt eine neue Instanz mit der angegebenen Startposition.
        /// </summary>
        /// <param name="position">Startposition im Meldungsheader</param>
        public ConstPosByteAddressFormatProvider(int position)
        {
            // The position is not validated. A negative value, or one beyond the telegram, only
            // fails when Write or Read index the array.
            this.startPosition = position;
        }

        private int startPosition;

        /// <summary>
        /// Gibt die Position im Meldungstelegramm an, wo der Adresstyp zu finden ist.
        /// </summary>
        public override int StartPosition
        {
            get { return startPosition; }
        }
    }
}
