namespace WELTADOR.Common.Logger
{
    /// <summary>
    /// Protokollstufe. Die Hunderterstelle ist der Schweregrad (0 Debug, 1 Info, 2 Warnung,
    /// 3 Fehler, 4 fatal, 5 Max); die Namen jeder Stufe sind gleichwertig.
    /// </summary>
    public enum LogLevel
    {
        Trace = 0, Verbose, Extensive, Debug, DEBUG, debug,
        Info = 100, INFO, info, INFORMATION, INFORMATIONAL, information, Message, Medium, Metric, Prog, Progress, Notification, Result, FOLLOWUP, Definition,
        Warning = 200, WARN, Warn, WARNING, warning,
        Error = 300, ERROR, error, ProcessError,
        Critical = 400, Fatal, FATAL, FATAL_ERROR,
        Max = 500
    }
}
