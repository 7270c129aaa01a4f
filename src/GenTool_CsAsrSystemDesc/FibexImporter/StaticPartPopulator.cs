/*
 * Fills one static part of a multiplexer from its XML element. The ID attribute looks the part up
 * in the multiplexer passed to the constructor and marks it resolved. SEGMENT-POSITION and
 * STATIC-PDU-INSTANCE children then get populators bound to that part, and their plural wrappers
 * return this populator so the items come back through it. Until the ID has been seen, children
 * get no populator and other attributes are dropped.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class StaticPartPopulator : ObjectPopulator
   {
      #region Constants

      private const string SEGMENT_POSITION = "SEGMENT-POSITION";
      private const string SEGMENT_POSITIONS = "SEGMENT-POSITIONS";
      private const string STATIC_PDU_INSTANCE = "STATIC-PDU-INSTANCE";
      private const string STATIC_PDU_INSTANCES = "STATIC-PDU-INSTANCES";

      #endregion

      #region Fields

      private readonly IMultiplexer30 currentMultiplexer;
      private IStaticPart currentStaticPart;
      private readonly SystemManager systemManager;
      #endregion

      #region Constructors

      public StaticPartPopulator(IMultiplexer30 currentMultiplexer, SystemManager systemManager)
      {
         this.currentMultiplexer = currentMultiplexer;
         this.systemManager = systemManager;
      }

      #endregion

      #region Properties

      protected override INamedElement CurrentObject
      {
         get
         {
            return currentStaticPart;
         }
      }

      #endregion

      #region Public methods

      public override DataPopulator GetDataPopulator(string element)
      {
         if (currentStaticPart == null)
         {
            return null;
         }

         // Wrapper elements reuse this populator; only the singular items get a new one.
         if (element == SEGMENT_POSITIONS)
         {
            return this;
         }

         if (element == SEGMENT_POSITION)
         {
            return new SegmentPositionPopulator(currentStaticPart);
         }

         if (element == STATIC_PDU_INSTANCES)
         {
            return this;
         }

         if (element == STATIC_PDU_INSTANCE)
         {
            return new StaticPduInstancePopulator(currentStaticPart, systemManager);
         }

         return base.GetDataPopulator(element);
      }

      public override string AttributeValue
      {
         set
         {
            // Every ID is resolved here; no prefix causes the element to be skipped.
            if (attribute == ID)
            {
               currentStaticPart = currentMultiplexer.GetStaticPart(value);
               currentStaticPart.SetResolved();
               return;
            }

            if (currentStaticPart == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }

      #endregion
   }
}
