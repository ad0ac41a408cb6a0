using System;
using System.Windows.Forms;

namespace Holders
{
    /// <summary>
    /// Both startup steps must finish, in this order, before the window work.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main ()
        {
            StartupStep1.Run();
            StartupStep2.Run();
            Holder040.Invoke();
            Holder092.Invoke(SelfHolder62.Invoke());
        }
    }
}
