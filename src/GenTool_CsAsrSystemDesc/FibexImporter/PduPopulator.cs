/*
 * Fills one PDU of the system from its XML element, much as the frame populator fills frames. The
 * ID attribute resolves the PDU through the base class's system manager and marks it resolved. For
 * an ID starting with "diag_", it marks the whole element to be skipped instead. Children then go
 * to populators bound to the PDU for byte length, PDU type, signal instances and multiplexers. The
 * plural wrapper elements return this populator so their items come back here.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class PduPopulator : RootObjectPopulator
   {
      #region Constants

      private const string BYTE_LENGTH = "BYTE-LENGTH";
      private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
      private const string MULTIPLEXER = "MULTIPLEXER";
      private const string MULTIPLEXERS = "MULTIPLEXERS";
      private const string PDU_TYPE = "PDU-TYPE";
      private const string SIGNAL_INSTANCE = "SIGNAL-INSTANCE";
      private const string SIGNAL_INSTANCES = "SIGNAL-INSTANCES";

      #endregion

      #region Fields

      /// <summary>
      /// Shared by all instances and filled from the first resolved PDU's runtime type.
      /// </summary>
      private static PropertyInfo PROP_BYTE_LENGTH;
      private IPdu currentPdu;
      private bool skipElement;

      #endregion

      #region Constructors

      public PduPopulator(SystemManager systemManager)
         : base(systemManager)
      {
      }

      #endregion

      #region Properties
      protected override INamedElement CurrentObject
      {
         get
         {
            return currentPdu;
         }
      }
      #endregion

      #region Public methods

      public override DataPopulator GetDataPopulator(string element)
      {
         if (skipElement)
         {
            return null;
         }

         if (currentPdu == null)
         {
            return null;
         }

         if (element == BYTE_LENGTH)
         {
            return new LongValuePopulator(currentPdu, PROP_BYTE_LENGTH);
         }

         if (element == PDU_TYPE)
         {
            return new PduTypePopulator(currentPdu);
         }

         if (element == SIGNAL_INSTANCES)
         {
            return this;
         }

         if (element == SIGNAL_INSTANCE)
         {
            return new SignalInstancePopulator(currentPdu, systemManager);
         }

         if (element == MULTIPLEXERS)
         {
            return this;
         }

         // PDU multiplexers are handled by Multiplexer30Populator, which also receives the system
         // manager.
         if (element == MULTIPLEXER)
         {
            return new Multiplexer30Populator(currentPdu, systemManager);
         }          

         // Manufacturer extensions get no populator and never reach the base.
         if (element == MANUFACTURER_EXTENSION)
         {
            return null;
         }

         return base.GetDataPopulator(element);
      }

      public override string AttributeValue
      {
         set
         {
            if (attribute == EXSLT)
            {
               return;
            }

            if (attribute == ID)
            {
               if (value.StartsWith("diag_"))
               {
                  skipElement = true;
                  return;
               }

               currentPdu = systemManager.GetPdu(value);
               currentPdu.SetResolved();

               if (PROP_BYTE_LENGTH != null)
               {
                  return;
               }

               PROP_BYTE_LENGTH = currentPdu.GetType().GetProperty("ByteLength");
               return;
            }

            // Attributes that arrive before a PDU has been resolved, or after a skipped ID, are
            // dropped.
            if (currentPdu == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }
      #endregion
   }
}
