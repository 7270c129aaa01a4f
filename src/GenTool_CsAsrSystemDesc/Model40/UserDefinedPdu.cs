/*
 * Passes the name, suffix, description and length to Pdu unchanged and adds only a settable
 * CddType string, which is empty until set.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class UserDefinedPdu : Pdu, IUserDefinedPdu
	{
		private string cddType = "";
       
       
		public UserDefinedPdu(string  package, 
			string  shortName,
			string  suffix,
			string  desc,
			long length)
			: base( package, 
				shortName,
				suffix,
				desc,
				length)
		{

		}

		public string CddType { 
			get => cddType;
			set => cddType = value; }
	}
}
