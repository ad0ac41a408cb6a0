/*
 * Serializable carrier for a message text; it exists so an entry's Message can be printed directly
 * through ToString.
 */
using System;

namespace WELTADOR.Common.Configuration
{
    /// <summary>
    /// Meldungstext.
    /// </summary>
    [Serializable]
    public class StringKit
    {
        /// <summary>
        /// Holds the whole message; ConfigurationBase sets it from the validation or exception
        /// message.
        /// </summary>
        public string startText;

        public override string ToString()
        {
            return startText;
        }
    }
}
