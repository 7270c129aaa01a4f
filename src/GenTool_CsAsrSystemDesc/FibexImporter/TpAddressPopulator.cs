/*
 * Fills one TP address of a TP configuration. The ID attribute looks the address up in the
 * configuration and marks it resolved, and the element text then becomes the address's numeric
 * value.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class TpAddressPopulator : ElementPopulator
   {
      #region Fields

      private readonly ITpConfig currentTpConfig;
      private ITpAddress currentTpAddress;
      #endregion

      #region Constructors

      public TpAddressPopulator(ITpConfig currentTpConfig)
      {
         this.currentTpConfig = currentTpConfig;
      }

      #endregion

      #region Public methods

      public override string AttributeValue
      {
         set
         {
            if (attribute == EXSLT)
            {
               return;
            }

            // The ID has to come first, because later attributes are dropped while no address has
            // been resolved.
            if (attribute == ID)
            {
               currentTpAddress = currentTpConfig.GetTpAddress(value);
               currentTpAddress.SetResolved();
               return;
            }

            if (currentTpAddress == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }

      public override string ElementValue
      {
         set
         {
            // Decimal text such as "42" stores 42; text that long.TryParse rejects leaves the
            // value unchanged.
            long apv;
            if (!long.TryParse(value, out apv))
            {
               return;
            }

            currentTpAddress.Value = apv;
         }
      }
      #endregion
   }
}
