/*
 * Supplies the secure connection data: the secure server URL, the OSS session ID and, when one is
 * found, the client certificate for that session. GetSecureConnectionInfo reads the URL and
 * session ID from ossGetInfo4Istap. GetCertificateFromOssData then calls ossProvideCertificate
 * and, on success, searches the certificate store for a certificate whose subject names that
 * session. A missing certificate does not fail the request; only a failed backend call or an
 * exception does.
 */
using System;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public partial class Provider
    {
        #region SecureConnectionInfo

        /// <summary>
        /// Holt sich das Zertifikat für die übergebene OSS-Session ID
        /// </summary>
        /// <param name="sessionId">OSS-Session ID</param>
        /// <param name="x509Cert">Zertifikat</param>
        private ErrorCode GetCertificateFromOssData(string sessionId, out X509Certificate2 x509Cert)
        {
            LocalLogger.Enter(sessionId);

            var errorCode = ErrorCode.Invalid;

            x509Cert = null;

            // SessionID holen
            OSSCertificate ossCert = null;
            // The certificate store is searched only when this call returns OK. Otherwise its
            // error code is returned unchanged and x509Cert stays null.
            errorCode = this.dpCacheInstance.Execute(out ossCert, "IspiAgentService", "ossProvideCertificate");

            if (errorCode == ErrorCode.OK)
            {
                // Reset so that only a matching certificate turns the result into OK.
                errorCode = ErrorCode.Invalid;

                // Zertifikat im Store raussuchen
                X509Store ossStore = null;
                try
                {
                    // The parameterless constructor selects the current user's personal store. It
                    // is opened read-only and closed in the finally block whatever happens.
                    ossStore = new X509Store();
                    ossStore.Open(OpenFlags.ReadOnly);

                    foreach (X509Certificate2 item in ossStore.Certificates)
                    {
                        try
                        {
                            var name = item.SubjectName;
                            var nameparts = name.Name.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            var nameparts2 = new List<string>();
                            foreach (var part in nameparts)
                            {
                                nameparts2.Add(part.Trim());
                            }

                            var component = "O=OSS Client";
                            var session = "OU=" + sessionId;
                            var user = "CN=OSS User";

                            // The subject is split on commas and each part trimmed, and all three
                            // exact parts must be present. For session abc123, the subject "CN=OSS
                            // User, OU=abc123, O=OSS Client" matches, while one with OU=xyz does
                            // not. The first match wins.
                            if (nameparts2.Contains(component) && nameparts2.Contains(session) && nameparts2.Contains(user))
                            {
                                x509Cert = item;

                                // Debug-Ausgabe des Zertifikatsinhalts
                                LocalLogger.Log(LogLevel.Info, "Zertifikat:\r\n" + item.ToString(), sessionId);

                                errorCode = ErrorCode.OK;

                                // Gefunden, Schleife jetzt beenden
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one certificate sets Invalid, but the loop goes on, so
                            // a later match can still set OK.
                            LocalLogger.Catch(ex, sessionId);
                            LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", sessionId);

                            errorCode = ErrorCode.Invalid;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LocalLogger.Catch(ex, sessionId);
                    LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", sessionId);

                    errorCode = ErrorCode.Invalid;
                }
                finally
                {
                    if (ossStore != null)
                    {
                        ossStore.Close();
                    }
                }
            }

            LocalLogger.Leave(errorCode, sessionId);

            return errorCode;
        }

        /// <summary>
        /// Liefert die Informationen zu der sicheren Verbindung
        /// </summary>
        /// <param name="scInfo">Informationen zu der sicheren Verbindung</param>
        /// <returns>
        /// OK, wenn Anfrage erfolgreich beantwortet wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode GetSecureConnectionInfo(out ISecureConnectionInfo scInfo)
        {
            LocalLogger.Enter();

            ErrorCode errorCode = ErrorCode.Invalid;

            scInfo = null;

            try
            {
                var scInfoDO = new SecureConnectionInfoDO();

                // Secure-URL und Session-ID abfragen
                OssInfo4Istap[] ossInfo4Istap = null;
                errorCode = this.dpCacheInstance.Execute(
                    out ossInfo4Istap,
                    "IspiAgentService",
                    "ossGetInfo4Istap"
                    );
    
                if (errorCode == ErrorCode.OK)
                {
                    errorCode = ErrorCode.Invalid;

                    // Only the first array element is used. A null or empty array throws, and the
                    // call ends as Invalid with scInfo null.
                    var ossInfo4IstapData = ossInfo4Istap[0];

                    scInfoDO.SecureUrl = ossInfo4IstapData.ossIstapServer;
                    scInfoDO.SessionId = ossInfo4IstapData.ossSessionId;

                    X509Certificate2 cert = null;

                    errorCode = GetCertificateFromOssData(ossInfo4IstapData.ossSessionId, out cert);

                    if (errorCode == ErrorCode.OK)
                    {
                        // RawData holds the DER-encoded certificate bytes.
                        scInfoDO.SslCertificate = cert.RawData;
                    }
                    else
                    {
                        // Zertifikat wurde nicht gefunden. Sichere URL tatsächlich vorhanden?
                        // Dann stimmt mit dem Zertifikat was nicht...
                        if (!String.IsNullOrEmpty(scInfoDO.SecureUrl))
                        {
                            // new Uri throws on a string that is not an absolute URI, and the
                            // outer catch turns that into Invalid.
                            var uri = new Uri(scInfoDO.SecureUrl);

                            if (uri.Scheme == "https")
                            {
                                LocalLogger.Progress(LogLevel.Warning, String.Format("Für die sichere URL {0} wird vielleicht ein Zertifikat gebraucht, es wurde aber keins gefunden", scInfoDO.SecureUrl));
                            }
                        }

                        // A missing certificate is not an error: the info is returned without
                        // certificate bytes, and only an https URL gets a warning.
                        errorCode = ErrorCode.OK;
                    }

                    // scInfo is set only on this path. When ossGetInfo4Istap fails, it stays null
                    // and that call's code is returned.
                    scInfo = scInfoDO;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode);

            return errorCode;
        }

        #endregion
    }
}
