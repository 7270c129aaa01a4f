namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40 {
    using System;
    using GenTool_CsAsrSystemDesc.Model40;

    /// <summary>
    /// Conversion class for DBC systems
    /// </summary>
    internal partial class DbcConverter : Converter {
        /// <summary>
        /// Returns the parent signal group name
        /// for the given signal name in the given i-PDU
        /// </summary>
        /// <param name="arISignalIPdu">The i-PDU</param>
        /// <param name="siName">The signal name</param>
        /// <returns>The parent signal group name</returns>
        private string getSignalGroupName(IISignalIPdu arISignalIPdu,
                                          string siName) {
            foreach (IISignalToIPduMapping s2ipm in arISignalIPdu.ISignalToIPduMappings) {
                // Mappings that carry no signal group are skipped.
                if (s2ipm.ISignalGroup != null) {
                    foreach (IISignal isi in s2ipm.ISignalGroup.ISignals) {
                        // Ordinal, case-sensitive match; if several groups list the name, the
                        // first group in mapping order wins.
                        if (isi.ShortName == siName) {
                            return s2ipm.ISignalGroup.ShortName;
                        }
                    }
                }
            }
            // An empty string, never null, means no group in this i-PDU holds the signal.
            return "";
        }
    }
}
