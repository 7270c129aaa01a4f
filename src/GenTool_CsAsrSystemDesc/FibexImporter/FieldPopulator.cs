/*
 * Fills one field of a service interface from its XML element. The ID attribute looks the field up
 * in the interface given at construction and marks it resolved. Children then go to value
 * populators that write properties on the field through cached PropertyInfo handles. GETTER,
 * SETTER, UTILIZATION and NOTIFIER are wrappers that return this populator, and GETTER or SETTER
 * first records which of the two is open so that a nested METHOD-IDENTIFIER lands on the matching
 * property.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class FieldPopulator : ObjectPopulator
   {
      #region Constants

      private const string DATATYPE_REF = "DATATYPE-REF";
      private const string GETTER = "GETTER";
      private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";
      private const string METHOD_IDENTIFIER = "METHOD-IDENTIFIER";
      private const string NOTIFICATION_IDENTIFIER = "NOTIFICATION-IDENTIFIER";
      private const string NOTIFIER = "NOTIFIER";
      private const string SETTER = "SETTER";
      private const string UTILIZATION = "UTILIZATION";

      #endregion

      #region Fields

      /// <summary>
      /// These reflection handles are shared by all instances. They are looked up once from the
      /// runtime type of the first field resolved and reused for every later field.
      /// </summary>
      private static PropertyInfo PROP_GETTER_METHOD_IDENTIFIER;
      private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;
      private static PropertyInfo PROP_SETTER_METHOD_IDENTIFIER;
      private static PropertyInfo PROP_NOTIFIER_NOTIFICATION_IDENTIFIER;
      private readonly IServiceInterface currentServiceInterface;
      private IField currentField;
      private readonly SystemManager systemManager;

      /// <summary>
      /// True after a GETTER element and false after a SETTER. It starts false, so a
      /// METHOD-IDENTIFIER seen before either one writes the setter identifier.
      /// </summary>
      private bool isGetter;

      #endregion

      #region Constructors

      public FieldPopulator(IServiceInterface currentServiceInterface, SystemManager systemManager)
      {
         this.currentServiceInterface = currentServiceInterface;
         this.systemManager = systemManager;
      }

      #endregion

      #region Properties

      protected override INamedElement CurrentObject
      {
         get
         {
            return currentField;
         }
      }

      #endregion

      #region Public methods

      public override DataPopulator GetDataPopulator(string element)
      {
         if (currentField == null)
         {
            return null;
         }

         if (element == DATATYPE_REF)
         {
            return new DatatypeRefPopulator(currentField, systemManager);
         }

         if (element == UTILIZATION)
         {
            return this;
         }

         if (element == IS_HIGH_LOW_BYTE_ORDER)
         {
            return new BoolValuePopulator(currentField, PROP_IS_HIGH_LOW_BYTE_ORDER);
         }
         
         if (element == GETTER)
         {
            isGetter = true;
            return this;
         }

         if (element == SETTER)
         {
            isGetter = false;
            return this;
         }

         // Example: GETTER followed by METHOD-IDENTIFIER writes GetterMethodIdentifier, while
         // SETTER followed by METHOD-IDENTIFIER writes SetterMethodIdentifier.
         if (element == METHOD_IDENTIFIER)
         {
            return new LongValuePopulator(currentField, isGetter ? PROP_GETTER_METHOD_IDENTIFIER : PROP_SETTER_METHOD_IDENTIFIER);
         }
        
         if (element == NOTIFIER)
         {
            return this;
         }

         if (element == NOTIFICATION_IDENTIFIER)
         {
            return new LongValuePopulator(currentField, PROP_NOTIFIER_NOTIFICATION_IDENTIFIER);
         }

         return base.GetDataPopulator(element);
      }

      public override string AttributeValue
      {
         set
         {
            // OID attributes are ignored and are not passed to the base.
            if (attribute == OID)
            {
               return;
            }

            if (attribute == ID)
            {
               currentField = currentServiceInterface.GetField(value);
               currentField.SetResolved();

               // The byte-order handle serves as the flag for all four lookups: once it is
               // non-null, the reflection step is skipped.
               if (PROP_IS_HIGH_LOW_BYTE_ORDER != null)
               {
                  return;
               }

               PROP_IS_HIGH_LOW_BYTE_ORDER = currentField.GetType().GetProperty("IsHighLowByteOrder");
               PROP_GETTER_METHOD_IDENTIFIER = currentField.GetType().GetProperty("GetterMethodIdentifier");
               PROP_SETTER_METHOD_IDENTIFIER = currentField.GetType().GetProperty("SetterMethodIdentifier");
               PROP_NOTIFIER_NOTIFICATION_IDENTIFIER = currentField.GetType().GetProperty("NotifierNotificationIdentifier");
               return;
            }

            // Attributes that arrive before the ID has resolved a field are dropped.
            if (currentField == null)
            {
               return;
            }

            base.AttributeValue = value;
         }
      }

      #endregion
   }
}
