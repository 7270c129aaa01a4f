/*
 * Fills one ECU port of a connector from its XML element. The ID attribute picks the port, and the
 * constructor's inputPort flag decides whether it comes from the connector's input ports or its
 * output ports. The port is then marked resolved. Child elements go to specialised populators
 * bound to that port, while wrapper elements such as INCLUDED-PDUS return this populator so their
 * items arrive here too. Until an ID has resolved a port, children get no populator and other
 * attributes are dropped.
 */
using System;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class ECUPortPopulator : ElementPopulator
   {
      #region Constants

      private const string COMPLETE_FRAME = "COMPLETE-FRAME";
      private const string DESC = "DESC";
      private const string FRAME_TRIGGERING_REF = "FRAME-TRIGGERING-REF";
      private const string INCLUDED_PDU = "INCLUDED-PDU";
      private const string INCLUDED_PDUS = "INCLUDED-PDUS";
      private const string SIGNAL_INSTANCE_REF = "SIGNAL-INSTANCE-REF";
      private const string SIGNAL_INSTANCE_REFS = "SIGNAL-INSTANCE-REFS";

      #endregion

      #region Fields

      private readonly IConnector currentConnector;
      private readonly bool inputPort;
      private IECUPort currentECUPort;
      private readonly SystemManager systemManager;

      /// <summary>
      /// Set when the element's ID starts with "diag_". From then on this populator hands out no
      /// child populators, and because no port is looked up, later attributes are dropped as well.
      /// </summary>
      private bool skipElement;

      #endregion

      #region Constructors

      public ECUPortPopulator(IConnector currentConnector, bool inputPort, SystemManager systemManager)
      {
         this.currentConnector = currentConnector;
         this.inputPort = inputPort;
         this.systemManager = systemManager;
      }

      #endregion

      #region Public methods

      public override DataPopulator GetDataPopulator(string element)
      {
         if (skipElement)
         {
            return null;
         }

         if (currentECUPort == null)
         {
            return null;
         }

         if (element == DESC)
         {
            return new DescPopulator(currentECUPort);
         }

         if (element == FRAME_TRIGGERING_REF)
         {
            return new FrameTriggeringRefPopulator(currentECUPort);
         }

         // The wrapper elements INCLUDED-PDUS and SIGNAL-INSTANCE-REFS return this instance, so
         // their singular items come back through this method and get their own populators.
         if (element == INCLUDED_PDUS)
         {
            return this;
         }

         if (element == INCLUDED_PDU)
         {
            return new IncludedPduPopulator(currentECUPort, systemManager);
         }

         // COMPLETE-FRAME matters only by being present: seeing the element sets the flag, and its
         // contents need no populator.
         if (element == COMPLETE_FRAME)
         {
            currentECUPort.CompleteFrame = true;
            return null;
         }

         if (element == SIGNAL_INSTANCE_REFS)
         {
            return this;
         }

         if (element == SIGNAL_INSTANCE_REF)
         {
            return new SignalInstanceRefPopulator(currentECUPort, systemManager);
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

            // The ID must arrive before children and other attributes, because everything else in
            // this class depends on currentECUPort being set.
            if (attribute == ID)
            {
               if (value.StartsWith("diag_"))
               {
                  skipElement = true;
                  return;
               }

               // Exactly one of these two branches runs, picking the connector's input or output
               // port by the flag given at construction.
               if (inputPort)
               {
                  currentECUPort = currentConnector.GetInputPort(value);
               }

               if (!inputPort)
               {
                  currentECUPort = currentConnector.GetOutputPort(value);
               }

               currentECUPort.SetResolved();
               return;
            }

            if (currentECUPort == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }
      #endregion
   }
}
