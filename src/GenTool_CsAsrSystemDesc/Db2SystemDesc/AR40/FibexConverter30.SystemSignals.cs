/*
 * Converts FIBEX signals and signal groups into system signals and system signal groups in the
 * target system manager. It makes two passes in a fixed order: all signals first, then the groups,
 * because group membership is resolved by looking up the system signals the first pass created.
 * Hidden items are skipped, and so are items whose name already exists. A signal that joins a
 * second group is logged as a warning, but it is still added.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{

    internal partial class FibexConverter30
    {
        #region Signals/SignalGroups

        public void CreateSystemSignals(GenTool_CsAsrSystemDesc.FibexModel.SystemManager fxSystemManager, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
        {
            foreach (GenTool_CsAsrSystemDesc.FibexModel.ISignal fxSignal in fxSystemManager.Signals)
            {
                // A name check against signals already in the manager means a repeated UniqueName
                // yields only one system signal, taken from the first visible FIBEX signal with
                // that name.
                if (!fxSignal.Hidden &&
                    arSystemManager.GetSystemSignal(fxSignal.UniqueName) == null)
                {
                    GenTool_CsAsrSystemDesc.Model40.ICompuMethod arCompuMethod = null;
                    GenTool_CsAsrSystemDesc.Model40.IUnit arUnit = null;
                    if (fxSignal.Coding != null)
                    {
                        string compuMethodName = makeValidCompuMethodName(fxSignal.Coding.ShortName);
                        // The compu method is looked up only when AR41_00043 is true. Otherwise it
                        // stays null, and so does the unit, even if the signal has a coding.
                        arCompuMethod = (arSystemManager.AR41_00043) ? arSystemManager.GetCompuMethod(compuMethodName) : null;
                        arUnit = (arCompuMethod != null) ? arCompuMethod.Unit : null;
                    }

                    GenTool_CsAsrSystemDesc.Model40.ISystemSignal arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, fxSignal.UniqueName, "", false, arCompuMethod, null, arUnit);
                    // A null result from CreateSystemSignal is skipped, so long name, description
                    // and PDU gap flag are copied only onto a signal that was actually created.
                    if (arSystemSignal != null)
                    {
                        copyLongNameAndDesc(fxSignal, arSystemSignal);
                        arSystemSignal.IsPduGapSignal = fxSignal.IsPduGapSignal;
                    }
                }
            }
            // This loop must run after the signal loop, since the lookup below finds only system
            // signals that already exist.
            foreach (GenTool_CsAsrSystemDesc.FibexModel.ISignalGroup fxSignalGroup in fxSystemManager.SignalGroups)
            {
                if (!fxSignalGroup.Hidden)
                {
                    string sigGroupName = getSignalGroupName(fxSignalGroup);
                    if (arSystemManager.GetSystemSignalGroup(sigGroupName) == null)
                    {
                        GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup arSystemSignalGroup = arSystemManager.CreateSystemSignalGroup(PACKAGE_SYSTEMSIGNAL, sigGroupName, "");
                        if (arSystemSignalGroup != null)
                        {
                            copyLongNameAndDesc(fxSignalGroup, arSystemSignalGroup);

                            foreach (GenTool_CsAsrSystemDesc.FibexModel.IOrderedSignal fxOrderedSignal in fxSignalGroup.OrderedSignals)
                            {
                                // An ordered signal is dropped without any message if it is
                                // hidden, has no signal, or its signal has no system signal (for
                                // example, because that signal was hidden).
                                if (!fxOrderedSignal.Hidden)
                                {
                                    GenTool_CsAsrSystemDesc.FibexModel.ISignal fxSignal = fxOrderedSignal.Signal;
                                    if (fxSignal != null)
                                    {
                                        GenTool_CsAsrSystemDesc.Model40.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                                        if (arSystemSignal != null)
                                        {
                                            addSystemSignal(arSystemSignalGroup, arSystemSignal);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void addSystemSignal(GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup arSystemSignalGroup, GenTool_CsAsrSystemDesc.Model40.ISystemSignal arSystemSignal)
        {
            // Only the first existing group is named in the warning, even when the signal already
            // belongs to several.
            if (arSystemSignal.SystemSignalGroups.Count > 0)
            {
                // A system signal that is specified to belong to more than one signal group
                // is reported; this may become an error in the future.
                GenTool_CsAsrSystemDesc.Logging.VConsole.WriteWarning("Signal group signal {0}.{1} is added to other signal group {2}",
                    arSystemSignal.SystemSignalGroups[0].ShortName, arSystemSignal.ShortName, arSystemSignalGroup.ShortName);
            }
            // The add runs whether or not the warning was written.
            arSystemSignalGroup.AddSystemSignal(arSystemSignal);
        }

        #endregion

    }
}
