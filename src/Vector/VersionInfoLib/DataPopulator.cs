/*
 * Base populator whose members all do nothing. GetDataPopulator returns null, which makes the
 * caller ignore a child element, and the value setters discard their input unless a subclass
 * overrides them.
 */
namespace Vector.VersionInfoLib
{
  abstract class DataPopulator : IDataPopulator
  {
    protected string attribute = "";

    protected DataPopulator()
    {
    }

    public virtual DataPopulator GetDataPopulator(string element)
    {
      return (null);
    }

    public string Attribute
    {
      set
      {
        this.attribute = value;
      }
    }

    public virtual string AttributeValue
    {
      set
      {
      }
    }

    public virtual string ElementValue
    {
      set
      {
      }
    }
  }
}
