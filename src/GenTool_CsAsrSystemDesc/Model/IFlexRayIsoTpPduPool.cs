using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpPduPool
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpConnection > pduPool: REF
	/// </summary>
	public interface IFlexRayIsoTpPduPool : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > System Templates > FlexRay ISO/TP Connection > FlexRayIsoTpPduPool > instance ref: /flexRayPhysicalChannel/rxPduPool
		/// </summary>
		IFlexRayPhysicalChannel Parent { get; }

		/// <summary>
		/// N-PDUs are added one at a time, and no remove or contains method is declared.
		/// </summary>
		void AddNPdu(INPdu nPdu);
		List<INPdu> NPdus { get; }
	}
}
