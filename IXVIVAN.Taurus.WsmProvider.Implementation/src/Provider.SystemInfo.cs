/*
 * Builds the system information from three IspiAgentService calls made through the
 * data-procurement cache: local language, software info and hardware info. The language has a
 * fallback that also sets the isFallbackLanguageOrBrand flag shared with GetDealerInfo. The other
 * two calls are required: a failure throws, so the catch returns Invalid and sysInfo stays null.
 */
using System;
using System.Globalization;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.SystemInfo.Interface;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public partial class Provider
    {
        #region GetSystemInfo

        /// <summary>
        /// Liefert die Systeminformationen
        /// </summary>
        /// <param name="sysInfo">Systeminformationen</param>
        /// <returns>
        /// OK, wenn Anfrage erfolgreich beantwortet wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode GetSystemInfo(out ISystemInfo sysInfo)
        {
            LocalLogger.Enter();

            ErrorCode errorCode = ErrorCode.Invalid;

            sysInfo = null;

            try
            {
                var wsmSystemInfo = new SystemInfoDO();


                // Sprache
                Language localLanguage = null;
                errorCode = this.dpCacheInstance.Execute(
                    out localLanguage,
                    "IspiAgentService",
                    "getLocalLanguage"
                    );

                if (errorCode == ErrorCode.OK)
                {
                    wsmSystemInfo.CurrentLanguage = localLanguage.id;

                    // A null or empty id is kept as it is. Otherwise every underscore becomes a
                    // hyphen, so de_DE turns into de-DE, the form CultureInfo expects.
                    if (!String.IsNullOrEmpty(wsmSystemInfo.CurrentLanguage))
                    {
                        // WSM-Sprache so formatieren, dass sie in .NET nutzbar ist, also 
                        // von de_DE auf de-DE umwandeln
                        wsmSystemInfo.CurrentLanguage = wsmSystemInfo.CurrentLanguage.Replace('_', '-');
                    }
                }
                else
                {
                    // Fallback when getLocalLanguage fails. With a mock backend it is logged only
                    // at Debug level; otherwise it is logged as a warning.
                    wsmSystemInfo.CurrentLanguage = @"en-GB";
                    LogLevel logLevel;
                    if (!isMockBackend)
                    {
                        logLevel = LogLevel.Warning;                        
                    }
                    else
                    {
                        logLevel = LogLevel.Debug;
                    }
                    LocalLogger.Log(logLevel,
                        string.Format(CultureInfo.InvariantCulture, "Rückfallsprache '{0}' gesetzt", wsmSystemInfo.CurrentLanguage)
                        );

                    // The flag stays set even if a later call in this method fails.
                    isFallbackLanguageOrBrand.Value = true;
                    // errorCode is overwritten by the next call anyway, so the fallback never
                    // decides the result.
                    errorCode = ErrorCode.OK;
                }


                // Jet-Transfer-Directory und PDF-Transfer-Directory
                SoftwareInfo4Istap localSWInfo = null;

                errorCode = this.dpCacheInstance.Execute(
                    out localSWInfo,
                    "IspiAgentService",
                    "getSoftwareInfo4Istap"
                    );

                if (errorCode == ErrorCode.OK)
                {
                    // The jet-stream transfer directory becomes the log transfer directory, and
                    // the PDF folder becomes the print transfer directory.
                    wsmSystemInfo.LogTransferDirectory = localSWInfo.jetStreamTransferDirectory;
                    wsmSystemInfo.PrintTransferDirectory = localSWInfo.pdfFolder;
                }
                else
                {
                    throw new InvalidOperationException("getSoftwareInfo4Istap Aufruf nicht erfolgreich");
                }


                // Hardwareplattform und Input-Devices
                HardwareInfo4Istap localHWInfo = null;

                // Hardware info is required like the software info. Its failure also throws and
                // discards everything gathered so far.
                errorCode = this.dpCacheInstance.Execute(
                    out localHWInfo,
                    "IspiAgentService",
                    "getHardwareInfo4Istap"
                    );
                if (errorCode == ErrorCode.OK)
                {
                    wsmSystemInfo.HardwarePlatform = localHWInfo.hardwarebasisversion;
                    // deviceType ISPS maps to the card reader and ISID to the ID card; any other
                    // value, including null, maps to OTG.
                    switch (localHWInfo.deviceType)
                    {
                        case "ISPS":
                            wsmSystemInfo.InputDevices = InputDeviceFlags.InputCardReader;
                            break;

                        case "ISID":
                            wsmSystemInfo.InputDevices = InputDeviceFlags.InputIDCard;
                            break;

                        default:
                            wsmSystemInfo.InputDevices = InputDeviceFlags.InputOTG;
                            break;
                    }
                }
                else
                {
                    throw new InvalidOperationException("getHardwareInfo4Istap Aufruf nicht erfolgreich");
                }

                // Assigned only after both required calls have succeeded.
                sysInfo = wsmSystemInfo;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode);

            return errorCode;
        }
        #endregion
    }
}
