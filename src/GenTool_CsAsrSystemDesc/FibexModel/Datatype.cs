/*
 * Describes a data type: its optional coding and complex-type class, an ordered list of
 * enumeration elements, and members looked up by id. Each create call appends an unkeyed
 * enumeration element. Members are created lazily, once per id, and remember this datatype as
 * owner. Both collections are exposed only as fresh copies.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class Datatype : NamedElement, IDatatype {
    private readonly List<EnumElement> allEnumerationElements = new List<EnumElement>();
    private readonly Dictionary<string, Member> allMembers = new Dictionary<string,Member>();
    private ICoding coding = null;
    private ComplexDatatypeClass? complexDatatypeClass = null;

    public Datatype(string id) : base(id) {}

    // BEGIN IDatatype
    public ICoding Coding {
      get {
        return coding;
      }

      set {
        coding = value;
      }
    }

    public ComplexDatatypeClass? ComplexDatatypeClass {
      get {
        return complexDatatypeClass;
      }

      set {
        complexDatatypeClass = value;
      }
    }

    /// <summary>
    /// Every call appends a new element, so calling it twice yields two entries.
    /// </summary>
    public IEnumElement CreateEnumerationElement() {
      var result = new EnumElement();
      allEnumerationElements.Add(result);
      return result;
    }

    public List<IEnumElement> EnumerationElements {
      get {
        var result = new List<IEnumElement>();
        foreach (var v in allEnumerationElements) {
          result.Add(v);
        }
        return result;
      }
    }

    /// <summary>
    /// A known id returns the existing member. Otherwise a member owned by this datatype is created
    /// and stored, so repeated calls with one id give the same object.
    /// </summary>
    public IMember GetMember(string id) {
      Member result;
      if (allMembers.TryGetValue(id, out result)) {
        return result;
      }

      result = new Member(this, id);
      allMembers.Add(id, result);
      return result;
    }

    public List<IMember> Members {
      get {
        var result = new List<IMember>();
        foreach (var v in allMembers) {
          result.Add(v.Value);
        }
        return result;
      }
    }
    // END IDatatype
  }
}
