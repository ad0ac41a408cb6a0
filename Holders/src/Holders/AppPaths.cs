using System;
using System.Windows.Forms;

namespace Holders
{
    /// <summary>
    /// Paths are recomputed on every read; nothing here is cached.
    /// </summary>
    internal sealed class AppPaths
    {
        static string BaseDataPath
        {
            get
            {
                return Holder065.InvokeOn(Holder025.Invoke(Holder065.InvokeOn(Holder025.Invoke(Holder017.Invoke((Environment.SpecialFolder)EmbeddedData.ReadInt32(708))))));
            }
        }
        /// <summary>
        /// Each access recomputes the path, so callers reading it twice evaluate it twice.
        /// </summary>
        public static string ToolPath
        {
            get
            {
                return SelfHolder58.Invoke(Holder003.Invoke(), EmbeddedStrings.ReadString(2812));
            }
        }
    }
}
