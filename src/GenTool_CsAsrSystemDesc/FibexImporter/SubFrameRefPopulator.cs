/*
 * Resolves an ID-REF attribute to a sub-frame through the system manager. It stores the result on
 * either a signal instance or a frame triggering, whichever one the constructor was given.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class SubFrameRefPopulator : PropertyPopulator
   {
      #region Fields

      private readonly ISignalInstance currentSignalInstance;
      private readonly IFrameTriggering currentFrameTriggering;
      private readonly SystemManager systemManager;
      #endregion

      #region Constructors

      /// <summary>
      /// Each constructor sets just one target and leaves the other null, which is how the setter
      /// below picks where to write.
      /// </summary>
      public SubFrameRefPopulator(ISignalInstance currentSignalInstance, SystemManager systemManager)
      {
         this.currentSignalInstance = currentSignalInstance;
         this.systemManager = systemManager;
      }

      public SubFrameRefPopulator(IFrameTriggering currentFrameTriggering, SystemManager systemManager)
      {
         this.currentFrameTriggering = currentFrameTriggering;
         this.systemManager = systemManager;
      }

      #endregion

      #region Public methods

      public override string AttributeValue
      {
         set
         {
            if (attribute == ID_REF)
            {
               // The two checks run independently, but since one constructor leaves its target
               // null, only one assignment takes place.
               if (currentSignalInstance != null)
               {
                  currentSignalInstance.SubFrame = systemManager.GetSubFrame(value);
               }

               if (currentFrameTriggering != null)
               {
                  currentFrameTriggering.SubFrame = systemManager.GetSubFrame(value);
               }

               return;
            }

            base.AttributeValue = value;
         }
      }
      #endregion
   }
}
