/*
 * Splits a one-line query of the form COMMAND target FROM [CACHED] object [WHERE key IS value]
 * into its parts with one case-insensitive regular expression, for QueryOemInfo. Parse first sets
 * every out value to a default, so callers get defined values on failure, and it reports Invalid
 * when the text does not match.
 */
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WELTADOR.Taurus.DataProcurement.Support
{
    /// <summary>
    /// Parser zum QueryOemInfo.
    /// </summary>
    /// <remarks>
    /// OEM-Query, Beispiele:
    /// SELECT SystemExpirationDate FROM CacheDoDownload WHERE HasSoftwareOption IS OptionConstants.AC_COMPRESSOR
    /// PARSE IpodV2ExtendedData FROM CacheIPodV2Data
    /// GET IsFallbackLanguageOrBrand FROM *
    /// </remarks>
    public static class QueryOemParser
    {
        /// <summary>
        /// Regulärer Ausdruck für die Query
        /// </summary>
        private static Regex queryRegex = new Regex(@"^(\w+)\s(\*|[^\s]+)\sFROM\s(?:(CACHED)\s)?(\*|\w+)(?:\sWHERE\s(\w+)\sIS\s([^\s]+))?$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Queryfunktionen
        /// </summary>
        public enum QueryCommand { Select = 0, Parse = 1, Get = 2 };

        /// <summary>
        /// Parsen der Query
        /// </summary>
        /// <param name="query">query</param>
        /// <param name="command">command</param>
        /// <param name="targetObject">targetObject</param>
        /// <param name="targetProperty">targetProperty</param>
        /// <param name="cacheOnly">cacheOnly</param>
        /// <param name="restriction">restriction</param>
        /// <returns>Fehlercode</returns>
        public static ErrorCode Parse(string query, out QueryCommand command, out string targetObject, out string targetProperty, out bool cacheOnly, out KeyValuePair<string, string> restriction)
        {
            LocalLogger.Enter(query);

            ErrorCode rc = ErrorCode.Invalid;

            command = QueryCommand.Select;
            targetProperty = null;
            targetObject = null;
            cacheOnly = false;
            restriction = new KeyValuePair<string, string>(null, null);

            try
            {
                // Tokens must be separated by exactly one whitespace character, and nothing may
                // follow the last token; a null query throws and ends as Invalid.
                Match m = queryRegex.Match(query);

                if (m.Success)
                {
                    // The command word is matched to QueryCommand ignoring case, so select and
                    // SELECT both give Select; an unknown word such as DELETE passes the regex but
                    // makes Enum.Parse throw, which gives Invalid.
                    command = (QueryCommand)Enum.Parse(typeof(QueryCommand), m.Groups[1].Value, true);
                    targetProperty = m.Groups[2].Value;
                    string cachedOnly = m.Groups[3].Value;
                    cacheOnly = !string.IsNullOrEmpty(cachedOnly);
                    targetObject = m.Groups[4].Value;
                    // Without a WHERE clause these groups did not match and give empty strings
                    // rather than null, which QueryOemInfo treats as no restriction.
                    string restrKey = m.Groups[5].Value;
                    string restrVal = m.Groups[6].Value;
                    restriction = new KeyValuePair<string, string>(restrKey, restrVal);

                    rc = ErrorCode.OK;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, query);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", query);

                rc = ErrorCode.Invalid;
            }

            LocalLogger.Leave(rc, query);

            return rc;
        }


    }
}
