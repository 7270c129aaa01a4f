using GenERRChk;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
   /// <summary> Represents a data element in a class in a XML format </summary>  
   /// <class>CDataElement</class>
   /// <guid>9D024774-81E8-42eb-8BF2-47941AF0DF09</guid>
   /// <stereotype>DataElement</stereotype>
   internal class CDataElement
   {
      #region member variables

     internal long m_value;														//IF DataElement

      #endregion

      #region constructor

      /// <summary> Creates a new CDataElement object</summary>
      /// <param name="_theValue"> Initial value of member variable value </param>
     public CDataElement(long _theValue)
      {
        m_value = _theValue;
      }

      #endregion  

      #region public member functions
      /// <summary>Get value</summary>
      ///Changes data of type CDataElement
      public long GetValue()
      {
        return m_value;
      }

      #endregion  

      } 

}
