/*
 * Turns FIBEX-side objects (the fx prefix) into objects of the target system model (the ar
 * prefix), and checks multiplexed PDUs after conversion. getNetworkEndpoint and
 * getISignalIPduGroup both look up an object by a derived name and create it only if it is
 * missing, so repeated calls share one object per name. CheckConsistency reads the finished target
 * model and only writes warnings, apart from choosing a default initial dynamic alternative. The
 * two timing copiers move FlexRay slot schedules and cyclic PDU timings into their target forms
 * and skip values the target cannot express. The virtual DCM methods are empty hooks that return
 * nothing unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.Logging;
using INetworkEndpoint = GenTool_CsAsrSystemDesc.Model40.INetworkEndpoint;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using IFrameTriggering = GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering;
using IPduTriggering = GenTool_CsAsrSystemDesc.FibexModel.IPduTriggering;
using TimeRangeType = GenTool_CsAsrSystemDesc.Model40.TimeRangeType;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal partial class FibexConverter30
    {
        /// <summary>
        /// Returns the endpoint of the Ethernet channel that stands for the connector's
        /// service-discovery multicast address, creating and filling it on first use; returns null
        /// if creation fails.
        /// </summary>
        private INetworkEndpoint getNetworkEndpoint(IEthernetPhysicalChannel arEthernetPhysicalChannel, IConnector fxConnector)
        {
            string name;
            // The IPv4 address wins whenever it is non-empty, so a connector with both addresses
            // gets an IPV4_ name and the IPv6 address is only used for naming when no IPv4 address
            // is set.
            if (fxConnector.SdMulticastIpAddress != "")
                name = makeValidNetworkElementName("IPV4_" + fxConnector.SdMulticastIpAddress);
            else
                name = makeValidNetworkElementName("IPV6_" + fxConnector.SdMulticastIpv6Address);
            // An endpoint that already exists is returned as it is, so its address fields are
            // neither checked nor overwritten by a later connector that maps to the same name.
            INetworkEndpoint arNetworkEndpoint = arEthernetPhysicalChannel.GetNetworkEndpoint(name);
            if (arNetworkEndpoint != null)
            {
                return arNetworkEndpoint;
            }

            // The second argument is passed as an empty string; a null result is handed back to
            // the caller unchanged.
            arNetworkEndpoint = arEthernetPhysicalChannel.CreateNetworkEndpoint(name,"");
            if (arNetworkEndpoint == null)
            {
                return null;
            }
            // Both address families are copied whichever prefix built the name, so an IPv4-named
            // endpoint still carries any IPv6 settings from the connector.
            arNetworkEndpoint.Ipv4Address = fxConnector.SdMulticastIpAddress;
            // Maps each FIBEX IPv4 source value to the target value of the same name; any other
            // value leaves the source unset (null) rather than failing.
            arNetworkEndpoint.Ipv4AddressSource = fxConnector.SdMulticastIpv4AddressSource == Ipv4AddressSourceType.Dhcpv4 ?
                                                                                             Ipv4AddressSource.Dhcpv4 :
                                                               (fxConnector.SdMulticastIpv4AddressSource == Ipv4AddressSourceType.AutoIp ?
                                                                                             Ipv4AddressSource.AutoIp :
                                                               (fxConnector.SdMulticastIpv4AddressSource == Ipv4AddressSourceType.Fixed ?
                                                                                             Ipv4AddressSource.Fixed :
                                                               (fxConnector.SdMulticastIpv4AddressSource == Ipv4AddressSourceType.AutoIpDhcpv4 ?
                                                                                             Ipv4AddressSource.AutoIpDhcpv4 : (Ipv4AddressSource?)null)));
            // Network mask and prefix length are copied unchanged, with no check that they agree
            // with each other.
            arNetworkEndpoint.NetworkMask = fxConnector.SdMulticastNetworkmask;
            arNetworkEndpoint.IpAddressPrefixLength = fxConnector.SdMulticastIpAddressPrefixLength;
            arNetworkEndpoint.Ipv6Address = fxConnector.SdMulticastIpv6Address;
            // Same mapping for IPv6 sources: Dhcpv6, LinkLocal, Fixed and RouterAdvertisement
            // carry over, and anything else becomes null.
            arNetworkEndpoint.Ipv6AddressSource =  fxConnector.SdMulticastIpv6AddressSource == Ipv6AddressSourceType.Dhcpv6 ?
                                                                                             Ipv6AddressSource.Dhcpv6 :
                                               (fxConnector.SdMulticastIpv6AddressSource == Ipv6AddressSourceType.LinkLocal ?
                                                                                             Ipv6AddressSource.LinkLocal :
                                               (fxConnector.SdMulticastIpv6AddressSource == Ipv6AddressSourceType.Fixed ?
                                                                                             Ipv6AddressSource.Fixed :
                                               (fxConnector.SdMulticastIpv6AddressSource == Ipv6AddressSourceType.RouterAdvertisement ?
                                                                                             Ipv6AddressSource.RouterAdvertisement : (Ipv6AddressSource?)null))); ;

            return arNetworkEndpoint;
        }

        #region Consistency checker

        /// <summary>
        /// For each FIBEX PDU that became a multiplexed PDU, sets a default initial dynamic
        /// alternative, warns when two dynamic alternatives share a time offset, and warns when a
        /// dynamic alternative's period is not a whole multiple of the static part's period.
        /// Timings are compared in whole milliseconds after rounding.
        /// </summary>
        public void CheckConsistency(FibexModel.SystemManager fxSystemManager, Model40.SystemManager arSystemManager)
        {
            // check that all multiplexed ipdus have timings for the static and dynamic parts
            foreach (IPdu fxPdu in fxSystemManager.Pdus)
            {
                // Only application, BAP, service and other PDUs are checked, and the two count
                // tests together allow exactly one multiplexer.
                if (((fxPdu.PduType == PduType.Application)
                    || (fxPdu.PduType == PduType.Bap)
                    || (fxPdu.PduType == PduType.Service)
                    || (fxPdu.PduType == PduType.Other))
                    && (fxPdu.Multiplexers.Count <= 1)
                    && (fxPdu.Multiplexers.Count > 0))
                {
                    // The target PDU is found by the FIBEX short name; a PDU with no such
                    // multiplexed counterpart is skipped silently.
                    IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName,"");
                    if (arMultiplexedIPdu != null)
                    {
                        if (arMultiplexedIPdu.DynamicPart != null)
                        {
                            // When alternatives exist but none is flagged initial, the first one
                            // in list order is made initial, so a later alternative never becomes
                            // the default here.
                            if ((arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives.Count > 0)
                                && (arMultiplexedIPdu.DynamicPart.InitialDynamicPartAlternative == null))
                            {
                                arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives[0].InitialDynamicPart = true;
                            }

                            // Keyed by offset in milliseconds, so each offset holds the first PDU
                            // that used it and later PDUs with the same offset only trigger a
                            // warning.
                            SortedDictionary<long, IISignalIPdu> timedPduByOffset = new SortedDictionary<long, IISignalIPdu>();

                            foreach (IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives)
                            {
                                // Alternatives without a PDU, with zero or several timing
                                // specifications, or with no cyclic offset take no part in the
                                // duplicate check.
                                if ((arDynamicPartAlternative.IPdu != null)
                                    && (arDynamicPartAlternative.IPdu.IPduTimingSpecifications.Count == 1)
                                    && arDynamicPartAlternative.IPdu.IPduTimingSpecifications[0].TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value != null)
                                {
                                    // Offsets are in seconds and become milliseconds by
                                    // multiplying by 1000 and rounding; Math.Round rounds halves
                                    // to even, so 0.0125 s gives 12 ms and 0.0135 s gives 14 ms.
                                    long arDynamicPartAlternativeTimeOffsetMs = (long)Math.Round(1000.0 * (double)arDynamicPartAlternative.IPdu.IPduTimingSpecifications[0].TransmissionModeTrueTiming.CyclicTiming.TimeOffset.Value);
                                    if (!timedPduByOffset.ContainsKey(arDynamicPartAlternativeTimeOffsetMs))
                                    {
                                        timedPduByOffset.Add(arDynamicPartAlternativeTimeOffsetMs, arDynamicPartAlternative.IPdu);
                                    }
                                    else
                                    {
                                        // The PDU already stored stays in the dictionary; the
                                        // warning names it first and the newcomer second.
                                        VConsole.WriteWarning("Dynamic part pdus {0} and {1} both have a {2:D}-ms offset",
                                                                                 timedPduByOffset[arDynamicPartAlternativeTimeOffsetMs].ShortName,
                                                                                 arDynamicPartAlternative.IPdu.ShortName,
                                                                                 arDynamicPartAlternativeTimeOffsetMs);
                                    }
                                }
                            }
                        }
                        // The period check runs only when the static part has a PDU with exactly
                        // one timing specification that gives a cyclic period.
                        if ((arMultiplexedIPdu.StaticPart != null)
                            && (arMultiplexedIPdu.StaticPart.IPdu != null)
                            && (arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecifications.Count == 1)
                            && arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecifications[0].TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value != null)
                        {
                            // Static period in milliseconds, rounded like the offsets, for example
                            // 0.01 s becomes 10.
                            long sppMs = (long)Math.Round(1000.0 * (double)arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecifications[0].TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value);
                            if (arMultiplexedIPdu.DynamicPart != null)
                            {
                                foreach (IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives)
                                {
                                    // Dynamic alternatives lacking a single timing specification
                                    // with a period are skipped, as in the offset check.
                                    if ((arDynamicPartAlternative.IPdu != null)
                                        && (arDynamicPartAlternative.IPdu.IPduTimingSpecifications.Count == 1)
                                        && arDynamicPartAlternative.IPdu.IPduTimingSpecifications[0].TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value != null)
                                    {
                                        long arDynamicPartAlternativePeriod = (long)Math.Round(1000.0 * (double)arDynamicPartAlternative.IPdu.IPduTimingSpecifications[0].TransmissionModeTrueTiming.CyclicTiming.TimePeriod.Value);
                                        // The zero test avoids a modulo by zero when the static
                                        // period is 0 ms. With a 10 ms static part, a 25 ms
                                        // alternative leaves 5 and draws the warning, while a 20
                                        // ms one leaves 0 and passes.
                                        if ((sppMs != 0) && ((arDynamicPartAlternativePeriod % sppMs) != 0))
                                        {
                                            VConsole.WriteWarning("{0:D}-ms dynamic part pdu {1} is not multiple of {2:D}-ms static part pdu {3}",
                                                                                 arDynamicPartAlternativePeriod,
                                                                                 arDynamicPartAlternative.IPdu.ShortName,
                                                                                 sppMs,
                                                                                 arMultiplexedIPdu.StaticPart.IPdu.ShortName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds the PDU to the ECU's group for the given direction, for example ECU "Ecu1", clName
        /// "Can" and direction In give the group "Ecu1_oCan_Rx"; if the group cannot be obtained
        /// nothing is added.
        /// </summary>
        private void createISignalIPduRefConditionals(IEcuInstance arEcuInstance, string clName, CommunicationDirection direction, IISignalIPdu arISignalIPdu, Model40.SystemManager arSystemManager)
        {
            string ipgName = arEcuInstance.ShortName + "_o" + clName + (direction == CommunicationDirection.In ? "_Rx" : "_Tx");
            IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, ipgName, direction, arSystemManager);
            if (arISignalIPduGroup == null)
            {
                return;
            }

            // A PDU already in the group is not added a second time, so calling this again for the
            // same ECU, direction and PDU is harmless.
            if (arISignalIPduGroup.GetISignalIPduRefConditional(arISignalIPdu) == null)
            {
                arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
            }
        }

        /// <summary>
        /// Looks the group up by name in the whole system; only a newly created group is linked to
        /// the ECU, so an existing one is returned as found.
        /// </summary>
        private IISignalIPduGroup getISignalIPduGroup(IEcuInstance arEcuInstance, string ipgName, CommunicationDirection direction, Model40.SystemManager arSystemManager)
        {
            IISignalIPduGroup arISignalIPduGroup = arSystemManager.GetISignalIPduGroup(ipgName);
            if (arISignalIPduGroup != null)
            {
                return arISignalIPduGroup;
            }

            // New groups go into the PACKAGE_IPDUGROUP package with the requested direction; a
            // null result from creation is passed on and stops the caller.
            arISignalIPduGroup = arSystemManager.CreateISignalIPduGroup(PACKAGE_IPDUGROUP, ipgName, "", direction);
            if (arISignalIPduGroup == null)
            {
                return null;
            }



            // The link is set up from both sides, the ECU listing the group and the group
            // registering the ECU.
            arEcuInstance.AddAssociatedComIPduGroup(arISignalIPduGroup);
            arISignalIPduGroup.RegisterEcu(arEcuInstance);

            return arISignalIPduGroup;
        }

        /// <summary>
        /// Base versions of the DCM hooks do nothing, so FlexRay and CAN DCM PDUs are only created
        /// by a derived converter that overrides them.
        /// </summary>
        protected virtual void createCanDcmIPdus(IFrame fxFrame, string dpBaseName, INPdu arNPdu, Model40.SystemManager arSystemManager)
        {
        }

        protected virtual void createFlexrayDcmIPdus(IFrame fxFrame, string dpBaseName, INPdu arNPdu, Model40.SystemManager arSystemManager)
        {
        }

        /// <summary>
        /// Each call returns a new empty list, so callers may add to the result without affecting
        /// later calls.
        /// </summary>
        protected virtual List<IDcmIPdu> getDcmIPdus(IPdu fxPdu, Model40.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        protected virtual List<IDcmIPdu> getCanRxDcmIPdus(IECU fxECU, IPdu fxPdu, Model40.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        protected virtual List<IDcmIPdu> getFlexrayRxDcmIPdus(IECU fxECU, IPdu fxPdu, Model40.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        protected virtual List<IDcmIPdu> getCanTxDcmIPdus(IECU fxECU, IPdu fxPdu, Model40.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        protected virtual List<IDcmIPdu> getFlexrayTxDcmIPdus(IECU fxECU, IPdu fxPdu, Model40.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }


        /// <summary>
        /// Copies each FIBEX absolute slot timing of a frame triggering to the FlexRay frame
        /// triggering, as base cycle, cycle repetition and slot ID.
        /// </summary>
        void copyAbsolutelyScheduledTimings(IFrameTriggering fxFrameTriggering, IFlexrayFrameTriggering arFlexrayFrameTriggering)
        {
            foreach (IAbsolutelyScheduledTiming fxAbsolutelyScheduledTiming in fxFrameTriggering.AbsolutelyScheduledTimings)
            {
                // Timings missing any of slot ID, base cycle or cycle repetition are dropped
                // without notice.
                if ((fxAbsolutelyScheduledTiming.SlotID.HasValue) && (fxAbsolutelyScheduledTiming.BaseCycle.HasValue) && (fxAbsolutelyScheduledTiming.CycleRepetition.HasValue))
                {
                    CycleRepetitionType cycleRepetition;
                    // Only repetitions 1, 2, 4, 5, 8, 10, 16, 20, 32, 40, 50 and 64 have a target
                    // value; each is mapped to the enum member of the same number.
                    if (fxAbsolutelyScheduledTiming.CycleRepetition == 1)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition1;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 2)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition2;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 4)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition4;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 5)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition5;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 8)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition8;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 10)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition10;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 16)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition16;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 20)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition20;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 32)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition32;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 40)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition40;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 50)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition50;
                    }
                    else if (fxAbsolutelyScheduledTiming.CycleRepetition == 64)
                    {
                        cycleRepetition = CycleRepetitionType.CycleRepetition64;
                    }
                    else
                    {
                        // Any other repetition, for example 3, skips this timing and continues
                        // with the next one, so it produces no schedule entry at all.
                        continue;
                    }

                    // Note the argument order of the creation call: base cycle, then repetition,
                    // then slot ID.
                    arFlexrayFrameTriggering.CreateAbsolutelyScheduledTiming(fxAbsolutelyScheduledTiming.BaseCycle.Value, cycleRepetition, fxAbsolutelyScheduledTiming.SlotID.Value);
                }
            }
        }

        /// <summary>
        /// Fills the true and false transmission-mode timings of a PDU timing from the FIBEX cyclic
        /// timings of a PDU triggering. When any timing carries signal-trigger start conditions,
        /// triggered timings fill the true mode and untriggered ones the false mode; otherwise up
        /// to two timings are sorted so the shorter period sits in the true mode.
        /// </summary>
        void copyCyclicTimings(IPduTriggering fxPduTriggering, IIPduTiming arIPduTiming)
        {
            // With no cyclic timings nothing in the target timing is touched.
            if (fxPduTriggering.CyclicTimings.Count == 0)
            {
                return;
            }

            // Fetched once before the loops so each later timing is compared with the slots
            // already filled by earlier timings.
            TimeRangeType arTransmissionModeTrueTimeOffset = arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimeOffset;
            TimeRangeType arTransmissionModeTruePeriod = arIPduTiming.TransmissionModeTrueTiming.CyclicTiming.TimePeriod;
            TimeRangeType arTransmissionModeFalseTimeOffset = arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimeOffset;
            TimeRangeType arTransmissionModeFalsePeriod = arIPduTiming.TransmissionModeFalseTiming.CyclicTiming.TimePeriod;
            EventControlledTiming arTransmissionModeFalseEventControlledTiming = arIPduTiming.TransmissionModeFalseTiming.EventControlledTiming;

            // A single triggered timing is enough to switch the whole triggering to the
            // condition-based branch below.
            bool hasExecuteCondition = false;
            foreach (ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
            {
                if (fxCyclicTiming.StartCondition.SignalTriggers.Count > 0)
                {
                    hasExecuteCondition = true;
                }
            }

            if (hasExecuteCondition)
            {
                foreach (ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
                {
                    // getSeconds and getAbsoluteTolerance give nullable values; the offset may be
                    // null and is still copied, but a timing without a repeating period is
                    // ignored.
                    double? startingTimeRangeSec = getSeconds(fxCyclicTiming.StartingTimeRange.Value);
                    double? startingTimeRangeAbsTol = getAbsoluteTolerance(fxCyclicTiming.StartingTimeRange);
                    double? repeatingTimeRangeSec = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);
                    double? repeatingTimeRangeAbsTol = getAbsoluteTolerance(fxCyclicTiming.RepeatingTimeRange);
                    if (repeatingTimeRangeSec != null)
                    {
                        // Untriggered timings go to the false mode; the first one fills it, and an
                        // identical later one is accepted without change.
                        if (fxCyclicTiming.StartCondition.SignalTriggers.Count == 0)
                        {
                            if (arTransmissionModeFalsePeriod.Value == null)
                            {
                                arTransmissionModeFalseTimeOffset.Value = startingTimeRangeSec;
                                arTransmissionModeFalseTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                                arTransmissionModeFalsePeriod.Value = repeatingTimeRangeSec;
                                arTransmissionModeFalsePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                            }
                            else if ((arTransmissionModeFalseTimeOffset.Value != startingTimeRangeSec)
                                || (arTransmissionModeFalseTimeOffset.AbsoluteTolerance != startingTimeRangeAbsTol)
                                || (arTransmissionModeFalsePeriod.Value != repeatingTimeRangeSec)
                                || (arTransmissionModeFalsePeriod.AbsoluteTolerance != repeatingTimeRangeAbsTol))
                            {
                                // A second untriggered timing that differs in offset, period or
                                // any tolerance is skipped, leaving the first one in place.
                                continue;
                            }
                        }
                        else
                        {
                            // The final repetition count becomes the number of repetitions of the
                            // false mode's event-controlled timing; without it the count stays
                            // null.
                            long? arTransmissionModeFalseTimingNumberOfRepetitions = null;
                            if (fxCyclicTiming.FinalRepetitions != null)
                            {
                                arTransmissionModeFalseTimingNumberOfRepetitions = getNumberOfRepetitions(fxCyclicTiming.FinalRepetitions.Value);
                            }

                            // The first triggered timing fills the true mode; the repetition
                            // period of the false mode's event timing is set only when a
                            // repetition count exists, and then equals the cyclic period, for
                            // example 3 repetitions at 0.05 s.
                            if (arTransmissionModeTruePeriod.Value == null)
                            {
                                arTransmissionModeTrueTimeOffset.Value = startingTimeRangeSec;
                                arTransmissionModeTrueTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                                arTransmissionModeTruePeriod.Value = repeatingTimeRangeSec;
                                arTransmissionModeTruePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                                arTransmissionModeFalseEventControlledTiming.NumberOfRepetitions = arTransmissionModeFalseTimingNumberOfRepetitions;
                                arTransmissionModeFalseEventControlledTiming.RepetitionPeriod.Value = (arTransmissionModeFalseTimingNumberOfRepetitions == null ? (double?)null : repeatingTimeRangeSec);
                                arTransmissionModeFalseEventControlledTiming.RepetitionPeriod.AbsoluteTolerance = (arTransmissionModeFalseTimingNumberOfRepetitions == null ? (double?)null : repeatingTimeRangeAbsTol);
                            }
                            else if ((arTransmissionModeTrueTimeOffset.Value != startingTimeRangeSec)
                                || (arTransmissionModeTrueTimeOffset.AbsoluteTolerance != startingTimeRangeAbsTol)
                                || (arTransmissionModeTruePeriod.Value != repeatingTimeRangeSec)
                                || (arTransmissionModeTruePeriod.AbsoluteTolerance != repeatingTimeRangeAbsTol)
                                || (arTransmissionModeFalseEventControlledTiming.NumberOfRepetitions != arTransmissionModeFalseTimingNumberOfRepetitions))
                            {
                                // A triggered timing that differs from the stored true mode,
                                // including in repetition count, is skipped entirely and adds no
                                // conditions.
                                continue;
                            }

                            // Reached both for the first triggered timing and for one matching the
                            // stored values, so matching timings can still add conditions for
                            // their own signals.
                            foreach (ExecuteConditionSignalTrigger fxExecuteConditionSignalTrigger in fxCyclicTiming.StartCondition.SignalTriggers)
                            {
                                foreach (KeyValuePair<ExecuteConditionSignalState, ISignalInstance> signalStateAndInstance in fxExecuteConditionSignalTrigger.SignalStatesAndInstances)
                                {
                                    // Signal instances without a signal, and signals without a
                                    // default value, produce no condition.
                                    ISignal signal = signalStateAndInstance.Value.Signal;
                                    if (signal != null)
                                    {
                                        if (signal.DefaultValue != null)
                                        {
                                            IISignalToIPduMapping arISignalToIPduMapping = arIPduTiming.Parent.GetISignalToIPduMapping(signal.ShortName);
                                            // A condition is made only for the state
                                            // ValueNotDefault and only when the signal is mapped
                                            // into the same PDU as this timing, found by its short
                                            // name.
                                            if ((arISignalToIPduMapping != null) && (signalStateAndInstance.Key == ExecuteConditionSignalState.ValueNotDefault))
                                            {
                                                // An existing condition for the mapping is kept, so
                                                // a signal named in several triggers gets a single
                                                // condition.
                                                ITransmissionModeCondition arTransmissionModeCondition = arIPduTiming.GetTransmissionModeCondition(arISignalToIPduMapping);
                                                // The new condition fires when the masked value
                                                // differs from the signal's default, using an
                                                // all-ones 32-bit mask and the default value as the
                                                // compare value.
                                                if (arTransmissionModeCondition == null)
                                                {
                                                    // for simplicity assume 32 bit
                                                    arTransmissionModeCondition = arIPduTiming.CreateTransmissionModeCondition(DataFilterType.MaskedNewDiffersX, (long)0xffffffff, (long)(signal.DefaultValue.Value), arISignalToIPduMapping);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without start conditions each timing either matches a stored mode, fills the
                // first empty mode, or raises a warning if both modes already hold other periods.
                foreach (ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
                {
                    double? startingTimeRangeSec = getSeconds(fxCyclicTiming.StartingTimeRange.Value);
                    double? startingTimeRangeAbsTol = getAbsoluteTolerance(fxCyclicTiming.StartingTimeRange);
                    double? repeatingTimeRangeSec = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);
                    double? repeatingTimeRangeAbsTol = getAbsoluteTolerance(fxCyclicTiming.RepeatingTimeRange);
                    if (repeatingTimeRangeSec != null)
                    {
                        // A timing whose period equals the stored true period is treated as the
                        // same timing; if its offset differs it changes nothing.
                        if ((arTransmissionModeTruePeriod.Value != null) && (arTransmissionModeTruePeriod.Value == repeatingTimeRangeSec))
                        {
                            if (arTransmissionModeTrueTimeOffset.Value == startingTimeRangeSec)
                            {
                                // Missing tolerances are filled from the matching timing; a
                                // conflicting period tolerance skips the rest, so the offset
                                // tolerance is then not looked at.
                                if (repeatingTimeRangeAbsTol != null)
                                {
                                    if (arTransmissionModeTruePeriod.AbsoluteTolerance == null)
                                    {
                                        arTransmissionModeTruePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                                    }
                                    else if (arTransmissionModeTruePeriod.AbsoluteTolerance.Value != repeatingTimeRangeAbsTol.Value)
                                    {
                                        continue;
                                    }
                                }
                                // The offset tolerance follows the same rule: fill if empty,
                                // otherwise keep the stored value.
                                if (startingTimeRangeAbsTol != null)
                                {
                                    if (arTransmissionModeTrueTimeOffset.AbsoluteTolerance == null)
                                    {
                                        arTransmissionModeTrueTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                                    }
                                    else if (arTransmissionModeTrueTimeOffset.AbsoluteTolerance.Value != startingTimeRangeAbsTol.Value)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        else if ((arTransmissionModeFalsePeriod.Value != null) && (arTransmissionModeFalsePeriod.Value == repeatingTimeRangeSec))
                        {
                            // Same matching and tolerance filling for a timing whose period equals
                            // the stored false period.
                            if (arTransmissionModeFalseTimeOffset.Value == startingTimeRangeSec)
                            {
                                if (repeatingTimeRangeAbsTol != null)
                                {
                                    if (arTransmissionModeFalsePeriod.AbsoluteTolerance == null)
                                    {
                                        arTransmissionModeFalsePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                                    }
                                    else if (arTransmissionModeFalsePeriod.AbsoluteTolerance.Value != repeatingTimeRangeAbsTol.Value)
                                    {
                                        continue;
                                    }
                                }
                                if (startingTimeRangeAbsTol != null)
                                {
                                    if (arTransmissionModeFalseTimeOffset.AbsoluteTolerance == null)
                                    {
                                        arTransmissionModeFalseTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                                    }
                                    else if (arTransmissionModeFalseTimeOffset.AbsoluteTolerance.Value != startingTimeRangeAbsTol.Value)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        else if (arTransmissionModeTruePeriod.Value == null)
                        {
                            // The first timing that matches nothing goes into the true mode with
                            // its offset, period and tolerances.
                            arTransmissionModeTrueTimeOffset.Value = startingTimeRangeSec;
                            arTransmissionModeTrueTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                            arTransmissionModeTruePeriod.Value = repeatingTimeRangeSec;
                            arTransmissionModeTruePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                        }
                        else if (arTransmissionModeFalsePeriod.Value == null)
                        {
                            // The second distinct timing decides the order: a longer period goes
                            // to the false mode, otherwise the stored timing moves to false and
                            // the new one takes true. For example, 100 ms first and then 10 ms end
                            // with true at 10 ms and false at 100 ms.
                            if (arTransmissionModeTruePeriod.Value < repeatingTimeRangeSec)
                            {
                                arTransmissionModeFalseTimeOffset.Value = startingTimeRangeSec;
                                arTransmissionModeFalseTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                                arTransmissionModeFalsePeriod.Value = repeatingTimeRangeSec;
                                arTransmissionModeFalsePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                            }
                            else
                            {
                                // The old true values must be copied to the false slots before
                                // they are overwritten by the new timing just below.
                                arTransmissionModeFalseTimeOffset.Value = arTransmissionModeTrueTimeOffset.Value;
                                arTransmissionModeFalseTimeOffset.AbsoluteTolerance = arTransmissionModeTrueTimeOffset.AbsoluteTolerance;
                                arTransmissionModeFalsePeriod.Value = arTransmissionModeTruePeriod.Value;
                                arTransmissionModeFalsePeriod.AbsoluteTolerance = arTransmissionModeTruePeriod.AbsoluteTolerance;

                                arTransmissionModeTrueTimeOffset.Value = startingTimeRangeSec;
                                arTransmissionModeTrueTimeOffset.AbsoluteTolerance = startingTimeRangeAbsTol;
                                arTransmissionModeTruePeriod.Value = repeatingTimeRangeSec;
                                arTransmissionModeTruePeriod.AbsoluteTolerance = repeatingTimeRangeAbsTol;
                            }
                        }
                        else
                        {
                            // A third distinct period is reported and dropped; the two stored
                            // modes stay as they are.
                            VConsole.WriteWarning("Fibex pdu {0} contains more than two cycle timings", fxPduTriggering.Pdu.ShortName);
                        }
                    }
                }
            }
        }
    }
}
