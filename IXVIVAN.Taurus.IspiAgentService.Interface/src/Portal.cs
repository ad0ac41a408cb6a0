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
	public class Portal : Bean {
		
		private  string idField 		 ;
		private  string nameField 		 ;
		private  string descriptionField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string id { 
			get { return idField ;}
			set {  idField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string name { 
			get { return nameField ;}
			set {  nameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  string description { 
			get { return descriptionField ;}
			set {  descriptionField = value;}
		}
	}
}
