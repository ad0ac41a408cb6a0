/*
 * Reads the dealer configuration file into a DealerInfoDO and hands it out through GetDealerInfo.
 * LoadConfig first validates the file against its schema with ConfigurationChecker, then fills the
 * object section by section through XPath queries. The only state shared between the two methods
 * is the Provider's dealerInfo field: LoadConfig sets it only once validation has passed and sets
 * it back to null on failure. GetDealerInfo reads that field without reloading, so it reports OK
 * only after Initialize has run LoadConfig successfully.
 */
using System;

using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Common.Configuration;

using System.IO;
using System.Xml;
using WELTADOR.Taurus.DealerInfo.Interface;
using System.Xml.XPath;
using System.Globalization;

namespace WELTADOR.Taurus.DealerInfoProvider.Implementation
{
    public partial class Provider
    {
        /// <summary>
        /// Gibt Informationen ueber den aktuellen Haendler
        /// </summary>
        /// <param name="dealerInfo">Haendlerinformationen</param>
        /// <returns>Ergebnis, ob die Haendlerinformationen fuer die aktuelle Konfiguration ueberhaupt bekannt sind</returns>
        public ErrorCode GetDealerInfo(out IDealerInfo dealerInfo)
        {
            const string methodName = "GetDealerInfo";
            LocalLogger.Enter(methodName);

            // The result depends only on the cached field, so calling this repeatedly never
            // touches the file again.
            ErrorCode errorCode = this.dealerInfo == null ? ErrorCode.Invalid : ErrorCode.OK;

            // The same instance is returned on every call, not a copy. It is null, and the result
            // Invalid, if LoadConfig failed or has never run.
            dealerInfo = this.dealerInfo;

            LocalLogger.Leave(errorCode);
            return errorCode;
        }

        /// <summary>
        /// Liest die Konfigurationsdatei ein
        /// </summary>
        /// <returns>
        /// Fehlercode
        /// </returns>
        private ErrorCode LoadConfig()
        {
            LocalLogger.Enter();

            ErrorCode errorCode = ErrorCode.Invalid;
            // The field is cleared first so that the early return after a failed validation leaves
            // it null, and GetDealerInfo then answers Invalid.
            dealerInfo = null;
            try
            {
                // The file is looked up in the cfg subfolder of the mirrored application path,
                // joined with a backslash separator.
                string fileName = Path.Combine(Pathfinder.MirroredApplicationPath, "cfg\\DealerInfo.xml");
                // Zuerst wird das XML-Schema validiert
                ConfigurationChecker checker = new ConfigurationChecker();
                ConfigurationErrorEntry[] results = null;
                // The individual error entries in results are not logged; only the file name goes
                // into the message below.
                if (!checker.IsValidConfigurationFile(fileName, out results))
                {
                    string errorMsg = string.Format(CultureInfo.InvariantCulture,
                        "Die Schemavalidierung der Konfigurationsdatei '{0}' ist fehlgeschlagen.", fileName);
                    LocalLogger.Log(LogLevel.Max, errorMsg);
                    return ErrorCode.Invalid;
                }

                // Created only after validation succeeds. An XPath or IO error further down drops
                // it again.
                dealerInfo = new DealerInfoDO();

                XmlDocument doc = new XmlDocument();
                // Without a resolver, XmlDocument does not fetch external DTDs or entities while
                // loading, so only the file itself is read.
                doc.XmlResolver = null;
                doc.Load(fileName);

                // No namespaces are added to this manager, so the XPath expressions below match
                // only element names without a namespace.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

                XmlNode tmpNode = doc.SelectSingleNode("/DealerInfo/DealerId", nsmgr);
                // InnerText concatenates all text inside the element, including the text of any
                // nested children.
                dealerInfo.DealerId = tmpNode.InnerText;

                tmpNode = doc.SelectSingleNode("/DealerInfo/DealerName", nsmgr);
                dealerInfo.DealerName = tmpNode.InnerText;

                tmpNode = doc.SelectSingleNode("/DealerInfo/BusinessRelationship", nsmgr);
                dealerInfo.BusinessRelationship = tmpNode.InnerText;

                tmpNode = doc.SelectSingleNode("/DealerInfo/CurrentUIBrand", nsmgr);
                dealerInfo.CurrentUIBrand = tmpNode.InnerText;

                XmlElement tmpElement = doc.SelectSingleNode("/DealerInfo/AddressInfo", nsmgr) as XmlElement;
                AddressInfoDO addressInfo = new AddressInfoDO();
                // GetAttribute returns an empty string, not null, when an attribute is absent, so
                // every address field is always a string.
                addressInfo.Street1 = tmpElement.GetAttribute("Street1");
                addressInfo.Street2 = tmpElement.GetAttribute("Street2");
                addressInfo.PostalCode = tmpElement.GetAttribute("PostalCode");
                addressInfo.Town1 = tmpElement.GetAttribute("Town1");
                addressInfo.Town2 = tmpElement.GetAttribute("Town2");
                addressInfo.Country = tmpElement.GetAttribute("Country");
                dealerInfo.Address = addressInfo;

                tmpElement = doc.SelectSingleNode("/DealerInfo/ContactInfo", nsmgr) as XmlElement;
                ContactInfoDO contactInfo = new ContactInfoDO();
                // Contact attributes follow the same rule: a missing attribute becomes an empty
                // string.
                contactInfo.Title = tmpElement.GetAttribute("Title");
                contactInfo.FirstName = tmpElement.GetAttribute("FirstName");
                contactInfo.LastName = tmpElement.GetAttribute("LastName");
                contactInfo.Department = tmpElement.GetAttribute("Department");
                contactInfo.Company = tmpElement.GetAttribute("Company");
                contactInfo.Voice = tmpElement.GetAttribute("Voice");
                contactInfo.Fax = tmpElement.GetAttribute("Fax");
                contactInfo.Email = tmpElement.GetAttribute("Email");
                contactInfo.Url = tmpElement.GetAttribute("Url");
                dealerInfo.Contact = contactInfo;

                // Each ContractInfo element directly under the root gives one entry, in document
                // order. If there are none, the result is an empty array, not null.
                XmlNodeList tmpContractNodeList = doc.SelectNodes("/DealerInfo/ContractInfo", nsmgr);
                IContractInfo[] contractInfoArray = new IContractInfo[tmpContractNodeList.Count];
                int i = 0;
                // The foreach casts every node to XmlElement. This works because the query selects
                // elements only.
                foreach (XmlElement contractInfoElement in tmpContractNodeList)
                {
                    ContractInfoDO contractInfo = new ContractInfoDO();
                    contractInfo.ContractId = contractInfoElement.GetAttribute("ContractId");
                    contractInfo.Brand = contractInfoElement.GetAttribute("Brand");
                    contractInfo.Product = contractInfoElement.GetAttribute("Product");
                    contractInfo.ContractType = contractInfoElement.GetAttribute("ContractType");
                    string startDateString = contractInfoElement.GetAttribute("StartDate");
                    DateTime startDate = DateTime.MinValue;
                    // TryParse uses the current culture. An absent attribute yields an empty
                    // string, which fails to parse, so the start date falls back to
                    // DateTime.MinValue.
                    if (DateTime.TryParse(startDateString, out startDate))
                    {
                        contractInfo.StartDate = startDate;
                    }
                    else
                    {
                        contractInfo.StartDate = DateTime.MinValue;
                    }

                    string endDateString = contractInfoElement.GetAttribute("EndDate");
                    DateTime endDate = DateTime.MaxValue;
                    // The end date falls back the other way: an absent or unparsable value becomes
                    // DateTime.MaxValue, so the range has no upper bound.
                    if (DateTime.TryParse(endDateString, out endDate))
                    {
                        contractInfo.EndDate = endDate;
                    }
                    else
                    {
                        contractInfo.EndDate = DateTime.MaxValue;
                    }

                    // i stays in range because the array was sized from the same node list's
                    // Count.
                    contractInfoArray[i] = contractInfo;
                    i++;
                }
                dealerInfo.Contracts = contractInfoArray;

                // BusinessHours entries are built like contracts, but Day, From and To are copied
                // as raw strings without any parsing.
                XmlNodeList tmpBusinessHoursNodeList = doc.SelectNodes("/DealerInfo/BusinessHours", nsmgr);

                IBusinessHours[] businessHoursArray = new IBusinessHours[tmpBusinessHoursNodeList.Count];

                int j = 0;
                foreach (XmlElement businessHoursElement in tmpBusinessHoursNodeList)
                {
                    BusinessHoursDO businessHours = new BusinessHoursDO();
                    businessHours.Day = businessHoursElement.GetAttribute("Day");
                    businessHours.From = businessHoursElement.GetAttribute("From");
                    businessHours.To = businessHoursElement.GetAttribute("To");
                    businessHoursArray[j] = businessHours;
                    j++;
                }
                dealerInfo.BusinessHours = businessHoursArray;

                // This is reached only after every section has been read without an exception.
                errorCode = ErrorCode.OK;
            }
            catch (XPathException ex)
            {
                // The error is logged and the field is dropped, so a partly filled object is never
                // exposed through GetDealerInfo.
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Max, "Fehler beim Lesen der Konfigurationdatei");
                errorCode = ErrorCode.Invalid;
                dealerInfo = null;
            }
            catch (IOException ex)
            {
                // An IOException from loading the file is handled the same way as an XPath error.
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Max, "Fehler beim Lesen der Konfigurationdatei");
                errorCode = ErrorCode.Invalid;
                dealerInfo = null;
            }

            // On the normal path and after a caught exception, the final result is logged before
            // it is returned.
            LocalLogger.Leave(errorCode);
            return errorCode;
        }
    }
}
