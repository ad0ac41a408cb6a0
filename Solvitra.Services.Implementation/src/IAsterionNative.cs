/*
 * Declares the calls a wrapper for the native Asterion library must offer. Init and end return an
 * int, StartSession returns a session object, and the node and property queries take that session,
 * report success as a bool and hand data back through out or dictionary parameters.
 */
using System.Collections.Generic;
using WELTADOR.Asterion.Interface;
using Solvitra.Common;

namespace Solvitra.Services.Implementation
{
    public interface IAsterionNative : ITypeWrapperClass
    {
        int AsterionInit( string arg1, string arg2, string arg3, string arg4, string arg5, string arg6 );

        int AsterionEnd();

        AsterionSessionDO StartSession( string arg1, string arg2 );

        bool GetNodeList( AsterionSessionDO session, Dictionary<string, string> filter, out List<Dictionary<string, string>> nodes );

        bool CompletePropertyList( AsterionSessionDO session, Dictionary<string, string> properties, bool option );
    }
}
