namespace WELTADOR.Common.Logger.Interface
{
    /// <summary>
    /// Ziel der Protokollzeilen des LocalLogger.
    /// </summary>
    public interface ILogWriter
    {
        void WriteLine(string line);
    }
}
