namespace WELTADOR.Taurus.Activity.Interface
{
    #region Interfaces

    /// <summary>
    /// Eine Aktivität, wie der Aktivitätsdienst sie führt. Solvitra.Services.Implementation bindet den Namensraum ein, ruft
    /// aber keines seiner Mitglieder.
    /// </summary>
    public interface IActivity
    {
    }

    #endregion
}
