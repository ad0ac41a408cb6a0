using System;

namespace WELTADOR.Asterion.Interface
{
    #region Data objects

    /// <summary>
    /// Sitzung der Logistik-Bibliothek; ihr Inhalt gehört der Bibliothek.
    /// </summary>
    [Serializable]
    public class AsterionSessionDO
    {
    }

    #endregion
}
