using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISystem : IIdentifiable
	{
		/// <summary>
		/// Does the file version correspond to AR3.1?
		/// </summary>
		bool AR31 { get; }
		/// <summary>
		/// Does the file version correspond to AR3.2?
		/// </summary>
		bool AR32 { get; }
		/// <summary>
		/// MsrVersion may be null. PncVectorLength and PncVectorOffset are the only settable
		/// members here.
		/// </summary>
		Nullable<Int64> MsrVersion { get; }
		string ToolName { get; }
		string ToolVersion { get; }
		Nullable<Int64> PncVectorLength { get; set; }
		Nullable<Int64> PncVectorOffset { get; set; }
	}
}
