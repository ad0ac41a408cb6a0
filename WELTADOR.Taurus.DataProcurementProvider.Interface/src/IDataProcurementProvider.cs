/*
 * Contract for a provider that initializes, runs initial caching, answers typed queries with an
 * ErrorCode status, and exposes a weight and name.
 */
using System;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataProcurementProvider.Interface
{
    public interface IDataProcurementProvider
    {        
        ErrorCode Initialize();
        ErrorCode ExecuteInitialCaching();
        ErrorCode QueryOemInfo<T>(out T result, string query, params Object[] args);
        int Weight { get; }
        string Name { get; }
    }
}
