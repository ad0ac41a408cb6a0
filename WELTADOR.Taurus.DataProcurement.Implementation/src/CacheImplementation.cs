/*
 * Wraps data-procurement methods of registered implementation objects so that calls to them go
 * through a cache. A call either blocks with a timeout and falls back to a cached value on
 * failure, or starts a throttled background refresh and answers from the cache at once.
 * AddImplementation binds an object's method to an "interface.method" key together with its
 * CacheConfigDO, and may queue a warm-up call that ExecuteInitialCaching later drains. Execute
 * looks up that configuration, computes a cache key from interface, method and arguments, and runs
 * the method on a thread-pool thread through AsynchronousCall; SynchronousCall blocks on top of
 * that for the result. Every completion passes through BaseFinishedCallback, which writes
 * successful results into the cache held by the control object given at construction.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using WELTADOR.Common;
using WELTADOR.Common.Data;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using DynamicDelegateGenerator;
using System;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
    [Serializable]
    public class CacheImplementation : IDataProcurementCache
    {
        #region Fields

        /// <summary>
        /// Cache store, registration and serialization service that the registration and execution
        /// paths call into. It is also cast to IDataProcurementCacheAdmin to read and write
        /// elements, and optionally to IDataProcurementCacheSlowdown. The parameterless constructor
        /// leaves it null.
        /// </summary>
        private readonly IDataProcurementCacheControl dpCacheControl;
        /// <summary>
        /// Invokers keyed by "interface.method"; GetImplementation also tries the bare interface
        /// name.
        /// </summary>
        private readonly ThreadSafeDictionary<string, DynamicDelegate> methodDelegates = new ThreadSafeDictionary<string, DynamicDelegate>();
        /// <summary>
        /// Per-method configuration under the same "interface.method" key; methods with no entry
        /// run with CacheConfigDO.DEFAULT.
        /// </summary>
        private readonly ThreadSafeDictionary<string, CacheConfigDO> cacheConfig = new ThreadSafeDictionary<string, CacheConfigDO>();
        /// <summary>
        /// Warm-up calls queued by AddImplementation in registration order, held until
        /// ExecuteInitialCaching runs them.
        /// </summary>
        private readonly ThreadSafeQueue<InitialCacheDelegate> initialCaching = new ThreadSafeQueue<InitialCacheDelegate>();
        /// <summary>
        /// Time at which the async refresh of each cache key last completed; Execute compares it
        /// with MaxUpdateFrequency to throttle refreshes.
        /// </summary>
        private readonly ThreadSafeDictionary<string, DateTime> lastAsyncUpdate = new ThreadSafeDictionary<string, DateTime>();
        /// <summary>
        /// Cache keys with an async refresh in flight, so another Execute for the same key does not
        /// start a second one.
        /// </summary>
        private readonly ThreadSafeList<string> asyncRunningList = new ThreadSafeList<string>();
        /// <summary>
        /// Handler appended to the end of each registered config's error handler chain; the
        /// constructor replaces this initial lambda with CustomErrorCodeHandler.
        /// </summary>
        private readonly CustomErrorCode defaultHandler = ex => ErrorCode.Invalid;
        #endregion

        #region Constructor

        public CacheImplementation()
        {
            // Assigned here because a field initializer cannot refer to an instance method.
            defaultHandler = CustomErrorCodeHandler;
        }

        public CacheImplementation(IDataProcurementCacheControl control)
            : this()
        {
            // Chains to the parameterless constructor first, so the default handler is set before
            // the control object is stored.
            dpCacheControl = control;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Prefers a delegate registered for the exact method and falls back to one registered
        /// under the interface name alone. If neither exists it returns null, and invoking that
        /// throws inside the worker, which reports the failure through the exception callback.
        /// </summary>
        private DynamicDelegate GetImplementation(string interfaceName, string methodName)
        {
            DynamicDelegate dd = null;
            if(!methodDelegates.TryGetValue(interfaceName + "." + methodName, out dd))
            {
                methodDelegates.TryGetValue(interfaceName, out dd);
            }
            return dd;
        }

        /// <summary>
        /// Registers the public instance method methodName of implementation under
        /// "interfaceName.methodName". Returns OK once the delegate and config are stored, and
        /// Invalid when no method matches or anything throws. args are only used to compute the
        /// hash and the arguments for the optional warm-up call.
        /// </summary>
        public ErrorCode AddImplementation(CacheConfigDO config, object implementation, string interfaceName, string methodName, params object[] args)
        {
            LocalLogger.Enter(this, config, implementation, interfaceName, methodName, args);
            ErrorCode errorCode = ErrorCode.Invalid;
            try
            {
                // Every public instance overload with that exact name; the count decides how the
                // invoker is built.
                MethodInfo[] methodInfo = GetFilteredMethods(implementation.GetType(), methodName);
                if(methodInfo.Length == 0)
                {
                    LocalLogger.Progress(LogLevel.ERROR, string.Format("Keine passende Methode in {0} für {1} gefunden", implementation.GetType().Name, methodName));
                    errorCode = ErrorCode.Invalid;
                }
                else
                {
                    DynamicDelegate dynamicDelegate = null;
                    if(methodInfo.Length == 1)
                    {
                        LocalLogger.Progress(LogLevel.DEBUG, string.Format("Genau eine passende Methode in {0} für {1} gefunden", implementation.GetType().Name, methodName));
                        // With a single overload, a delegate bound to that specific MethodInfo is
                        // generated once, here.
                        dynamicDelegate = DynamicDelegateGenerator.DynamicDelegateGenerator.Create(implementation, methodInfo[0]);
                    }
                    else if(methodInfo.Length > 1)
                    {
                        LocalLogger.Progress(LogLevel.DEBUG, string.Format("Mehrere mögliche Methoden in {0} für {1} gefunden", implementation.GetType().Name, methodName));
                        // With several overloads, InvokeMember binds by name at each call, so the
                        // runtime argument types pick the overload, e.g. Get(int) versus
                        // Get(string).
                        dynamicDelegate = delegate(object[] delArgs) { return implementation.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, implementation, delArgs); };
                    }
                    string dictKey = interfaceName + "." + methodName;
                    IDataProcurementCacheSlowdown slowdown = dpCacheControl as IDataProcurementCacheSlowdown;
                    if(slowdown != null)
                    {
                        // The slowdown hook gets the same "interface.method" key that
                        // BaseFinishedCallback later passes to DoCacheSlowdown.
                        slowdown.RegisterKey(dictKey);
                    }
                    if(config.Cache)
                    {
                        // Registers each overload's return type, so two overloads returning
                        // different types are both recorded under the same interface and method.
                        foreach(MethodInfo mi in methodInfo)
                        {
                            dpCacheControl.RegisterCachedMethods(interfaceName, methodName, mi.ReturnType.FullName);
                        }
                    }
                    methodDelegates.Add(dictKey, dynamicDelegate);
                    // Appends the default handler after any custom handlers, on the config object
                    // itself. Execute stops at the first handler returning something other than
                    // Invalid, so custom mappings win, and a TimeoutException is still mapped when
                    // they return Invalid.
                    config.GetCustomErrorCode = (CustomErrorCode)Delegate.Combine(config.GetCustomErrorCode, defaultHandler);
                    cacheConfig.Add(dictKey, config);
                    errorCode = ErrorCode.OK;
                    if (config.InitialCaching || config.Persistent)
                    {
                        // The hash covers the registration arguments, so persistence and warm-up
                        // apply to exactly this argument combination. It is the same key Execute
                        // computes for a call with these args.
                        string hash = CacheSupport.CalcKeyHash(interfaceName, methodName, args);
                        dpCacheControl.RegisterForSerialization(hash, new SerializationInfoDO(config.Persistent, config.NoCacheFatalError));
                        if(config.InitialCaching)
                        {
                            // Execute<T> is generic, and T is known only at runtime from
                            // config.ReturnType, so it is closed via reflection;
                            // GetMethod("Execute") resolves because Execute is the only public
                            // method with that name here.
                            var generic = GetType().GetMethod("Execute");
                            generic = generic.MakeGenericMethod(config.ReturnType);

                            var o = new InitialCacheDelegate(() =>
                            {
                                // Null fills the out parameter slot, and the returned value is
                                // discarded. Only the error code is kept; the useful effect is
                                // that the completion callback writes the result into the cache
                                // when caching is enabled.
                                return (ErrorCode)generic.Invoke(this, new object[] { null, interfaceName, methodName, args });
                            });

                            // Runs only when ExecuteInitialCaching is called, so the
                            // implementations and configs the warm-up relies on should be
                            // registered by then.
                            initialCaching.Enqueue(o);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // Any exception, including one from a null implementation or control object, ends
                // the registration with Invalid. Entries added before the throw stay in place.
                LocalLogger.Catch(e, config, implementation, interfaceName, methodName, args);
                LocalLogger.Log(LogLevel.ERROR, "Fehler durch geworfene Exception");
                errorCode = ErrorCode.Invalid;
            }
            LocalLogger.Leave(errorCode, config, implementation, interfaceName, methodName, args);
            return errorCode;
        }

        /// <summary>
        /// Exposes the same hash Execute uses as its cache key, so callers can address the entry a
        /// given call reads or writes; key stays null when hashing throws.
        /// </summary>
        public ErrorCode CalculateKey(out string key, string interfaceName, string methodName, params object[] args)
        {
            LocalLogger.Enter(this, interfaceName, methodName, args);
            ErrorCode ret = ErrorCode.Invalid;
            key = null;
            try
            {
                key = CacheSupport.CalcKeyHash(interfaceName, methodName, args);
                ret = ErrorCode.OK;
            }
            catch(Exception ex)
            {
                LocalLogger.Catch(ex, interfaceName, methodName, args);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, interfaceName, methodName, args);
            return ret;
        }
        
        /// <summary>
        /// Drains the warm-up queue in FIFO order on the calling thread. Each warm-up is a full
        /// Execute, so a synchronous one blocks for up to its timeout. The individual error codes
        /// are ignored, and the method always returns OK.
        /// </summary>
        public ErrorCode ExecuteInitialCaching()
        {
            LocalLogger.Enter(this);
            var result = ErrorCode.OK;

            while(initialCaching.Count > 0)
            {
                var initial = initialCaching.Dequeue();
                initial();
            }
            LocalLogger.Leave(result);
            return ErrorCode.OK;
        }

        /// <summary>
        /// Synchrone Aufruf
        /// </summary>
        /// <param name="timeout">Timeout in Sekunden</param>
        private void SynchronousCall(string interfaceName, string methodName, int timeout, FinishedCallback fc, ExceptionCallback ec, params object[] args)
        {
            LocalLogger.Enter(this, interfaceName, methodName, timeout, fc, ec, args);
            // Runs the call on the thread pool and blocks on this event. The wrapped callback sets
            // the event only after fc has run, so fc's effects are visible once this method
            // returns.
            var wait = new ManualResetEvent(false);
            FinishedCallback inner = delegate(object data, ErrorCode dec)
            {
                fc(data, dec);
                wait.Set();
            };

            AsynchronousCall(interfaceName, methodName, inner, ec, args);
            // timeout is in seconds and WaitOne takes milliseconds, e.g. 5 becomes 5000; -1 is
            // kept as -1, which WaitOne treats as waiting indefinitely.
            var actualTimeout = timeout * 1000;
            if(timeout == -1)
            {
                actualTimeout = -1;
            }
            // On timeout the error callback maps a TimeoutException, which the default handler
            // turns into CacheExecutionTimeout, and fc receives null data with that code.
            if(!wait.WaitOne(actualTimeout, false))
            {
                LocalLogger.Log(LogLevel.ERROR, "Timeout-Fehler");
                var retErrorCode = ec(new System.TimeoutException(string.Format("Timeout nach {0} Millisekunden", actualTimeout)));
                fc(null, retErrorCode);
            }
            LocalLogger.Leave();
        }

        /// <summary>
        /// Asynchroner Aufruf
        /// </summary>
        private void AsynchronousCall(string interfaceName, string methodName, FinishedCallback fc, ExceptionCallback ec, params object[] args)
        {
            // Returns immediately; the method runs on a thread-pool thread, and its outcome
            // reaches fc there.
            LocalLogger.Enter(this, interfaceName, methodName, fc, ec, args);
            var isCalled = ThreadPool.QueueUserWorkItem((notUsed) =>
                                                            {
                                                                object res = null;
                                                                // Stays Invalid on failure when no error callback is
                                                                // given.
                                                                var ec_result = ErrorCode.Invalid;
                                                                try
                                                                {
                                                                    var dd = GetImplementation(interfaceName, methodName);
                                                                    // The arguments are passed through unchanged, as the
                                                                    // object array the delegate expects.
                                                                    res = dd(args);

                                                                    var ldo = new LoggableComplexType(res);
                                                                    LocalLogger.Log(LogLevel.DEBUG, "Ermittelte Daten: ", interfaceName, methodName, ldo);
                                                                    ec_result = ErrorCode.OK;
                                                                }
                                                                catch(Exception e)
                                                                {
                                                                    LocalLogger.Catch(e, interfaceName, methodName, fc, ec, args);
                                                                    // The error callback translates the exception into
                                                                    // an ErrorCode, which is what fc receives in place
                                                                    // of the exception.
                                                                    if(ec != null)
                                                                    {
                                                                        ec_result = ec(e);
                                                                    }
                                                                    res = null;
                                                                }
                                                                finally
                                                                {
                                                                    // In finally so that fc runs on both the success and
                                                                    // the failure path, with null data on failure.
                                                                    if(fc != null)
                                                                    {
                                                                        fc(res, ec_result);
                                                                    }
                                                                }
                                                            });
            // If queuing fails, neither callback runs, so a synchronous caller waits until its
            // timeout fires.
            if(!isCalled)
            {
                LocalLogger.Log(LogLevel.ERROR, "Fehler beim Hinzufügen einer Aufgabe in den ThreadPool");
            }
            LocalLogger.Leave();
        }

        /// <summary>
        /// Collects public instance methods, inherited ones included, whose name matches methodName
        /// exactly and case-sensitively; an empty array means nothing matched.
        /// </summary>
        private MethodInfo[] GetFilteredMethods(Type input, string methodName)
        {
            LocalLogger.Enter(this, input, methodName);
            var filteredMethodInfo = new List<MethodInfo>();
            var foundMethods = input.FindMembers(MemberTypes.Method, BindingFlags.Public | BindingFlags.Instance, delegate(MemberInfo dmi, object filterObject)
                                                                                                                     {
                                                                                                                         var mi = dmi as MethodInfo;
                                                                                                                         return mi != null && mi.Name == (string)filterObject;
                                                                                                                     }, methodName);
            foreach(var mi in foundMethods)
            {
                filteredMethodInfo.Add(mi as MethodInfo);
            }
            var ret = filteredMethodInfo.ToArray();
            LocalLogger.Leave(ret);
            return ret;
        }

        #endregion

        #region Execution

        /// <summary>
        /// Completion signature: the result object plus the ErrorCode the call ended with.
        /// </summary>
        private delegate void FinishedCallback(object data, ErrorCode result);

        /// <summary>
        /// Maps a thrown exception to an ErrorCode; Invalid means the handler did not recognise it.
        /// </summary>
        private delegate ErrorCode ExceptionCallback(Exception ex);

        /// <summary>
        /// Queued warm-up call that returns its error code.
        /// </summary>
        private delegate ErrorCode InitialCacheDelegate();

        /// <summary>
        /// Last handler in each registered config's chain. A TimeoutException becomes
        /// CacheExecutionTimeout, which SyncFinishedCallback turns into NoHitInCacheError when the
        /// cache has no value; every other exception stays Invalid.
        /// </summary>
        private ErrorCode CustomErrorCodeHandler(Exception ex)
        {
            LocalLogger.Enter(this, ex);
            LocalLogger.Catch(ex, ex);
            ErrorCode retErrorCode = ErrorCode.Invalid;
            if(ex is TimeoutException)
            {
                retErrorCode = DataProcurementCacheErrorCode.CacheExecutionTimeout;
            }
            LocalLogger.Leave(retErrorCode, ex);
            return retErrorCode;
        }

        /// <summary>
        /// Branched je nachdem ob Cacheing gegeben ist
        /// </summary>
        private void BaseFinishedCallback<T>(string interfaceName, string methodName, Object data, ErrorCode fcec, CacheConfigDO cc, string cacheKey)
        {
            LocalLogger.Enter(this, interfaceName, methodName, data, fcec, cc, cacheKey);
            // The throttling hook runs after every completed call, successful or not, and before
            // the cache write.
            var cacheSlowdown = dpCacheControl as IDataProcurementCacheSlowdown;
            if(cacheSlowdown != null)
            {
                cacheSlowdown.DoCacheSlowdown(interfaceName + "." + methodName);
            }
            if(fcec == ErrorCode.OK)
            {
                LocalLogger.Progress(LogLevel.DEBUG, "Methodenaufruf erfolgreich");
                // Only non-null successful results are cached, so a null result leaves any earlier
                // entry untouched.
                if(cc.Cache && data != null)
                {
                    var element = new CacheElement<T>((T)data);
                    // Writes under the per-call key, which includes the arguments, so each
                    // argument combination has its own entry.
                    var retErrorCode = ((IDataProcurementCacheAdmin)dpCacheControl).SetCacheElement(cacheKey, element);
                    if(retErrorCode == ErrorCode.OK)
                    {
                        // Registration happens only after a successful write. A failure here is
                        // logged, but the call still counts as successful.
                        retErrorCode = dpCacheControl.RegisterForSerialization(cacheKey, new SerializationInfoDO(cc.Persistent, cc.NoCacheFatalError));
                        if(retErrorCode != ErrorCode.OK)
                        {
                            LocalLogger.Progress(LogLevel.WARN, "Methodenaufruf war erfolgreich, konnte jedoch nicht für Serialisierung registrieren");
                        }
                    }
                    else
                    {
                        LocalLogger.Progress(LogLevel.WARN, "Methodenaufruf war erfolgreich, konnte jedoch nicht in Cache schreiben");
                    }
                }
            }
            LocalLogger.Leave();
        }

        /// <summary>
        /// Completion handler for blocking calls: it caches a success through BaseFinishedCallback
        /// and turns the outcome into the result for Execute. On failure it serves the cached value
        /// with OK. Without one, a timeout yields NoHitInCacheError and any other failure passes on
        /// the mapped error code, with result at default in both cases.
        /// </summary>
        private ErrorCode SyncFinishedCallback<T>(out T result, string interfaceName, string methodName, Object data, ErrorCode fcec, CacheConfigDO cc, string cacheKey)
        {
            LocalLogger.Enter(this, interfaceName, methodName, data, fcec, cc, cacheKey);
            var retErrorCode = ErrorCode.Invalid;
            CacheElement<T> localResult = null;
            result = default(T);
            BaseFinishedCallback<T>(interfaceName, methodName, data, fcec, cc, cacheKey);
            if(fcec == ErrorCode.OK)
            {
                retErrorCode = ErrorCode.OK;
                // A successful null result leaves result at default(T).
                if(data != null)
                {
                    result = (T)data;
                }
            }
            else
            {
                // The fallback read happens regardless of cc.Cache; it finds something only if an
                // earlier call wrote this key.
                var retCache = ((IDataProcurementCacheAdmin)dpCacheControl).GetCacheElement(cacheKey, out localResult);
                if(retCache == ErrorCode.OK)
                {
                    LocalLogger.Progress(LogLevel.WARN, "Methodenaufruf schlug fehl, aber Wert im Cache gefunden", interfaceName, methodName, data, fcec, cc, cacheKey);
                    retErrorCode = ErrorCode.OK;
                    result = (T)localResult;
                }
                else
                {
                    if (fcec == DataProcurementCacheErrorCode.CacheExecutionTimeout)
                    {
                        LocalLogger.Progress(LogLevel.ERROR, "Methodenaufruf schlug mit Timeout fehl", interfaceName, methodName, data, fcec, cc, cacheKey);
                        retErrorCode = DataProcurementCacheErrorCode.NoHitInCacheError;
                        result = default(T);
                    }
                    else
                    {
                        LocalLogger.Progress(LogLevel.ERROR, "Methodenaufruf schlug mit definiertem ErrorCode fehl", interfaceName, methodName, data, fcec, cc, cacheKey);
                        retErrorCode = fcec;
                        result = default(T);
                    }
                }
            }
            LocalLogger.Leave(retErrorCode, interfaceName, methodName, data, fcec, cc, cacheKey);
            return retErrorCode;
        }

        /// <summary>
        /// Returns the method's result for these arguments, cached according to the method's
        /// config. Synchronous configs block until the call finishes or times out. Async configs
        /// return the cached value at once and refresh it in the background. Any exception thrown
        /// here yields Invalid with result at default.
        /// </summary>
        public ErrorCode Execute<T>(out T result, string interfaceName, string methodName, params object[] args)
        {
            LocalLogger.Enter(this, interfaceName, methodName, args);
            result = default(T);
            ErrorCode localRes = ErrorCode.Invalid;
            try
            {
                FinishedCallback finishedCallbackUpdate = null;
                FinishedCallback finishedCallbackSynchro = null;
                {
                    T localResult = default(T);
                    CacheConfigDO cc = null;
                    // The key depends on every argument, so calls that differ in any argument use
                    // separate cache entries and separate throttling state.
                    string cacheKey = CacheSupport.CalcKeyHash(interfaceName, methodName, args);
                    if(!cacheConfig.TryGetValue(interfaceName + "." + methodName, out cc))
                    {
                        cc = CacheConfigDO.DEFAULT;
                    }

                    // Walks the found config's handler chain in order and stops at the first code
                    // other than Invalid; if every handler returns Invalid, Invalid is the result.
                    ExceptionCallback exceptionCallback = delegate(Exception ex)
                    {
                        ErrorCode retEC = ErrorCode.Invalid;
                        foreach(CustomErrorCode d in cc.GetCustomErrorCode.GetInvocationList())
                        {
                            retEC = d(ex);
                            if(retEC != ErrorCode.Invalid)
                            {
                                break;
                            }
                        }
                        return retEC;
                    };

                    if(cc.Async)
                    {
                        if(finishedCallbackUpdate == null)
                        {
                            // Runs on the worker thread: caches the result, stamps the completion
                            // time and frees the key for the next refresh.
                            finishedCallbackUpdate = delegate(object dData, ErrorCode dec)
                            {
                                BaseFinishedCallback<T>(interfaceName, methodName, dData, dec, cc, cacheKey);
                                lastAsyncUpdate[cacheKey] = DateTime.Now;
                                asyncRunningList.Remove(cacheKey);
                                return;
                            };
                        }

                        var tlast = DateTime.MinValue;
                        var letsContinue = true;
                        //letzter Aufruf bestimmen
                        if(lastAsyncUpdate.TryGetValue(cacheKey, out tlast))
                        {
                            // Example: with MaxUpdateFrequency 30 and the last refresh finished 10
                            // seconds ago, 10 < 30, so no new call starts and the cached value is
                            // returned. The interval is measured from completion, not from start.
                            if(DateTime.Now - tlast < TimeSpan.FromSeconds(cc.MaxUpdateFrequency))
                            {
                                LocalLogger.Progress(LogLevel.DEBUG, "Methode wird zu häufig aufgerufen, alter Wert wird zurückgegeben", interfaceName, methodName, args);
                                letsContinue = false;
                            }
                        }
                        // Also skips when a refresh for this key has not finished yet, however
                        // long ago the previous one completed.
                        if(asyncRunningList.Contains(cacheKey))
                        {
                            LocalLogger.Progress(LogLevel.DEBUG, "Methode wird gerade schon aufgerufen, alter Wert wird zurückgegeben", interfaceName, methodName, args);
                            letsContinue = false;
                        }
                        if(letsContinue)
                        {
                            asyncRunningList.Add(cacheKey);
                            AsynchronousCall(interfaceName, methodName, finishedCallbackUpdate, exceptionCallback, args);
                        }

                        // The cache read does not wait for the refresh just started, so the call
                        // may return the value from before that refresh, or none.
                        if(cc.Cache)
                        {
                            CacheElement<T> inner = null;
                            var retCache = ((IDataProcurementCacheAdmin)dpCacheControl).GetCacheElement(cacheKey, out inner);
                            if(retCache == ErrorCode.OK)
                            {
                                LocalLogger.Progress(LogLevel.DEBUG, "Wert aus Cache ausgelesen");
                                localRes = ErrorCode.OK;
                                localResult = (T)inner;
                                var ldo = new LoggableComplexType(localResult);
                                LocalLogger.Log(LogLevel.DEBUG, "Ermittelte Cache-Daten: ", interfaceName, methodName, args, ldo);
                            }
                            else
                            {
                                // NoCacheFatalError decides whether an empty cache is an error or
                                // a successful default(T), e.g. on the very first async call for a
                                // key.
                                if(cc.NoCacheFatalError)
                                {
                                    LocalLogger.Progress(LogLevel.FATAL_ERROR, "Kein Wert im Cache gefunden -> Fataler Fehler", interfaceName, methodName, args);
                                    localRes = DataProcurementCacheErrorCode.NoHitInCacheError;
                                    localResult = default(T);
                                }
                                else
                                {
                                    LocalLogger.Progress(LogLevel.DEBUG, "Kein Wert im Cache gefunden, nicht notwendigerweise ein Fehler", interfaceName, methodName, args);
                                    localRes = ErrorCode.OK;
                                    localResult = default(T);
                                }
                            }
                        }
                        else
                        {
                            // Without caching, nothing is read back here and localRes stays
                            // Invalid.
                            LocalLogger.Progress(LogLevel.ERROR, "Asynchron ohne Cache kann nicht funktionieren", interfaceName, methodName, args);
                        }
                    }
                    else
                    {
                        if(finishedCallbackSynchro == null)
                        {
                            // Assigns localRes and localResult through the closure, from the
                            // worker thread or, on timeout, from SynchronousCall itself.
                            // SynchronousCall returns only after one of those has happened.
                            finishedCallbackSynchro = delegate(Object dData, ErrorCode dec)
                                                      {
                                                          localRes = SyncFinishedCallback(out localResult, interfaceName, methodName, dData, dec, cc,
                                                                                          cacheKey);
                                                      };
                        }

                        SynchronousCall(interfaceName, methodName, cc.Timeout, finishedCallbackSynchro, exceptionCallback, args);
                    }
                    // For async configs this is the cached value; for synchronous ones it is
                    // whatever the completion handler set.
                    result = localResult;
                }
            }
            catch(Exception e)
            {
                LocalLogger.Catch(e, interfaceName, methodName, args);
                LocalLogger.Log(LogLevel.ERROR, "Fehler durch geworfene Exception");
                localRes = ErrorCode.Invalid;
            }
            LocalLogger.Leave(localRes, interfaceName, methodName, args);
            return localRes;
        }

        #endregion
    }
}
