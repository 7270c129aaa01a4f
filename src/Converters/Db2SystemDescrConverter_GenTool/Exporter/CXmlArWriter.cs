using System;
using GenERRChk;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
   /// <summary> Base class for autosar xml writing </summary> 
   /// <class>XmlArWriter</class>
   /// <guid>55078219-f234-4d6d-a15d-69d184f19fa3</guid>
   /// <stereotype>XmlArWriter</stereotype>
   public abstract class XmlArWriter : XmlWriterEx
   {

      #region Private and protected member varables

      /// <summary>Used by the methods that are writing the autosar xml files, must be set stepwise before that a specific part is written as a filter</summary> 
      private IElement m_topLevelPackage;

      /// <summary>Used by the methods that are writing the autosar xml files, must be set stepwise before that a specific part is written, used as a filter</summary> 
      private IElement m_specialNeighbour;

      /// <summary>Used as completion of 'm_specialNeighbour', is set always when 'm_specialNeighbour' is set</summary> 
      private IElement m_specialNeighbour2;

      /// <summary>Used as completion of 'm_specialNeighbour', is set always when 'm_specialNeighbour' is set</summary> 
      private IElement m_specialNeighbour3;

      #endregion

      #region constructors

      /// <summary>Constructor for the class XmlArWriter </summary> 
      public XmlArWriter()
      {
         m_topLevelPackage = null;
         m_specialNeighbour = null;
         m_specialNeighbour2 = null;
         m_specialNeighbour3 = null;
      }
      #endregion

      #region public memberfunctions

      #region overridden functions

      /// <summary>Overridden function </summary> 
      public override void Init()
      {
         base.Init();

         m_topLevelPackage = null;
         m_specialNeighbour = null;
         m_specialNeighbour2 = null;
         m_specialNeighbour3 = null;
      }
      #endregion
      #endregion

      /// <summary>Sets 'm_topLevelPackage' member variable to the current tool model object that is processed together with a corresponding topLevelPackage string</summary> 
      /// <param name="_model">current processed tool model object</param> 
      public void setTopLevelPackage(IModel _model)
      {
        GenERRChk.Assure.Da(_model != null);
        m_topLevelPackage = _model as IElement;
        GenERRChk.Assure.Da(m_topLevelPackage != null);
      }

      /// <summary>Sets 'm_specialNeighbour', 'm_specialNeighbour2' and 'm_specialNeighbour3' for filter functionality for each processed tool model object</summary> 
      public void setFilter(IElement _element1, IElement _element2, IElement _element3)
      {
        GenERRChk.Assure.Pr(_element1 != null);
        GenERRChk.Assure.Pr(_element2 != null);
        GenERRChk.Assure.Pr(_element3 != null);

        m_specialNeighbour = _element1;
        m_specialNeighbour2 = _element2;
        m_specialNeighbour3 = _element3;
      }

      /// <summary>Sets 'm_specialNeighbour' and 'm_specialNeighbour2' for filter functionality for each processed tool model object</summary> 
      public void setFilter(IElement _element1, IElement _element2)
      {
        GenERRChk.Assure.Pr(_element1 != null);
        GenERRChk.Assure.Pr(_element2 != null);

        m_specialNeighbour = _element1;
        m_specialNeighbour2 = _element2;
        m_specialNeighbour3 = null;
      }

      /// <summary>Sets 'm_specialNeighbour' for filter functionality for each processed tool model object</summary> 
      public void setFilter(IElement _element1)
      {
        GenERRChk.Assure.Pr(_element1 != null);

        m_specialNeighbour = _element1;
        m_specialNeighbour2 = null;
        m_specialNeighbour3 = null;
      }

      #region Protected member functions
      /// <summary>Writes autosar xml element 'I-SIGNAL-IN-I-PDU-REF-CONDITIONAL'</summary> 
      /// <param name="_element">The tool model object used to write the attributes and elements in the autosar xml element 'I-SIGNAL-IN-I-PDU-REF</param> 
      protected void writeSignalInIPduRef(ISignalInIPdu _element)
      {
        cr();
        writeStartElement(I_SIGNAL_IN_I_PDU_REF_CONDITIONAL);
        GenERRChk.Assure.Da(m_topLevelPackage != null);
        writeValue( m_topLevelPackage.ToEXMLReference(_element, true,  "/"));
        writeEndElement();
      }	

      /// <summary>Writes autosar xml element 'MASK'</summary> 
      /// <param name="_byteArray">The tool model object used to write the attributes and elements in the autosar xml element 'MASK'</param> 
      protected void writeMask(byte [] _byteArray)
      {
        Assure.Pr(_byteArray != null);
        Assure.Pr(_byteArray.Length == 8);

        string hexString = "0x";
        for (int iCount = 0; iCount < 8; iCount++)
        {
          hexString += _byteArray[iCount].ToString("X2");
        }
        Assure.Pr(hexString != "0x");

        cr();
        writeStartElement(MASK);
        writeString(hexString.ToLower());
        writeEndElement();
      }

      /// <summary>Writes a set of autosar xml elements 'SDG-CONTENT' that contains NMUserAddt data </summary> 
      /// <param name="_nmPdu">The tool model object used to write the attributes and elements in the autosar xml element 'SDG-CONTENT'</param>
      protected abstract void writeSDG_NmUserData(INmPdu _nmPdu);
      /// <summary>Writes automosar xml element 'SDG-CONTENT' that contains LastModfiedOccurence, </summary> 
      /// <param name="_iPdu">The tool model object factory used to write the attributes and elements in the autosar xml element 'SDG-CONTENT'</param>
      protected abstract void writeSDG_Dcm(IDcmIPdu _iPdu);

      #endregion

      /// <summary>Writes autosar xml element 'I-SIGNAL-I-PDU-REF'</summary> 
      /// <param name="_nonDpSignal">The tool model object used to write the attributes and elements in the autosar xml element 'I-SIGNAL-I-PDU-REF'</param> 
      private void writeIPduRef(INonDpSignal _nonDpSignal)
      {
        INPdu nPdu = _nonDpSignal.NPdu;
        Assure.Pr(nPdu != null);
        cr();
        writeStartElement(I_SIGNAL_I_PDU_REF);
        Assure.Da(m_topLevelPackage != null);
        writeValue(m_topLevelPackage.ToEXMLReference(nPdu, true, "/")); 
        writeEndElement();
      }

      protected void writeIPduRef(IIPdu _iPdu)
      {
        Assure.Pr(_iPdu != null);
        cr();
        writeStartElement(I_PDU_REF);
        Assure.Da(m_topLevelPackage != null);
        writeValue(m_topLevelPackage.ToEXMLReference(_iPdu, true,  "/")); 
        writeEndElement();
      }

      protected void writeElementTimeRange(string _name, ITimeRange _timeRange)
      {
        if (_timeRange.Value == null)
          return;

        cr();
        writeStartElement(_name);

        writeValue(Convert.ToDecimal((double)_timeRange.Value)); //could be 'float'! see M1
        writeEndElement();
      }
   } 
}
