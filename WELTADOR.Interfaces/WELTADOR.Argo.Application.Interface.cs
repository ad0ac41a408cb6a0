using System;

namespace WELTADOR.Argo.Application.Interface
{
    /// <summary>
    /// Anmeldedaten eines Benutzers; leer, wenn ohne Anmeldung gearbeitet wird.
    /// </summary>
    public interface IUserCredentials : ICloneable
    {
        string UserName { get; }
        string Password { get; }
    }

    [Serializable]
    public class UserCredentialsDO : IUserCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
