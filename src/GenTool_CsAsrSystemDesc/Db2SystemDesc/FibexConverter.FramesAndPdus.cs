/*
 * Builds frames and PDUs in the target Model.SystemManager from the frames of a
 * FibexModel.SystemManager. CreateFramesAndPdus first filters each source frame and creates one
 * target frame for it. It then branches on frame type: application-like frames become signal
 * I-PDUs (plain, or multiplexed with static and dynamic parts), Nm frames become NM PDUs and Tpl
 * frames become N-PDUs. Each PDU is mapped into the frame, and for signal PDUs I-signals are
 * mapped into the PDU. A signal group's position is written onto the shared
 * FibexModel.ISignalGroup the first time the group is seen, so any later frame carrying that group
 * must place it at the same bit position and byte order, or its instances are skipped. PDUs are
 * mostly looked up by name before creation, so frames sharing a group reuse one PDU; system
 * signals and signal groups are only looked up, never created, and a missing one leaves the
 * related I-signal out.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Resources;
using GenTool_CsAsrSystemDesc;
using GenTool_CsAsrSystemDesc.Model;

#endregion Using Directives

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter
    {
        #region Public Methods

        /// <summary>
        /// Handles each source frame independently. Any failed lookup or creation uses continue,
        /// which drops only the current frame or the current signal instance, so the target model
        /// is filled as far as the input allows.
        /// </summary>
        public virtual void CreateFramesAndPdus(FibexModel.SystemManager fxSystemManager, Model.SystemManager arSystemManager)
        {
            foreach (FibexModel.IFrame fxFrame in fxSystemManager.Frames)
            {
                // A frame without ByteLength is skipped, because the frame size and the full-frame
                // PDU lengths (8 × ByteLength bits) are taken from it.
                if (null == fxFrame.ByteLength)
                    continue;

                // Service and Nm frames, and Tpl frames that are neither FuncReq nor PhysReq, go
                // on only when Replicated. A replicated Service frame is then converted by the
                // application branch below.
                if (fxFrame.FrameType.HasValue && ((fxFrame.FrameType.Value == FibexModel.FrameType.Service) || (fxFrame.FrameType.Value == FibexModel.FrameType.Nm) || ((fxFrame.FrameType.Value == FibexModel.FrameType.Tpl) && !fxFrame.FuncReq && !fxFrame.PhysReq)) && !fxFrame.Replicated)
                    continue;

                // A frame already present under the same short name is not created again, so the
                // first source frame with a given name is the one that gets converted.
                if (null != arSystemManager.GetFrame(fxFrame.ShortName, ""))
                    continue;

                // Only the eight listed frame types go on. A frame with no FrameType is dropped
                // here, which is why FrameType.Value is read without a check further down.
                if (!fxFrame.FrameType.HasValue || ((fxFrame.FrameType.Value != FibexModel.FrameType.Application) && (fxFrame.FrameType.Value != FibexModel.FrameType.Bap) && (fxFrame.FrameType.Value != FibexModel.FrameType.Service) && (fxFrame.FrameType.Value != FibexModel.FrameType.Other) && (fxFrame.FrameType.Value != FibexModel.FrameType.Nm) && (fxFrame.FrameType.Value != FibexModel.FrameType.Tpl) && (fxFrame.FrameType.Value != FibexModel.FrameType.XcpPreConfigured) && (fxFrame.FrameType.Value != FibexModel.FrameType.XcpRuntimeConfigured)))
                    continue;

                // The frame is created before any of its PDUs, so a later failure leaves the frame
                // in the model without that PDU.
                Model.IFrame arFrame = arSystemManager.CreateFrame(PACKAGE_FRAME, fxFrame.ShortName, "", "", fxFrame.ByteLength.Value);
                if (null == arFrame)
                    continue;

                copyLongNameAndDesc(fxFrame, arFrame);

                // Every PDU-to-frame mapping uses this fixed byte order. The signals' own byte
                // order goes only into the I-signal-to-PDU mappings, through getByteOrder.
                Model.ByteOrder arFrameByteOrder = Model.ByteOrder.MostSignificantByteLast;

                // bitPosition stays 0 throughout this method, so every PDU-to-frame offset below
                // equals fxSignalBitPosition.
                long bitPosition = 0;

                // Application, Bap, Other, XCP and replicated Service frames produce signal
                // I-PDUs; Nm and Tpl frames are handled by the two branches after this one.
                if ((fxFrame.FrameType.Value == FibexModel.FrameType.Application) || (fxFrame.FrameType.Value == FibexModel.FrameType.Bap) || (fxFrame.FrameType.Value == FibexModel.FrameType.Service) || (fxFrame.FrameType.Value == FibexModel.FrameType.Other) || (fxFrame.FrameType.Value == FibexModel.FrameType.XcpPreConfigured) || (fxFrame.FrameType.Value == FibexModel.FrameType.XcpRuntimeConfigured))
                {
                    // Without a multiplexer, each signal group carried by the frame becomes its
                    // own signal I-PDU, named after the group.
                    if (0 == fxFrame.Multiplexers.Count)
                    {
                        // An instance lacking a bit position or byte order is skipped, and so is a
                        // signal listed under more than one ordered signal, since it has no single
                        // group PDU to go into.
                        foreach (FibexModel.ISignalInstance fxSignalInstance in fxFrame.SignalInstances)
                        {
                            if (null == fxSignalInstance.BitPosition)
                                continue;

                            if (null == fxSignalInstance.IsHighLowByteOrder)
                                continue;

                            FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
                            if ((null == fxSignal) || (fxSignal.OrderedSignals.Count > 1))
                                continue;

                            long fxSignalBitPosition = 0;

                            Model.ISignalIPdu arPdu = null;

                            if (0 != fxSignal.OrderedSignals.Count)
                            {
                                // The single ordered signal links the signal to its group
                                // (Parent), and that group is what becomes the PDU.
                                FibexModel.IOrderedSignal fxIOrderedSignal = fxSignal.OrderedSignals[0];

                                FibexModel.ISignalGroup fxIOrderedSignalParent = fxIOrderedSignal.Parent;

                                if (null == fxIOrderedSignal.BitPosition)
                                    continue;

                                if (fxIOrderedSignal.IsHighLowByteOrder != fxSignalInstance.IsHighLowByteOrder)
                                    continue;

                                if (null == fxIOrderedSignalParent.BitLength)
                                    continue;

                                // The signal's position in the frame minus its position inside the
                                // group gives the group's start in the frame. For example, an
                                // instance at bit 24 with an ordered signal at bit 8 gives 16.
                                fxSignalBitPosition = fxSignalInstance.BitPosition.Value - fxIOrderedSignal.BitPosition.Value;
                                long fxParentBitPosition = fxSignalBitPosition;
                                // For high-low byte order the bit index within the byte is
                                // mirrored by XOR 7, so 16 becomes 23 and 17 becomes 22. Only
                                // fxParentBitPosition is mirrored; the frame offset keeps the
                                // plain value of 16.
                                if (fxIOrderedSignal.IsHighLowByteOrder.Value)
                                    fxParentBitPosition ^= 7;

                                // The group object is shared by every frame, so the first instance
                                // that reaches it fixes its position, byte order and frame type. A
                                // later instance whose group would land at another position or
                                // order is skipped.
                                if (null == fxIOrderedSignalParent.BitPosition)
                                {
                                    fxIOrderedSignalParent.BitPosition = fxParentBitPosition;
                                    fxIOrderedSignalParent.IsHighLowByteOrder = fxIOrderedSignal.IsHighLowByteOrder;
                                    fxIOrderedSignalParent.FrameType = fxFrame.FrameType.Value;
                                }
                                else
                                {
                                    if (fxIOrderedSignalParent.BitPosition != fxParentBitPosition)
                                        continue;

                                    if (fxIOrderedSignalParent.IsHighLowByteOrder != fxIOrderedSignal.IsHighLowByteOrder)
                                        continue;
                                }

                                // The same "__" + group name is passed to CreateISignal for the
                                // group I-signal and for its member signals.
                                string arIPduName = "__" + fxIOrderedSignalParent.ShortName;
                                // The PDU is keyed by the group's short name, so a group carried
                                // in several frames gives one PDU mapped into each of those
                                // frames.
                                arPdu = arSystemManager.GetSignalIPdu(fxIOrderedSignalParent.ShortName, "");
                                if (null == arPdu)
                                {
                                    // PDU length is the group's BitLength, unlike the multiplexed
                                    // parts below, which span the whole frame.
                                    arPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, fxIOrderedSignalParent.ShortName, "", "", fxIOrderedSignalParent.BitLength.Value, false);
                                    if (null == arPdu)
                                        continue;

                                    // The new PDU starts in the frame at the group's unmirrored
                                    // offset, which is 16 in the example above.
                                    Model.IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arPdu.ShortName, "", arFrameByteOrder, arPdu, bitPosition + fxSignalBitPosition, null);
                                    if (null == arPduToFrameMapping)
                                        continue;

                                    // A hidden group still gets its PDU but no group I-signal; its
                                    // member signals are still mapped into the PDU further down.
                                    if (false == fxIOrderedSignalParent.Hidden)
                                    {
                                        string xmlSignalGroupName = getSignalGroupName(fxIOrderedSignalParent);
                                        Model.ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(xmlSignalGroupName);
                                        if (null == arSystemSignalGroup)
                                            continue;

                                        Model.IISignal arIISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, xmlSignalGroupName, arIPduName, "", arSystemSignalGroup);
                                        if (null == arIISignal)
                                            continue;

                                        // The group's offset inside the PDU is its stored position
                                        // minus its frame offset. That is 0 for low-high order,
                                        // and 23 − 16 = 7 in the high-low example, the mirrored
                                        // start bit of the PDU's first byte.
                                        arPdu.CreateISignalToIPduMapping(xmlSignalGroupName, "", getByteOrder(fxIOrderedSignalParent.IsHighLowByteOrder), arIISignal, fxIOrderedSignalParent.BitPosition.Value - fxSignalBitPosition, null);
                                    }
                                }
                                else
                                {
                                    // The PDU already exists from an earlier instance or frame, so
                                    // this looks up whatever is mapped into this frame at the
                                    // group's offset.
                                    Model.IPduToFrameMapping arPduToFrameMapping = arFrame.GetPduToFrameMapping(bitPosition + fxSignalBitPosition);
                                    if (null == arPduToFrameMapping)
                                    {
                                        // The first instance of an existing PDU's group in this
                                        // frame only adds the frame mapping; continue skips
                                        // mapping this signal. Later instances of the group in the
                                        // same frame find the mapping and go on to the duplicate
                                        // check.
                                        arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arPdu.ShortName, "", arFrameByteOrder, arPdu, bitPosition + fxSignalBitPosition, null);
                                        continue;
                                    }
                                    else
                                    {
                                        // A signal already mapped into the PDU under its short
                                        // name is not mapped a second time.
                                        Model.IISignalToIPduMapping arISignalToPduMapping = arPdu.GetISignalToIPduMapping(fxSignal.ShortName);
                                        if (null != arISignalToPduMapping)
                                            continue;
                                    }
                                }

                                // System signals are matched by UniqueName. A missing one leaves
                                // just this signal out, while the PDU and its group mapping
                                // remain.
                                Model.ISystemSignal arSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                                if (null != arSignal)
                                {
                                    Model.IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, arIPduName, "", arSignal);
                                    // The offset inside the PDU is the instance position minus the
                                    // group offset, which equals the ordered signal's own
                                    // BitPosition: 24 − 16 = 8 in the example.
                                    if (null != arISignal)
                                        arPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arISignal, fxSignalInstance.BitPosition.Value - fxSignalBitPosition, null);
                                }
                            }
                        }
                    }
                    else if (1 >= fxFrame.Multiplexers.Count)
                    {
                        // Count is non-zero in this branch, so the test means exactly one
                        // multiplexer. A frame with more than one keeps its frame but gets no PDU.
                        FibexModel.IMultiplexer fxMultiplexer = fxFrame.Multiplexers[0];
                        FibexModel.IMultiplexerSwitch fxSwitch = fxMultiplexer.Switch;
                        FibexModel.IMultiplexerData fxData = fxMultiplexer.Data;
                        // Both the switch and the data part need a position, byte order and
                        // length, otherwise the frame gets no PDU at all.
                        if ((null != fxSwitch) && (null != fxSwitch.BitPosition) && (null != fxSwitch.IsHighLowByteOrder) && (null != fxSwitch.BitLength) && !(null == fxData) && (null != fxData.BitPosition) && (null != fxData.IsHighLowByteOrder) && (null != fxData.BitLength))
                        {
                            // One multiplexed I-PDU per frame, named after the frame and spanning
                            // the whole frame (an 8-byte frame gives 64 bits). Its switch field
                            // takes the switch's byte order, length and position.
                            Model.IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.CreateMultiplexedIPdu(PACKAGE_PDU, fxFrame.ShortName, "", "", 8 * fxFrame.ByteLength.Value, getByteOrder(fxSwitch.IsHighLowByteOrder), fxSwitch.BitLength.Value, fxSwitch.BitPosition.Value);
                            if (null != arMultiplexedIPdu)
                            {
                                // Mapped at offset 0, because the multiplexed PDU covers the
                                // entire frame.
                                Model.IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arMultiplexedIPdu.ShortName, "", arFrameByteOrder, arMultiplexedIPdu, bitPosition, null);
                                if (null != arPduToFrameMapping)
                                {
                                    foreach (FibexModel.ISignalInstance fxSignalInstance in fxFrame.SignalInstances)
                                    {
                                        if (null == fxSignalInstance.BitPosition)
                                            continue;

                                        if (null == fxSignalInstance.IsHighLowByteOrder)
                                            continue;

                                        FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
                                        if ((null == fxSignal) || (fxSignal.OrderedSignals.Count > 1))
                                            continue;

                                        // Unlike the non-multiplexed path, an instance whose
                                        // system signal is missing is skipped before any part or
                                        // PDU is built for it.
                                        Model.ISystemSignal arSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                                        if (null == arSignal)
                                            continue;

                                        long fxSignalBitPosition = 0;
                                        {
                                            // An instance with a SubFrame belongs to the dynamic
                                            // alternative for that subframe's switch code. An
                                            // instance without one belongs to the static part.
                                            FibexModel.ISubFrame fxSubFrame = fxSignalInstance.SubFrame;
                                            if (null != fxSubFrame)
                                            {
                                                Model.IISignal arIISignal;
                                                string arIPduName = "__" + fxSubFrame.ShortName;
                                                // A SubFrame without a SwitchCode is not mapped
                                                // anywhere.
                                                if (null != fxSubFrame.SwitchCode)
                                                {
                                                    long arDynamicPartAlternativeSwitchCode = fxSubFrame.SwitchCode.Value;

                                                    Model.IDynamicPart arDynamicPart = arMultiplexedIPdu.DynamicPart;
                                                    // The dynamic part is created by the first subframe
                                                    // instance that reaches here, and it is shared by
                                                    // all alternatives of the frame.
                                                    if (null == arDynamicPart)
                                                    {
                                                        arDynamicPart = arMultiplexedIPdu.CreateDynamicPart();
                                                        if (null == arDynamicPart)
                                                            continue;
                                                    }

                                                    Model.ISignalIPdu arSignalIPdu;
                                                    // There is one alternative per switch code. Only the
                                                    // first instance for a code builds it; later
                                                    // instances reuse its I-PDU and skip the group
                                                    // checks.
                                                    Model.IDynamicPartAlternative arDynamicPartAlternative = arDynamicPart.GetDynamicPartAlternative(arDynamicPartAlternativeSwitchCode);
                                                    if (null == arDynamicPartAlternative)
                                                    {
                                                        if (0 == fxSignal.OrderedSignals.Count)
                                                            continue;

                                                        FibexModel.IOrderedSignal fxIOrderedSignal = fxSignal.OrderedSignals[0];
                                                        FibexModel.ISignalGroup fxIOrderedSignalParent = fxIOrderedSignal.Parent;

                                                        if (null == fxIOrderedSignal.BitPosition)
                                                            continue;

                                                        if (fxIOrderedSignal.IsHighLowByteOrder != fxSignalInstance.IsHighLowByteOrder)
                                                            continue;

                                                        if (null == fxIOrderedSignalParent.BitLength)
                                                            continue;

                                                        // Here the XOR is applied to fxSignalBitPosition
                                                        // itself, and the mirrored value is what is stored
                                                        // on the group and compared. The non-multiplexed
                                                        // branch instead keeps the unmirrored value
                                                        // separate.
                                                        fxSignalBitPosition = fxSignalInstance.BitPosition.Value - fxIOrderedSignal.BitPosition.Value;
                                                        if (fxIOrderedSignal.IsHighLowByteOrder.Value)
                                                            fxSignalBitPosition ^= 7;

                                                        if (null == fxIOrderedSignalParent.BitPosition)
                                                        {
                                                            fxIOrderedSignalParent.BitPosition = fxSignalBitPosition;
                                                            fxIOrderedSignalParent.IsHighLowByteOrder = fxIOrderedSignal.IsHighLowByteOrder;
                                                            fxIOrderedSignalParent.FrameType = fxFrame.FrameType.Value;
                                                        }
                                                        else
                                                        {
                                                            if (fxIOrderedSignalParent.BitPosition != fxSignalBitPosition)
                                                                continue;

                                                            if (fxIOrderedSignalParent.IsHighLowByteOrder != fxIOrderedSignal.IsHighLowByteOrder)
                                                                continue;
                                                        }

                                                        // The alternative's PDU name appends the switch code
                                                        // as two uppercase hex digits; for example, code 10
                                                        // gives the SubFrame name + "_Mx0A".
                                                        string fxSubFrameName = fxSubFrame.ShortName + "_Mx" + arDynamicPartAlternativeSwitchCode.ToString("X2");
                                                        // Each alternative PDU spans the whole frame, so the
                                                        // positions mapped into it below are absolute frame
                                                        // bit positions, not offsets relative to the group.
                                                        arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, fxSubFrameName, "", "", 8 * fxFrame.ByteLength.Value, true);
                                                        if (null == arSignalIPdu)
                                                            continue;

                                                        if (false == fxIOrderedSignalParent.Hidden)
                                                        {
                                                            string xmlSignalGroupName = getSignalGroupName(fxIOrderedSignalParent);
                                                            Model.ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(xmlSignalGroupName);
                                                            if (null == arSystemSignalGroup)
                                                                continue;

                                                            arIISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, xmlSignalGroupName, arIPduName, "", arSystemSignalGroup);
                                                            if (null == arIISignal)
                                                                continue;

                                                            // The group I-signal is placed at the group's stored
                                                            // frame position. The non-multiplexed branch instead
                                                            // subtracts the group offset.
                                                            arSignalIPdu.CreateISignalToIPduMapping(xmlSignalGroupName, "", getByteOrder(fxIOrderedSignalParent.IsHighLowByteOrder), arIISignal, fxIOrderedSignalParent.BitPosition.Value, null);
                                                        }

                                                        arDynamicPartAlternative = arDynamicPart.CreateDynamicPartAlternative(arSignalIPdu, false, arDynamicPartAlternativeSwitchCode);
                                                        if (null == arDynamicPartAlternative)
                                                            continue;
                                                    }
                                                    else
                                                        arSignalIPdu = arDynamicPartAlternative.IPdu;

                                                    // Adding the same _Mx + code suffix keeps I-signal
                                                    // names distinct when one signal appears in several
                                                    // alternatives. The mapping inside the PDU still
                                                    // uses the plain short name.
                                                    string arSignalName = fxSignal.ShortName + "_Mx" + arDynamicPartAlternativeSwitchCode.ToString("X2");
                                                    arIISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, arSignalName, arIPduName, "", arSignal);
                                                    if (null == arIISignal)
                                                        continue;

                                                    // The signal is placed at its instance bit position
                                                    // in the frame, to match the full-frame alternative
                                                    // PDU.
                                                    arSignalIPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arIISignal, fxSignalInstance.BitPosition.Value, null);
                                                }
                                            }
                                            else
                                            {
                                                Model.IISignal arIISignal;
                                                // Static-part I-signals pass "__" + frame name as
                                                // the I-PDU name to CreateISignal.
                                                string arStaticPartName = "__" + fxFrame.ShortName;

                                                Model.ISignalIPdu arSignalIPdu;
                                                Model.IStaticPart arStaticPart = arMultiplexedIPdu.StaticPart;
                                                // The static part and its PDU are built by the first
                                                // static instance, repeating the group checks of the
                                                // dynamic branch. Later static instances reuse the
                                                // part's I-PDU.
                                                if (null == arStaticPart)
                                                {
                                                    if (0 == fxSignal.OrderedSignals.Count)
                                                        continue;

                                                    FibexModel.IOrderedSignal fxIOrderedSignal = fxSignal.OrderedSignals[0];
                                                    FibexModel.ISignalGroup fxIOrderedSignalParent = fxIOrderedSignal.Parent;

                                                    if (null == fxIOrderedSignal.BitPosition)
                                                        continue;

                                                    if (fxIOrderedSignal.IsHighLowByteOrder != fxSignalInstance.IsHighLowByteOrder)
                                                        continue;

                                                    if (null == fxIOrderedSignalParent.BitLength)
                                                        continue;

                                                    fxSignalBitPosition = fxSignalInstance.BitPosition.Value - fxIOrderedSignal.BitPosition.Value;
                                                    if (fxIOrderedSignal.IsHighLowByteOrder.Value)
                                                        fxSignalBitPosition ^= 7;

                                                    if (null == fxIOrderedSignalParent.BitPosition)
                                                    {
                                                        fxIOrderedSignalParent.BitPosition = fxSignalBitPosition;
                                                        fxIOrderedSignalParent.IsHighLowByteOrder = fxIOrderedSignal.IsHighLowByteOrder;
                                                        fxIOrderedSignalParent.FrameType = fxFrame.FrameType.Value;
                                                    }
                                                    else
                                                    {
                                                        if (fxIOrderedSignalParent.BitPosition != fxSignalBitPosition)
                                                            continue;

                                                        if (fxIOrderedSignalParent.IsHighLowByteOrder != fxIOrderedSignal.IsHighLowByteOrder)
                                                            continue;
                                                    }

                                                    // The static PDU takes the frame name with a bare
                                                    // _Mx suffix and spans the full frame length.
                                                    string fxFrameName = fxFrame.ShortName + "_Mx";
                                                    arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, fxFrameName, "", "", 8 * fxFrame.ByteLength.Value, true);
                                                    if (null == arSignalIPdu)
                                                        continue;

                                                    if (false == fxIOrderedSignalParent.Hidden)
                                                    {
                                                        string xmlSignalGroupName = getSignalGroupName(fxIOrderedSignalParent);
                                                        Model.ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(xmlSignalGroupName);
                                                        if (null == arSystemSignalGroup)
                                                            continue;

                                                        arIISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, xmlSignalGroupName, arStaticPartName, "", arSystemSignalGroup);
                                                        if (null == arIISignal)
                                                            continue;

                                                        arSignalIPdu.CreateISignalToIPduMapping(xmlSignalGroupName, "", getByteOrder(fxIOrderedSignalParent.IsHighLowByteOrder), arIISignal, fxIOrderedSignalParent.BitPosition.Value, null);
                                                    }

                                                    // The static part is attached only after its PDU,
                                                    // and the group mapping when the group is not
                                                    // hidden, have been set up.
                                                    arStaticPart = arMultiplexedIPdu.CreateStaticPart(arSignalIPdu);
                                                    if (null == arStaticPart)
                                                        continue;
                                                }
                                                else
                                                    arSignalIPdu = arStaticPart.IPdu;

                                                // The I-signal name gets _Mx with no switch code.
                                                // The signal is mapped at its instance bit position
                                                // in the frame.
                                                string arSignalName = fxSignal.ShortName + "_Mx";
                                                arIISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, arSignalName, arStaticPartName, "", arSignal);
                                                if (null == arIISignal)
                                                    continue;

                                                Model.IISignalToIPduMapping arISignalToPduMapping = arSignalIPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arIISignal, fxSignalInstance.BitPosition.Value, null);
                                            }
                                        }
                                    }

                                    // This runs once, after the loop, so it sees every static and
                                    // dynamic part and mapping built above. It is not reached when
                                    // the multiplexed PDU or its frame mapping could not be
                                    // created.
                                    arMultiplexedIPdu.ComputeSegmentPositions(Model.ByteOrder.MostSignificantByteLast);
                                }
                            }
                        }
                    }
                }
                else if (fxFrame.FrameType.Value == FibexModel.FrameType.Nm)
                {
                    // Nm frames reach this branch only when Replicated. Each signal group gets one
                    // NM PDU, named after the group and sized by its BitLength, and no I-signals
                    // are mapped into it.
                    foreach (FibexModel.ISignalInstance fxSignalInstance in fxFrame.SignalInstances)
                    {
                        if (null == fxSignalInstance.BitPosition)
                            continue;

                        if (null == fxSignalInstance.IsHighLowByteOrder)
                            continue;

                        FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
                        if ((null == fxSignal) || (fxSignal.OrderedSignals.Count > 1))
                            continue;

                        // Unlike the application branch, a signal with no ordered signal is
                        // skipped here.
                        if (0 == fxSignal.OrderedSignals.Count)
                            continue;

                        FibexModel.IOrderedSignal fxIOrderedSignal = fxSignal.OrderedSignals[0];

                        FibexModel.ISignalGroup fxIOrderedSignalParent = fxIOrderedSignal.Parent;

                        if (null == fxIOrderedSignal.BitPosition)
                            continue;

                        if (fxIOrderedSignal.IsHighLowByteOrder != fxSignalInstance.IsHighLowByteOrder)
                            continue;

                        if (null == fxIOrderedSignalParent.BitLength)
                            continue;

                        // Same derivation and shared-group check as in the non-multiplexed branch:
                        // the group's stored position is the mirrored value, and the frame mapping
                        // uses the unmirrored offset.
                        long fxSignalBitPosition = fxSignalInstance.BitPosition.Value - fxIOrderedSignal.BitPosition.Value;
                        long fxParentBitPosition = fxSignalBitPosition;
                        if (fxIOrderedSignal.IsHighLowByteOrder.Value)
                            fxParentBitPosition ^= 7;

                        if (null == fxIOrderedSignalParent.BitPosition)
                        {
                            fxIOrderedSignalParent.BitPosition = fxParentBitPosition;
                            fxIOrderedSignalParent.IsHighLowByteOrder = fxIOrderedSignal.IsHighLowByteOrder;
                            fxIOrderedSignalParent.FrameType = fxFrame.FrameType.Value;
                        }
                        else
                        {
                            if (fxIOrderedSignalParent.BitPosition != fxParentBitPosition)
                                continue;

                            if (fxIOrderedSignalParent.IsHighLowByteOrder != fxIOrderedSignal.IsHighLowByteOrder)
                                continue;
                        }

                        // An NM PDU created for another frame is reused. It is mapped into this
                        // frame only if nothing is mapped at that offset yet.
                        Model.INmPdu arNmPdu = arSystemManager.GetNmPdu(fxIOrderedSignalParent.ShortName, "");
                        if (null == arNmPdu)
                        {
                            arNmPdu = arSystemManager.CreateNmPdu(PACKAGE_PDU, fxIOrderedSignalParent.ShortName, "", "", fxIOrderedSignalParent.BitLength.Value);
                            // If creation fails, the frame is simply left without this PDU.
                            if (null != arNmPdu)
                            {
                                Model.IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arNmPdu.ShortName, "", arFrameByteOrder, arNmPdu, bitPosition + fxSignalBitPosition, null);
                            }
                        }
                        else
                        {
                            Model.IPduToFrameMapping arPduToFrameMapping = arFrame.GetPduToFrameMapping(bitPosition + fxSignalBitPosition);
                            if (null == arPduToFrameMapping)
                            {
                                arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arNmPdu.ShortName, "", arFrameByteOrder, arNmPdu, bitPosition + fxSignalBitPosition, null);
                            }
                        }
                    }
                }
                else if (fxFrame.FrameType.Value == FibexModel.FrameType.Tpl)
                {
                    // Tpl frames reach here when FuncReq, PhysReq or Replicated is set. Each
                    // signal group gets one N-PDU named after the group with a "_Tp" suffix.
                    foreach (FibexModel.ISignalInstance fxSignalInstance in fxFrame.SignalInstances)
                    {
                        if (null == fxSignalInstance.BitPosition)
                            continue;

                        if (null == fxSignalInstance.IsHighLowByteOrder)
                            continue;

                        FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
                        if ((null == fxSignal) || (fxSignal.OrderedSignals.Count > 1))
                            continue;

                        if (0 == fxSignal.OrderedSignals.Count)
                            continue;

                        FibexModel.IOrderedSignal fxIOrderedSignal = fxSignal.OrderedSignals[0];

                        FibexModel.ISignalGroup fxIOrderedSignalParent = fxIOrderedSignal.Parent;

                        if (null == fxIOrderedSignal.BitPosition)
                            continue;

                        if (fxIOrderedSignal.IsHighLowByteOrder != fxSignalInstance.IsHighLowByteOrder)
                            continue;

                        if (null == fxIOrderedSignalParent.BitLength)
                            continue;

                        long fxSignalBitPosition = fxSignalInstance.BitPosition.Value - fxIOrderedSignal.BitPosition.Value;
                        long fxParentBitPosition = fxSignalBitPosition;
                        if (fxIOrderedSignal.IsHighLowByteOrder.Value)
                            fxParentBitPosition ^= 7;

                        if (null == fxIOrderedSignalParent.BitPosition)
                        {
                            fxIOrderedSignalParent.BitPosition = fxParentBitPosition;
                            fxIOrderedSignalParent.IsHighLowByteOrder = fxIOrderedSignal.IsHighLowByteOrder;
                            fxIOrderedSignalParent.FrameType = fxFrame.FrameType.Value;
                        }
                        else
                        {
                            if (fxIOrderedSignalParent.BitPosition != fxParentBitPosition)
                                continue;

                            if (fxIOrderedSignalParent.IsHighLowByteOrder != fxIOrderedSignal.IsHighLowByteOrder)
                                continue;
                        }

                        string fxNPduName = fxIOrderedSignalParent.ShortName + "_Tp";
                        Model.INPdu arNPdu = arSystemManager.GetNPdu(fxNPduName, "");
                        if (null == arNPdu)
                        {
                            // The N-PDU length is the whole frame in bits, not the group's
                            // BitLength, although BitLength must still be present to get this far.
                            arNPdu = arSystemManager.CreateNPdu(PACKAGE_PDU, fxNPduName, "", "", 8 * fxFrame.ByteLength.Value);
                            if (null == arNPdu)
                                continue;

                            Model.IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arNPdu.ShortName, "", arFrameByteOrder, arNPdu, bitPosition + fxSignalBitPosition, null);
                            if (null == arPduToFrameMapping)
                                continue;
                        }
                        else
                        {
                            // An existing N-PDU is mapped into this frame only while that offset
                            // is still free.
                            if (null == arFrame.GetPduToFrameMapping(bitPosition + fxSignalBitPosition))
                            {
                                Model.IPduToFrameMapping arPduToFrameMapping = arFrame.CreatePduToFrameMapping(arNPdu.ShortName, "", arFrameByteOrder, arNPdu, bitPosition + fxSignalBitPosition, null);
                                if (null == arPduToFrameMapping)
                                    continue;
                            }
                        }

                        // This runs for every instance that passes the checks, including when the
                        // N-PDU and its mapping already existed. A group with several signals
                        // therefore passes the same group name here more than once.
                        createDcmIPdus(fxFrame, fxIOrderedSignalParent.ShortName, arNPdu, arSystemManager);
                    }
                }
            }
        }

        #endregion Public Methods
    }
}
