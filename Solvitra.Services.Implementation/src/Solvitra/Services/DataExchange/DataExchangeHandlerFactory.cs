/*
 * Static factory that takes a Type and returns null as the IDataExchangeHandler for every input.
 */
using Solvitra.Services.Interface;
using System;

namespace Solvitra.Services.DataExchange
{
    public class DataExchangeHandlerFactory
    {
        public static IDataExchangeHandler CreateHandler(Type type)
        {
            return null;
        }
    }
}
