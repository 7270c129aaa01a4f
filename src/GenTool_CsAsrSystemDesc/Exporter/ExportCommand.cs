/*
 * Copies an XML document node by node into an XmlSystemDescWriter and, inside AR-PACKAGE elements
 * whose short name matches one of the configured package names, inserts content generated from the
 * model lists. The constructor only stores the source text, the output settings and, for each
 * package name, the lists its content is built from. Execute streams the source with an
 * XmlTextReader, keeps a stack of open package names, and once a matching package's SHORT-NAME
 * closes it calls the matching Write method. It then sets the writer's SkipText flag until that
 * package's end tag. Every source comment is replaced by the file prolog text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
   class ExportCommand : IExportCommand
   {
      /// <summary>
      /// The source XML is parsed from this string; targetFiles and useFilter are passed unchanged
      /// to the writer.
      /// </summary>
      private readonly string sourceXML;
      private readonly string[] targetFiles;
      private readonly bool useFilter;

      /// <summary>
      /// Written in place of every comment node found in the source.
      /// </summary>
      private readonly string fileProlog;

      /// <summary>
      /// Each package* string is a package short name to look for; the lists declared after it feed
      /// that package's generated content. The system package's writer also receives the cluster,
      /// ECU, gateway, group, frame, PDU and signal lists.
      /// </summary>
      private readonly string packageSystem;
      private readonly ISystem system;
      private readonly List<IPncMapping> pncMappings;

      private readonly string packageClusters;
      private readonly List<ICanCluster> canClusters;
      private readonly List<ILinCluster> linClusters;
      private readonly List<IFlexRayCluster> flexRayClusters;

      private readonly string packageEcus;
      private readonly List<IEcuInstance> ecuInstances;

      private readonly string packageGateways;
      private readonly List<IGateway> gateways;

      private readonly string packageIPduGroups;
      private readonly List<IIPduGroup> iPduGroups;

      private readonly string packageFrames;
      private readonly List<IFrame> frames;
      private readonly List<ISubstitutionFrame> substitutionFrames;

      private readonly string packagePdus;
      private readonly List<ISignalIPdu> signalIPdus;
      private readonly List<IMultiplexedIPdu> multiplexedIPdus;
      private readonly List<IDcmIPdu> dcmIPdus;
      private readonly List<INmPdu> nmPdus;
      private readonly List<INPdu> nPdus;

      private readonly string packageISignals;
      private readonly List<IISignal> iSignals;

      private readonly string packageDataTypes;
      private readonly List<IBooleanType> booleanTypes;
      private readonly List<IOpaqueType> opaqueTypes;
      private readonly List<IIntegerType> integerTypes;
      private readonly List<IRealType> realTypes;
      private readonly List<ICharType> charTypes;
      private readonly List<IStringType> stringTypes;
      private readonly List<ICompuMethod> compuMethods;
      private readonly List<IUnit> units;
      private readonly List<IPhysicalDimension> physicalDimensions;

      private readonly string packageConstants;
      private readonly List<IBooleanLiteral> booleanLiterals;
      private readonly List<IOpaqueLiteral> opaqueLiterals;
      private readonly List<IIntegerLiteral> integerLiterals;
      private readonly List<IRealLiteral> realLiterals;
      private readonly List<ICharLiteral> charLiterals;
      private readonly List<IStringLiteral> stringLiterals;

       private readonly string packageSystemSignals;
      private readonly List<ISystemSignal> systemSignals;
      private readonly List<ISystemSignalGroup> systemSignalGroups;

      /// <summary>
      /// Stores the references as given; the lists are not copied, so changes the caller makes to
      /// them before Execute are seen by the export.
      /// </summary>
      public ExportCommand(string sourceXML, string[] targetFiles, bool useFilter, string fileProlog,
                           string packageSystem, ISystem system,
                           List<IPncMapping> pncMappings,
                           string packageClusters,
                           List<ICanCluster> canClusters, List<ILinCluster> linClusters, List<IFlexRayCluster> flexRayClusters,
                           string packageEcus, List<IEcuInstance> ecuInstances,
                           string packageGateways, List<IGateway> gateways,
                           string packageIPduGroups, List<IIPduGroup> iPduGroups,
                           string packageFrames, List<IFrame> frames, List<ISubstitutionFrame> substitutionFrames,
                           string packagePdus, List<ISignalIPdu> signalIPdus, List<IMultiplexedIPdu> multiplexedIPdus, List<IDcmIPdu> dcmIPdus, List<INmPdu> nmPdus, List<INPdu> nPdus,
                           string packageISignals, List<IISignal> iSignals,
                           string packageDataTypes, List<IBooleanType> booleanTypes, List<IOpaqueType> opaqueTypes, List<IIntegerType> integerTypes, List<IRealType> realTypes, List<ICharType> charTypes, List<IStringType> stringTypes, List<ICompuMethod> compuMethods, List<IUnit> units, List<IPhysicalDimension> physicalDimensions,
                           string packageConstants, List<IBooleanLiteral> booleanLiterals, List<IOpaqueLiteral> opaqueLiterals, List<IIntegerLiteral> integerLiterals, List<IRealLiteral> realLiterals, List<ICharLiteral> charLiterals, List<IStringLiteral> stringLiterals,
                           string packageSystemSignals, List<ISystemSignal> systemSignals, List<ISystemSignalGroup> systemSignalGroups)
      {
         this.sourceXML = sourceXML;
         this.targetFiles = targetFiles;
         this.useFilter = useFilter;

         this.fileProlog = fileProlog;

         this.packageSystem = packageSystem;
         this.system = system;
         this.pncMappings = pncMappings;

         this.packageClusters = packageClusters;
         this.canClusters = canClusters;
         this.linClusters = linClusters;
         this.flexRayClusters = flexRayClusters;

         this.packageEcus = packageEcus;
         this.ecuInstances = ecuInstances;

         this.packageGateways = packageGateways;
         this.gateways = gateways;

         this.packageIPduGroups = packageIPduGroups;
         this.iPduGroups = iPduGroups;

         this.packageFrames = packageFrames;
         this.frames = frames;
         this.substitutionFrames = substitutionFrames;

         this.packagePdus = packagePdus;
         this.signalIPdus = signalIPdus;
         this.multiplexedIPdus = multiplexedIPdus;
         this.dcmIPdus = dcmIPdus;
         this.nmPdus = nmPdus;
         this.nPdus = nPdus;

         this.packageISignals = packageISignals;
         this.iSignals = iSignals;

         this.packageDataTypes = packageDataTypes;
         this.booleanTypes = booleanTypes;
         this.opaqueTypes = opaqueTypes;
         this.integerTypes = integerTypes;
         this.realTypes = realTypes;
         this.charTypes = charTypes;
         this.stringTypes = stringTypes;
         this.compuMethods = compuMethods;
         this.units = units;
         this.physicalDimensions = physicalDimensions;

         this.packageConstants = packageConstants;
         this.booleanLiterals = booleanLiterals;
         this.opaqueLiterals = opaqueLiterals;
         this.integerLiterals = integerLiterals;
         this.realLiterals = realLiterals;
         this.charLiterals = charLiterals;
         this.stringLiterals = stringLiterals;

         this.packageSystemSignals = packageSystemSignals;
         this.systemSignals = systemSignals;
         this.systemSignalGroups = systemSignalGroups;
      }

      public void Execute(bool log)
      {
         // One entry per open non-empty AR-PACKAGE, innermost on top; an entry stays null until
         // that package's SHORT-NAME text is read.
         Stack<string> packages = new Stack<string>();
         // True between a non-empty SHORT-NAME start tag and its end tag.
         bool detectName = false;
         // True from the point a matching package name is read until that package closes;
         // packageLevel holds the stack depth of that package.
         bool detectPackage = false;
         int packageLevel = 0;
         // Holds the last whitespace run that contained a line break, so generated content and
         // closing tags get the surrounding indentation; starts as CRLF when none has been seen
         // yet.
         string lastWhitespace = "\r\n";

         StringReader sourceReader = new StringReader(sourceXML);
         XmlTextReader reader = new XmlTextReader(sourceReader);
         // With no resolver, external DTDs and entities are not fetched while reading.
         reader.XmlResolver = null;
         // Read the XML declaration.
         reader.Read();

         Encoding encoding = null;
         // ISO-8859-1 is used when the platform provides it; GetEncoding throws ArgumentException
         // otherwise, and UTF-16 is used instead.
         try
         {
            encoding = Encoding.GetEncoding("iso-8859-1");
         }
         catch (ArgumentException)
         {
            encoding = new UnicodeEncoding();
         }

         XmlSystemDescWriter writer = new XmlSystemDescWriter(targetFiles, encoding, useFilter, log);

         // A do-while is used because Read has already positioned the reader on the first node,
         // which must be handled before the next Read.
         do
         {
            switch (reader.NodeType)
            {
               case XmlNodeType.XmlDeclaration: // Get the XmlDeclaration.
               {
                  // Without a standalone attribute the start document is written without one;
                  // otherwise only the exact value "yes" maps to true.
                  string standalone = reader.GetAttribute("standalone");
                  if (standalone == null)
                  {
                     writer.WriteStartDocument();
                  }
                  else
                  {
                     writer.WriteStartDocument(standalone == "yes");
                  }
                  break;
               }
               case XmlNodeType.Element: // Node is an element.
               {
                  if (reader.Name == "AR-PACKAGE")
                  {
                     // An empty AR-PACKAGE produces no EndElement node, so pushing an entry for it
                     // would leave one on the stack that is never popped.
                     if (!reader.IsEmptyElement)
                     {
                        packages.Push(null);
                     }
                  }
                  else if ((reader.Name == "SHORT-NAME") && !reader.IsEmptyElement)
                  {
                     // Any non-empty SHORT-NAME starts name capture, but its text only names a
                     // package when the top of the stack is still null.
                     if (!detectName)
                     {
                        detectName = true;
                     }
                  }

                  writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);

                  // Are there any attributes?
                  if (reader.HasAttributes)
                  {
                     // Yes, there are some.
                     for (int i = 0; i < reader.AttributeCount; i++)
                     {
                        // ReadAttributeValue splits the value into text and entity-reference
                        // nodes, so entity references are written as references instead of being
                        // expanded.
                        reader.MoveToAttribute(i);
                        writer.WriteStartAttribute(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                        while (reader.ReadAttributeValue())
                        {
                           switch (reader.NodeType)
                           {
                              case XmlNodeType.Text:
                              {
                                 writer.WriteString(reader.Value);
                                 break;
                              }
                              case XmlNodeType.EntityReference:
                              {
                                 writer.WriteEntityRef(reader.Value);
                                 break;
                              }
                           }
                        }
                        writer.WriteEndAttribute();
                     }
                     // Move back to the element, not its attribute.
                     reader.MoveToElement();
                  }

                  // Test if it is an empty element.
                  if (reader.IsEmptyElement)
                  {
                     // Self-closing elements have no EndElement node, so the end tag must be
                     // written here.
                     writer.WriteEndElement();
                  }
                  break;
               }
               case XmlNodeType.EndElement:
               {
                  if (reader.Name == "AR-PACKAGE")
                  {
                     // The depth check matches only when the detected package itself closes. For
                     // example, with the match at depth 2, a nested package closes at depth 3 and
                     // skipping continues. On a match, writing resumes with the saved line break
                     // before the end tag.
                     if (detectPackage && (packages.Count == packageLevel))
                     {
                        detectPackage = false;
                        writer.SkipText = false;
                        writer.WriteWhitespace(lastWhitespace);
                     }
                  }

                  writer.WriteEndElement();

                  if (reader.Name == "AR-PACKAGE")
                  {
                     // The count guard keeps an unbalanced end tag from throwing on an empty
                     // stack.
                     if (packages.Count != 0)
                     {
                        packages.Pop();
                     }
                  }
                  else if (reader.Name == "SHORT-NAME")
                  {
                     if (detectName)
                     {
                        detectName = false;
                     }
                     // Only the first SHORT-NAME end after detection generates content, which is
                     // the package's own name; after that SkipText stays true until the package
                     // closes, so nested short names do nothing.
                     if (detectPackage && !writer.SkipText)
                     {
                        // The branches are tested in order and the first equal name wins. If two
                        // package settings hold the same name, only the earlier branch's content
                        // is written.
                        if (packages.Peek() == packageSystem)
                        {
                           writer.WriteSystem(lastWhitespace, system, pncMappings, canClusters, linClusters, flexRayClusters, ecuInstances, gateways, iPduGroups, frames, substitutionFrames, signalIPdus, multiplexedIPdus, dcmIPdus, nmPdus, nPdus, iSignals);
                        }
                        else if (packages.Peek() == packageClusters)
                        {
                           writer.WriteClusters(lastWhitespace, canClusters, linClusters, flexRayClusters);
                        }
                        else if (packages.Peek() == packageEcus)
                        {
                           writer.WriteEcus(lastWhitespace, ecuInstances);
                        }
                        else if (packages.Peek() == packageGateways)
                        {
                           writer.WriteGateways(lastWhitespace, gateways);
                        }
                        else if (packages.Peek() == packageIPduGroups)
                        {
                           writer.WriteIPDUGroups(lastWhitespace, iPduGroups);
                        }
                        else if (packages.Peek() == packageFrames)
                        {
                           writer.WriteFrames(lastWhitespace, frames, substitutionFrames);
                        }
                        else if (packages.Peek() == packagePdus)
                        {
                           writer.WritePdus(lastWhitespace, signalIPdus, multiplexedIPdus, dcmIPdus, nmPdus, nPdus);
                        }
                        else if (packages.Peek() == packageISignals)
                        {
                           writer.WriteISignals(lastWhitespace, iSignals);
                        }
                        else if (packages.Peek() == packageDataTypes)
                        {
                           writer.WriteDataTypes(lastWhitespace, booleanTypes, opaqueTypes, integerTypes, realTypes, charTypes, stringTypes, compuMethods, units, physicalDimensions);
                        }
                        else if (packages.Peek() == packageConstants)
                        {
                           writer.WriteConstants(lastWhitespace, booleanLiterals, opaqueLiterals, integerLiterals, realLiterals, charLiterals, stringLiterals);
                        }
                        else if (packages.Peek() == packageSystemSignals)
                        {
                           writer.WriteSystemSignals(lastWhitespace, systemSignals, systemSignalGroups);
                        }
                        // Set after the generated content so the writer is told to skip the rest
                        // of the original package text.
                        writer.SkipText = true;
                     }
                  }
                  break;
               }
               case XmlNodeType.CDATA:
               {
                  writer.WriteCData(reader.Value);
                  break;
               }
               case XmlNodeType.ProcessingInstruction:
               {
                  writer.WriteProcessingInstruction(reader.Name, reader.Value);
                  break;
               }
               case XmlNodeType.Text:
               {
                  // Fills in the innermost package's name. For example, for an AR-PACKAGE whose
                  // SHORT-NAME text is Frames, the null entry becomes "Frames". If packageFrames
                  // equals "Frames" and the stack holds two entries, detection starts with
                  // packageLevel 2.
                  if (detectName && (packages.Count > 0) && (packages.Peek() == null))
                  {
                     packages.Pop();
                     packages.Push(reader.Value);
                     // While a package is already detected, a nested package with a matching name
                     // is not detected again.
                     if (!detectPackage)
                     {
                        if ((packages.Peek() == packageSystem) || (packages.Peek() == packageClusters) || (packages.Peek() == packageEcus) || (packages.Peek() == packageGateways) || (packages.Peek() == packageIPduGroups) || (packages.Peek() == packageFrames) || (packages.Peek() == packagePdus) || (packages.Peek() == packageISignals) || (packages.Peek() == packageDataTypes) || (packages.Peek() == packageConstants) || (packages.Peek() == packageSystemSignals))
                        {
                           detectPackage = true;
                           packageLevel = packages.Count;
                        }
                     }
                  }
                  // The text is always copied, so the package's short name itself stays in the
                  // output.
                  writer.WriteString(reader.Value);
                  break;
               }
               case XmlNodeType.Comment:
               {
                  // The original comment text is dropped; fileProlog is written in its place.
                  writer.WriteComment(fileProlog);
                  break;
               }
               case XmlNodeType.Whitespace:
               case XmlNodeType.SignificantWhitespace:
               {
                  writer.WriteWhitespace(reader.Value);
                  // Whitespace without a line break is written but not kept, so lastWhitespace
                  // keeps the most recent line-break indentation.
                  if (reader.Value.Contains("\n"))
                  {
                     lastWhitespace = reader.Value;
                  }
                  break;
               }
            }
         }
         while (reader.Read());

         // The document is ended before the reader and writer are closed; Flush runs before Close
         // so buffered output reaches the target files.
         writer.WriteEndDocument();

         reader.Close();
         writer.Flush();
         writer.Close();
      }
   }
}
