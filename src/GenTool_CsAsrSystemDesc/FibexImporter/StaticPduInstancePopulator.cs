/*
 * Populates one static PDU instance of a static part. The ID attribute fetches the instance from
 * the static part and marks it resolved. After that, a PDU-REF child gets a PduRefPopulator, and
 * other attributes and children go to the base class.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class StaticPduInstancePopulator : ElementPopulator
    {
        private const string PDU_REF = "PDU-REF";

        private readonly IStaticPart currentStaticPart;
        private IStaticPduInstance currentStaticPduInstance;
        private readonly SystemManager systemManager;

        public StaticPduInstancePopulator(IStaticPart currentStaticPart, SystemManager systemManager)
        {
            this.currentStaticPart = currentStaticPart;
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // No child is populated until ID has selected the instance.
            if (currentStaticPduInstance == null)
            {
                return null;
            }

            if (element == PDU_REF)
            {
                return new PduRefPopulator(currentStaticPduInstance, systemManager);
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // ID is consumed here and not passed to the base class.
                if (attribute == ID)
                {
                    this.currentStaticPduInstance = this.currentStaticPart.GetStaticPduInstance(value);
                    this.currentStaticPduInstance.SetResolved();
                }
                else
                {
                    // Attributes that arrive before ID are dropped, because there is no instance
                    // to apply them to.
                    if (this.currentStaticPduInstance == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }
    }
}
