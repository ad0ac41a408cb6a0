using System;
using WELTADOR.Argo.Application.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;

namespace WELTADOR.Taurus.WebServiceBackend.Interface
{
    #region Interfaces

    /// <summary>
    /// Backend des WebServiceProviders für eine Kategorie: findet Web-Dienste und führt
    /// SOAP-Anfragen aus. Implementierungen haben einen öffentlichen parameterlosen Konstruktor.
    /// </summary>
    public interface IWebServiceBackend
    {
        string Category { get; }

        /// <summary>
        /// Alle Web-Dienste des Namens, die die Attribute der Suche tragen.
        /// </summary>
        IWebServiceBackendFoundData[] FindWebService(WebServiceBackendSearchDataDO searchData);

        /// <summary>
        /// Sendet die Anfrage und liefert die Antwort; ein HTTP-Fehler wirft eine WebException.
        /// </summary>
        string ExecuteRequest(WebServiceBackendRequestDO request);
    }

    /// <summary>
    /// Ein gefundener Web-Dienst mit den Anmeldedaten für ihn.
    /// </summary>
    public interface IWebServiceBackendFoundData
    {
        IDirectoryServiceInformation DirectoryServiceInformation { get; }
        IUserCredentials Credentials { get; }
    }

    #endregion

    #region Data objects

    [Serializable]
    public class WebServiceBackendFoundDataDO : IWebServiceBackendFoundData
    {
        public IDirectoryServiceInformation DirectoryServiceInformation { get; set; }
        public IUserCredentials Credentials { get; set; }
    }

    [Serializable]
    public class WebServiceBackendSearchDataDO
    {
        public string ServiceName { get; set; }

        /// <summary>
        /// Weitere Suchattribute; anfangs leer.
        /// </summary>
        public DirectoryServiceAttributesDO Attributes { get; set; } = new DirectoryServiceAttributesDO();
    }

    [Serializable]
    public class WebServiceBackendRequestDO
    {
        public string RequestTemplateName { get; set; }
        public string SoapAction { get; set; }
        public string XmlRequest { get; set; }

        /// <summary>
        /// TimeSpan.Zero: die Vorgabe des Systems.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        public Uri Uri { get; set; }
        public IUserCredentials Credentials { get; set; }

        /// <summary>
        /// Client-Zertifikat (roh) für https, oder null.
        /// </summary>
        public byte[] X509Certificate { get; set; }
    }

    #endregion
}
