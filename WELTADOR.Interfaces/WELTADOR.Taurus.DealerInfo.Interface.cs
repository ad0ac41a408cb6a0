/*
 * Data about the current dealer. The interfaces expose only the business relationship, the
 * contracts and each contract's id, brand and product. The serializable data objects carry the
 * full record, with address, contact and opening hours. Consumers holding an IDealerInfo see none
 * of the extra fields without the concrete DealerInfoDO.
 */
using System;

namespace WELTADOR.Taurus.DealerInfo.Interface
{
    #region Interfaces

    /// <summary>
    /// Stammdaten des aktuellen Händlers.
    /// </summary>
    public interface IDealerInfo
    {
        string BusinessRelationship { get; }
        IContractInfo[] Contracts { get; }
    }

    /// <summary>
    /// Ein Vertrag des Händlers.
    /// </summary>
    public interface IContractInfo
    {
        string ContractId { get; }
        string Brand { get; }
        string Product { get; }
    }

    /// <summary>
    /// Öffnungszeiten an einem Tag.
    /// </summary>
    public interface IBusinessHours
    {
    }

    #endregion

    #region Data objects

    [Serializable]
    public class DealerInfoDO : IDealerInfo
    {
        public string DealerId { get; set; }
        public string DealerName { get; set; }
        public string BusinessRelationship { get; set; }
        public string CurrentUIBrand { get; set; }
        public AddressInfoDO Address { get; set; }
        public ContactInfoDO Contact { get; set; }
        /// <summary>
        /// Elements are IContractInfo; ContractType and the dates exist on ContractInfoDO only.
        /// </summary>
        public IContractInfo[] Contracts { get; set; }
        /// <summary>
        /// Typed by the empty IBusinessHours interface, so reading Day, From and To needs a cast to
        /// BusinessHoursDO.
        /// </summary>
        public IBusinessHours[] BusinessHours { get; set; }
    }

    [Serializable]
    public class AddressInfoDO
    {
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string PostalCode { get; set; }
        public string Town1 { get; set; }
        public string Town2 { get; set; }
        public string Country { get; set; }
    }

    [Serializable]
    public class ContactInfoDO
    {
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Department { get; set; }
        public string Company { get; set; }
        public string Voice { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
    }

    /// <summary>
    /// Unset dates default to DateTime.MinValue. That means "no start" for StartDate but not "no
    /// end" for EndDate, which must be set to MaxValue explicitly.
    /// </summary>
    [Serializable]
    public class ContractInfoDO : IContractInfo
    {
        public string ContractId { get; set; }
        public string Brand { get; set; }
        public string Product { get; set; }
        public string ContractType { get; set; }

        /// <summary>DateTime.MinValue: ohne Beginn.</summary>
        public DateTime StartDate { get; set; }

        /// <summary>DateTime.MaxValue: ohne Ende.</summary>
        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// Öffnungszeiten an einem Tag; From und To als Text, z.B. "7:30".
    /// </summary>
    [Serializable]
    public class BusinessHoursDO : IBusinessHours
    {
        public string Day { get; set; }
        /// <summary>
        /// Times are text, so comparing them compares text: "10:00" sorts before "7:30".
        /// </summary>
        public string From { get; set; }
        public string To { get; set; }
    }

    #endregion
}
