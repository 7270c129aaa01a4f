using System.Collections.Generic;
using System.Diagnostics;
using GenERRChk;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
   /// <summary>This class is used to export a System Description from the MCAL Configuration tool in XML format</summary> 
   /// <class>XmlSystemDescWriter</class>
   /// <guid>660A151B-BF09-460c-9AB8-CDC5DB47066F</guid>
   /// <stereotype>XmlSystemDescWriter</stereotype>
   internal partial class XmlSystemDescWriter : XmlArWriter
   { 
    /// <summary>Writes function for autosar xml element 'I-SIGNAL-I-PDU' that includes a set of autosar xml element for each transmission mode condition</summary> 
    /// <param name="_iPduTiming">The tool model object used to write the attributes and elements in the autosar xml file</param> 
    private void writeIPduTiming(string _element, IIPduTiming _iPduTiming)
    {
      // Children are written in this fixed order: CYCLIC-TIMING, EVENT-CONTROLLED-TIMING,
      // MINIMUM-DELAY, REQUEST-CONTROLLED-TIMING, then TRANSMISSION-MODE-DECLARATION. The call
      // order here is the element order in the output.
      cr();
      writeStartElement(_element);

      // RepeatingTime and StartingTime are read through .Value, so CyclicTiming and both time
      // ranges must be non-null even when nothing cyclic is configured. The block is written when
      // at least one of the three is set.
      if((_iPduTiming.CyclicTiming.FinalRepetitions != null) || (_iPduTiming.CyclicTiming.RepeatingTime.Value != null) || (_iPduTiming.CyclicTiming.StartingTime.Value != null))
      {
        cr();
        writeStartElement(CYCLIC_TIMING);
        writeElementValue(FINAL_REPETITIONS, _iPduTiming.CyclicTiming.FinalRepetitions);
        writeElementTimeRange(REPEATING_TIME, _iPduTiming.CyclicTiming.RepeatingTime); //could be 'float'! see STD_M1 
        writeElementTimeRange(STARTING_TIME, _iPduTiming.CyclicTiming.StartingTime); //could be 'float'! see STD_M1
        cr();
        writeEndElement();
      }

      if((_iPduTiming.EventControlledTiming.NumberOfRepeats != null) || (_iPduTiming.EventControlledTiming.RepetitionPeriod.Value != null))
      {
        cr();
        writeStartElement(EVENT_CONTROLLED_TIMING);
        // A NumberOfRepeats of null or -1 leaves NUMBER-OF-REPEATS out. When -1 is the only value
        // set, the block is still opened, since the outer test checks only for null.
        if ((_iPduTiming.EventControlledTiming.NumberOfRepeats.HasValue && _iPduTiming.EventControlledTiming.NumberOfRepeats.Value !=-1))
        {
          writeElementValue(NUMBER_OF_REPEATS, _iPduTiming.EventControlledTiming.NumberOfRepeats);
        }
        writeElementTimeRange(REPETITION_PERIOD, _iPduTiming.EventControlledTiming.RepetitionPeriod);
        cr();
        writeEndElement();
      }

      // MINIMUM-DELAY is written outside any guard, between the two timing blocks around it.
      writeElementValue(MINIMUM_DELAY, _iPduTiming.MinimumDelay); //could be 'float'! see M1

      // REQUEST-CONTROLLED-TIMING depends only on the response time having a value.
      if (_iPduTiming.RequestControlledTiming.ResponseTime.Value != null)
      {
        cr();
        writeStartElement(REQUEST_CONTROLLED_TIMING);
        writeElementTimeRange(RESPONSE_TIME, _iPduTiming.RequestControlledTiming.ResponseTime);  //could be 'float'! see M1 
        cr();
        writeEndElement();
      }

      // This test is the OR of the tests guarding TRANSMISSION-MODE-CONDITIONS and
      // TRANSMISSION-MODE-FALSE-TIMING below. The declaration is therefore only opened when at
      // least one child follows, so keep the three tests in step.
      if (_iPduTiming.TxModeConditions.Count > 0 || ((_iPduTiming.TxModeFalse.CyclicTiming.FinalRepetitions != null) || (_iPduTiming.TxModeFalse.CyclicTiming.RepeatingTime.Value != null) || (_iPduTiming.TxModeFalse.CyclicTiming.StartingTime.Value != null) 
          || (_iPduTiming.TxModeFalse.EventControlledTiming.NumberOfRepeats.HasValue  || (_iPduTiming.TxModeFalse.EventControlledTiming.RepetitionPeriod.Value != null))))
      {
        cr();
        writeStartElement(TRANSMISSION_MODE_DECLARATION);

        if (_iPduTiming.TxModeConditions.Count > 0)
        {
          cr(); 
          writeStartElement(TRANSMISSION_MODE_CONDITIONS);
          foreach (ITransmissionModeCondition iTransmissionModeCondition in _iPduTiming.TxModeConditions)
          {
            // Switches the reference filter to this condition's signal before anything is written,
            // so the SIGNAL-IN-I-PDU reference at the end of the condition is resolved against it.
            // The filter stays on that signal until it is restored after the loop.
            this.setFilter(iTransmissionModeCondition.SignalInIPdu.Signal);

            cr();  
            writeStartElement(TRANSMISSION_MODE_CONDITION);
            cr();
            writeStartElement(DATA_FILTER);
            // These are two independent checks, not else-if. A filter of any other type leaves
            // DATA-FILTER empty, and a filter implementing both interfaces gets both children.
            if (iTransmissionModeCondition.DataFilter is IMaskedNewDiffersMaskedOld)
            {
              cr();
              writeStartElement(MASKED_NEW_DIFFERS_MASKED_OLD);
              this.writeMask(((IMaskedNewDiffersMaskedOld)iTransmissionModeCondition.DataFilter).Mask);
              cr();
              writeEndElement();
            }
            if (iTransmissionModeCondition.DataFilter is IMaskedNewDiffersX)
            {
              cr();
              writeStartElement(MASKED_NEW_DIFFERS_X);
              this.writeMask(((IMaskedNewDiffersX)iTransmissionModeCondition.DataFilter).Mask);
              this.writeX(((IMaskedNewDiffersX)iTransmissionModeCondition.DataFilter).X);
              cr();
              writeEndElement();
            }
            cr();
            writeEndElement();
            this.writeSignalInIPduRef(iTransmissionModeCondition.SignalInIPdu); //filter
            cr();
            writeEndElement();
          }
          // restore filter state
          if(_iPduTiming.ParentSignalIPdu != null)
            this.setFilter(_iPduTiming.ParentSignalIPdu);
          // If both parents are set, the triggering is applied last and wins. If neither is set,
          // the filter stays on the last condition's signal.
          if(_iPduTiming.ParentIPduTriggering != null)
            this.setFilter(_iPduTiming.ParentIPduTriggering);

          cr();
          writeEndElement();
        }

        // The same sub-tests as the main cyclic and event-controlled blocks, applied to
        // TxModeFalse. They must match the declaration test above.
        if ((_iPduTiming.TxModeFalse.CyclicTiming.FinalRepetitions != null) || (_iPduTiming.TxModeFalse.CyclicTiming.RepeatingTime.Value != null) || (_iPduTiming.TxModeFalse.CyclicTiming.StartingTime.Value != null) 
            || (_iPduTiming.TxModeFalse.EventControlledTiming.NumberOfRepeats.HasValue  || (_iPduTiming.TxModeFalse.EventControlledTiming.RepetitionPeriod.Value != null)))
        {
          cr();
          writeStartElement(TRANSMISSION_MODE_FALSE_TIMING);

          if(((_iPduTiming.TxModeFalse.CyclicTiming.FinalRepetitions != null) || (_iPduTiming.TxModeFalse.CyclicTiming.RepeatingTime.Value != null) || (_iPduTiming.TxModeFalse.CyclicTiming.StartingTime.Value != null)))
          {
            cr();
            writeStartElement(CYCLIC_TIMING);
            writeElementValue(FINAL_REPETITIONS, _iPduTiming.TxModeFalse.CyclicTiming.FinalRepetitions);
            writeElementTimeRange(REPEATING_TIME, _iPduTiming.TxModeFalse.CyclicTiming.RepeatingTime); //could be 'float'! see ARS31
            writeElementTimeRange(STARTING_TIME, _iPduTiming.TxModeFalse.CyclicTiming.StartingTime); //could be 'float'! see ARS31
            cr();
            writeEndElement();
          }

          if((_iPduTiming.TxModeFalse.EventControlledTiming.NumberOfRepeats != null) || (_iPduTiming.TxModeFalse.EventControlledTiming.RepetitionPeriod.Value != null))
          {
            cr();
            writeStartElement(EVENT_CONTROLLED_TIMING);
            writeElementValue(NUMBER_OF_REPEATS, _iPduTiming.TxModeFalse.EventControlledTiming.NumberOfRepeats);
            writeElementTimeRange(REPETITION_PERIOD, _iPduTiming.TxModeFalse.EventControlledTiming.RepetitionPeriod);
            cr();
            writeEndElement();
          }

          cr();
          writeEndElement();
        }

        cr();
        writeEndElement();
      }

      // Closes the _element opened at the top. Every start in the branches above is paired with an
      // end inside the same branch, so nesting stays balanced whichever blocks are skipped.
      cr();
      writeEndElement();
    }

    /// <summary>Writes function for autosar xml element 'I-SIGNAL-I-PDU' (multiplexed) that includes a set of autosar xml element</summary> 
    /// <param name="_multiplexedIPdu">The tool model object used to write the attributes and elements in the autosar xml file</param> 
    private void writeMultiplexedIPdu(IMultiplexedIPdu _multiplexedIPdu)
    {
      cr();
      writeStartElement("MULTIPLEXED-I-PDU");
      // _multiplexedIPdu must not be null, because every member below is read from it.
      Assure.Pr(_multiplexedIPdu != null);
      writeShortName(_multiplexedIPdu.ShortNameSuffix);
      writeLongName(_multiplexedIPdu.LongName);
      writeDesc(_multiplexedIPdu.Desc);
      writeLength(_multiplexedIPdu.Length);
      IDynamicPart dynamicPart = _multiplexedIPdu.DynamicPart;
      if(dynamicPart != null)
      {
        cr();
        writeStartElement(DYNAMIC_PART);
        cr();
        writeStartElement(SEGMENT_POSITIONS);
        foreach(ISegmentPosition iSegmentPosition in dynamicPart.SegmentPositions)
        {
          cr();
          writeStartElement(SEGMENT_POSITION);
          // this.writeElementValue picks this class's overload for the enum byte order.
          // base.writeElementValue calls XmlArWriter's implementation directly for the numbers,
          // bypassing any member of this class with the same signature.
          this.writeElementValue(SEGMENT_BYTE_ORDER, iSegmentPosition.SegmentByteOrder); //enum
          base.writeElementValue(SEGMENT_LENGTH, iSegmentPosition.SegmentLength);//could be 'float'! see M1
          // The inner element reuses the SEGMENT_POSITION name constant of its parent element.
          base.writeElementValue(SEGMENT_POSITION, iSegmentPosition.SegmentPosition_);//could be 'float'! see M1
          cr();
          writeEndElement();
        }
        cr();
        writeEndElement();
        cr();
        writeStartElement(DYNAMIC_PART_ALTERNATIVES);
        foreach(IDynamicPartAlternative iDynamicPartAlternative in dynamicPart.DynamicPartAlternatives)
        {
          // Each alternative's I-PDU becomes the filter before its reference is written. The
          // filter is set back to the multiplexed PDU once the loop ends.
          this.setFilter(iDynamicPartAlternative.IPdu);
          cr();
          writeStartElement(DYNAMIC_PART_ALTERNATIVE);
          this.writeIPduRef(iDynamicPartAlternative.IPdu);
          base.writeElementValue(INITIAL_DYNAMIC_PART, iDynamicPartAlternative.InitialDynamicPart);
          base.writeElementValue(SELECTOR_FIELD_CODE, iDynamicPartAlternative.SelectorFieldCode);//could be 'float'! see ARS31
          cr();
          writeEndElement();
        }
        // This restore happens only when a dynamic part exists. Without one, the filter is never
        // changed here.
        this.setFilter(_multiplexedIPdu);
        cr();
        writeEndElement();
        cr();
        writeEndElement();
      }
      // The selector fields always sit after DYNAMIC-PART and before STATIC-PART, whether or not
      // either part exists.
      this.writeElementValue(SELECTOR_FIELD_BYTE_ORDER, _multiplexedIPdu.SelectorFieldByteOrder);//enum
      base.writeElementValue(SELECTOR_FIELD_LENGTH, _multiplexedIPdu.SelectorFieldLength);//could be 'float'! see M1
      base.writeElementValue(SELECTOR_FIELD_START_POSITION, _multiplexedIPdu.SelectorFieldStartPosition);//could be 'float'! see ARS31
      IStaticPart staticPart = _multiplexedIPdu.StaticPart;
      if(staticPart != null)
      {
        // The filter is set to the static part's I-PDU before its start tag and reset to the
        // multiplexed PDU after it closes, so the I-PDU reference inside resolves against the
        // static part.
        this.setFilter(staticPart.IPdu);
        cr();
        writeStartElement(STATIC_PART); 
        cr();
        writeStartElement(SEGMENT_POSITIONS);
        foreach(ISegmentPosition iSegmentPosition in staticPart.SegmentPositions)
        {
          cr();
          writeStartElement(SEGMENT_POSITION);
          this.writeElementValue(SEGMENT_BYTE_ORDER, iSegmentPosition.SegmentByteOrder); //enum
          base.writeElementValue(SEGMENT_LENGTH, iSegmentPosition.SegmentLength);//could be 'float'! see M1
          base.writeElementValue(SEGMENT_POSITION, iSegmentPosition.SegmentPosition_);//could be 'float'! see M1
          cr();
          writeEndElement();
        }
        cr();
        writeEndElement();
        this.writeIPduRef(staticPart.IPdu);
        cr();
        writeEndElement();
        this.setFilter(_multiplexedIPdu);
      }
      cr();
      writeEndElement();
    }

    /// <summary>Writes function for autosar xml element 'I-SIGNAL-I-PDU' (dcmPdu) that includes a set of autosar xml element</summary> 
    /// <param name="_dcmIPdu">The tool model object used to write the attributes and elements in the autosar xml file</param> 
    private void writeDcmIPdu(IDcmIPdu _dcmIPdu)
    {
      cr();
      writeStartElement("DCM-I-PDU");
      Assure.Pr(_dcmIPdu != null);
      writeShortName(_dcmIPdu.ShortNameSuffix);
      writeLongName(_dcmIPdu.LongName);
      writeDesc(_dcmIPdu.Desc);
      cr();
      writeStartElement(ADMIN_DATA);
      cr();
      writeStartElement(SDGS);
      // ADMIN-DATA and SDGS are always written for a DCM PDU, unlike NM-PDU, where they depend on
      // user data being present.
      writeSDG_Dcm(_dcmIPdu);
      cr();
      writeEndElement();
      cr();
      writeEndElement();
      this.writeLength(_dcmIPdu.Length);
      cr();
      writeEndElement();
    }

    /// <summary>Writes function for autosar xml element 'I-SIGNAL-I-PDU' (nmPdu) that includes a set of autosar xml element</summary> 
    /// <param name="_nmPdu">The tool model object used to write the attributes and elements in the autosar xml file</param> 
    private void writeNmPdu(INmPdu _nmPdu)
    {
      cr();
      writeStartElement("NM-PDU");
      Assure.Pr(_nmPdu != null);
      writeShortName(_nmPdu.ShortNameSuffix);
      writeLongName(_nmPdu.LongName);
      writeDesc(_nmPdu.Desc);	
      // ADMIN-DATA is written only when there is NM user data.
      if(_nmPdu.NmUserDatas.Count != 0)
      {
        cr();
        writeStartElement(ADMIN_DATA);
        cr();
        writeStartElement(SDGS);
        writeSDG_NmUserData(_nmPdu);
        cr();
        writeEndElement();
        cr();
        writeEndElement();
      }
      // An empty mapping list writes no I-SIGNAL-TO-I-PDU-MAPPINGS element at all.
      if (_nmPdu.ISignalToIPduMappings.Count > 0)
      {
        cr();
        writeStartElement(I_SIGNAL_TO_I_PDU_MAPPINGS);
        foreach (IISignalToIPduMapping iSignalToIPduMapping in _nmPdu.ISignalToIPduMappings)
        {
          // The two-argument filter scopes the signal reference to this PDU and the mapping's
          // signal. The single-argument call after the loop returns to the PDU-only filter.
          this.setFilter(_nmPdu, iSignalToIPduMapping.Signal);
          cr();
          writeStartElement("I-SIGNAL-TO-I-PDU-MAPPING");
          writeShortName(iSignalToIPduMapping.ShortName);
          writeLongName(iSignalToIPduMapping.LongName);
          writeDesc(iSignalToIPduMapping.Desc);
          writeElementValue(PACKING_BYTE_ORDER, iSignalToIPduMapping.PackingByteOrder);  //enum
          this.writeSignalRef(iSignalToIPduMapping.Signal);											      //filter
          base.writeElementValue(START_POSITION, iSignalToIPduMapping.StartPosition);
          this.writeTransferProperty(iSignalToIPduMapping.TransferProperty);  //enum
          writeElementValue(UPDATE_INDICATION_BIT_POSITION, iSignalToIPduMapping.UpdateIndicationBitPosition);
          cr();
          writeEndElement();
        }
        this.setFilter(_nmPdu);
        cr();
        writeEndElement();
      }	
      // LENGTH and the NM positions follow the mappings, and the call order fixes that element
      // order.
      writeLength(_nmPdu.Length);
      writeElementValue(NM_CBV_POSITION, _nmPdu.NmCbvPosition);	
      writeElementValue(NM_NID_POSITION, _nmPdu.NmNidPosition);	
      writeElementValue(NM_USER_DATA_LENGTH, _nmPdu.NmUserDataLength);	
      cr();
      writeEndElement();	
    }

    /// <summary>Writes function for autosar xml element 'N-PDU' that includes a set of autosar xml element</summary> 
    /// <param name="_nPdu">The tool model object used to write the attributes and elements in the autosar xml file</param> 
    private void writeNPdu(INPdu _nPdu)
    {
      cr();
      writeStartElement("N-PDU");
      Assure.Pr(_nPdu != null);
      writeShortName(_nPdu.ShortNameSuffix);
      writeLongName(_nPdu.LongName);
      writeDesc(_nPdu.Desc);
      this.writeLength(_nPdu.Length);
      cr();
      writeEndElement();
    }

    /// <summary>Writes function for autosar xml element 'ISIGNAL' that includes a set of autosar xml element</summary> 
    /// <param name="_iSignal">The tool model object used to write the attributes and elements in the autosar xml file</param> 
    private void writeISignal(IISignal _iSignal)
    {
      // Checked before any output, so a null signal leaves no start tag behind.
      Assure.Pr(_iSignal != null);
      cr();
      writeStartElement("I-SIGNAL");
      writeShortName(_iSignal.ShortNameSuffix);
      writeLongName(_iSignal.LongName);
      writeDesc(_iSignal.Desc);
      writeSystemSignalRef(_iSignal.SystemSignal);
      cr();
      writeEndElement();
    }

    /// <summary>Writes function autosar xml element 'SHORT-NAME' that contains model object parameter content</summary> 
    /// <param name="_shortName">The tool model object used to write the 'SHORT-NAME' element in the autosar xml file</param> 
    private void writeShortName(string _shortName)
    {
      cr();
      writeStartElement(SHORT_NAME);
      writeString(_shortName);
      writeEndElement();
    }

    /// <summary>Writes function autosar xml element 'LONG-NAME' that contains attribute 'L' with 'language' string parameter value and 'content' is written to the autosar xml file</summary> 
    /// <param name="_longName">The tool model object used to write the 'LONG_NAME' element in the autosar xml file</param> 
    private void writeLongName(SortedDictionary<string, string> _longName)
    {
      // A null or empty dictionary writes no LONG-NAME element.
      if (_longName == null || (_longName.Count == 0))
        return;

      // The using disposes the enumerator even on the early return below.
      using(SortedDictionary<string, string>.Enumerator enumerator = _longName.GetEnumerator())
      {
        //are all content without Lo(language) ??  
        if (enumerator.MoveNext())
        {
          // The dictionary sorts with the default string comparer, under which the empty key comes
          // before every other key, so checking the first entry is enough to find it. When it is
          // present, only that entry is written, tagged with L_ENUM__FOR_ALL. All
          // language-specific entries are then left out.
          if (enumerator.Current.Key == "")
          {
            cr();
            writeStartElement(LONG_NAME);
            writeStartElement(L_4);
            writeStartAttribute("L");
            writeString(L_ENUM__FOR_ALL);
            writeEndAttribute();
            // Debug.Assert runs only in debug builds; in release a null value reaches writeString
            // unchecked.
            Debug.Assert(enumerator.Current.Value != null);
            writeString(enumerator.Current.Value);
            writeEndElement();
            writeEndElement();
            return;
          }
        }
      }

      cr();
      writeStartElement(LONG_NAME);
      foreach(KeyValuePair<string, string> kvp in _longName)
      {
        writeL4(kvp.Key, kvp.Value);
      }
      cr();
      writeEndElement();     
    }

    /// <summary>Writes a set of autosar xml elements 'DESC' that should be 'L2'</summary> 
    /// <param name="_desc">The tool model object used to write the attributes and elements in the autosar xml element 'DESC'</param> 
    private void writeDesc(SortedDictionary<string, string> _desc)
    {
      // A null or empty dictionary writes no DESC element.
      if (_desc == null || (_desc.Count == 0))
        return;

      using(SortedDictionary<string, string>.Enumerator enumerator = _desc.GetEnumerator())
      {
        //are all content without Lo(language) ??  
        if (enumerator.MoveNext())
        {
          // Same rule as for LONG-NAME: an entry with an empty key sorts first and, when present,
          // is the only one written, as L-2 tagged with L_ENUM__FOR_ALL.
          if (enumerator.Current.Key == "")
          {
            cr();
            writeStartElement(DESC);
            writeStartElement(L_2);
            writeStartAttribute("L");
            writeString(L_ENUM__FOR_ALL);
            writeEndAttribute();
            Debug.Assert(enumerator.Current.Value != null);
            writeString(enumerator.Current.Value);
            writeEndElement();
            writeEndElement();
            return;
          }
        }
      }

      cr();
      writeStartElement(DESC);
      foreach (KeyValuePair<string, string> keyValuePairDesc in _desc)
      {
        writeL2(keyValuePairDesc.Key, keyValuePairDesc.Value);
      }
      cr();
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'L-2' with its language attribute</summary> 
    /// <param name="_language">Language of the content</param> 
    /// <param name="_content">Content of the element</param> 
    private void writeL2(string _language, string _content)
    {
      cr();
      writeStartElement(L_2);
      writeStartAttribute("L");
      writeString(_language);
      writeEndAttribute();
      writeString(_content);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'L-4' with its language attribute</summary> 
    /// <param name="_language">Language of the content</param> 
    /// <param name="_content">Content of the element</param> 
    private void writeL4(string _language, string _content)
    {
      cr();
      writeStartElement(L_4);
      writeStartAttribute("L");
      writeString(_language);
      writeEndAttribute();
      writeString(_content);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'LENGTH'</summary> 
    /// <param name="_length">Value for element</param> 
    private void writeLength(long _length)
    {
      cr();
      writeStartElement(LENGTH);
      writeValue(_length);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'MAX_FRAME_LENGTH'</summary> 
    /// <param name="_maxFrameLength">The tool model object used to write the attributes and elements in the autosar xml element 'MAX_FRAME_LENGTH'</param> 
    private void writeMaxFrameLength(long? _maxFrameLength)
    {
      // Null writes nothing; otherwise the value is unwrapped and written as a long.
      if (_maxFrameLength == null)
        return;

      cr();
      writeStartElement(MAX_FRAME_LENGTH);
      writeValue((long)_maxFrameLength);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'FLEXRAY_CHANNEL_NAME_ENUM'</summary> 
    /// <param name="_channelName">The tool model object used to write the attributes and elements in the autosar xml element 'FLEXRAY_CHANNEL_NAME_ENUM'</param> 
    private void writeChannelName(FlexRayChannelName _channelName)
    {
      cr();
      writeStartElement(CHANNEL_NAME);

      // Every value other than ChannelA is written as channel B.
      if(_channelName == FlexRayChannelName.ChannelA)
      {
        writeString(FLEXRAY_CHANNEL_NAME__CHANNEL_A);
      }
      else
      {
        writeString(FLEXRAY_CHANNEL_NAME__CHANNEL_B);
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'CAN_ADDRESSING_MODE_ENUM'</summary> 
    /// <param name="_addressingMode">The tool model object used to write the attributes and elements in the autosar xml element 'CAN_ADDRESSING_MODE_ENUM'</param> 
    private void writeCanAddressingMode(CanAddressingMode _addressingMode)
    {
      cr();
      writeStartElement(CAN_ADDRESSING_MODE);

      switch(_addressingMode)
      {
        // Only Standard maps to STANDARD; every other value becomes EXTENDED.
        case CanAddressingMode.Standard:
          writeString("STANDARD");
          break;
        default:
          writeString("EXTENDED");
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'RUN_MODE_ENUM'</summary> 
    /// <param name="_runMode">The tool model object used to write the attributes and elements in the autosar xml element 'RUN_MODE_ENUM'</param> 
    private void writeRunMode(RunMode _runMode)
    {
      cr();
      writeStartElement(RUN_MODE);

      switch(_runMode)
      {
        case RunMode.RunContinuous:
          writeString(RUN_MODE__RUN_CONTINUOUS);
          break;
        default:
          writeString(RUN_MODE__RUN_ONCE);
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'CHECKSUM-TYPE'</summary> 
    /// <param name="_checksumType">The tool model object used to write the autosar xml element 'CHECKSUM-TYPE'</param> 
    private void writeLinChecksumType(LinChecksumType? _checksumType)
    {
      if(_checksumType == null)
        return;

      cr();
      writeStartElement(CHECKSUM_TYPE);

      if(_checksumType.Value == LinChecksumType.Classic)
      {
        writeString(LIN_CHECKSUM_TYPE__CLASSIC);
      }
      else
      {
        writeString(LIN_CHECKSUM_TYPE__ENHANCED);
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'CYCLE_REPETITION_TYPE_ENUM'</summary> 
    /// <param name="_cycleRepetition">The tool model object used to write the attributes and elements in the autosar xml element 'CYCLE_REPETITION_TYPE_ENUM'</param> 
    private void writeCycleRepetition(CycleRepetitionType _cycleRepetition)
    {
      cr();
      writeStartElement(CYCLE_REPETITION);

      switch(_cycleRepetition)
      {
        case CycleRepetitionType.CycleRepetition1:
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_1);
          break;
        case CycleRepetitionType.CycleRepetition2:
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_2);
          break;
        case CycleRepetitionType.CycleRepetition4:
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_4);
          break;
        case CycleRepetitionType.CycleRepetition8:
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_8);
          break;
        case CycleRepetitionType.CycleRepetition16:
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_16);
          break;
        case CycleRepetitionType.CycleRepetition32:
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_32);
          break;
        default:
          // Any value not listed above must be CycleRepetition64, as Assure.Pr requires.
          Assure.Pr(_cycleRepetition == CycleRepetitionType.CycleRepetition64);
          writeString(CYCLE_REPETITION_TYPE__CYCLE_REPETITION_64);
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'ADDRESSING-FORMAT'</summary> 
    /// <param name="_addressingFormat">The tool model object used to write the autosar xml element 'ADDRESSING-FORMAT'</param> 
    private void writeAddressingFormat(CanTpAddressingFormat _addressingFormat)
    {
      cr();
      writeStartElement(ADDRESSING_FORMAT);

      // Only Standard maps to STANDARD; every other format becomes EXTENDED.
      if(_addressingFormat == CanTpAddressingFormat.Standard)
      {
        writeString("STANDARD");
      }
      else
      {
        writeString("EXTENDED");
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'TA-TYPE'</summary> 
    /// <param name="_taType">The tool model object used to write the autosar xml element 'TA-TYPE'</param> 
    private void writeTaType(NetworkTargetAddressType? _taType)
    {
      if(_taType == null)
        return;

      cr();
      writeStartElement(TA_TYPE);

      // Only Functional gives FUNCTIONAL; any other value gives PHYSICAL.
      if(_taType.Value == NetworkTargetAddressType.Functional)
      {
        writeString("FUNCTIONAL");
      }
      else
      {
        writeString("PHYSICAL");
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'TP_ACK_TYPE_ENUM'</summary> 
    /// <param name="_ackType">The tool model object used to write the attributes and elements in the autosar xml element 'TP_ACK_TYPE_ENUM'</param> 
    private void writeAckType(TpAckType? _ackType)
    {
      if(_ackType == null)
        return;
      
      cr();
      writeStartElement(ACK_TYPE); 
      // Null has already returned, so the switch only sees enum values. AckWithRt and any unlisted
      // value fall to the default.
      switch(_ackType)
      {
        case TpAckType.NoAck:
          writeString(TP_ACK_TYPE__NO_ACK);
          break;
        case TpAckType.AckWithoutRt:
          writeString(TP_ACK_TYPE__ACK_WITHOUT_RT);
          break;
        default:
          writeString(TP_ACK_TYPE__ACK_WITH_RT);
          break;
      }
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'MAXIMUM-MESSAGE-LENGTH'</summary> 
    /// <param name="_maximumMessageLength">The tool model object used to write the autosar xml element 'MAXIMUM-MESSAGE-LENGTH'</param> 
    private void writeMaximumMessageLength(TpMaximumMessageLengthType? _maximumMessageLength)
    {
      if(_maximumMessageLength == null)
        return;

      cr();
      writeStartElement(MAXIMUM_MESSAGE_LENGTH);
      // Iso and Iso6 are matched explicitly; any other value is written as L_4_G.
      switch(_maximumMessageLength)
      {
        case TpMaximumMessageLengthType.Iso:
          writeString(MAXIMUM_MESSAGE_LENGTH_TYPE__ISO);
          break;
        case TpMaximumMessageLengthType.Iso6:
          writeString(MAXIMUM_MESSAGE_LENGTH_TYPE__ISO_6);
          break;
        default:
          writeString(MAXIMUM_MESSAGE_LENGTH_TYPE__L_4_G);
          break;
      }
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'SUBSTITUTION_TYPE_ENUM'</summary> 
    /// <param name="_substitutionType">The tool model object used to write the attributes and elements in the autosar xml element 'SUBSTITUTION_TYPE_ENUM'</param> 
    private void writeSubstitutionType(SubstitutionType _substitutionType)
    {
      cr();
      writeStartElement(SUBSTITUTION_TYPE);

      switch(_substitutionType)
      {
        case SubstitutionType.Sporadic:
          writeString(SUBSTITUTION_TYPE__SPORADIC);
          break;
        default:
          writeString(SUBSTITUTION_TYPE__EVENT_TRIGGERED);
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'MASK'</summary> 
    /// <param name="_mask">The tool model object used to write the attributes and elements in the autosar xml element 'MASK'</param> 
    private void writeMask(long _mask)
    {   
      cr();
      writeStartElement(MASK);
      // Reinterprets the 64 bits as unsigned, so a mask never carries a minus sign. For example,
      // -1 is written as 18446744073709551615 and -256 as 18446744073709551360.
      writeString(((ulong)_mask).ToString());
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'X'</summary> 
    /// <param name="_value">The tool model object used to write the attributes and elements in the autosar xml element 'X'</param> 
    private void writeX(long _value)
    {   
      cr();
      writeStartElement("X");
      // Unlike MASK, X keeps its sign, so -1 is written as -1.
      writeValue(_value);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'COMMUNICATION_DIRECTION_ENUM'</summary> 
    /// <param name="_communicationDirection">The tool model object used to write the attributes and elements in the autosar xml element 'COMMUNICATION_DIRECTION_ENUM'</param> 
    private void writeCommunicationDirection(CommunicationDirection _communicationDirection)
    {
      cr();
      writeStartElement(COMMUNICATION_DIRECTION);

      switch(_communicationDirection)
      {
        case CommunicationDirection.In:
          writeString(COMMUNICATION_DIRECTION_TYPE__IN);
          break;
        default:
          // Only In is matched; any other value must be Out.
          Assure.Pr(_communicationDirection == CommunicationDirection.Out);
          writeString(COMMUNICATION_DIRECTION_TYPE__OUT);
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'TRANSFER_PROPERTY_ENUM'</summary> 
    /// <param name="_transferProperty">The tool model object used to write the attributes and elements in the autosar xml element 'TRANSFER_PROPERTY_ENUM'</param> 
    private void writeTransferProperty(TransferProperty? _transferProperty)
    {
      if(_transferProperty == null)
        return;

      cr();
      writeStartElement(TRANSFER_PROPERTY);

      switch(_transferProperty)
      {
        case TransferProperty.Pending:
          writeString(TRANSFER_PROPERTY_ENUM__PENDING);
          break;
        case TransferProperty.Triggered:
          writeString(TRANSFER_PROPERTY_ENUM__TRIGGERED);
          break;
        case TransferProperty.TriggeredWithoutRepetition:
          writeString(TRANSFER_PROPERTY_ENUM__TRIGGERED_WITHOUT_REPETITION);
          break;
        case TransferProperty.TriggeredOnChange:
          writeString(TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE);
          break;
        default:
          // Any value not listed above must be TriggeredOnChangeWithoutRepetition.
          Assure.Pr(_transferProperty == TransferProperty.TriggeredOnChangeWithoutRepetition);
          writeString(TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE_WITHOUT_REPETITION);
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'NM-ADDRESS'</summary> 
    /// <param name="_value">The tool model object used to write the attributes and elements in the autosar xml element 'NM-ADDRESS'</param> 
    private void writeNmAddress(long? _value)
    {
      if(_value == null)
        return;

      cr();
      writeStartElement(NM_ADDRESS);
      writeValue(_value.Value);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'TP-ADDRESS'</summary> 
    /// <param name="_value">The tool model object used to write the attributes and elements in the autosar xml element 'TP-ADDRESS'</param> 
    private void writeTpAddress(long? _value)
    {
      if(_value == null)
        return;

      cr();
      writeStartElement("TP-ADDRESS");
      writeValue(_value.Value);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'PN-C-GATEWAY-TYPE-ENUM'</summary> 
    /// <param name="_pncGatewayType">The tool model object used to write the attributes and elements in the autosar xml element 'PN-C-GATEWAY-TYPE-ENUM'</param> 
    private void writePncGatewayType(PncGatewayType? _pncGatewayType)
    {
      if(_pncGatewayType == null)
        return;

      Assure.Pr(_pncGatewayType is PncGatewayType);
      cr();
      writeStartElement(PNC_GATEWAY_TYPE);

      switch(_pncGatewayType)
      {
        case PncGatewayType.None:
          writeString(PNC_GATEWAY_TYPE_ENUM__NONE);
          break;
        case PncGatewayType.Active:
          writeString(PNC_GATEWAY_TYPE_ENUM__ACTIVE);
          break;
        default: //PncGatewayType.Passive
          // Any value other than None and Active must be Passive.
          Assure.Pr(_pncGatewayType == PncGatewayType.Passive);
          writeString(PNC_GATEWAY_TYPE_ENUM__PASSIVE);
          break;
      }

      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'BOOLEAN-LITERAL-VALUE'</summary> 
    /// <param name="_value">Value for element</param> 
    private void writeBooleanLiteralValue(bool _value)
    {  	
      cr();
      writeStartElement(VALUE);
      writeValue(_value );
      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'NUMBER-OF-BITS'</summary> 
    /// <param name="_numberOfBits">Value for element</param> 
    private void writeOpaqueTypeNumberOfBits(long _numberOfBits)
    {
      cr();
      writeStartElement(NUMBER_OF_BITS);
      writeValue(_numberOfBits);
      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'VALUE'</summary> 
    /// <param name="_value">Hex value for element</param> 
    private void writeOpaqueLiteralValue(string _value)
    {
      cr();
      writeStartElement(VALUE);
      writeString(_value);
      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'LOWER_LIMIT' for unsigned integers normal case</summary> 
    /// <param name="_lowerLimit">Value for element</param> 
    private void writeIntegerTypeLowerLimit(long _lowerLimit)
    {
      cr();
      // Both integer limits are written as closed intervals, so the bound values themselves are
      // inside the range.
      writeStartElement(LOWER_LIMIT);
      writeStartAttribute("INTERVAL-TYPE");
      writeString(INTERVAL_TYPE_ENUM__CLOSED);
      writeEndAttribute();
      writeValue(_lowerLimit);
      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'UPPER_LIMIT' for unsigned integers normal case</summary> 
    /// <param name="_upperLimit">Value for element</param> 
    private void writeIntegerTypeUpperLimit(long _upperLimit)
    {
      cr();
      writeStartElement(UPPER_LIMIT);
      writeStartAttribute("INTERVAL-TYPE");
      writeString(INTERVAL_TYPE_ENUM__CLOSED);
      writeEndAttribute();
      writeValue(_upperLimit);
      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'VALUE'</summary> 
    /// <param name="_value">Value for element</param> 
    private void writeIntegerLiteralValue(long _value)
    {
      cr();
      writeStartElement(VALUE);
      writeValue(_value);
      writeEndElement();
    }

    private void writeRealTypeLowerLimit(double _lowerLimit, RealTypeEncoding _encoding)
    {
      cr();
      writeStartElement(LOWER_LIMIT);
      writeStartAttribute("INTERVAL-TYPE");
      writeString(INTERVAL_TYPE_ENUM__CLOSED);
      writeEndAttribute();

      // The cast rounds to the nearest single-precision value before writing, matching the Single
      // encoding. A double beyond about ±3.4e38 becomes infinity; 1e39, for example, is written
      // from float.PositiveInfinity.
      if (_encoding == RealTypeEncoding.Single)
      {
        writeValue((float)_lowerLimit);
      }
      else
      {
        writeValue(_lowerLimit); //could be 'float', but our input is only 'double'
      }

      writeEndElement();
    }

    private void writeRealTypeUpperLimit(double _upperLimit, RealTypeEncoding _encoding)
    {
      cr();
      writeStartElement(UPPER_LIMIT);
      writeStartAttribute("INTERVAL-TYPE");
      writeString(INTERVAL_TYPE_ENUM__CLOSED);
      writeEndAttribute();

      // Same single-precision rounding as the lower limit, including overflow to infinity.
      if (_encoding == RealTypeEncoding.Single)
      {
        writeValue((float)_upperLimit);
      }
      else
      {
        writeValue(_upperLimit);  //could be 'float', but our input is only 'double'
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'ENCODING' for real type parameters, value of element is retrived from parameter </summary> 
    /// <param name="_encoding">used for autosar xml element 'ENCODING'</param> 
    private void writeRealTypeEncoding(RealTypeEncoding _encoding)
    {
      cr();
      writeStartElement(ENCODING);

      if(_encoding == RealTypeEncoding.Single)
      {
        writeString(REAL_TYPE_ENCODING_ENUM__SINGLE);
      }
      else
      {
        writeString(REAL_TYPE_ENCODING_ENUM__DOUBLE);
      }
      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'VALUE'</summary> 
    /// <param name="_value">Value for element</param> 
    private void writeRealLiteralValue(double _value, RealTypeEncoding _encoding)
    {
      cr();
      writeStartElement(VALUE);

      // With Single encoding the literal is rounded to float, so it agrees with limits written the
      // same way.
      if (_encoding == RealTypeEncoding.Single)
      {
        writeValue((float)_value);
      }
      else
      {
        writeValue(_value);  //could be 'float', but our input is only 'double'
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'ENCODING'</summary> 
    /// <param name="_encoding">used for autosar xml element 'ENCODING'</param> 
    private void writeCharTypeEncoding(CharacterEncoding _encoding)
    {
      cr();
      writeStartElement(ENCODING);

      if (_encoding == CharacterEncoding.ISO_8859_1)
      {
        writeString("ISO-8859-1");
      }

      if (_encoding == CharacterEncoding.UTF_16)
      {
        writeString("UTF-16");
      }

      writeEndElement();
    }

    /// <summary>Writes xml sequence for xml element 'VALUE'</summary> 
    /// <param name="_value">Value for element</param> 
    private void writeCharLiteralValue(char _value)
    {
      // Characters from 128 upward are written as a character entity, and ASCII characters as
      // plain text.
      if (_value >= 128)
      {
        cr();
        writeStartElement(VALUE);
        writeCharEntity(_value);
        writeEndElement();
      }
      else
      {
        cr();
        writeStartElement(VALUE);
        writeString(_value.ToString());
        writeEndElement();
      }
    }

    /// <summary>Writes autosar xml element 'ENCODING'</summary> 
    /// <param name="_encoding">used for autosar xml element 'ENCODING'</param> 
    private void writeStringTypeEncoding(CharacterEncoding _encoding)
    {
      cr();
      writeStartElement(ENCODING);

      if(_encoding == CharacterEncoding.ISO_8859_1)
      {
        writeString("ISO-8859-1");
      }

      if(_encoding == CharacterEncoding.UTF_16)
      {
        writeString("UTF-16");
      }

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'MAX-NUMBER-OF-CHARS' for max number of charachters, value of element is retrived from parameter </summary> 
    /// <param name="_maxNumberOfChars">used for autosar xml element 'MAX-NUMBER-OF-CHARS'</param> 
    private void writeStringTypeMaxNumberOfChars(long _maxNumberOfChars)
    {
      cr();
      writeStartElement(MAX_NUMBER_OF_CHARS);
      writeValue(_maxNumberOfChars);
      writeEndElement();
    }

    /// <summary>Writes xml sequence for autosar xml element 'VALUE'</summary> 
    /// <param name="_value">string value for writing autosar xml element</param> 
    private void writeStringLiteralValue(string _value)
    {
      cr();
      writeStartElement(VALUE);
      writeString(_value);
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'VALUE' that is written in a compuConst element</summary> 
    /// <param name="_textContent">used to write 'VALUE' in a compuConst element</param> 
    private void writeCompuConst(string _textContent)
    {
      cr();
      writeStartElement(COMPU_CONST);

      writeStartElement(VT);
      writeString(_textContent); //could be 'float'! see M1
      writeEndElement();

      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'V'</summary> 
    /// <param name="_numerator">used to write 'V' in a compu numerator element</param> 
    private void writeCompuNumerator(double[] _numerator)
    {
      // An empty array writes nothing, not even COMPU-NUMERATOR. A null array throws
      // NullReferenceException on Length.
      if(_numerator.Length == 0)
        return;

      cr();
      writeStartElement(COMPU_NUMERATOR);
      foreach(double v in _numerator)
      {
        double vv = v;
        writeStartElement("V");
        writeValue(vv); //could be 'float'! see M1
        writeEndElement();
      }
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'V'</summary> 
    /// <param name="_denominator">used to write 'V' in a compu denominator element</param> 
    private void writeCompuDenominator(double[] _denominator)
    {
      // An empty array writes nothing, not even COMPU-DENOMINATOR. A null array throws on Length.
      if(_denominator.Length == 0)
        return;

      cr();
      writeStartElement(COMPU_DENOMINATOR);
      foreach(double v in _denominator)
      {
        double vv = v;
        writeStartElement("V");
        writeValue(vv); //could be 'float'! see M1
        writeEndElement();
      }
      writeEndElement();
    }

    /// <summary>Writes autosar xml element 'DEFAULT-VALUE element</summary> 
    /// <param name="_defaultValue">used to write 'DEFAULT-VALUE element</param> 
    private void writeDefaultValue(int[] _defaultValue)
    {
      // Null writes nothing, but an empty array still writes DEFAULT-VALUE holding an empty
      // DEFAULT-VALUE-ELEMENTS.
      if(_defaultValue == null)
        return;

      cr();
      writeStartElement(DEFAULT_VALUE);
      cr();
      writeStartElement(DEFAULT_VALUE_ELEMENTS);
      for(System.Int32 index = 0; index < _defaultValue.Length; index++)
      {
        cr();
        writeStartElement(DEFAULT_VALUE_ELEMENT);

        cr();
        writeStartElement(ELEMENT_BYTE_VALUE);
        // The int widens to long with no loss of value.
        writeValue((long)_defaultValue[index]); //value could be 'float'! see ARS31
        writeEndElement();

        cr();
        writeStartElement(ELEMENT_POSITION);
        // The position is the array index, so {5, 7} becomes byte 5 at position 0 and byte 7 at
        // position 1.
        writeValue((long)index);	//value could be 'float'!
        writeEndElement();

        cr();
        writeEndElement();
      }
      cr();
      writeEndElement();
      cr();
      writeEndElement();
    }
   }
}
