using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace Holders
{
    internal sealed class DriverInstaller
    {
        #region SaveFile

        /// <summary>
        /// Any exception is shown to the user and swallowed; the return value then comes from the
        /// failure entry instead.
        /// </summary>
        public static bool WriteFileBytes(string path, byte[] bytes)
        {
            try
            {
                FileStream file = SelfHolder20.Invoke(path, (FileMode)EmbeddedData.ReadInt32(716), (FileAccess)EmbeddedData.ReadInt32(720));
                Holder006.InvokeOn(file, bytes, EmbeddedData.ReadInt32(724), (int)ArrayLength.Get(bytes));
                SelfHolder19.InvokeOn(file);
                return EmbeddedData.ReadInt32(728) != 0;
            }
            catch (Exception ex)
            {
                // The dialog's result is not used.
                DialogResult result = Holder097.Invoke(Holder125.InvokeOn(ex));
                return EmbeddedData.ReadInt32(732) != 0;
            }
        }

        #endregion

        /// <summary>
        /// Starts a fixed command built around both paths; whether the start succeeded is not used.
        /// </summary>
        public static void RunElevatedCommand(string sourcePath, string targetPath)
        {
            Process proc = SelfHolder02.Invoke();
            ShellExecuteSetter.InvokeOn(Holder132.InvokeOn(proc), EmbeddedData.ReadInt32(736) != 0);
            Holder069.InvokeOn(Holder132.InvokeOn(proc), (ProcessWindowStyle)EmbeddedData.ReadInt32(740));
            ProcessFileSetter.InvokeOn(Holder132.InvokeOn(proc), EmbeddedStrings.ReadString(2955));
            ProcessStartInfo info = Holder132.InvokeOn(proc);
            // All double quotes are removed from the paths, so a quote inside a path cannot change
            // where the command line splits its arguments.
            string[] arguments = new string[] { EmbeddedStrings.ReadString(3014), StripQuotes(sourcePath), EmbeddedStrings.ReadString(3017), StripQuotes(targetPath), EmbeddedStrings.ReadString(3024) };
            SelfHolder46.InvokeOn(info, Holder070.Invoke(arguments));
            bool done = Holder058.InvokeOn(proc);
            ProcessHolder.InvokeOn(proc);
        }

        /// <summary>
        /// The steps run in order: check the source, create the target folder if it is missing,
        /// write the tool if it is missing, then launch it.
        /// </summary>
        public static void CopyAndRunInstaller(string sourcePath, string targetDirectory)
        {
            // A missing source is only reported; the launch still goes ahead with that path.
            if (!Holder089.Invoke(sourcePath))
                Holder097.Invoke(SelfHolder58.Invoke(sourcePath, EmbeddedStrings.ReadString(3045)));
            if (!Holder047.Invoke(targetDirectory))
                Holder103.Invoke(targetDirectory);
            // The tool is written only when absent, so an existing file is never overwritten.
            if (!Holder089.Invoke(AppPaths.ToolPath))
                WriteFileBytes(AppPaths.ToolPath, ToolBytes.Invoke());
            Process proc = SelfHolder02.Invoke();
            ProcessFileSetter.InvokeOn(Holder132.InvokeOn(proc), AppPaths.ToolPath);
            ProcessStartInfo info = Holder132.InvokeOn(proc);
            string[] arguments = new string[] { EmbeddedStrings.ReadString(3074), sourcePath, EmbeddedStrings.ReadString(3087), targetDirectory, EmbeddedStrings.ReadString(3014) };
            SelfHolder46.InvokeOn(info, Holder070.Invoke(arguments));
            Holder069.InvokeOn(Holder132.InvokeOn(proc), (ProcessWindowStyle)EmbeddedData.ReadInt32(792));
            bool suc = Holder058.InvokeOn(proc);
            ProcessHolder.InvokeOn(proc);
        }

        /// <summary>
        /// Null passes through unchanged. Every quote is removed, not only the outer ones: a"b
        /// becomes ab.
        /// </summary>
        private static string StripQuotes(string value)
        {
            return value == null ? null : value.Replace("\"", string.Empty);
        }
    }
}
