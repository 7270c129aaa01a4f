namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// Wrapped signal-carrying PDU for the use in mode-dependent configurations.
	/// </summary>
	internal class ISignalIPduRefConditional : ArObject, IISignalIPduRefConditional
	{
		/// <summary>
		/// Holds only the PDU given at construction; it cannot be changed afterwards.
		/// </summary>
		private readonly IISignalIPdu iSignalIPdu;

		public ISignalIPduRefConditional(IISignalIPdu iSignalIPdu)
		{
			this.iSignalIPdu = iSignalIPdu;
		}

		/// <!-- method implementation IISignalIPduRefConditional -->
		public IISignalIPdu ISignalIPdu
		{
			get
			{
				return iSignalIPdu;
			}
		}
	}
}
