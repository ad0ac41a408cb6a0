using WELTADOR.Common;

namespace WELTADOR.Taurus.ActivityNotifierInterface
{
    #region Interfaces

    /// <summary>
    /// Empfänger der Aktivitäten eines Fahrzeugzugangs (für den Aktivitätsdienst).
    /// </summary>
    public interface IActivityListener
    {
    }

    /// <summary>
    /// Quelle von Aktivitäten, bei der sich ein Empfänger anmeldet.
    /// </summary>
    public interface IActivityNotifier
    {
        ErrorCode RegisterActivityListener(IActivityListener listener);
    }

    #endregion
}
