namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://v3.dealer.beans.ibase.ixvivan.com")]
	public class Owner {
		public Owner() {
			this.ownerNumberField = "";
			this.nameField = "";
			this.registeredDistributionPartnerField = "";
		}
		
		private  DistributionPartner[] distributionPartnerField 	 ;
		private  string ownerNumberField 	 ;
		private  string nameField 	 ;
		private  string registeredDistributionPartnerField 	 ;
		private  string registeredOutletNumberField 	 ;
		[System.Xml.Serialization.XmlElementAttribute("distributionPartner", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public  DistributionPartner[] distributionPartner { 
			get { return this.distributionPartnerField ;}
			set {  this.distributionPartnerField = value;}
		}
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("")]
		public  string ownerNumber { 
			get { return this.ownerNumberField ;}
			set {  this.ownerNumberField = value;}
		}
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("")]
		public  string name { 
			get { return this.nameField ;}
			set {  this.nameField = value;}
		}
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("")]
		public  string registeredDistributionPartner { 
			get { return this.registeredDistributionPartnerField ;}
			set {  this.registeredDistributionPartnerField = value;}
		}
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
		public  string registeredOutletNumber { 
			get { return this.registeredOutletNumberField ;}
			set {  this.registeredOutletNumberField = value;}
		}
	}
}
