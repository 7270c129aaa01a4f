/*
 * Base model element with a fixed ID and a resolve counter that SetResolved increments; Resolved
 * means at least one call and Ambiguous means more than one.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
   abstract class Element : IElement
   {
      private readonly string id;
      private int resolved = 0;

      protected Element(string id)
      {
         this.id = id;
      }

      public string ID
      {
         get
         {
            return id;
         }
      }

      public bool Resolved
      {
         get
         {
            return resolved != 0;
         }
      }

      public bool Ambiguous
      {
         get
         {
            return resolved > 1;
         }
      }

      public void SetResolved()
      {
         resolved++;
      }
   }
}
