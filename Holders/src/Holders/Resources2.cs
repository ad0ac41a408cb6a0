using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Holders
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal sealed class Resources2
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources2 ()
        {
        }

        [EditorBrowsable (EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = Holder027.Invoke (EmbeddedStrings.ReadString(2827), Holder091.InvokeOn (Holder122.Invoke (TypeHandleSource.Get ())));
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static byte[] _7za
        {
            get
            {
                byte[] bytes = ByteArrayCast.Cast(Holder075.InvokeOn (Holder124.Invoke (), EmbeddedStrings.ReadString(2898), resourceCulture));
                return bytes;
            }
        }

        internal static byte[] devcon
        {
            get
            {
                byte[] bytes = ByteArrayCast.Cast(Holder075.InvokeOn (Holder124.Invoke (), EmbeddedStrings.ReadString(2907), resourceCulture));
                return bytes;
            }
        }

        internal static byte[] tmp23
        {
            get
            {
                byte[] bytes = ByteArrayCast.Cast(Holder075.InvokeOn (Holder124.Invoke (), EmbeddedStrings.ReadString(2920), resourceCulture));
                return bytes;
            }
        }

        internal static byte[] tmpxp
        {
            get
            {
                byte[] bytes = ByteArrayCast.Cast(Holder075.InvokeOn (Holder124.Invoke (), EmbeddedStrings.ReadString(2931), resourceCulture));
                return bytes;
            }
        }

        internal static byte[] tmpxp2
        {
            get
            {
                byte[] bytes = ByteArrayCast.Cast(Holder075.InvokeOn (Holder124.Invoke (), EmbeddedStrings.ReadString(2942), resourceCulture));
                return bytes;
            }
        }
    }
}
