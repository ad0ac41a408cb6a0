using System;

namespace WELTADOR.Taurus.Services.ServerBase.Interface
{
    #region Data objects

    /// <summary>
    /// Eine Fortschrittsmeldung eines Dienstauftrags.
    /// </summary>
    [Serializable]
    public class ProgressElementDO
    {
    }

    #endregion
}
