/*
 * Writes one limit value and its interval type onto an object through two PropertyInfo handles
 * supplied by the caller. The element text becomes the limit, parsed as a double. The
 * INTERVAL-TYPE attribute becomes an IntervalType value. A null handle turns the matching write
 * into a no-op.
 */
using System.Globalization;
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
   internal class IntervalTypePopulator : PropertyPopulator
   {
      #region Constants

      private const string INTERVAL_TYPE = "INTERVAL-TYPE";
      private const string INTERVAL_TYPE__OPEN = "OPEN";
      private const string INTERVAL_TYPE__CLOSED = "CLOSED";
      private const string INTERVAL_TYPE__INFINITE = "INFINITE";

      #endregion

      #region Fields

      private readonly object currentObject;
      private readonly PropertyInfo lowerUpperLimitProperty;
      private readonly PropertyInfo intervalTypeProperty;
      #endregion

      #region Constructors

      public IntervalTypePopulator(object currentObject, PropertyInfo lowerUpperLimitProperty, PropertyInfo intervalTypeProperty)
      {
         this.currentObject = currentObject;
         this.lowerUpperLimitProperty = lowerUpperLimitProperty;
         this.intervalTypeProperty = intervalTypeProperty;

         if (lowerUpperLimitProperty == null)
         {
            return;
         }
      }

      #endregion

      #region Public methods

      public override string ElementValue
      {
         set
         {
            if (lowerUpperLimitProperty == null)
            {
               return;
            }

            // Parsing uses the invariant culture with the float style. For example, "1.5E3" stores
            // 1500, while "1,5" fails and leaves the property unchanged.
            double limit;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out limit))
            {
               return;
            }

            lowerUpperLimitProperty.SetValue(currentObject, limit, null);
         }
      }

      public override string AttributeValue
      {
         set
         {
            if (attribute == INTERVAL_TYPE)
            {
               if (intervalTypeProperty == null)
               {
                  return;
               }

               // Only the exact, case-sensitive words OPEN, CLOSED and INFINITE are mapped. Any
               // other INTERVAL-TYPE value is ignored and is not passed to the base either.
               if (value == INTERVAL_TYPE__OPEN)
               {
                  intervalTypeProperty.SetValue(currentObject, IntervalType.Open, null);
                  return;
               }

               if (value == INTERVAL_TYPE__CLOSED)
               {
                  intervalTypeProperty.SetValue(currentObject, IntervalType.Closed, null);
                  return;
               }

               if (value == INTERVAL_TYPE__INFINITE)
               {
                  intervalTypeProperty.SetValue(currentObject, IntervalType.Infinite, null);
               }

               return;
            }

            // Attributes other than INTERVAL-TYPE go to the base unchanged.
            base.AttributeValue = value;
         }
      }
      #endregion
   }
}
