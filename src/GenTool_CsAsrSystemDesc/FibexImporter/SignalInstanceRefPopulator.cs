/*
 * Turns an ID-REF attribute into a signal instance through the SystemManager and attaches it to
 * the owner the constructor received. For an ExecuteConditionSignalTrigger, the instance fills
 * every signal state still mapped to null. For an ECU port it is added through AddSignalInstance.
 * For a PnSendConditionType it is appended to SignalTriggersOnValueChanged. For an included signal
 * it replaces SignalInstance. Each constructor sets only one owner, and other attributes go to the
 * base populator.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Collections.Generic;

    using FibexModel;

    internal class SignalInstanceRefPopulator : PropertyPopulator
    {
        /// <summary>
        /// Only the owner matching the constructor used is non-null; the setter tests each one in
        /// turn.
        /// </summary>
        private readonly ExecuteConditionSignalTrigger currentSignalTrigger;
        private readonly IECUPort currentECUPort;
        private readonly PnSendConditionType currentPnSendCondition;
        private readonly IIncludedSignal currentIncludedSignal;
        private readonly SystemManager systemManager;

        public SignalInstanceRefPopulator(ExecuteConditionSignalTrigger currentSignalTrigger, SystemManager systemManager)
        {
            this.currentSignalTrigger = currentSignalTrigger;
            this.systemManager = systemManager;
        }

        public SignalInstanceRefPopulator(IECUPort currentECUPort, SystemManager systemManager)
        {
            this.currentECUPort = currentECUPort;
            this.systemManager = systemManager;
        }

        public SignalInstanceRefPopulator(PnSendConditionType currentPnSendCondition, SystemManager systemManager)
        {
            this.currentPnSendCondition = currentPnSendCondition;
            this.systemManager = systemManager;
        }

        public SignalInstanceRefPopulator(IIncludedSignal currentIncludedSignal, SystemManager systemManager)
        {
            this.currentIncludedSignal = currentIncludedSignal;
            this.systemManager = systemManager;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    // The lookup happens once, before dispatch, and its result is shared by
                    // whichever branch applies.
                    ISignalInstance signalInstance = systemManager.GetSignalInstance(value);
                    if (this.currentSignalTrigger != null)
                    {
                        // the SIGNAL-STATEs read before are keyed without their signal instance yet
                        foreach (ExecuteConditionSignalState signalState in new List<ExecuteConditionSignalState>(this.currentSignalTrigger.SignalStatesAndInstances.Keys))
                        {
                            // Only states not yet bound take this instance. Example: with A mapped
                            // to X and B mapped to null, reading ref Y leaves A at X and sets B to
                            // Y.
                            if (this.currentSignalTrigger.SignalStatesAndInstances[signalState] == null)
                            {
                                this.currentSignalTrigger.SignalStatesAndInstances[signalState] = signalInstance;
                            }
                        }
                    }
                    if (this.currentECUPort != null)
                    {
                        this.currentECUPort.AddSignalInstance(signalInstance);
                    }
                    if (this.currentPnSendCondition != null)
                    {
                        this.currentPnSendCondition.SignalTriggersOnValueChanged.Add(signalInstance);
                    }
                    if (this.currentIncludedSignal != null)
                    {
                        // Unlike the port and send-condition branches, this one overwrites, so a
                        // later ref replaces an earlier one.
                        this.currentIncludedSignal.SignalInstance = signalInstance;
                    }
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
