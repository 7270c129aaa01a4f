using System.Xml.Serialization;

namespace com.vector.licenselib.model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vector:schema:license")]
	public enum licenseVersion {
		
		[System.Xml.Serialization.XmlEnumAttribute("1.0")]
		Item10,
	}
}
