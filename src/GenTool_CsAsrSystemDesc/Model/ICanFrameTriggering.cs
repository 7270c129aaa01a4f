/*
 * A CAN frame triggering exposing its addressing mode and identifier as read-only values.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ICanFrameTriggering : IFrameTriggering, IIdentifiable, IExtractable
	{
		CanAddressingMode AddressingMode
		{
			get;
		}

                /// <summary>
                /// A required long, so every CAN triggering reports an identifier.
                /// </summary>
                long Identifier
		{
			get;
		}
	}
}
