/*
 * Sets the response address of an ECU from an element's text, and hands the element's
 * TP-ADDRESS-REF child to a populator bound to the same ECU.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class ResponseAddressPopulator : PropertyPopulator
   {
      #region Constants

      private const string TP_ADDRESS_REF = "TP-ADDRESS-REF";

      #endregion

      #region Fields

      private readonly IECU currentECU;
      private readonly SystemManager systemManager;

      #endregion

      #region Constructors

      public ResponseAddressPopulator(IECU currentECU, SystemManager systemManager)
      {
         this.currentECU = currentECU;
         this.systemManager = systemManager;
      }
     
      #endregion

      #region Public methods

      /// <summary>
      /// When no ECU was given, no child gets a populator.
      /// </summary>
      public override DataPopulator GetDataPopulator(string element)
      {
         if (currentECU == null)
         {
            return null;
         }

         if (element == TP_ADDRESS_REF)
         {
            return new TpAddressRefBasetypePopulator(currentECU, systemManager);
         }

         return base.GetDataPopulator(element);
      }

      public override string ElementValue
      {
         set
         {
            // long.TryParse uses the integer style of the current culture. For example, "1234"
            // stores 1234, while a hex form such as "0x4D2" fails and the address stays unchanged.
            long responseAddress;
            if (!long.TryParse(value, out responseAddress))
            {
               return;
            }

            currentECU.ResponseAddress = responseAddress;
         }
      }
      #endregion
   }
}
