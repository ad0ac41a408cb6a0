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
	public class Phone {
		public Phone() {
			this.countryCodeField = "";
			this.areaCodeField = "";
			this.localNumberField = "";
		}
		
		private  string countryCodeField 	 ;
		private  string areaCodeField 	 ;
		private  string localNumberField 	 ;
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("")]
		public  string countryCode { 
			get { return this.countryCodeField ;}
			set {  this.countryCodeField = value;}
		}
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("")]
		public  string areaCode { 
			get { return this.areaCodeField ;}
			set {  this.areaCodeField = value;}
		}
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("")]
		public  string localNumber { 
			get { return this.localNumberField ;}
			set {  this.localNumberField = value;}
		}
	}
}
