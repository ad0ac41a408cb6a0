/*
 * Base plumbing for a data provider plugin: it finds the single cache-control plugin, gets its
 * cache, and lets derived classes register their methods with that cache under string keys.
 * Initialize must run first, because it fills dpCacheControl and dpCacheInstance and then calls
 * the RegisterCacheFunctions hook, which derived classes override to call RegisterForCaching. Each
 * successful registration also records the method's return type and names in namedKeyDict.
 * QueryOemInfo parses a text query and resolves its FROM name through namedKeyDict. It then
 * fetches the value from the cache, either as a stored element or by executing the registered
 * method, optionally picks one array element by a WHERE match, and finally walks a property path
 * or turns the object into a name/value dictionary.
 */
using WELTADOR.Argo.Application;
using WELTADOR.Common;
using WELTADOR.Common.Collections;
using WELTADOR.Common.Logger;
using WELTADOR.Common.Logger.Support;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace WELTADOR.Taurus.DataProcurement.Support
{
    /// <summary>
    /// Basisklasse für einen Datenversorger
    /// </summary>
    public abstract class AbstractBaseProvider : PluginBase,
        IDataProcurementProvider
    {
        /// <summary>
        /// Ein Helper, um ueberfluessige Schleifen beim QueryOem zu vermeiden ;)
        /// </summary>
        public class QueryHelper
        {
            /// <summary>
            /// Return type of the registered method; QueryOemInfo uses it as the generic argument
            /// when it invokes the cache's GetCacheElement or Execute by reflection.
            /// </summary>
            public readonly System.Type ReturnType;
            /// <summary>
            /// Interface and method names are handed back to the cache, either to calculate the key
            /// of a stored entry or to execute the registered method.
            /// </summary>
            public readonly string InterfaceName;
            public readonly string MethodName;

            public QueryHelper(System.Type rt, string iN, string mN)
            {
                ReturnType = rt;
                InterfaceName = iN;
                MethodName = mN;
            }
        }

        /// <summary>
        /// Cache-Control
        /// </summary>
        protected IDataProcurementCacheControl dpCacheControl;

        /// <summary>
        /// Daten-Cache
        /// </summary>
        protected IDataProcurementCache dpCacheInstance;

        /// <summary>
        /// Initialisierungsschritt des Providers
        /// </summary>
        /// <returns>Fehlercode</returns>
        public virtual ErrorCode Initialize()
        {
            LocalLogger.Enter();

            ErrorCode rc = ErrorCode.Invalid;

            try
            {
                IList<IDataProcurementCacheControl> list = new List<IDataProcurementCacheControl>();

                // The dispatcher assigns the out list with every IDataProcurementCacheControl
                // plugin it finds across all versions, so the list allocated above is replaced.
                rc = Dispatcher.QueryPlugins(null, SearchStrategy.AllVersions, out list);

                // Exactly one cache control is required; zero or several matches give Invalid
                // whatever QueryPlugins returned.
                if (list.Count == 1)
                {
                    dpCacheControl = list[0];

                    // RegisterCacheFunctions runs only once the cache instance is available,
                    // because registrations call AddImplementation on it; a failing
                    // GetCacheInstance code is returned as is.
                    if ((rc = dpCacheControl.GetCacheInstance(out dpCacheInstance)) == ErrorCode.OK)
                        rc = RegisterCacheFunctions();
                }
                else
                {
                    rc = ErrorCode.Invalid;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                rc = ErrorCode.Invalid;
            }

            LocalLogger.Leave(rc);

            return rc;
        }

        /// <summary>
        /// Start Cache-Initialisierung
        /// </summary>
        /// <returns>Fehlercode</returns>
        public virtual ErrorCode ExecuteInitialCaching()
        {
            LocalLogger.Enter();

            ErrorCode rc = ErrorCode.Invalid;

            try
            {
                // dpCacheInstance is set only by Initialize; called before that, the null
                // reference throws and the catch returns Invalid.
                rc = dpCacheInstance.ExecuteInitialCaching();
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                rc = ErrorCode.Invalid;
            }

            LocalLogger.Leave(rc);

            return rc;
        }

        #region Named keys
        /// <summary>
        /// NamedKey-Dictionary
        /// </summary>
        protected ThreadSafeDictionary<string, QueryHelper> namedKeyDict = new ThreadSafeDictionary<string, QueryHelper>();
        #endregion

        /// <summary>
        /// String eines Objektes mit Properties parsen - Methode für QueryOemInfo
        /// Name -> String der Eigenschaft, Value -> ToString des Properties
        /// </summary>
        /// <param name="inputValue">Das zu zerlegende Objekt</param>
        /// <returns>Das geparste Objekt</returns>
        private IDictionary<string, string> ParseProperties(object inputValue)
        {
            LocalLogger.Enter(inputValue);

            IDictionary<string, string> result = null;

            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // GetProperties without flags returns every public property; an indexed property
                // or a throwing getter lands in the catch, so the whole result becomes null rather
                // than partial.
                PropertyInfo[] pis = inputValue.GetType().GetProperties();

                foreach (PropertyInfo prop in pis)
                {
                    object val = prop.GetValue(inputValue, null);
                    // Null property values are stored as empty strings, so every read property
                    // name still appears in the dictionary.
                    string toString = string.Empty;
                    if (val != null)
                        toString = val.ToString();
                    dict.Add(prop.Name, toString);
                }

                result = dict;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                result = null;
            }

            LocalLogger.Leave(result, inputValue);
            return result;
        }

        /// <summary>
        /// Registriert die Provider-Funktionen für das Caching
        /// </summary>
        /// <returns>Fehlercode</returns>
        protected virtual ErrorCode RegisterCacheFunctions()
        {
            // The default hook registers nothing and succeeds; derived providers override it to
            // call RegisterForCaching, which Initialize only reaches after the cache instance
            // exists.
            return ErrorCode.OK;
        }

        /// <summary>
        /// Registrieren einer Provider-Methode für das Cache-Control
        /// </summary>
        /// <param name="config">DB-Datenstruktur</param>
        /// <param name="namedKey">Name für QueryOemInfo</param>
        /// <param name="implementation">Provider-Referenz</param>
        /// <param name="interfaceName">Interface der Provider-Methode</param>
        /// <param name="methodName">Methodenname</param>
        /// <param name="args">Initialparameter der Provider-Methode</param>
        /// <returns>Fehlercode</returns>
        protected ErrorCode RegisterForCaching(CacheConfigDO config, string namedKey, object implementation, string interfaceName, string methodName, params object[] args)
        {
            LocalLogger.Enter(config, namedKey, implementation, interfaceName, methodName, args);

            ErrorCode rc = ErrorCode.Invalid;
            try
            {
                // The cache is told first, and the named key is recorded only if it accepted the
                // implementation.
                rc = dpCacheInstance.AddImplementation(config, implementation, interfaceName, methodName, args);
                if (rc == ErrorCode.OK)
                {
                    // The method is looked up by name on the implementation's runtime type only to
                    // record its return type; a missing or ambiguous name throws and the catch
                    // gives Invalid.
                    MethodInfo mi = implementation.GetType().GetMethod(methodName);
                    namedKeyDict.Add(namedKey, new QueryHelper(mi.ReturnType, interfaceName, methodName));
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, config, namedKey, implementation, interfaceName, methodName, args);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", config, namedKey, implementation, interfaceName, methodName, args);

                rc = ErrorCode.Invalid;
            }

            LocalLogger.Leave(rc, config, namedKey, implementation, interfaceName, methodName, args);

            return rc;
        }

        /// <summary>
        /// Liefert den plugin name
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>Fehlercode</returns>
        public override ErrorCode QueryName(out string name)
        {
            name = Name;
            return ErrorCode.OK;
        }

        /// <summary>
        /// Der Daten-Procurement OEM-Query
        /// </summary>
        /// <param name="result">Ergebnis</param>
        /// <param name="query">OEM-Query-String</param>
        /// <param name="args">Parameter</param>
        /// <returns>Fehlercode</returns>
        public virtual ErrorCode QueryOemInfo<T>(out T result, string query, params object[] args)
        {
            LocalLogger.Enter(query, args);

            ErrorCode rc = DataProcurementProviderErrorCode.NoQueryAnswer;
            result = default(T);

            try
            {
                QueryOemParser.QueryCommand command;
                string targetObject, targetProperty;
                bool cacheOnly;
                KeyValuePair<string, string> restriction;

                // For SELECT Items[2].Name FROM CACHED Orders WHERE Id IS 5 the parser gives
                // command Select, property path Items[2].Name, object Orders, cacheOnly true and
                // restriction (Id, 5).
                rc = QueryOemParser.Parse(query, out command, out targetObject, out targetProperty, out cacheOnly, out restriction);

                if (rc == ErrorCode.OK)
                {
                    QueryHelper qH;
                    // The FROM name must equal a namedKey passed to RegisterForCaching; an unknown
                    // name answers NoQueryAnswer.
                    if (!namedKeyDict.TryGetValue(targetObject, out qH))
                    {
                        rc = DataProcurementProviderErrorCode.NoQueryAnswer;
                    }
                    else
                    {
                        object ob = null;

                        if (cacheOnly)
                        {
                            string hash = string.Empty;
                            // A CACHED query only reads a stored entry; its key is calculated from
                            // the registered interface and method names plus the caller's args.
                            rc = dpCacheInstance.CalculateKey(out hash, qH.InterfaceName, qH.MethodName, args);

                            if (rc == ErrorCode.OK)
                            {
                                // GetCacheElement is generic, so it is closed over the registered
                                // return type at run time; slot 1 of paramArray is its out
                                // parameter, which reflection writes back into the array after
                                // Invoke.
                                MethodInfo mi = dpCacheControl.GetType().GetMethod("GetCacheElement").MakeGenericMethod(qH.ReturnType);
                                object[] paramArray = new object[] { hash, null };

                                rc = (ErrorCode)mi.Invoke(dpCacheControl, paramArray);

                                if (rc == ErrorCode.OK)
                                {
                                    ob = paramArray[1];
                                    // A returned object with an Element property is unwrapped to
                                    // that property's value; other objects pass through unchanged.
                                    PropertyInfo element = ob.GetType().GetProperty("Element");
                                    if (element != null)
                                        ob = element.GetValue(ob, null);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the cache's generic Execute runs the registered method,
                            // with args passed as a single array argument; slot 0 receives its out
                            // result.
                            MethodInfo mi = dpCacheInstance.GetType().GetMethod("Execute").MakeGenericMethod(qH.ReturnType);
                            object[] paramArray = new object[] { null, qH.InterfaceName, qH.MethodName, args };
                            rc = (ErrorCode)mi.Invoke(dpCacheInstance, paramArray);

                            if (rc == ErrorCode.OK)
                            {
                                ob = paramArray[0];
                            }
                        }

                        if (rc == ErrorCode.OK)
                        {
                            //Restriction-Abfrage
                            object restrObj = ob;
                            // From here Invalid is the default, so a failed property path keeps
                            // Invalid; only a completed SELECT or PARSE sets OK.
                            rc = ErrorCode.Invalid;

                            // WHERE applies only when the value is an array: the first element
                            // whose named property's ToString equals the restriction text is
                            // chosen, e.g. Id IS 5 matches an element whose Id is the integer 5.
                            // Elements without that property are skipped, and if none match the
                            // whole array is kept; on a non-array value the restriction is
                            // ignored.
                            if (ob.GetType().IsArray && !string.IsNullOrEmpty(restriction.Key))
                            {
                                Array arr = (Array)ob;
                                foreach (object a in arr)
                                {
                                    var restrProp = a.GetType().GetProperty(restriction.Key);
                                    if (restrProp != null)
                                    {
                                        object val = restrProp.GetValue(a, null);
                                        if (val != null && val.ToString() == restriction.Value)
                                        {
                                            restrObj = a;
                                            break;
                                        }
                                    }

                                }
                            }

                            if (restrObj != null)
                            {

                                switch (command)
                                {
                                    case QueryOemParser.QueryCommand.Select:
                                        bool pathFailed = false;
                                        // A * selects the whole, possibly restricted, object.
                                        if (targetProperty != "*")
                                        {
                                            // Each dot-separated segment is a property name with
                                            // an optional [n] index; for Items[2].Name the first
                                            // segment reads Items and takes element 2, and the
                                            // second reads Name from that element.
                                            string[] props = targetProperty.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                                            foreach (var p in props)
                                            {
                                                var prop = p;
                                                // The pattern is not anchored, and a segment like
                                                // [0] gives an empty name, so only the index is
                                                // applied to the current object.
                                                var m = System.Text.RegularExpressions.Regex.Match(prop, @"([^\s]*)\[(\d+)\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                                int arrayIndex = -1;
                                                if (m.Success)
                                                {
                                                    arrayIndex = int.Parse(m.Groups[2].Value);
                                                    prop = m.Groups[1].Value;
                                                }

                                                if (!string.IsNullOrEmpty(prop))
                                                {
                                                    var objProp = restrObj.GetType().GetProperty(prop);
                                                    if (objProp != null)
                                                        restrObj = objProp.GetValue(restrObj, null);
                                                    else
                                                    {
                                                        pathFailed = true;
                                                        break;
                                                    }
                                                }

                                                // An index on a non-array value fails the path; an
                                                // out-of-range index throws and the catch returns
                                                // Invalid.
                                                if (arrayIndex != -1 && restrObj is Array)
                                                {
                                                    restrObj = (restrObj as Array).GetValue(arrayIndex);
                                                }
                                                else if (arrayIndex != -1)
                                                {
                                                    pathFailed = true;
                                                    break;
                                                }

                                            }
                                        }
                                        // A failed path leaves result at default and rc at
                                        // Invalid.
                                        if (pathFailed)
                                            break;

                                        // The cast to T throws if the selected value has another
                                        // type, and the catch turns that into Invalid.
                                        result = (T)restrObj;
                                        rc = ErrorCode.OK;
                                        break;
                                    case QueryOemParser.QueryCommand.Parse:
                                        // PARSE ignores the property part and returns the
                                        // name/value dictionary of the selected object, so T must
                                        // be a type that dictionary casts to.
                                        result = (T)ParseProperties(restrObj);
                                        rc = ErrorCode.OK;
                                        break;
                                    // GET is accepted by the parser but reaches this branch and
                                    // yields Invalid.
                                    default:
                                        result = default(T);
                                        rc = ErrorCode.Invalid;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, query, args);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", query, args);

                rc = ErrorCode.Invalid;
            }

            LocalLogger.Leave(rc, query, args);

            return rc;
        }

        /// <summary>
        /// Returned by QueryName as the plugin name.
        /// </summary>
        public abstract string Name { get; }

        public abstract int Weight { get; }
    }
}
