// Stand-in for Solvitra.Base of the Solvitra services platform (not rebuilt here): creating and
// reporting error objects.
using Solvitra.Common;
using Solvitra.Common.Diagnostics;
using Solvitra.Services.Interface;

namespace Solvitra.Base
{
    public class SolvitraClassBase
    {
        public static void staticCreateDefaultErrorObj(string name, int number, out ErrorDeclaration declaration)
        {
            declaration = new ErrorDeclaration { Name = name, Number = number };
        }

        /// <summary>
        /// The reported error ends the call: it is raised as a result exception of its number.
        /// </summary>
        public static NotifyErrorHandler GetNotifyError()
        {
            return (method, description, declaration, options) =>
            {
                throw new SolvitraServiceResultException(description.ErrorNumber);
            };
        }
    }
}
