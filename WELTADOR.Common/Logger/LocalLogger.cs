/*
 * Process-wide logger: every public method funnels into Write, which drops the entry when its
 * level is below the threshold. Otherwise Write builds one line with time, thread, level, kind,
 * calling method, the arguments and an exception, and hands it to a single LogFileWriter. The
 * threshold comes from the "LogLevel" setting once, when the type initializes.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using WELTADOR.Common.Logger.Interface;
using WELTADOR.Common.Logger.Support;

namespace WELTADOR.Common.Logger
{
    /// <summary>
    /// Protokoll des Prozesses. Enter/Leave schreiben auf Stufe Trace, Catch und Exception auf
    /// Stufe Error; geschrieben wird ab der Stufe der Einstellung "LogLevel" (Vorgabe Info).
    /// </summary>
    public static class LocalLogger
    {
        private static readonly ILogWriter writer = new LogFileWriter();
        /// <summary>
        /// Read once during type initialization; changing the setting afterwards has no effect
        /// until the process restarts.
        /// </summary>
        private static readonly int threshold = ReadThreshold();

        public static void Enter(params object[] args)
        {
            Write(LogLevel.Trace, "Enter", null, args);
        }

        public static void Leave(params object[] args)
        {
            Write(LogLevel.Trace, "Leave", null, args);
        }

        public static void Catch(Exception ex, params object[] args)
        {
            Write(LogLevel.Error, "Catch", ex, args);
        }

        public static void Exception(Exception ex, params object[] args)
        {
            Write(LogLevel.Error, "Exception", ex, args);
        }

        public static void Log(LogLevel level, params object[] args)
        {
            Write(level, "Log", null, args);
        }

        public static void Progress(LogLevel level, string message, params object[] args)
        {
            // The message is put first so it appears before the arguments. A null args still
            // yields the message alone.
            object[] all = new object[(args == null ? 0 : args.Length) + 1];
            all[0] = message;
            if (args != null)
                args.CopyTo(all, 1);
            Write(level, "Progress", null, all);
        }

        /// <summary>
        /// Schweregrad einer Stufe (siehe LogLevel).
        /// </summary>
        public static int Severity(LogLevel level)
        {
            // Integer division groups enum values by hundreds. For example, values 300 and 350
            // both give 3 and are therefore enabled or disabled together.
            return (int)level / 100;
        }

        public static bool IsEnabled(LogLevel level)
        {
            return Severity(level) >= threshold;
        }

        private static int ReadThreshold()
        {
            LogLevel level;
            string setting = Pathfinder.GetSetting("LogLevel");
            // Enum.TryParse with this overload is case-sensitive and also accepts numeric strings.
            // An unknown name falls back to Info.
            if (string.IsNullOrEmpty(setting) || !Enum.TryParse(setting, out level))
                level = LogLevel.Info;
            return Severity(level);
        }

        private static void Write(LogLevel level, string kind, Exception ex, object[] args)
        {
            // The check comes first so disabled levels cost no formatting.
            if (!IsEnabled(level))
                return;
            StringBuilder line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            line.AppendFormat(" [{0}] {1} {2} ", Thread.CurrentThread.ManagedThreadId, level, kind);
            // Frame 0 is Write, frame 1 the public method (Enter, Catch, …), frame 2 its caller.
            // Write must therefore be called directly from a public entry method, or the wrong
            // caller is named.
            MethodBase caller = new StackFrame(2, false).GetMethod();
            if (caller != null)
                line.Append(caller.DeclaringType != null ? caller.DeclaringType.Name + "." + caller.Name : caller.Name);
            if (args != null)
            {
                foreach (object arg in args)
                {
                    line.Append(" | ").Append(Format(arg));
                }
            }
            if (ex != null)
                line.Append(" | ").Append(ex.ToString());
            writer.WriteLine(line.ToString());
        }

        private static string Format(object arg)
        {
            if (arg == null)
                return "null";
            // An object[] is printed element by element in brackets, recursively, e.g. [1, [a,
            // b]].
            object[] array = arg as object[];
            if (array != null)
            {
                string[] parts = new string[array.Length];
                for (int i = 0; i < array.Length; i++)
                    parts[i] = Format(array[i]);
                return "[" + string.Join(", ", parts) + "]";
            }
            try
            {
                return arg.ToString();
            }
            catch (Exception)
            {
                // Remote-Proxies oder defekte ToString-Implementierungen
                return arg.GetType().Name;
            }
        }
    }
}
