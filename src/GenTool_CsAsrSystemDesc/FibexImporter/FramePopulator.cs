/*
 * Fills one frame of the system from its XML element. The ID attribute resolves the frame through
 * the system manager held by the base class and marks it resolved. If the ID starts with "diag_",
 * the whole element is skipped instead. Children then go to populators bound to the frame for byte
 * length, frame type, PDU instances, signal instances and multiplexers. The plural wrapper
 * elements return this populator so their items come back here.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class FramePopulator : RootObjectPopulator
   {
      #region Constants

      private const string BYTE_LENGTH = "BYTE-LENGTH";
      private const string FRAME_TYPE = "FRAME-TYPE";
      private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
      private const string MULTIPLEXER = "MULTIPLEXER";
      private const string MULTIPLEXERS = "MULTIPLEXERS";
      private const string PDU_INSTANCE = "PDU-INSTANCE";
      private const string PDU_INSTANCES = "PDU-INSTANCES";
      private const string SIGNAL_INSTANCE = "SIGNAL-INSTANCE";
      private const string SIGNAL_INSTANCES = "SIGNAL-INSTANCES";
      /// <summary>
      /// Shared by all instances: it is resolved by reflection from the first frame's runtime type
      /// and reused for every later frame.
      /// </summary>
      private static PropertyInfo PROP_BYTE_LENGTH;

      #endregion

      #region Fields

      private IFrame currentFrame;
      /// <summary>
      /// Set by a "diag_" ID. Afterwards no child gets a populator, and because no frame is
      /// resolved, further attributes are dropped.
      /// </summary>
      private bool skipElement;

      #endregion

      #region Constructors

      public FramePopulator(SystemManager systemManager)
         : base(systemManager)
      {
      }

      #endregion

      #region Properties

      protected override INamedElement CurrentObject
      {
         get
         {
            return currentFrame;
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

         if (currentFrame == null)
         {
            return null;
         }

         if (element == BYTE_LENGTH)
         {
            return new LongValuePopulator(currentFrame, PROP_BYTE_LENGTH);
         }

         if (element == FRAME_TYPE)
         {
            return new FrameTypePopulator(currentFrame);
         }

         if (element == PDU_INSTANCES)
         {
            return this;
         }

         if (element == PDU_INSTANCE)
         {
            return new PduInstancePopulator(currentFrame, systemManager);
         }

         if (element == SIGNAL_INSTANCES)
         {
            return this;
         }

         if (element == SIGNAL_INSTANCE)
         {
            return new SignalInstancePopulator(currentFrame, systemManager);
         }

         if (element == MULTIPLEXERS)
         {
            return this;
         }

         if (element == MULTIPLEXER)
         {
            return new MultiplexerPopulator(currentFrame);
         }

         // Manufacturer extensions are cut off here so the base never sees them, and the element
         // gets no populator.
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

               currentFrame = systemManager.GetFrame(value);
               currentFrame.SetResolved();

               // Only the first resolved frame triggers the reflection lookup.
               if (PROP_BYTE_LENGTH != null)
               {
                  return;
               }

               PROP_BYTE_LENGTH = currentFrame.GetType().GetProperty("ByteLength");
               return;
            }

            if (currentFrame == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }
      #endregion
   }
}
