using System;

namespace WELTADOR.Taurus.SecureConnectionInfo.Interface
{
    /// <summary>
    /// Angaben für sichere Verbindungen.
    /// </summary>
    public interface ISecureConnectionInfo
    {
        /// <summary>Client-Zertifikat (roh), null wenn keins gefunden wurde.</summary>
        byte[] SslCertificate { get; }
    }

    [Serializable]
    public class SecureConnectionInfoDO : ISecureConnectionInfo
    {
        public string SecureUrl { get; set; }
        public string SessionId { get; set; }
        public byte[] SslCertificate { get; set; }
    }
}
