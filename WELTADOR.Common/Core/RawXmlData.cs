using System;

namespace WELTADOR.Common.Core
{
    /// <summary>
    /// XML-Text, der unverändert über SOAP übertragen wird.
    /// </summary>
    [Serializable]
    public class RawXmlData
    {
        public RawXmlData()
        {
        }

        public RawXmlData(string xml)
        {
            Xml = xml;
        }

        public string Xml { get; set; }

        public override string ToString()
        {
            return Xml;
        }
    }
}
