/*
 * Keeps a FlexRay cluster's protocol variants as an ordered list of FlexrayClusterConditional
 * objects. CreateFlexrayClusterVariant builds each variant with this cluster as its parent,
 * appends it and returns it. FlexrayClusterVariants hands out a snapshot of that list in creation
 * order. Nothing here removes or replaces a variant once it is created.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// Top level container for all FlexRay specific elements is the FlexRayCluster.
	/// </summary>
	internal class FlexrayCluster : CommunicationCluster, IFlexrayCluster
	{
		/// <summary>
		/// Holds variants in insertion order; only CreateFlexrayClusterVariant adds to it, so its
		/// order is the order of the create calls.
		/// </summary>
		private readonly List<FlexrayClusterConditional> allFlexrayClusterVariants = new List<FlexrayClusterConditional>();

		public FlexrayCluster(string package, string shortName, string desc, string toolName, string toolVersion) : base(package, shortName, desc, toolName, toolVersion)
		{
		}

		/// <!-- method implementation IFlexrayCluster -->
		public IFlexrayClusterConditional CreateFlexrayClusterVariant(string protocolName, string protocolVersion, Nullable<long> actionPointOffset, Nullable<Double> bit, Nullable<long> casRxLowMax, Nullable<long> coldStartAttempts, Nullable<Double> cycle, Nullable<long> cycleCountMax, Nullable<bool> detectNitError, Nullable<long> dynamicSlotIdlePhase, Nullable<long> ignoreAfterTx, Nullable<long> listenNoise, Nullable<long> macroPerCycle, Nullable<Double> macrotickDuration, Nullable<long> maxWithoutClockCorrectionFatal, Nullable<long> maxWithoutClockCorrectionPassive, Nullable<long> minislotActionPointOffset, Nullable<long> minislotDuration, Nullable<long> networkIdleTime, Nullable<long> networkManagementVectorLength, Nullable<long> numberOfMinislots, Nullable<long> numberOfStaticSlots, Nullable<long> offsetCorrectionStart, Nullable<long> payloadLengthStatic, Nullable<long> safetyMargin, Nullable<Double> sampleClockPeriod, Nullable<long> staticSlotDuration, Nullable<long> symbolWindow, Nullable<long> symbolWindowActionPointOffset, Nullable<long> syncFrameIDCountMax, Nullable<long> transmissionStartSequenceDuration, Nullable<long> wakeupRxIdle, Nullable<long> wakeupRxLow, Nullable<long> wakeupRxWindow, Nullable<long> wakeupTxActive, Nullable<long> wakeupTxIdle)
		{
			// Every timing and protocol argument goes to the variant unchanged, with null meaning
			// the value is not set; no range or consistency check happens here.
			FlexrayClusterConditional flexrayClusterVariant = new FlexrayClusterConditional(this, protocolName, protocolVersion, actionPointOffset, bit, casRxLowMax, coldStartAttempts, cycle, cycleCountMax, detectNitError, dynamicSlotIdlePhase, ignoreAfterTx, listenNoise, macroPerCycle, macrotickDuration, maxWithoutClockCorrectionFatal, maxWithoutClockCorrectionPassive, minislotActionPointOffset, minislotDuration, networkIdleTime, networkManagementVectorLength, numberOfMinislots, numberOfStaticSlots, offsetCorrectionStart, payloadLengthStatic, safetyMargin, sampleClockPeriod, staticSlotDuration, symbolWindow, symbolWindowActionPointOffset, syncFrameIDCountMax, transmissionStartSequenceDuration, wakeupRxIdle, wakeupRxLow, wakeupRxWindow, wakeupTxActive, wakeupTxIdle);

			// There is no duplicate check, so two calls with the same protocolName and
			// protocolVersion produce two separate variants.
			allFlexrayClusterVariants.Add(flexrayClusterVariant);
			return flexrayClusterVariant;
		}

		/// <!-- method implementation IFlexrayCluster -->
		public List<IFlexrayClusterConditional> FlexrayClusterVariants
		{
			get
			{
				// A new list is built on each get, so callers can add or remove entries without
				// touching the cluster; the elements are the same variant objects, so changes made
				// to a variant are visible here.
				List<IFlexrayClusterConditional> result = new List<IFlexrayClusterConditional>();
				foreach (FlexrayClusterConditional fcc in allFlexrayClusterVariants)
				{
					result.Add(fcc);
				}

				return result;
			}
		}
	}
}
