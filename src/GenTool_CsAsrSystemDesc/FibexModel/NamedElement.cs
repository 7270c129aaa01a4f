/*
 * Defines model elements with a short name and optional per-language long names and descriptions,
 * plus the method, parameter and consumed-service-instance types built on them. The long-name and
 * description dictionaries stay null until first used, so HasLongName and HasDesc can tell "never
 * given" apart from "given but empty". Method and ConsumedServiceInstance create their children by
 * ID on first request and return the same object for later requests with that ID.
 * ConsumedServiceInstance gets its event groups from a SystemManager and makes itself their
 * Parent.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
   abstract class NamedElement : Element, INamedElement
   {
      protected NamedElement(string id)
         : base(id)
      {
      }

      /// <summary>
      /// Starts as an empty string rather than null, so readers get "" when no short name was set.
      /// </summary>
      private string shortName = "";
      public string ShortName
      {
         get
         {
            return shortName;
         }
         set
         {
            shortName = value;
         }
      }



      /// <summary>
      /// Keyed by language in sorted order; null means no long name was ever given.
      /// </summary>
      private SortedDictionary<string, string> longName;

      /// <summary>
      /// The first value per language wins, so later ones are ignored. For example,
      /// AddLongName("de","A") followed by AddLongName("de","B") keeps "A". A null language makes
      /// SortedDictionary.Add throw.
      /// </summary>
      public void AddLongName(string lang, string value)
      {
         if (longName == null)
         {
            longName = new SortedDictionary<string, string>();
         }
         else if (longName.ContainsKey(lang))
         {
            return;
         }
         longName.Add(lang, value);
      }

      /// <summary>
      /// Creates an empty dictionary, so HasLongName becomes true without any entry being added.
      /// </summary>
      public void SetLongName()
      {
         if (longName == null)
         {
            longName = new SortedDictionary<string, string>();
         }
      }

      public bool HasLongName
      {
         get
         {
            return longName != null;
         }
      }
      /// <summary>
      /// Returns the stored dictionary itself, not a copy, or null when neither AddLongName nor
      /// SetLongName was called.
      /// </summary>
      public SortedDictionary<string, string> LongName
      {
         get
         {
            return longName;
         }
      }



      /// <summary>
      /// Follows the same rules as longName: null until first used, then sorted by language.
      /// </summary>
      private SortedDictionary<string, string> desc;

      /// <summary>
      /// The first description per language is kept and later ones for the same language are
      /// ignored.
      /// </summary>
      public void AddDesc(string lang, string value)
      {
         if (desc == null)
         {
            desc = new SortedDictionary<string, string>();
         }
         else if (desc.ContainsKey(lang))
         {
            return;
         }
         desc.Add(lang, value);
      }

      /// <summary>
      /// Marks a description as present while leaving it empty.
      /// </summary>
      public void SetDesc()
      {
         if (desc == null)
         {
            desc = new SortedDictionary<string, string>();
         }
      }

      public bool HasDesc
      {
         get
         {
            return desc != null;
         }
      }
      /// <summary>
      /// Returns the stored dictionary itself, or null if no description was ever set.
      /// </summary>
      public SortedDictionary<string, string> Desc
      {
         get
         {
            return desc;
         }
      }
   }

   /// <summary>
   /// Shared base for method parameters; each nullable property stays null until a value is
   /// assigned, so null means "not given" rather than zero.
   /// </summary>
   class ParameterType : NamedElement, IParameterType
   {
      /// <summary>
      /// The owning element given at construction; it cannot change afterwards.
      /// </summary>
      private readonly NamedElement parent;

      public ParameterType(NamedElement parent, string id)
         : base(id)
      {
         this.parent = parent;
      }

      public INamedElement Parent
      {
         get
         {
            return parent;
         }
      }

      private IDatatype datatype = null;
      public IDatatype Datatype
      {
         get
         {
            return datatype;
         }
         set
         {
            datatype = value;
         }
      }

      private bool? isHighLowByteOrder = null;
      public bool? IsHighLowByteOrder
      {
         get
         {
            return isHighLowByteOrder;
         }
         set
         {
            isHighLowByteOrder = value;
         }
      }

      private long? lengthFieldSize = null;
      public long? LengthFieldSize
      {
         get
         {
            return lengthFieldSize;
         }
         set
         {
            lengthFieldSize = value;
         }
      }

      private long? typeFieldSize = null;
      public long? TypeFieldSize
      {
         get
         {
            return typeFieldSize;
         }
         set
         {
            typeFieldSize = value;
         }
      }

      private long? arrayLengthFieldSize = null;
      public long? ArrayLengthFieldSize
      {
         get
         {
            return arrayLengthFieldSize;
         }
         set
         {
            arrayLengthFieldSize = value;
         }
      }

      private long? bitAlignment = null;
      public long? BitAlignment
      {
         get
         {
            return bitAlignment;
         }
         set
         {
            bitAlignment = value;
         }
      }

      private long? position = null;
      public long? Position
      {
         get
         {
            return position;
         }
         set
         {
            position = value;
         }
      }
   }

   /// <summary>
   /// Can only be created with a Method as parent, unlike InputParameter, which accepts any named
   /// element.
   /// </summary>
   class ReturnParameter : ParameterType, IReturnParameter
   {
      public ReturnParameter(Method parent, string id)
         : base(parent, id)
      {
      }
   }

   class Method : NamedElement, IMethod
   {
      private readonly ServiceInterface parent;

      public Method(ServiceInterface parent, string id)
         : base(id)
      {
         this.parent = parent;
      }

      public IServiceInterface Parent
      {
         get
         {
            return parent;
         }
      }

      private long? methodIdentifier = null;
      public long? MethodIdentifier
      {
         get
         {
            return methodIdentifier;
         }
         set
         {
            methodIdentifier = value;
         }
      }



      /// <summary>
      /// Holds one input parameter per ID; it is filled only through GetInputParameter.
      /// </summary>
      private readonly Dictionary<string, InputParameter> allInputParameters = new Dictionary<string, InputParameter>();

      /// <summary>
      /// Get-or-create: an unknown ID creates a parameter with this method as parent and stores it,
      /// so repeated calls with the same ID share one object.
      /// </summary>
      public IInputParameter GetInputParameter(string id)
      {
         InputParameter inputParameter;
         if (allInputParameters.TryGetValue(id, out inputParameter))
         {
            return inputParameter;
         }
         inputParameter = new InputParameter(this, id);
         allInputParameters.Add(id, inputParameter);
         return inputParameter;
      }

      /// <summary>
      /// Builds a new list on every read, so adding to or removing from it does not change the
      /// method's parameters.
      /// </summary>
      public List<IInputParameter> InputParameters
      {
         get
         {
            List<IInputParameter> inputParameters = new List<IInputParameter>();
            foreach (KeyValuePair<string, InputParameter> inputParameter in allInputParameters)
            {
               inputParameters.Add(inputParameter.Value);
            }
            return inputParameters;
         }
      }



      /// <summary>
      /// Holds one return parameter per ID; it is filled only through GetReturnParameter.
      /// </summary>
      private readonly Dictionary<string, ReturnParameter> allReturnParameters = new Dictionary<string, ReturnParameter>();

      /// <summary>
      /// Works like GetInputParameter: the first request for an ID creates and stores the
      /// parameter, and later requests return that same one.
      /// </summary>
      public IReturnParameter GetReturnParameter(string id)
      {
         ReturnParameter returnParameter;
         if (allReturnParameters.TryGetValue(id, out returnParameter))
         {
            return returnParameter;
         }
         returnParameter = new ReturnParameter(this, id);
         allReturnParameters.Add(id, returnParameter);
         return returnParameter;
      }

      /// <summary>
      /// Returns a fresh list on each read, not the stored dictionary.
      /// </summary>
      public List<IReturnParameter> ReturnParameters
      {
         get
         {
            List<IReturnParameter> returnParameters = new List<IReturnParameter>();
            foreach (KeyValuePair<string, ReturnParameter> returnParameter in allReturnParameters)
            {
               returnParameters.Add(returnParameter.Value);
            }
            return returnParameters;
         }
      }
   }

   class InputParameter : ParameterType, IInputParameter
   {
      public InputParameter(NamedElement parent, string id)
         : base(parent, id)
      {
      }
   }

   /// <summary>
   /// Derives from Element rather than NamedElement, so it has an ID but no short name, long name
   /// or description.
   /// </summary>
   class ConsumedServiceInstance : Element, IConsumedServiceInstance
   {
      private readonly SystemManager systemManager;
      private readonly ApplicationEndpoint parent;

      public ConsumedServiceInstance(SystemManager systemManager, ApplicationEndpoint parent, string id)
         : base(id)
      {
         this.systemManager = systemManager;
         this.parent = parent;
      }

      public IApplicationEndpoint Parent
      {
         get
         {
            return parent;
         }
      }

      /// <summary>
      /// Null until assigned; nothing here links it automatically.
      /// </summary>
      private IProvidedServiceInstance providedServiceInstance = null;
      public IProvidedServiceInstance ProvidedServiceInstance
      {
         get
         {
            return providedServiceInstance;
         }
         set
         {
            providedServiceInstance = value;
         }
      }

      /// <summary>
      /// Null means no TTL was given.
      /// </summary>
      private long? ttl = null;
      public long? TTL
      {
         get
         {
            return ttl;
         }
         set
         {
            ttl = value;
         }
      }

      /// <summary>
      /// The initial delay and repetition base delay values are kept as strings and are not parsed
      /// here.
      /// </summary>
      private string initialDelayMinValue = null;
      public string InitialDelayMinValue
      {
         get
         {
            return initialDelayMinValue;
         }
         set
         {
            initialDelayMinValue = value;
         }
      }

      private string initialDelayMaxValue = null;
      public string InitialDelayMaxValue
      {
         get
         {
            return initialDelayMaxValue;
         }
         set
         {
            initialDelayMaxValue = value;
         }
      }

      private long? initialDelayRepetitionsMax = null;
      public long? InitialDelayRepetitionsMax
      {
         get
         {
            return initialDelayRepetitionsMax;
         }
         set
         {
            initialDelayRepetitionsMax = value;
         }
      }

      private string initialDelayRepetitionsBaseDelay = null;
      public string InitialDelayRepetitionsBaseDelay
      {
         get
         {
            return initialDelayRepetitionsBaseDelay;
         }
         set
         {
            initialDelayRepetitionsBaseDelay = value;
         }
      }

      /// <summary>
      /// Caches event groups by ID for this instance only.
      /// </summary>
      private readonly Dictionary<string, IConsumedEventGroup> allConsumedEventGroups = new Dictionary<string, IConsumedEventGroup>();

      /// <summary>
      /// On a miss, the group comes from systemManager.GetConsumedEventGroup, gets this instance
      /// assigned as its Parent, and is cached. Later calls with that ID return the cached group
      /// without contacting the manager again.
      /// </summary>
      public IConsumedEventGroup GetConsumedEventGroup(string id)
      {
         IConsumedEventGroup consumedEventGroup;
         if (allConsumedEventGroups.TryGetValue(id, out consumedEventGroup))
         {
            return consumedEventGroup;
         }
         consumedEventGroup = systemManager.GetConsumedEventGroup(id);
         consumedEventGroup.Parent = this;
         allConsumedEventGroups.Add(id, consumedEventGroup);
         return consumedEventGroup;
      }

      /// <summary>
      /// Returns a new list built from the cache on each read.
      /// </summary>
      public List<IConsumedEventGroup> ConsumedEventGroups
      {
         get
         {
            List<IConsumedEventGroup> consumedEventGroups = new List<IConsumedEventGroup>();
            foreach (KeyValuePair<string, IConsumedEventGroup> consumedEventGroup in allConsumedEventGroups)
            {
               consumedEventGroups.Add(consumedEventGroup.Value);
            }
            return consumedEventGroups;
         }
      }
   }
}
