/*
 * Assembles dealer information from several IspiAgentService operations run through the
 * data-procurement cache. GetDealerInfo calls, in this order, getContactPerson, getDealerDataBean,
 * GetBusinessHours (which runs getBusinessHours) and getLocalBrand, and copies their fields into
 * one DealerInfoDO. The first three are required: a non-OK result throws, the single catch turns
 * it into Invalid, and the out parameter stays null. Only the brand lookup has a fallback. That
 * fallback also sets the isFallbackLanguageOrBrand flag, which GetSystemInfo sets too and
 * QueryOemInfo reports. GetEnumStringByAttribute maps a Brand value to the XML name declared on
 * its enum member.
 */
using System;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Data;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DealerInfo.Interface;
using System.Globalization;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public partial class Provider
    {
        /// <summary>
        /// Liefert die Geschäftszeiten
        /// </summary>
        /// <param name="businessHours">Geschäftszeiten pro Tag</param>
        /// <returns>
        /// OK, wenn Anfrage erfolgreich beantwortet wurde,
        /// ansonsten Fehlercode
        /// </returns>
        private ErrorCode GetBusinessHours(out IBusinessHours[] businessHours)
        {
            LocalLogger.Enter();

            // Stays null on every failure path, including a non-OK code from the cache call, so
            // callers must check the returned code before using it.
            businessHours = null;

            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                BusinessHours wsmBusinessHours = null;
                // Always seven slots, indexed Monday (0) to Sunday (6). Each slot is created up
                // front, so a day the backend does not mention still comes back as an object with
                // its default values rather than as null.
                var wsmBusinessHoursDO = new BusinessHoursDO[7];

                for (int i = 0; i < wsmBusinessHoursDO.Length; i++)
                {
                    wsmBusinessHoursDO[i] = new BusinessHoursDO();
                }

                // A non-OK code from this call is returned unchanged, with businessHours left
                // null.
                errorCode = this.dpCacheInstance.Execute(
                    out wsmBusinessHours,
                    "IspiAgentService",
                    "getBusinessHours"
                    );

                if (errorCode == ErrorCode.OK)
                {
                    string fromString;
                    string toString;

                    // With no items, the seven default entries are still returned with OK.
                    if (wsmBusinessHours.items != null)
                    {
                        foreach (BusinessHourItem businessHourItem in wsmBusinessHours.items)
                        {
                            if (businessHourItem != null)
                            {
                                // In Stunden und Minuten umwandeln
                                long hours = businessHourItem.start / 60;
                                // start and end are minutes since midnight: start 510 gives hours
                                // 8 and minutes 30, formatted as "8:30". Only the minutes are
                                // padded to two digits, so the hour has no leading zero (545 gives
                                // "9:05").
                                int minutes = (int) (businessHourItem.start % 60);
                                fromString = hours + ":" + (minutes.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'));

                                // In Stunden und Minuten umwandeln
                                hours = businessHourItem.end / 60;
                                // end 1080 gives "18:00" the same way.
                                minutes = (int) (businessHourItem.end % 60);
                                toString = hours + ":" + (minutes.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'));

                                if (businessHourItem.days != null)
                                {
                                    // One item can cover several days, and each listed day gets
                                    // the same From/To strings. If a later item names a day again,
                                    // its times overwrite the earlier ones.
                                    foreach (string day in businessHourItem.days)
                                    {
                                        // Codes other than the seven two-letter ones below are
                                        // ignored, and that slot stays unchanged.
                                        switch (day)
                                        {
                                            case "MO":
                                                wsmBusinessHoursDO[0].Day = "Monday";
                                                wsmBusinessHoursDO[0].From = fromString;
                                                wsmBusinessHoursDO[0].To = toString;
                                                break;

                                            case "TU":
                                                wsmBusinessHoursDO[1].Day = "Tuesday";
                                                wsmBusinessHoursDO[1].From = fromString;
                                                wsmBusinessHoursDO[1].To = toString;
                                                break;

                                            case "WE":
                                                wsmBusinessHoursDO[2].Day = "Wednesday";
                                                wsmBusinessHoursDO[2].From = fromString;
                                                wsmBusinessHoursDO[2].To = toString;
                                                break;

                                            case "TH":
                                                wsmBusinessHoursDO[3].Day = "Thursday";
                                                wsmBusinessHoursDO[3].From = fromString;
                                                wsmBusinessHoursDO[3].To = toString;
                                                break;

                                            case "FR":
                                                wsmBusinessHoursDO[4].Day = "Friday";
                                                wsmBusinessHoursDO[4].From = fromString;
                                                wsmBusinessHoursDO[4].To = toString;
                                                break;

                                            case "SA":
                                                wsmBusinessHoursDO[5].Day = "Saturday";
                                                wsmBusinessHoursDO[5].From = fromString;
                                                wsmBusinessHoursDO[5].To = toString;
                                                break;

                                            case "SU":
                                                wsmBusinessHoursDO[6].Day = "Sunday";
                                                wsmBusinessHoursDO[6].From = fromString;
                                                wsmBusinessHoursDO[6].To = toString;
                                                break;
                                        }
                                    }
                                }
                            } // if (businessHourItem != null)
                        } // foreach (BusinessHourItem businessHourItem in wsmBusinessHours.items)
                    }

                    // The DO array is handed out as IBusinessHours[] without copying.
                    businessHours = wsmBusinessHoursDO;

                    errorCode = ErrorCode.OK;
                } // if (errorCode == ErrorCode.OK)
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode);

            return errorCode;
        }

        /// <summary>
        /// Liefert den String für die ENum Brand in der ISPIAgent-Library
        /// </summary>
        /// <param name="value">Wert der Brand</param>
        /// <returns>XmlEnumAttribute Name String</returns>
        private string GetEnumStringByAttribute(Brand value)
        {
            // Walks the public fields of the enum type. Each enum member is a static field whose
            // value equals the member, so the field whose value matches value is the member being
            // looked up.
            Type brandType = value.GetType();

            foreach (System.Reflection.FieldInfo field in brandType.GetFields())
            {
                object val = field.GetValue(value);

                if (Object.Equals(val, value))
                {
                    // Only the first custom attribute on the matched field is read and cast to
                    // XmlEnumAttribute. Its Name is the XML spelling used for that member.
                    Attribute[] attrs = Attribute.GetCustomAttributes(field);
                    for (int i = 0; i < attrs.Length; ++i)
                    {
                        var att = (System.Xml.Serialization.XmlEnumAttribute)attrs[i];

                        return att.Name;
                    }
                }
            }
            // Reached when no field matches or the matched field has no attributes. The caller
            // then keeps the enum member name.
            return String.Empty;
        }

        #region IDealerInfoProvider

        /// <summary>
        /// Liefert den Dealer-Infos
        /// </summary>
        /// <param name="dealerInfo">Dealer-Infos</param>
        /// <returns>
        /// OK, wenn Anfrage erfolgreich beantwortet wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode GetDealerInfo(out IDealerInfo dealerInfo)
        {
            LocalLogger.Enter();

            ErrorCode errorCode = ErrorCode.Invalid;

            // Assigned only at the very end, after all required calls have succeeded.
            dealerInfo = null;

            try
            {
                var dealerInfoDO = new DealerInfoDO();

                #region ContactPerson
                ContactPerson wsmContactPerson = null;

                // Contact person data is required. Any code other than OK is turned into an
                // exception, so the single catch below produces Invalid.
                errorCode = this.dpCacheInstance.Execute(
                    out wsmContactPerson,
                    "IspiAgentService",
                    "getContactPerson"
                    );

                if (errorCode == ErrorCode.OK)
                {
                    //Contact-Informationen 
                    var contact = new ContactInfoDO();
                    // The contact object is attached before its fields are filled, and the values
                    // are copied one to one without conversion.
                    dealerInfoDO.Contact = contact;

                    contact.LastName = wsmContactPerson.lastName;
                    contact.Email = wsmContactPerson.email;
                    contact.Voice = wsmContactPerson.voice;
                    contact.Fax = wsmContactPerson.fax;
                    contact.Company = wsmContactPerson.company;
                    contact.Department = wsmContactPerson.department;
                    contact.FirstName = wsmContactPerson.firstName;
                    contact.Title = wsmContactPerson.title;
                    contact.Url = wsmContactPerson.url;
                }
                else
                {
                    throw new InvalidOperationException("getContactPerson Aufruf nicht erfolgreich");
                }

                #endregion

                #region DealerMasterData
                DealerMasterData wsmDealerMasterData = null;

                // Master data is also required, and a failure throws like the contact call.
                errorCode = this.dpCacheInstance.Execute(
                    out wsmDealerMasterData,
                    "IspiAgentService",
                    "getDealerDataBean"
                    );

                if (errorCode == ErrorCode.OK)
                {
                    // WARNING: Here, only the FIRST outlet is set! In fact, there should
                    // only be on outlet available by definition

                    // Prüfe auf null
                    if (wsmDealerMasterData.distributionPartner != null &&
                        wsmDealerMasterData.distributionPartner.outlet != null &&
                        wsmDealerMasterData.distributionPartner.outlet.Length > 0)
                    {
                        // Only index 0 is used. With no partner or no outlets, Address,
                        // DealerName, DealerId, BusinessRelationship and Contracts all stay unset
                        // while the method still succeeds.
                        Outlet wsmDealerOutlet = wsmDealerMasterData.distributionPartner.outlet[0];

                        //Adress-Informationen
                        var addressInfo = new AddressInfoDO();
                        // Address is created even when the outlet has no address, so it is then an
                        // empty AddressInfoDO.
                        dealerInfoDO.Address = addressInfo;

                        //Prüfe auf null
                        if (wsmDealerOutlet.address != null)
                        {
                            addressInfo.Country = wsmDealerOutlet.address.country;
                            addressInfo.PostalCode = wsmDealerOutlet.address.postalCode;
                            addressInfo.Street1 = wsmDealerOutlet.address.street1;
                            addressInfo.Street2 = wsmDealerOutlet.address.street2;
                            addressInfo.Town1 = wsmDealerOutlet.address.town1;
                            addressInfo.Town2 = wsmDealerOutlet.address.town2;
                        }

                        //Name des Händlers
                        dealerInfoDO.DealerName = wsmDealerOutlet.name;

                        //Die ID des Händlers
                        dealerInfoDO.DealerId = wsmDealerMasterData.distributionPartner.distributionPartnerNumber;

                        //Geschäftsart
                        if (wsmDealerOutlet.businessRelationshipSpecified)
                        {
                            // The Specified flag follows the XML serializer convention for
                            // optional value-type fields. When it is false, the enum field carries
                            // no meaning, so the BusinessLineNotSpecified member name is used
                            // instead.
                            dealerInfoDO.BusinessRelationship = wsmDealerOutlet.businessRelationship.ToString();
                        }
                        else
                        {
                            dealerInfoDO.BusinessRelationship =
                                BusinessRelationship.BusinessLineNotSpecified.ToString();
                        }

                        #region contract

                        //Vertragsinformationen
                        if (wsmDealerOutlet.contract != null)
                        {
                            // The array length equals the number of backend contracts and is
                            // filled in the same order, so indices correspond one to one.
                            var tempContracts = new IContractInfo[wsmDealerOutlet.contract.Length];

                            dealerInfoDO.Contracts = tempContracts;

                            int tempContractsindex = 0;

                            foreach (var wsmContract in wsmDealerOutlet.contract)
                            {
                                var contractInfo = new ContractInfoDO();
                                // The slot is stored before its fields are set. Because the
                                // reference is shared, the later assignments still show up in the
                                // array.
                                tempContracts[tempContractsindex++] = contractInfo;

                                //Brand
                                if (wsmContract.brandSpecified)
                                {
                                    // Starts with the enum member name and replaces it with the
                                    // XML enum name when one is found, so the reported brand
                                    // matches the backend's serialized spelling.
                                    contractInfo.Brand = wsmContract.brand.ToString();
                                    //Brand-String aus dem Attribut der Enumeration holen
                                    var brandString = GetEnumStringByAttribute(wsmContract.brand);
                                    if (!String.IsNullOrEmpty(brandString))
                                    {
                                        contractInfo.Brand = brandString;
                                    }
                                }
                                else
                                {
                                    // Unspecified optional fields fall back to fixed defaults:
                                    // BrandNotSpecified here, BusinessLineDealerGroup for the
                                    // contract type and ProductAutomobiles for the product.
                                    contractInfo.Brand = Brand.BrandNotSpecified.ToString();
                                }

                                //ID des Vertrags
                                contractInfo.ContractId = wsmContract.internationalDealerNumber;

                                //Produkt
                                if (wsmContract.businessLineSpecified)
                                {
                                    contractInfo.ContractType = wsmContract.businessLine.ToString();
                                }
                                else
                                {
                                    contractInfo.ContractType = BusinessLine.BusinessLineDealerGroup.ToString();
                                }

                                if (wsmContract.endContractDateSpecified)
                                {
                                    contractInfo.EndDate = wsmContract.endContractDate;
                                }
                                else
                                {
                                    // A missing end date becomes DateTime.MaxValue and a missing
                                    // start date becomes DateTime.MinValue, so the contract reads
                                    // as open on both sides in date comparisons.
                                    contractInfo.EndDate = DateTime.MaxValue;
                                }

                                //Das Produkt für welches diese Sales-Organisation zuständig ist
                                if (wsmContract.productSpecified)
                                {
                                    contractInfo.Product = wsmContract.product.ToString();
                                }
                                else
                                {
                                    contractInfo.Product = Product.ProductAutomobiles.ToString();
                                }

                                if (wsmContract.startDateSpecified)
                                {
                                    contractInfo.StartDate = wsmContract.startDate;
                                }
                                else
                                {
                                    contractInfo.StartDate = DateTime.MinValue;
                                }
                            }
                        }

                        #endregion
                    }
                }
                else
                {
                    throw new InvalidOperationException("getDealerDataBean Aufruf nicht erfolgreich");
                }
                #endregion

                #region BusinessHours
                IBusinessHours[] businessHours = null;
                // Business hours are required, and any non-OK result from GetBusinessHours ends
                // the whole call with Invalid.
                errorCode = this.GetBusinessHours(out businessHours);

                if (errorCode == ErrorCode.OK)
                {
                    dealerInfoDO.BusinessHours = businessHours;
                }
                else
                {
                    throw new InvalidOperationException("GetBusinessHours Aufruf nicht erfolgreich");
                }

                #endregion

                #region CurrentUIBrand
                var wsmLocalBrand = "";

                // The local brand is the one optional call. On failure the fixed brand below is
                // used and the method continues.
                errorCode = this.dpCacheInstance.Execute(
                    out wsmLocalBrand,
                    "IspiAgentService",
                    "getLocalBrand");

                if (errorCode == ErrorCode.OK)
                {
                    dealerInfoDO.CurrentUIBrand = wsmLocalBrand;
                }
                else
                {
                    dealerInfoDO.CurrentUIBrand = "IXVIVANGroup";
                    LogLevel logLevel;
                    // With a mock backend the fallback is logged only at Debug level; otherwise it
                    // is logged as a warning.
                    if (!isMockBackend)
                    {
                        logLevel = LogLevel.Warning;                        
                    }
                    else
                    {
                        logLevel = LogLevel.Debug;
                    }
                    LocalLogger.Log(logLevel,
                    string.Format(CultureInfo.InvariantCulture, "Standardmarke '{0}' gesetzt", dealerInfoDO.CurrentUIBrand));

                    // This flag is shared with GetSystemInfo and read by QueryOemInfo for the
                    // property IsFallbackLanguageOrBrand. Nothing in this code sets it back to
                    // false, so it stays set once either fallback has been used.
                    isFallbackLanguageOrBrand.Value = true;
                    // Reset to OK so the fallback does not count as a failure.
                    errorCode = ErrorCode.OK;
                }
                #endregion

                dealerInfo = dealerInfoDO;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                // The exceptions thrown above for failed required calls end here, as does any
                // unexpected exception. The result is always Invalid, with dealerInfo null.
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception"); // Fehlermeldung kommt von Exception

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode);

            return errorCode;
        }
        #endregion
    }
}
