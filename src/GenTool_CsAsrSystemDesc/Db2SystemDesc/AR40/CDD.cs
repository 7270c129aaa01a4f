/*
 * Converts multiplexed CAN frames from a database into AUTOSAR system-description elements by
 * splitting each frame into one signal IPdu per selector value combination.
 * CreateMultiplexedPartIPdus builds the IPdus, their PDU triggerings and their signal mappings.
 * RegisterMultiplexedPartIPdusRxEcu and RegisterMultiplexedPartIPdusTxEcu later find those same
 * elements by rebuilding their names and attach ECU ports, and SetPduTimingAttributes finds them
 * by name to fill in transmission timing. Every method derives the names from the frame name plus
 * "_Mx" and hex selector codes, so the naming scheme is what ties them together, and the builder
 * must run first for a frame. Unmultiplexed signals all go into a single "<frame>_Mx" IPdu.
 */
using System;

using GenTool_CsAsrSystemDesc.Model40;
using Vector.COMdbLib;



namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    /// <summary>
    /// The class holds no data apart from its single instance, so every call works only on the
    /// converter and model objects passed to it.
    /// </summary>
    internal sealed class CDD
    {
        #region Singleton creation

        /// <summary>
        /// Created once by the static initializer; Instance hands out this one object.
        /// </summary>
        private static readonly CDD instance = new CDD();

        public static CDD Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Private so that Instance is the only way to obtain a CDD.
        /// </summary>
        private CDD() { }
        #endregion
        /// <summary>
        /// Walks the frame's mapped signals, skips selector signals, and places each remaining
        /// signal into every IPdu it can appear in. For each selector value, or each pair of outer
        /// and inner values when selectors are cascaded, it builds the IPdu name and looks the IPdu
        /// up. Only if the IPdu is absent does it create it, together with its "PT_" triggering and
        /// the selector signals carrying their codes; then it adds the data signal itself. A signal
        /// active under three selector values lands in three IPdus, and selectors are added once
        /// per IPdu however many data signals share it.
        /// </summary>
        public void CreateMultiplexedPartIPdus(DbcConverter converter, IAbstractCanCluster arCanCluster, ICanPhysicalChannel arCanPhysicalChannel, ICANFrame dbCanFrame, IUserDefinedIPdu arUserDefinedIPdu, SystemManager arSystemManager)
        {
            // With a cluster named "CAN1" and a frame named "Eng", IPdus are looked up and created
            // with the suffix "_oCAN1", and signals get "_oEng_oCAN1".
            string cosPduSuffix = "_o" + arCanCluster.ShortName;
            string cosSigSuffix = "_o" + dbCanFrame.Name + cosPduSuffix;

            // Every part IPdu gets the full frame byte count as its length, however many signals
            // it carries.
            long miLength = dbCanFrame.Bytecount;
            // Passes 255 when the cluster is J1939 and 0 otherwise; in the multiplexed branches
            // the created IPdu's MetaDataLength is then overwritten from the user-defined IPdu.
            long miMetaDataLength = arCanCluster.J1939 ? 255 : 0;

            // Selector signals are skipped here because they are added, with their level and code,
            // when each IPdu is first created.
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                // If not a switch signal and not muxed
                if (!dbMappedSignal.IsMultiplexor)
                {
                    ISignal dbSignal = dbMappedSignal.Signal;
                    if (dbSignal != null)
                    {
                        String sSigName = converter.getSignalName(dbCanFrame, dbSignal);
                        // Computed once per signal and reused for every IPdu the signal is placed
                        // in.
                        double? dSigInitValue = converter.getInitValue(dbSignal);

                        // If muxed, create IPdu for every distinct multiplexor value for every
                        // switch value in the case of cascaded multiplexers.
                        if (dbMappedSignal.IsMultiplexed)
                        {

                            IMappedSignal dbMxMappedSignal = dbMappedSignal.Multiplexor;
                            ISignal dbMxSignal = dbMxMappedSignal.Signal;
                            if (dbMxSignal != null)
                            {
                                String sMxSigName = converter.getSignalName(dbCanFrame, dbMxSignal);
                                // If the multiplexor signal is muxed i.e. we have cascaded multiplexers 
                                if (dbMxMappedSignal.IsMultiplexed)
                                {
                                    IMappedSignal dbMxMxMappedSignal = dbMxMappedSignal.Multiplexor;
                                    ISignal dbMxMxSignal = dbMxMxMappedSignal.Signal;
                                    if (dbMxMxSignal != null)
                                    {
                                        String sMxMxSigName = converter.getSignalName(dbCanFrame, dbMxMxSignal);
                                        // Create an IPdu for each switch value.
                                        foreach (long siMxMxValue in converter.getMultiplexorValues(dbMxMappedSignal))
                                        {
                                            // For an outer selector of at most 8 bits and value 1,
                                            // this gives "_Mx01".
                                            string cosPduSuffix2 = "_Mx" + getMultiplexorSuffix(dbMxMxSignal, siMxMxValue);

                                            // Create an IPdu for each multiplexor value.
                                            foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                                            {
                                                // Appending the inner code, for example 2, gives
                                                // "_Mx01x02", so the IPdu for frame "Eng" is
                                                // "Eng_Mx01x02"; the registration and timing methods
                                                // rebuild exactly this string.
                                                string cosPduSuffix3 = cosPduSuffix2 + "x" + getMultiplexorSuffix(dbMxSignal, siMxValue);

                                                String sISignalIPduName = dbCanFrame.Name + cosPduSuffix3;

                                                // A non-null result means an earlier signal of the
                                                // same frame already created this IPdu, so only the
                                                // data signal is added below.
                                                IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(sISignalIPduName, cosPduSuffix);

                                                string sTmpCosPduSuffix, sTmpCosSigSuffix;
                                                double? dTmpInitValue;
                                                string sTmpName;
                                                IPduTriggering arPduTriggering;

                                                // If the IPdu for the current frame and multiplexor value is not already present...
                                                // add headers and the multiplexor signals.
                                                if (arISignalIPdu == null)
                                                {
                                                    // If creation returns null, the continue skips this
                                                    // selector value, and the data signal is not placed
                                                    // for it.
                                                    arISignalIPdu = arSystemManager.CreateISignalIPdu("PDU", sISignalIPduName, cosPduSuffix, "", miLength, miMetaDataLength);
                                                    if (arISignalIPdu == null) continue;
                                                    // The new part IPdu takes its multiplexed-IPdu link,
                                                    // metadata length and J1939 requestable flag from
                                                    // the user-defined IPdu given by the caller.
                                                    arISignalIPdu.MultiplexedIPdu = arUserDefinedIPdu;
                                                    arISignalIPdu.MetaDataLength = arUserDefinedIPdu.MetaDataLength;
                                                    arISignalIPdu.J1939Requestable = arUserDefinedIPdu.J1939Requestable;

                                                    String sPdTrName = "PT_" + sISignalIPduName;
                                                    // The triggering name, "PT_" plus the IPdu name, is
                                                    // the key that the else branch below and the
                                                    // registration methods use to find it again.
                                                    arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(sPdTrName, "", arISignalIPdu);
                                                    if (arPduTriggering == null) continue;

                                                    sTmpName = sMxMxSigName + cosPduSuffix3;
                                                    dTmpInitValue = (double)siMxMxValue;
                                                    // The outermost selector gets level 1 and its code
                                                    // as init value, which createISignal also stores as
                                                    // the mapping's selector code.
                                                    createISignal(converter, arCanPhysicalChannel, arPduTriggering, arISignalIPdu, dbCanFrame, dbMxMxMappedSignal, 1,
                                                                  dTmpInitValue, sMxMxSigName, sTmpName, cosSigSuffix, arSystemManager);

                                                    sTmpName = sMxSigName + cosPduSuffix3;
                                                    dTmpInitValue = (double)siMxValue;
                                                    // The inner selector gets level 2 and its own code,
                                                    // so the IPdu carries both selectors before any data
                                                    // signal.
                                                    createISignal(converter, arCanPhysicalChannel, arPduTriggering, arISignalIPdu, dbCanFrame, dbMxMappedSignal, 2,
                                                                dTmpInitValue, sMxSigName, sTmpName, cosSigSuffix, arSystemManager);
                                                }
                                                else
                                                {
                                                    sTmpCosPduSuffix = "PT_" + sISignalIPduName;
                                                    // For an existing IPdu its triggering is reused; if
                                                    // that lookup fails, the data signal is not added
                                                    // for this value.
                                                    arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sTmpCosPduSuffix);
                                                    if (arPduTriggering == null)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                sTmpCosSigSuffix = sSigName + cosPduSuffix3;
                                                // Level 0 marks a plain data signal, so
                                                // createISignal sets no selector fields; the signal
                                                // name carries the IPdu suffix, for example
                                                // "Speed_Mx01x02".
                                                createISignal(converter, arCanPhysicalChannel, arPduTriggering, arISignalIPdu, dbCanFrame, dbMappedSignal, 0, dSigInitValue, sSigName, sTmpCosSigSuffix, cosSigSuffix, arSystemManager);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Create an IPdu for each multiplexor value.
                                    foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                                    {
                                        // Single-level case: a selector of at most 8 bits with
                                        // value 3 gives "_Mx03" and the IPdu "Eng_Mx03".
                                        string cosPduSuffix3 = "_Mx" + getMultiplexorSuffix(dbMxSignal, siMxValue);

                                        String sISignalIPduName = dbCanFrame.Name + cosPduSuffix3;

                                        IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(sISignalIPduName, cosPduSuffix);

                                        string sTmpCosPduSuffix, sTmpCosSigSuffix;
                                        double? dTmpInitValue;
                                        string sTmpName;
                                        IPduTriggering arPduTriggering;

                                        // If the IPdu for the current frame and multiplexor value is not already present...
                                        // add headers and the multiplexor signals.
                                        if (arISignalIPdu == null)
                                        {
                                            // Same creation sequence as in the cascaded case, with
                                            // only one selector.
                                            arISignalIPdu = arSystemManager.CreateISignalIPdu("PDU", sISignalIPduName, cosPduSuffix, "", miLength, miMetaDataLength);
                                            if (arISignalIPdu == null) continue;
                                            arISignalIPdu.MultiplexedIPdu = arUserDefinedIPdu;
                                            arISignalIPdu.MetaDataLength = arUserDefinedIPdu.MetaDataLength;
                                            arISignalIPdu.J1939Requestable = arUserDefinedIPdu.J1939Requestable;
                                            String sPdTrName = "PT_" + sISignalIPduName;
                                            arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(sPdTrName, "", arISignalIPdu);
                                            if (arPduTriggering == null) continue;

                                            sTmpName = sMxSigName + cosPduSuffix3;
                                            // The only selector here gets level 1 and its value as
                                            // code.
                                            dTmpInitValue = (double)siMxValue;
                                            createISignal(converter, arCanPhysicalChannel, arPduTriggering, arISignalIPdu, dbCanFrame, dbMxMappedSignal, 1,
                                                    dTmpInitValue, sMxSigName, sTmpName, cosSigSuffix, arSystemManager);
                                        }
                                        else
                                        {
                                            sTmpCosPduSuffix = "PT_" + sISignalIPduName;
                                            arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sTmpCosPduSuffix);
                                            if (arPduTriggering == null)
                                                continue;
                                        }
                                        sTmpCosSigSuffix = sSigName + cosPduSuffix3;
                                        createISignal(converter, arCanPhysicalChannel, arPduTriggering, arISignalIPdu, dbCanFrame, dbMappedSignal, 0, dSigInitValue, sSigName, sTmpCosSigSuffix, cosSigSuffix, arSystemManager);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // If there is no multiplexor, we create one IPdu with a dummy multiplexor.
                            // This is done because in AR the mux signal is required for IPdus even
                            // if there is no mux signal which is why need to create it with default
                            // value of 0. The IPdu CAN reception will then activate all IPdus for
                            // this frame and each one will be activated if the CERT CanTp writes
                            // the correct multiplexor. This is hacky, but it achieves the required
                            // effect.
                            String sISignalIPduName = dbCanFrame.Name + "_Mx";

                            // All unmultiplexed signals of the frame share this one IPdu, so only
                            // the first such signal reaches the creation branch.
                            IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(sISignalIPduName, cosPduSuffix);
                            IPduTriggering arPduTriggering;

                            // If the IPdu for the current frame is not already present...
                            // add headers and the multiplexor signal.
                            if (arISignalIPdu == null)
                            {
                                // Here creation copies only the multiplexed-IPdu link from the
                                // user-defined IPdu and adds no selector signal before the data
                                // signal.
                                arISignalIPdu = arSystemManager.CreateISignalIPdu("PDU", sISignalIPduName, cosPduSuffix, "", miLength, miMetaDataLength);
                                if (arISignalIPdu == null) continue;
                                arISignalIPdu.MultiplexedIPdu = arUserDefinedIPdu;
                                String sPdTrName = "PT_" + sISignalIPduName;
                                arPduTriggering = arCanPhysicalChannel.CreatePduTriggering(sPdTrName, "", arISignalIPdu);
                                if (arPduTriggering == null) continue;
                            }
                            else
                            {
                                String sPduTrName = "PT_" + sISignalIPduName;
                                arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPduTrName);
                                if (arPduTriggering == null) continue;
                            }
                            // The signal name gets the fixed "_Mx" suffix, for example "Speed_Mx".
                            String sTmpCosSigSuffix = sSigName + "_Mx";
                            createISignal(converter, arCanPhysicalChannel, arPduTriggering, arISignalIPdu, dbCanFrame, dbMappedSignal, 0, dSigInitValue, sSigName, sTmpCosSigSuffix, cosSigSuffix, arSystemManager);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formats the selector code as upper-case hex: at least two digits when the selector
        /// signal has at most 8 bits, and at least four otherwise. Code 10 gives "0A" for an 8-bit
        /// selector and "000A" for a 12-bit one.
        /// </summary>
        private String getMultiplexorSuffix(ISignal dbMultiplexorSignal, long selectorFieldCode)
        {
            return selectorFieldCode.ToString(dbMultiplexorSignal.Bitcount <= 8 ? "X2" : "X4");
        }

        /// <summary>
        /// Creates one signal, maps it into the IPdu at the database byte order and start position,
        /// then creates its signal triggering and links that to the PDU triggering. siMxLevel 0
        /// means a data signal, and 1 or 2 mark the outer or inner selector. Any step that yields
        /// null ends the method, leaving the elements of earlier steps in place without the later
        /// links.
        /// </summary>
        private void createISignal(DbcConverter converter, ICanPhysicalChannel arCanPhysicalChannel, IPduTriggering arPduTriggering, IISignalIPdu arISignalIPdu, ICANFrame dbCanFrame, IMappedSignal dbMappedSignal, long siMxLevel, double? siInitValue, string siName, string isName, string frSuffix, SystemManager arSystemManager)
        {
            ISignal dbSignal = dbMappedSignal.Signal;
            if (dbSignal == null)
                return;

            // isName is the IPdu-specific signal name and frSuffix the frame and cluster suffix,
            // while siName, the plain database name, is used for the mapping and the triggering.
            IISignal arISignal = converter.createISignal(dbCanFrame, dbSignal, siInitValue, isName, frSuffix, arSystemManager);
            if (arISignal == null)
                return;

            IISignalToIPduMapping arISignalToIPduMapping = converter.createISignalToIPduMapping(dbCanFrame, arISignalIPdu, siName, "", arISignal, converter.getByteOrder(dbMappedSignal), converter.getStartPosition(dbMappedSignal));
            if (arISignalToIPduMapping == null)
                return;

            // Only selectors get a selector level.
            if (siMxLevel != 0)
                arISignalToIPduMapping.SelectorFieldLevel = siMxLevel; 

            // For selectors the init value was set from a long code, so the cast returns that code
            // exactly; 2.0 becomes 2.
            if ((siMxLevel != 0) && siInitValue.HasValue)
                arISignalToIPduMapping.SelectorFieldCode = (long)siInitValue.Value;

            // The registration methods look the triggering up as "ST_" + signal name + "_o" + IPdu
            // name, so this name must keep the same form.
            String sISignalTrName = "ST_" + siName + "_o" + arISignalIPdu.ShortName;
            var arISignalTriggering = arCanPhysicalChannel.CreateISignalTriggering(sISignalTrName, "", arISignal);
            if (arISignalTriggering == null)
                return;

            // The registration methods later fetch this reference from the PDU triggering to
            // register the ECU on it.
            arPduTriggering.CreateISignalTriggeringRefConditional(arISignalTriggering);
        }

        /// <summary>
        /// Attaches a receiving ECU to the part IPdus built by CreateMultiplexedPartIPdus, for the
        /// frame's signals that the given node receives. It walks the same selector values to
        /// rebuild each IPdu name and finds the "PT_" triggering. The first time the connector sees
        /// an IPdu, it adds the IPdu references, an inbound IPdu port and signal ports for the
        /// selectors; each received data signal then gets its own inbound signal port. IPdus whose
        /// triggering cannot be found are skipped without notice.
        /// </summary>
        public void RegisterMultiplexedPartIPdusRxEcu(DbcConverter converter, ICanCommunicationConnector arCanCommunicationConnector, ICanPhysicalChannel arCanPhysicalChannel, ICANFrame dbCanFrame, ICANNode dbCanNode, SystemManager arSystemManager)
        {
            IEcuInstance arEcuInstance = arCanCommunicationConnector.Parent;
            // The cluster name is taken from the physical channel's grandparent in the model.
            string sClusterName = arCanPhysicalChannel.Parent.Parent.ShortName;
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                // Selectors are handled together with their IPdu below, and signals this node does
                // not receive create nothing.
                if (dbMappedSignal.IsMultiplexor || !converter.receivedByNode(dbMappedSignal, dbCanNode))
                    continue;
                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    continue;
                string sSiName = converter.getSignalName(dbCanFrame, dbSignal);
                if (dbMappedSignal.IsMultiplexed)
                {
                    IMappedSignal dbMxMappedSignal = dbMappedSignal.Multiplexor;
                    ISignal dbMxSignal = dbMxMappedSignal.Signal;
                    if (dbMxSignal == null)
                        continue;
                    string sMxSiName = converter.getSignalName(dbCanFrame, dbMxSignal);
                    if (dbMxMappedSignal.IsMultiplexed)
                    {
                        var dbMxMxMappedSignal = dbMxMappedSignal.Multiplexor;
                        ISignal dbMxMxSignal = dbMxMxMappedSignal.Signal;
                        if (dbMxMxSignal == null)
                            continue;
                        string sMxMxSiName = converter.getSignalName(dbCanFrame, dbMxMxSignal);
                        // Create an IPdu for each switch value.
                        foreach (long siMxMxValue in converter.getMultiplexorValues(dbMxMappedSignal))
                        {
                            string cosPduSuffix2 = "_Mx" + getMultiplexorSuffix(dbMxMxSignal, siMxMxValue);
                            // Create an IPdu for each multiplexor value.
                            foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                            {
                                string cosPduSuffix3 = cosPduSuffix2 + "x" + getMultiplexorSuffix(dbMxSignal, siMxValue);
                                string sIPduName = dbCanFrame.Name + cosPduSuffix3;
                                string sPtName = "PT_" + sIPduName;
                                IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPtName);
                                // The type check also guards the cast to IISignalIPdu below.
                                if (arPduTriggering == null || !(arPduTriggering.IPdu is IISignalIPdu))
                                    continue;
                                // For the IPdu "Eng_Mx03" this gives the port "PP_Eng_Mx03_Rx".
                                string sIPpName = "PP_" + sIPduName + "_Rx";
                                // A missing port marks the first received signal of this IPdu on
                                // this connector; later signals go straight to their own signal
                                // port, so selector ports are created once.
                                if (arCanCommunicationConnector.GetIPduPort(sIPpName) == null)
                                {
                                    converter.createISignalIPduRefConditionals(arEcuInstance, sClusterName, CommunicationDirection.In, (IISignalIPdu)arPduTriggering.IPdu, arSystemManager);
                                    createIPduPortRxEcu(arEcuInstance, arCanCommunicationConnector, arPduTriggering, sIPpName);
                                    createISignalPortRxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sMxMxSiName);
                                    createISignalPortRxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sMxSiName);
                                }
                                // Runs for every received data signal, also when the IPdu block
                                // above was skipped because the port already existed.
                                createISignalPortRxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sSiName);
                            }
                        }
                    }
                    else
                    {
                        // Create an IPdu for each multiplexor value.
                        foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                        {
                            string cosPduSuffix3 = "_Mx" + getMultiplexorSuffix(dbMxSignal, siMxValue);
                            string sIPduName = dbCanFrame.Name + cosPduSuffix3;
                            string sPtName = "PT_" + sIPduName;
                            IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPtName);
                            if (arPduTriggering == null || !(arPduTriggering.IPdu is IISignalIPdu))
                                continue;
                            string sIPpName = "PP_" + sIPduName + "_Rx";
                            if (arCanCommunicationConnector.GetIPduPort(sIPpName) == null)
                            {
                                converter.createISignalIPduRefConditionals(arEcuInstance, sClusterName, CommunicationDirection.In, (IISignalIPdu)arPduTriggering.IPdu, arSystemManager);
                                createIPduPortRxEcu(arEcuInstance, arCanCommunicationConnector, arPduTriggering, sIPpName);
                                createISignalPortRxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sMxSiName);
                            }
                            createISignalPortRxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sSiName);
                        }
                    }
                }
                else
                {
                    // Unmultiplexed signals are registered on the shared "<frame>_Mx" IPdu, which
                    // has no selector ports to add.
                    string sIPduName = dbCanFrame.Name + "_Mx";
                    string sPtName = "PT_" + sIPduName;
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPtName);
                    if (arPduTriggering == null || !(arPduTriggering.IPdu is IISignalIPdu))
                        continue;
                    string sIPpName = "PP_" + sIPduName + "_Rx";
                    if (arCanCommunicationConnector.GetIPduPort(sIPpName) == null)
                    {
                        converter.createISignalIPduRefConditionals(arEcuInstance, sClusterName, CommunicationDirection.In, (IISignalIPdu)arPduTriggering.IPdu, arSystemManager);
                        createIPduPortRxEcu(arEcuInstance, arCanCommunicationConnector, arPduTriggering, sIPpName);
                    }
                    createISignalPortRxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sSiName);
                }
            }
        }

        /// <summary>
        /// Creates the inbound IPdu port and registers the ECU on it, then attaches the port to the
        /// PDU triggering and registers the ECU on the triggering; if port creation fails, nothing
        /// is attached.
        /// </summary>
        private void createIPduPortRxEcu(IEcuInstance arEcuInstance, ICanCommunicationConnector arCanCommunicationConnector, IPduTriggering arPduTriggering, String ppName)
        {
            var arIPduPort = arCanCommunicationConnector.CreateIPduPort(ppName, "", CommunicationDirection.In);
            if (arIPduPort == null)
                return;

            arIPduPort.RegisterEcu(arEcuInstance);
            
            arPduTriggering.AddIPduPort(arIPduPort);
            arPduTriggering.RegisterEcu(arEcuInstance);
        }
        
        /// <summary>
        /// Creates an inbound signal port, for example "SP_Speed_oEng_Mx03_Rx", and registers the
        /// ECU on it. It then adds the port to the signal triggering "ST_Speed_oEng_Mx03" made by
        /// createISignal and registers the ECU on the PDU triggering's reference to that signal
        /// triggering. Each null result stops the method at that step.
        /// </summary>
        private void createISignalPortRxEcu(IEcuInstance arEcuInstance, ICanCommunicationConnector arCanCommunicationConnector, ICanPhysicalChannel arCanPhysicalChannel, IPduTriggering arPduTriggering, string ipName, string siName)
        {
            string sISignalPortName = "SP_" + siName + "_o" + ipName + "_Rx";
            var arISignalPort = arCanCommunicationConnector.CreateISignalPort(sISignalPortName, "", CommunicationDirection.In);
            if (arISignalPort == null)
                return;

            arISignalPort.RegisterEcu(arEcuInstance);

            String sISignalTrName = "ST_" + siName + "_o" + ipName;
            var arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(sISignalTrName);
            if (arISignalTriggering == null)
                return;

            arISignalTriggering.AddISignalPort(arISignalPort);

            var arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);
            if (arISignalTriggeringRefConditional == null)
                return;

            arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
        }
        
        /// <summary>
        /// Sending-side counterpart of the Rx method, with the same walk and naming but outbound
        /// ports and "_Tx" names. There is no filter by node, so every non-selector signal of the
        /// frame is registered for the ECU.
        /// </summary>
        public void RegisterMultiplexedPartIPdusTxEcu(DbcConverter converter, ICanCommunicationConnector arCanCommunicationConnector, ICanPhysicalChannel arCanPhysicalChannel, ICANFrame dbCanFrame, SystemManager arSystemManager)
        {
            IEcuInstance arEcuInstance = arCanCommunicationConnector.Parent;
            string sClusterName = arCanPhysicalChannel.Parent.Parent.ShortName;
            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor)
                    continue;

                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    continue;

                string sSiName = converter.getSignalName(dbCanFrame, dbSignal);
                if (dbMappedSignal.IsMultiplexed)
                {
                    IMappedSignal dbMxMappedSignal = dbMappedSignal.Multiplexor;
                    ISignal dbMxSignal = dbMxMappedSignal.Signal;
                    if (dbMxSignal == null)
                        continue;
                    string sMxSiName = converter.getSignalName(dbCanFrame, dbMxSignal);
                    if (dbMxMappedSignal.IsMultiplexed)
                    {
                        IMappedSignal dbMxMxMappedSignal = dbMxMappedSignal.Multiplexor;
                        ISignal dbMxMxSignal = dbMxMxMappedSignal.Signal;
                        if (dbMxMxSignal == null)
                            continue;
                        string sMxMxSiName = converter.getSignalName(dbCanFrame, dbMxMxSignal);
                        // Create an IPdu for each switch value.
                        foreach (long siMxMxValue in converter.getMultiplexorValues(dbMxMappedSignal))
                        {
                            string cosPduSuffix2 = "_Mx" + getMultiplexorSuffix(dbMxMxSignal, siMxMxValue);
                            // Create an IPdu for each multiplexor value.
                            foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                            {
                                string cosPduSuffix3 = cosPduSuffix2 + "x" + getMultiplexorSuffix(dbMxSignal, siMxValue);
                                string sIPduName = dbCanFrame.Name + cosPduSuffix3;
                                string sPtName = "PT_" + sIPduName;
                                IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPtName);
                                if (arPduTriggering == null || !(arPduTriggering.IPdu is IISignalIPdu))
                                    continue;
                                // For the IPdu "Eng_Mx03" this gives "PP_Eng_Mx03_Tx", distinct
                                // from the Rx port name.
                                string sIPpName = "PP_" + sIPduName + "_Tx";
                                // As in the Rx method, a missing port marks the first visit, so
                                // the references, IPdu port and selector signal ports are created
                                // once per IPdu and connector.
                                if (arCanCommunicationConnector.GetIPduPort(sIPpName) == null)
                                {
                                    converter.createISignalIPduRefConditionals(arEcuInstance, sClusterName, CommunicationDirection.Out, (IISignalIPdu)arPduTriggering.IPdu, arSystemManager);
                                    createIPduPortTxEcu(arEcuInstance, arCanCommunicationConnector, arPduTriggering, sIPpName);
                                    createISignalPortTxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sMxMxSiName);
                                    createISignalPortTxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sMxSiName);
                                }
                                createISignalPortTxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sSiName);
                            }
                        }
                    }
                    else
                    {
                        // Create an IPdu for each multiplexor value.
                        foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                        {
                            string cosPduSuffix3 = "_Mx" + getMultiplexorSuffix(dbMxSignal, siMxValue);
                            string sIPduName = dbCanFrame.Name + cosPduSuffix3;
                            string sPtName = "PT_" + sIPduName;
                            IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPtName);
                            if (arPduTriggering == null || !(arPduTriggering.IPdu is IISignalIPdu))
                                continue;
                            string sIPpName = "PP_" + sIPduName + "_Tx";
                            if (arCanCommunicationConnector.GetIPduPort(sIPpName) == null)
                            {
                                converter.createISignalIPduRefConditionals(arEcuInstance, sClusterName, CommunicationDirection.Out, (IISignalIPdu)arPduTriggering.IPdu, arSystemManager);
                                createIPduPortTxEcu(arEcuInstance, arCanCommunicationConnector, arPduTriggering, sIPpName);
                                createISignalPortTxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sMxSiName);
                            }
                            createISignalPortTxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sSiName);
                        }
                    }
                }
                else
                {
                    string sIPduName = dbCanFrame.Name + "_Mx";
                    string sPtName = "PT_" + sIPduName;
                    IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(sPtName);
                    if (arPduTriggering == null || !(arPduTriggering.IPdu is IISignalIPdu))
                        continue;
                    string sIPpName = "PP_" + sIPduName + "_Tx";
                    if (arCanCommunicationConnector.GetIPduPort(sIPpName) == null)
                    {
                        converter.createISignalIPduRefConditionals(arEcuInstance, sClusterName, CommunicationDirection.Out, (IISignalIPdu)arPduTriggering.IPdu, arSystemManager);
                        createIPduPortTxEcu(arEcuInstance, arCanCommunicationConnector, arPduTriggering, sIPpName);
                    }
                    createISignalPortTxEcu(arEcuInstance, arCanCommunicationConnector, arCanPhysicalChannel, arPduTriggering, sIPduName, sSiName);
                }
            }
        }

        /// <summary>
        /// Same steps as createIPduPortRxEcu, with an outbound port.
        /// </summary>
        private void createIPduPortTxEcu(IEcuInstance arEcuInstance, ICanCommunicationConnector arCanCommunicationConnector, IPduTriggering arPduTriggering, String ppName)
        {
            var arIPduPort = arCanCommunicationConnector.CreateIPduPort(ppName, "", CommunicationDirection.Out);
            if (arIPduPort == null)
                return;

            arIPduPort.RegisterEcu(arEcuInstance);
            arPduTriggering.AddIPduPort(arIPduPort);
            arPduTriggering.RegisterEcu(arEcuInstance);
        }
        
        /// <summary>
        /// Same steps as createISignalPortRxEcu, with an outbound port whose name ends in "_Tx".
        /// The signal triggering name it looks up has no direction part, so Rx and Tx ports attach
        /// to the same triggering.
        /// </summary>
        private void createISignalPortTxEcu(IEcuInstance arEcuInstance, ICanCommunicationConnector arCanCommunicationConnector, ICanPhysicalChannel arCanPhysicalChannel, IPduTriggering arPduTriggering, string ipName, string siName)
        {
            string sISignalPortName = "SP_" + siName + "_o" + ipName + "_Tx";
            var arISignalPort = arCanCommunicationConnector.CreateISignalPort(sISignalPortName, "", CommunicationDirection.Out);
            if (arISignalPort == null)
                return;

            arISignalPort.RegisterEcu(arEcuInstance);

            String sISignalTrName = "ST_" + siName + "_o" + ipName;
            var arISignalTriggering = arCanPhysicalChannel.GetISignalTriggering(sISignalTrName);
            if (arISignalTriggering == null)
                return;

            arISignalTriggering.AddISignalPort(arISignalPort);

            var arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);
            if (arISignalTriggeringRefConditional == null)
                return;

            arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
        }
        

        /// <summary>
        /// Reads each non-selector signal's send-type attributes and converts them to IPdu timing
        /// values in seconds. It writes these into every part IPdu the signal was placed in by
        /// CreateMultiplexedPartIPdus and sets the transfer property on the signal mapping. IPdus
        /// are found by rebuilding the same names, and missing IPdus are skipped. Because several
        /// signals share an IPdu, the first signal to supply a timing value fixes it, and
        /// setPduTiming checks later signals against it.
        /// </summary>
        public void SetPduTimingAttributes(DbcConverter converter, IAbstractCanCluster arCanCluster, ICANFrame dbCanFrame, SystemManager arSystemManager)
        {
            // The same suffix as at creation, needed to find the IPdus.
            string cosPduSuffix = "_o" + arCanCluster.ShortName;
            string cosSigSuffix = "_o" + dbCanFrame.Name + cosPduSuffix;

            foreach (IMappedSignal dbMappedSignal in dbCanFrame.MappedSignals)
            {
                if (dbMappedSignal.IsMultiplexor)
                    continue;

                ISignal dbSignal = dbMappedSignal.Signal;
                if (dbSignal == null)
                    continue;

                String sSigName = converter.getSignalName(dbCanFrame, dbSignal);

                DbcAttrSignal dbAttrSignal = converter.attributes.GetValues(dbSignal);

                // Null means not specified, and setPduTiming then leaves the corresponding part of
                // the timing untouched.
                double? timePeriod = null;
                double? timeOffset = null;
                long? siNrOfRepetition = null;
                double? cycleTimeFast = null;
                double? minimumDelay = null;

                // For Cyclic only the periodic part is filled.
                if (dbAttrSignal.GenSigSendType == SigSendType.Cyclic)
                {
                    // Attribute values are milliseconds, so a cycle time of 100 and a start delay
                    // of 20 become 0.1 and 0.02 seconds.
                    timePeriod = (double)dbAttrSignal.GenSigCycleTime / 1000;
                    timeOffset = (double)dbAttrSignal.GenSigStartDelayTime / 1000;
                }
                else if (dbAttrSignal.GenSigSendType == SigSendType.OnWrite || dbAttrSignal.GenSigSendType == SigSendType.OnChange)
                {
                    // A positive cycle time adds periodic sending on top of the event-driven
                    // sending.
                    if (dbAttrSignal.GenSigCycleTime > 0)
                    {
                        timePeriod = (double)dbAttrSignal.GenSigCycleTime / 1000;
                        timeOffset = (double)dbAttrSignal.GenSigStartDelayTime / 1000;
                    }
                    // Zero repetitions still count as set, so these send types always reach the
                    // timing update below.
                    siNrOfRepetition = (long)0;
                    cycleTimeFast = (double)0;
                }
                else if (dbAttrSignal.GenSigSendType == SigSendType.OnWriteWithRepetition || dbAttrSignal.GenSigSendType == SigSendType.OnChangeWithRepetition)
                {
                    if (dbAttrSignal.GenSigCycleTime > 0)
                    {
                        timePeriod = (double)dbAttrSignal.GenSigCycleTime / 1000;
                        timeOffset = (double)dbAttrSignal.GenSigStartDelayTime / 1000;
                    }
                    // The repetition count goes through the converter; the fast cycle time is
                    // converted to seconds like the others, so 10 becomes 0.01.
                    siNrOfRepetition = converter.getNumberOfRepetitions(dbAttrSignal.GenSigNrOfRepetition);
                    cycleTimeFast = (double)dbAttrSignal.GenSigCycleTimeFast / 1000;
                }
                else if (dbAttrSignal.GenSigSendType == SigSendType.IfActive)
                {
                    // These four send types are reported as illegal and leave all timing values
                    // null, so only a delay time can still cause an update.
                    converter.writeErrorSignalSendTypeIllegal(dbCanFrame, "IfActive", sSigName);
                }
                else if (dbAttrSignal.GenSigSendType == SigSendType.IfActiveWithRepetition)
                {
                    converter.writeErrorSignalSendTypeIllegal(dbCanFrame, "IfActiveWithRepetition", sSigName);
                }
                else if (dbAttrSignal.GenSigSendType == SigSendType.OnChangeAndIfActive)
                {
                    converter.writeErrorSignalSendTypeIllegal(dbCanFrame, "OnChangeAndIfActive", sSigName);
                }
                else if (dbAttrSignal.GenSigSendType == SigSendType.OnChangeAndIfActiveWithRepetition)
                {
                    converter.writeErrorSignalSendTypeIllegal(dbCanFrame, "OnChangeAndIfActiveWithRepetition", sSigName);
                }
                else if (!dbMappedSignal.IsMultiplexed)
                {
                    dbAttrSignal.GenSigSendType = SigSendType.OnWrite;
                    siNrOfRepetition = (long)0;
                    cycleTimeFast = (double)0;
                }

                // The delay time is optional and converted from milliseconds, so 50 becomes 0.05.
                if (dbAttrSignal.GenSigDelayTime != null)
                    minimumDelay = (double)dbAttrSignal.GenSigDelayTime.Value / 1000;

                // Nothing is written when no value was derived, so signals without timing leave
                // the IPdus as they are.
                if ((timePeriod != null) || ((siNrOfRepetition != null) || (minimumDelay != null)))
                {

                    // If not muxed
                    if (!dbMappedSignal.IsMultiplexed)
                    {
                        String sISignalIPduName = dbCanFrame.Name + "_Mx";
                        // All unmultiplexed signals share this IPdu, so their timings meet in one
                        // specification.
                        IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(sISignalIPduName, cosPduSuffix);

                        if (arISignalIPdu != null)
                        {
                            setPduTiming(arISignalIPdu, timePeriod, timeOffset, siNrOfRepetition, cycleTimeFast, minimumDelay);

                            // The mapping is found by the plain signal name given to it in
                            // createISignal, and the transfer property follows the send type,
                            // possibly the one reassigned above.
                            IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(sSigName);
                            if (arISignalToIPduMapping != null)
                                arISignalToIPduMapping.TransferProperty = converter.getTransferProperty(dbAttrSignal.GenSigSendType);
                        }
                    }
                    else
                    {
                        IMappedSignal dbMxMappedSignal = dbMappedSignal.Multiplexor;
                        ISignal dbMxSignal = dbMxMappedSignal.Signal;
                        if (dbMxSignal != null)
                        {
                            // If the multiplexor signal is muxed i.e. we have cascaded multiplexers 
                            if (dbMxMappedSignal.IsMultiplexed)
                            {
                                IMappedSignal dbMxMxMappedSignal = dbMxMappedSignal.Multiplexor;
                                ISignal dbMxMxSignal = dbMxMxMappedSignal.Signal;
                                if (dbMxMxSignal != null)
                                {
                                    // Create an IPdu for each switch value.
                                    foreach (long siMxMxValue in converter.getMultiplexorValues(dbMxMappedSignal))
                                    {
                                        string cosPduSuffix2 = "_Mx" + getMultiplexorSuffix(dbMxMxSignal, siMxMxValue);

                                        // Create an IPdu for each multiplexor value.
                                        foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                                        {
                                            string cosPduSuffix3 = cosPduSuffix2 + "x" + getMultiplexorSuffix(dbMxSignal, siMxValue);

                                            String sISignalIPduName = dbCanFrame.Name + cosPduSuffix3;
                                            IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(sISignalIPduName, cosPduSuffix);

                                            if (arISignalIPdu != null)
                                            {
                                                setPduTiming(arISignalIPdu, timePeriod, timeOffset, siNrOfRepetition, cycleTimeFast, minimumDelay);

                                                IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(sSigName);
                                                if (arISignalToIPduMapping != null)
                                                    arISignalToIPduMapping.TransferProperty = converter.getTransferProperty(dbAttrSignal.GenSigSendType);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Create an IPdu for each multiplexor value.
                                foreach (long siMxValue in converter.getMultiplexorValues(dbMappedSignal))
                                {
                                    string cosPduSuffix3 = "_Mx" + getMultiplexorSuffix(dbMxSignal, siMxValue);

                                    String sISignalIPduName = dbCanFrame.Name + cosPduSuffix3;
                                    IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(sISignalIPduName, cosPduSuffix);

                                    if (arISignalIPdu != null)
                                    {
                                        setPduTiming(arISignalIPdu, timePeriod, timeOffset, siNrOfRepetition, cycleTimeFast, minimumDelay);

                                        IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(sSigName);
                                        if (arISignalToIPduMapping != null)
                                            arISignalToIPduMapping.TransferProperty = converter.getTransferProperty(dbAttrSignal.GenSigSendType);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Takes the IPdu's first timing specification, creating one if there is none, and fills it
        /// in. The cyclic and repetition parts are written only if still empty; if one is already
        /// set to different values, the method returns at once and leaves the remaining parts
        /// unchanged. A first signal with 0.1 s sets the period, and a second with 0.2 s causes a
        /// return that touches neither repetitions nor minimum delay.
        /// </summary>
        private void setPduTiming(IISignalIPdu arISignalIPdu, double? timePeriod, double? timeOffset, long? numberOfRepetitions, double? repetitionPeriod, double? minimumDelay)
        {
            IIPduTiming arIPduTiming = arISignalIPdu.IPduTimingSpecifications.Count == 0 ? arISignalIPdu.CreateIPduTimingSpecification() : 
                                                                                           arISignalIPdu.IPduTimingSpecifications[0];
            if (arIPduTiming == null)
                return;

            // Period and offset are written together, so an offset is set only with its period.
            if (timePeriod != null && arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value == null)
            {
                arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value = timePeriod;
                arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value = timeOffset;
            }
            else if (timePeriod != null)
            {
                // Equal values fall through to the next part, and any difference stops here.
                if (arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value != timePeriod ||
                    arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value != timeOffset)
                    return;
            }

            // The event-controlled part follows the same rule: count and repetition period are
            // written as a pair and must match afterwards.
            if (numberOfRepetitions != null && arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions == null)
            {
                arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions = numberOfRepetitions;
                arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value = repetitionPeriod;
            }
            else if (numberOfRepetitions != null)
            {
                if (arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.NumberOfRepetitions !=  numberOfRepetitions ||
                    arIPduTiming.TransmissionModeTrueTiming.EventControlledTiming.RepetitionPeriod.Value != repetitionPeriod)
                    return;
            }

            // The minimum delay is filled when it is absent or zero, so the first non-zero delay
            // is kept and later ones are ignored.
            if (minimumDelay != null && (arIPduTiming.MinimumDelay == null || arIPduTiming.MinimumDelay.Value == 0))
            {
                arIPduTiming.MinimumDelay = minimumDelay;
            }
        }
    }
}
