/*
 * Converts LIN data for Torronix, with names that may carry an "_ISig_" marker. The text from the
 * marker on is cut away to get system signal names, signal group names and routing signatures.
 * computeRoutingSignatures goes through every frame of the LIN bus. For signal frames with an
 * existing PDU, it sets a routing signature on each mapped signal that can be found, except update
 * signals.
 */
using System;
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal class LdfConverter4Torronix : LdfConverter
    {
        public LdfConverter4Torronix(string channelPostfix)
            : base(Oem.TorronixAb, channelPostfix)
        {
        }

        protected override void computeRoutingSignatures(ILINBus dbLinBus, ILinCluster arLinCluster, SystemManager arSystemManager)
        {
            // The "_o" prefix is part of the key used to look up the PDU and the signals.
            string arClusterName = "_o" + arLinCluster.ShortName;

            foreach (ILINFrame dbLinFrame in dbLinBus.LINFrames)
            {
                LdfConverter.MessageType msgType = getLinMessageType(dbLinFrame);

                string frameName = getFrameName(dbLinFrame);
                // arClusterName already starts with "_o", so frame "F" on cluster "L" gives
                // "_oF_oL".
                string arPduName = "_o" + frameName + arClusterName;

                if (msgType == MessageType.Sig)
                {
                    // The PDU lookup only serves as a check that the PDU exists; the signals are
                    // looked up by arPduName.
                    IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(frameName, arClusterName);

                    if (arISignalIPdu != null)
                    {
                        foreach (IMappedSignal dbMappedSignal in dbLinFrame.MappedSignals)
                        {
                            ISignal dbSignal = dbMappedSignal.Signal;

                            // Mapped entries with no signal, and update signals, get no routing
                            // signature.
                            if ((dbSignal != null) && !isUpdateSignal(dbSignal))
                            {
                                string signalName = getSignalName(dbLinFrame, dbSignal);
                                IISignal arISignal = arSystemManager.GetISignal(signalName, arPduName);
                                if (arISignal != null)
                                {
                                    // Only the text before the first "_ISig_" is kept, so
                                    // "Speed_ISig_2" becomes "Speed"; a name without the marker is
                                    // used whole.
                                    arISignal.RoutingSignature = signalName.Contains("_ISig_") ? signalName.Substring(0, signalName.IndexOf("_ISig_")) : signalName;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override string getSystemSignalName(ISignal dbSignal)
        {
            string signalName = getSignalName(dbSignal);
            if (!signalName.Contains("_ISig_"))
            {
                return signalName;
            }
            else
            {
                int idx = signalName.IndexOf("_ISig_");
                return signalName.Substring(0, idx);
            }
        }

        /// <summary>
        /// Cuts the channel postfix and one separator character from the name. The group name is
        /// the part before the first "__", with any "_ISig_" tail cut off. Example: postfix "CH1"
        /// and name "Grp_ISig_1__Sig_CH1" give "Grp". A name with no "__" gives "". If the name is
        /// shorter than the postfix plus one, Substring throws.
        /// </summary>
        protected override string getSystemSignalGroupName(ISignal dbSignal)
        {
            string localName;
            // With an empty postfix nothing is cut from the name.
            if (channelPostfix == "")
            {
                localName = dbSignal.Name;
            }
            else
            {
                localName = dbSignal.Name.Substring(0, dbSignal.Name.Length - channelPostfix.Length - 1);
            }

            if (!localName.Contains("__"))
            {
                return "";
            }

            int idx = localName.IndexOf("__");
            string sigGroupName = localName.Substring(0, idx);

            if (!sigGroupName.Contains("_ISig_"))
            {
                return sigGroupName;
            }
            else
            {
                idx = sigGroupName.IndexOf("_ISig_");
                return sigGroupName.Substring(0, idx);
            }
        }
    }
}
