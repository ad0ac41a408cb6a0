namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
	public class RegistrationInformationOffline : Bean {
		
		private  string hostnameField 		 ;
		private  Date regExpirField 		 ;
		private  string dealerTypeField 		 ;
		private  string salesTaxIdField 		 ;
		private  string dealerNameField 		 ;
		private  string dealerStreetField 		 ;
		private  string dealerStreet2Field 		 ;
		private  string dealerZipField 		 ;
		private  string dealerTownField 		 ;
		private  string dealerTown2Field 		 ;
		private  Phone dealerPhoneField 		 ;
		private  Phone dealerFaxField 		 ;
		private  ContactPerson contactPersonField 		 ;
		private  string additionalNotesField 		 ;
		private  Contract[] contractsField 		 ;
		private  DistributionPartner distributionPartnerField 		 ;
		private  string countryField 		 ;
		private  string businessLineField 		 ;
		private  Language[] systemLanguagesField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string hostname { 
			get { return hostnameField ;}
			set {  hostnameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  Date regExpir { 
			get { return regExpirField ;}
			set {  regExpirField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  string dealerType { 
			get { return dealerTypeField ;}
			set {  dealerTypeField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public  string salesTaxId { 
			get { return salesTaxIdField ;}
			set {  salesTaxIdField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public  string dealerName { 
			get { return dealerNameField ;}
			set {  dealerNameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public  string dealerStreet { 
			get { return dealerStreetField ;}
			set {  dealerStreetField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=6)]
		public  string dealerStreet2 { 
			get { return dealerStreet2Field ;}
			set {  dealerStreet2Field = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=7)]
		public  string dealerZip { 
			get { return dealerZipField ;}
			set {  dealerZipField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=8)]
		public  string dealerTown { 
			get { return dealerTownField ;}
			set {  dealerTownField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=9)]
		public  string dealerTown2 { 
			get { return dealerTown2Field ;}
			set {  dealerTown2Field = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=10)]
		public  Phone dealerPhone { 
			get { return dealerPhoneField ;}
			set {  dealerPhoneField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=11)]
		public  Phone dealerFax { 
			get { return dealerFaxField ;}
			set {  dealerFaxField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=12)]
		public  ContactPerson contactPerson { 
			get { return contactPersonField ;}
			set {  contactPersonField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=13)]
		public  string additionalNotes { 
			get { return additionalNotesField ;}
			set {  additionalNotesField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute("contracts", Order=14, IsNullable=true)]
		public  Contract[] contracts { 
			get { return contractsField ;}
			set {  contractsField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=15)]
		public  DistributionPartner distributionPartner { 
			get { return distributionPartnerField ;}
			set {  distributionPartnerField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=16)]
		public  string country { 
			get { return countryField ;}
			set {  countryField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=17)]
		public  string businessLine { 
			get { return businessLineField ;}
			set {  businessLineField = value;}
		}
		[System.Xml.Serialization.XmlArrayAttribute(Order=18)]
		public  Language[] systemLanguages { 
			get { return systemLanguagesField ;}
			set {  systemLanguagesField = value;}
		}
	}
}
