/*
 * Finds web services through the TDS directory client and sends SOAP requests to them over HTTP.
 * FindWebService and ExecuteRequest add logging around the private Find and Post helpers. Each
 * logs entry with its inputs and logs exit with the result count or the answer length. On failure
 * each logs the exception and rethrows it unchanged. Find turns directory entries into results
 * filtered by the caller's attributes, and Post builds a new HttpWebRequest for every call, so no
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WELTADOR.Argo.Application.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.Pythia.Interface;
using WELTADOR.Taurus.WebServiceBackend.Interface;

namespace WELTADOR.Taurus.WebServiceProvider.Backend
{
    /// <summary>
    /// Backend des WebServiceProviders: findet die Web-Dienste im Verzeichnis (TDS-Server) und
    /// sendet ihnen SOAP-Anfragen über HTTP.
    /// </summary>
    public class WebServiceBackend : IWebServiceBackend
    {
        private const string CATEGORY = "WebService";

        #region IWebServiceBackend-Member

        public string Category { get { return CATEGORY; } }

        /// <summary>
        /// Fragt den TDS-Server nach den Diensten des Namens. Die Attribute "username" und
        /// "password" sind die Anmeldedaten für den Dienst, jedes andere Attribut muss der
        /// Verzeichniseintrag mit gleichem Wert tragen.
        /// </summary>
        public IWebServiceBackendFoundData[] FindWebService(WebServiceBackendSearchDataDO searchData)
        {
            LocalLogger.Enter(searchData.ServiceName);
            try
            {
                IWebServiceBackendFoundData[] found = Find(searchData);
                LocalLogger.Leave(found.Length, searchData.ServiceName);
                return found;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, searchData.ServiceName);
                // A bare throw rethrows the same exception with its original stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Sendet die Anfrage per POST an die URI des Dienstes und liefert den Rumpf der Antwort.
        /// Ein HTTP-Fehler (z. B. ein SOAP-Fault mit Status 500) wirft eine WebException, deren
        /// Response den Rumpf trägt.
        /// </summary>
        public string ExecuteRequest(WebServiceBackendRequestDO request)
        {
            LocalLogger.Enter(request.Uri, request.SoapAction);
            try
            {
                string answer = Post(request);
                LocalLogger.Leave(answer.Length, request.Uri, request.SoapAction);
                return answer;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, request.Uri, request.SoapAction);
                throw;
            }
        }

        #endregion

        private static IWebServiceBackendFoundData[] Find(WebServiceBackendSearchDataDO searchData)
        {
            // A new directory client is created for every search. A null client and any
            // FindService result other than OK both end in the same exception.
            ITDSClient client = TDSClientFactory.CreateTDSClient(new Version("1.0.0.0"));
            IList<ITDSInformation> infos;
            if (client == null || client.FindService(searchData.ServiceName, out infos) != ErrorCode.OK)
            {
                throw new InvalidOperationException("Keine Verbindung zum TDS-Server");
            }

            UserCredentialsDO credentials = new UserCredentialsDO();
            DirectoryServiceAttributesDO wanted = new DirectoryServiceAttributesDO();
            // The credential attributes are taken out of the filter, so they never take part in
            // matching. Example: username=u, password=p, region=eu gives credentials u/p and the
            // filter region=eu.
            foreach (KeyValuePair<string, string> pair in searchData.Attributes)
            {
                if (pair.Key == "username")
                    credentials.UserName = pair.Value;
                else if (pair.Key == "password")
                    credentials.Password = pair.Value;
                else
                    wanted.Add(pair);
            }

            List<IWebServiceBackendFoundData> found = new List<IWebServiceBackendFoundData>();
            foreach (ITDSInformation info in infos)
            {
                // Location is converted through int, so the two enums are matched by numeric
                // value, not by name.
                DirectoryServiceInformationDO service = new DirectoryServiceInformationDO
                {
                    ServiceName = info.ServiceName,
                    Uri = info.Uri,
                    Protocol = info.Protocol,
                    Format = info.Format,
                    Location = (DirectoryServiceLocation)(int)info.Location,
                    Performance = info.Performance,
                };
                // An entry whose attributes are null adds none here.
                if (info.Attributes != null)
                {
                    foreach (KeyValuePair<string, string> pair in info.Attributes)
                        service.Attributes.Add(pair);
                }
                // All is true on an empty filter, so a search that carries only credentials
                // returns every entry. Otherwise every wanted pair must appear with the same
                // value: region=eu matches an entry with region=eu and tier=1, but not one with
                // region=us.
                if (wanted.All(pair => service.Attributes.Contains(pair)))
                {
                    // Each result gets the object returned by credentials.Clone() instead of the
                    // shared credentials instance.
                    found.Add(new WebServiceBackendFoundDataDO { DirectoryServiceInformation = service, Credentials = (IUserCredentials)credentials.Clone() });
                }
            }
            return found.ToArray();
        }

        private static string Post(WebServiceBackendRequestDO request)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(request.Uri);
            httpRequest.Method = "POST";
            httpRequest.ContentType = "text/xml; charset=utf-8";
            httpRequest.Accept = "text/xml";
            // The SOAP action is wrapped in double quotes, so urn:x is sent as "urn:x".
            httpRequest.Headers.Add("SOAPAction", "\"" + request.SoapAction + "\"");
            // Network credentials are set only when a non-empty user name is given; otherwise the
            // request carries none.
            if (request.Credentials != null && !string.IsNullOrEmpty(request.Credentials.UserName))
            {
                httpRequest.Credentials = new NetworkCredential(request.Credentials.UserName, request.Credentials.Password);
            }
            // A zero or negative timeout keeps the HttpWebRequest defaults. Otherwise 30 seconds
            // becomes 30000 ms, used both for getting the response and for reading and writing the
            // streams.
            if (request.Timeout > TimeSpan.Zero)
            {
                httpRequest.Timeout = (int)request.Timeout.TotalMilliseconds;
                httpRequest.ReadWriteTimeout = httpRequest.Timeout;
            }
            if (request.X509Certificate != null)
            {
                httpRequest.ClientCertificates.Add(new X509Certificate(request.X509Certificate));
            }

            // ContentLength is the UTF-8 byte count, not the string length: "ä" is one character
            // but two bytes. It must be set before GetRequestStream is called.
            byte[] body = Encoding.UTF8.GetBytes(request.XmlRequest);
            httpRequest.ContentLength = body.Length;
            // Disposing the request stream completes the body before GetResponse is called.
            using (Stream requestStream = httpRequest.GetRequestStream())
            {
                requestStream.Write(body, 0, body.Length);
            }
            // The answer is decoded as UTF-8 whatever charset the server declares.
            using (WebResponse response = httpRequest.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
