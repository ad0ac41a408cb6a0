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
	public class PrintJobCatalog : Bean {
		
		private  PrintJob[] printJobsField 		 ;
		[System.Xml.Serialization.XmlArrayAttribute(Order=0)]
		[System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
		public  PrintJob[] printJobs { 
			get { return printJobsField ;}
			set {  printJobsField = value;}
		}
	}
}
