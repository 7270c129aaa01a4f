/*
 * Fills one PDU instance inside a frame from its XML element. The ID attribute looks the instance
 * up in the frame passed to the constructor and marks it resolved. The PDU reference, bit
 * position, byte order and update-bit position children then get populators bound to that
 * instance. Until an ID has been seen, children get no populator and other attributes are dropped.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class PduInstancePopulator : ElementPopulator
   {
      #region Constants

      private const string PDU_REF = "PDU-REF";
      private const string BIT_POSITION = "BIT-POSITION";
      private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";
      private const string PDU_UPDATE_BIT_POSITION = "PDU-UPDATE-BIT-POSITION";

      #endregion

      #region Fields

      /// <summary>
      /// Shared by all instances: these are looked up once by reflection from the runtime type of
      /// the first PDU instance resolved.
      /// </summary>
      private static PropertyInfo PROP_BIT_POSITION;
      private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;
      private static PropertyInfo PROP_PDU_UPDATE_BIT_POSITION;
      private readonly IFrame currentFrame;
      private IPduInstance currentPduInstance;
      private readonly SystemManager systemManager;

      #endregion

      #region Constructors

      public PduInstancePopulator(IFrame currentFrame, SystemManager systemManager)
      {
         this.currentFrame = currentFrame;
         this.systemManager = systemManager;
      }

      #endregion

      #region Public methods

      public override DataPopulator GetDataPopulator(string element)
      {
         if (currentPduInstance == null)
         {
            return null;
         }

         if (element == PDU_REF)
         {
            return new PduRefPopulator(currentPduInstance, systemManager);
         }

         if (element == BIT_POSITION)
         {
            return new LongValuePopulator(currentPduInstance, PROP_BIT_POSITION);
         }

         if (element == IS_HIGH_LOW_BYTE_ORDER)
         {
            return new BoolValuePopulator(currentPduInstance, PROP_IS_HIGH_LOW_BYTE_ORDER);
         }

         if (element == PDU_UPDATE_BIT_POSITION)
         {
            return new LongValuePopulator(currentPduInstance, PROP_PDU_UPDATE_BIT_POSITION);
         }

         return base.GetDataPopulator(element);
      }

      public override string AttributeValue
      {
         set
         {
            // The instance is scoped to its frame, so the ID is resolved through currentFrame
            // rather than through the system manager.
            if (attribute == ID)
            {
               currentPduInstance = currentFrame.GetPduInstance(value);
               currentPduInstance.SetResolved();

               // The bit-position handle serves as the flag for all three lookups, so reflection
               // runs only while it is still null.
               if (PROP_BIT_POSITION != null)
               {
                  return;
               }

               PROP_BIT_POSITION = currentPduInstance.GetType().GetProperty("BitPosition");
               PROP_IS_HIGH_LOW_BYTE_ORDER = currentPduInstance.GetType().GetProperty("IsHighLowByteOrder");
               PROP_PDU_UPDATE_BIT_POSITION = currentPduInstance.GetType().GetProperty("PduUpdateBitPosition");
               return;
            }

            if (currentPduInstance == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }
      #endregion
   }
}
