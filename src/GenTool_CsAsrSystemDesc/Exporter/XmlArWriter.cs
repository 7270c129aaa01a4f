/*
 * Fans one stream of XML writing calls out to several XmlTextWriter instances, one per target
 * file, so the same document, or filtered parts of it, lands in every open file. Each call loops
 * over the writers from the highest index down and acts only on those whose writeText flag is set.
 * The constructor sets those flags from which files opened, and the filter methods switch them per
 * file when filtering is enabled. The public Write methods pass calls straight through and are
 * muted by SkipText, while the protected lower-case helpers ignore SkipText and add indentation,
 * empty-value skipping and character references for chars of 256 and above. Indentation depends on
 * shared state (lineIndent, its clamped copy lineIndentLtd, and crCalled), so CR start and end
 * calls must be paired in nesting order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.Exporter
{
	// Writes XML documents like System.Xml.XmlTextWriter, writing chars >= 0x0100 as character references.
	// This class has the same methods used by GenTool to write XML documents.

	internal abstract class XmlArWriter
	{
		/// <summary>
		/// One writer per entry of targetFiles, at the same index; an entry stays null when its
		/// target is null, when the file could not be opened, or when log mode is on.
		/// </summary>
		private readonly XmlTextWriter[] xmlWriters;
		/// <summary>
		/// Per-file gate read by every write loop; it is true only where a writer exists and, with
		/// filtering on, where the filter currently selects that file. Every loop reads
		/// xmlWriters[i] only after this flag is true, so a null writer is never touched.
		/// </summary>
		private readonly bool[] writeText;
		/// <summary>
		/// Last valid index, so loops run from maxIndex down to 0; with no target files it is -1
		/// and every loop does nothing.
		/// </summary>
		private readonly int maxIndex;
		/// <summary>
		/// Fixed at construction; when false, the three filter methods return at once and all
		/// opened files receive every write.
		/// </summary>
		private readonly bool useFilter;
		/// <summary>
		/// Entry n holds the current line break followed by n tabs, for n from 0 to 31, so picking
		/// the entry for the indent level writes the newline and indentation in one WriteWhitespace
		/// call.
		/// </summary>
		private readonly List<string> lineBreaks = new List<string>();
		/// <summary>
		/// Mutes only the public Write methods; Flush, Close and the protected helpers go on
		/// writing regardless of this flag.
		/// </summary>
		private bool skipText;
		/// <summary>
		/// Set when something has been placed on its own line since the last writeStartElementCR;
		/// writeEndElementCR reads it to decide whether the closing tag gets its own line.
		/// </summary>
		private bool crCalled;
		/// <summary>
		/// Nesting depth counted up by writeStartElementCR and down by writeEndElementCR; it can go
		/// below 0 or above 31 when calls are unbalanced or deeply nested.
		/// </summary>
		private int lineIndent;
		/// <summary>
		/// lineIndent clamped to 0..31 so it always indexes lineBreaks; e.g. depth 40 indents with
		/// 31 tabs and depth -2 with none.
		/// </summary>
		private int lineIndentLtd;

		/// <summary>
		/// Builds one slot per target file. A null entry leaves its slot unused. With log set,
		/// files are only registered as outputs through VConsole, and no file is opened or written.
		/// Otherwise a writer is created with the given encoding, and the file is registered only
		/// if that succeeded.
		/// </summary>
		protected XmlArWriter(string[] targetFiles, Encoding encoding, bool useFilter, bool log)
		{
			xmlWriters = new XmlTextWriter[targetFiles.Length];
			writeText = new bool[targetFiles.Length];
			maxIndex = targetFiles.Length - 1;
			for(int i = 0; i <= maxIndex; i++)
			{
				if(targetFiles[i] == null)
				{
					xmlWriters[i] = null;
					writeText[i] = false;
				}
				else
				{
					// Open target files
					if(log)
					{
						xmlWriters[i] = null;
						writeText[i] = false;
						VConsole.AddOutputFile(targetFiles[i]);
					}
					else
					{
						// Create writer
						try
						{
							// An ArgumentException or IOException from opening the file is caught
							// below and becomes an error message and a disabled slot, so the
							// remaining files are still written; other exception types are not
							// caught here.
							xmlWriters[i] = new XmlTextWriter(targetFiles[i], encoding);
						}
						catch(ArgumentException)
						{
							xmlWriters[i] = null;
						}
						catch(IOException)
						{
							xmlWriters[i] = null;
						}
						if(xmlWriters[i] == null)
						{
							writeText[i] = false;
							VConsole.WriteError("Cannot open XML file {0}", targetFiles[i]);
						}
						else
						{
							writeText[i] = true;
							VConsole.AddOutputFile(targetFiles[i]);
						}
					}
				}
			}
			this.useFilter = useFilter;
			// Create line breaks of up to +32 indent level using about 1KB memory
			lineBreaks.Add("\r\n");
			// Index 0 is a bare CRLF; each of the 31 further entries appends one tab to the
			// previous one, giving 32 entries for levels 0 through 31.
			for(int i = 0; i < 31; i++)
			{
				lineBreaks.Add(lineBreaks[i] + '\t');
			}
		}

		protected bool UseFilter
		{
			get { return useFilter; }
		}

		/// <summary>
		/// Deselects every file so that following setFilter calls can pick individual targets;
		/// resetFilter turns all opened files back on afterwards.
		/// </summary>
		protected void clearFilter()
		{
			if(!useFilter)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				writeText[i] = false;
			}
		}

		protected void setFilter(int index)
		{
			if(!useFilter)
			{
				return;
			}
			// A slot whose writer failed to open stays off even when selected; index must lie
			// within 0..maxIndex or the array access throws.
			writeText[index] = (xmlWriters[index] != null);
		}

		protected void resetFilter()
		{
			if(!useFilter)
			{
				return;
			}
			// Restores the same per-file state the constructor left: on exactly where a writer
			// exists.
			for(int i = maxIndex; i >= 0; i--)
			{
				writeText[i] = (xmlWriters[i] != null);
			}
		}

		public bool SkipText
		{
			set { skipText = value; }
			get { return skipText; }
		}

		protected string LineBreak
		{
			// Replaces the base line break and rebuilds all 31 indented entries from it, then
			// restarts indentation at level 0, so changing it in the middle of nested output loses
			// the current depth.
			set
			{
				lineBreaks[0] = value;
				for(int i = 0; i < 31; i++)
				{
					lineBreaks[i + 1] = lineBreaks[i] + '\t';
				}
				lineIndent = 0;
				lineIndentLtd = 0;
			}
		}

		/// <summary>
		/// The public Write methods below all follow one pattern: return at once while SkipText is
		/// set, otherwise pass the call unchanged to each enabled writer, with no indentation and
		/// no character-reference conversion.
		/// </summary>
		public void WriteStartDocument()
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartDocument();
				}
			}
		}

		public void WriteStartDocument(bool standalone)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartDocument(standalone);
				}
			}
		}

		public void WriteEndDocument()
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteEndDocument();
				}
			}
		}

		public void WriteStartElement(string prefix, string localName, string ns)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartElement(prefix, localName, ns);
				}
			}
		}

		public void WriteEndElement()
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteEndElement();
				}
			}
		}

		public void WriteStartAttribute(string prefix, string localName, string ns)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartAttribute(prefix, localName, ns);
				}
			}
		}

		public void WriteEndAttribute()
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteEndAttribute();
				}
			}
		}

		public void WriteString(string text)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteString(text);
				}
			}
		}

		public void WriteEntityRef(string name)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteEntityRef(name);
				}
			}
		}

		public void WriteCData(string text)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteCData(text);
				}
			}
		}

		public void WriteProcessingInstruction(string name, string text)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteProcessingInstruction(name, text);
				}
			}
		}

		public void WriteComment(string text)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteComment(text);
				}
			}
		}

		public void WriteWhitespace(string ws)
		{
			if(skipText)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(ws);
				}
			}
		}

		/// <summary>
		/// Only files whose flag is set at the time of the call are flushed or closed, so the
		/// filter state at that moment decides which files Flush and Close reach.
		/// </summary>
		public void Flush()
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].Flush();
				}
			}
		}

		public void Close()
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].Close();
				}
			}
		}

		/// <summary>
		/// Unlike WriteStartElement, this ignores SkipText and writes no line break, so the start
		/// tag continues the current line.
		/// </summary>
		protected void writeStartElement(string localName)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartElement(localName);
				}
			}
		}

		protected void writeEndElement()
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Puts the start tag on a new line at the current indent, then deepens the indent for its
		/// children. crCalled is cleared so that, if nothing is placed on its own line before the
		/// matching writeEndElementCR, the end tag follows the content on the same line.
		/// </summary>
		protected void writeStartElementCR(string localName)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(localName);
				}
			}
			crCalled = false;
			lineIndent++;
			// Constrain indent to range [0..31]
			lineIndentLtd = lineIndent < 0 ? 0 : lineIndent > 31 ? 31 : lineIndent;
		}

		protected void writeEndElementCR()
		{
			// Steps the indent back first so the end tag lines up with its start tag. Trace:
			// writeStartElementCR("A"), writeString("x"), writeEndElementCR gives <A>x</A> on one
			// line because crCalled was false, and this call then sets crCalled; a parent's
			// writeEndElementCR that follows sees crCalled true and puts its own end tag on a new
			// line at the parent's level.
			lineIndent--;
			// Constrain indent to range [0..31]
			lineIndentLtd = lineIndent < 0 ? 0 : lineIndent > 31 ? 31 : lineIndent;
			if(crCalled)
			{
				for(int i = maxIndex; i >= 0; i--)
				{
					if(writeText[i])
					{
						xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
						xmlWriters[i].WriteEndElement();
					}
				}
			}
			else
			{
				crCalled = true;
				for(int i = maxIndex; i >= 0; i--)
				{
					if(writeText[i])
					{
						xmlWriters[i].WriteEndElement();
					}
				}
			}
		}

		protected void writeStartAttribute(string localName)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartAttribute(localName);
				}
			}
		}

		protected void writeEndAttribute()
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteEndAttribute();
				}
			}
		}

		/// <summary>
		/// Null and empty text write nothing. checkUnicode runs once per call, and its result then
		/// picks the per-character path for every writer. This helper leaves crCalled untouched, so
		/// text alone keeps the following end tag on the same line.
		/// </summary>
		protected void writeString(string text)
		{
			if(text == null)
			{
				return;
			}
			if(text == "")
			{
				return;
			}
			checkUnicode(text);
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					if(containsUnicode)
					{
						writeUnicodeString(xmlWriters[i], text);
					}
					else
					{
						xmlWriters[i].WriteString(text);
					}
				}
			}
		}

		protected void writeCharEntity(char value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteCharEntity(value);
				}
			}
		}

		protected void writeValue(bool value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteValue(value);
				}
			}
		}

		protected void writeValue(long value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteValue(value);
				}
			}
		}

		protected void writeValue(ulong value)
		{
			// The number is turned into its decimal digits once with ToString and written as plain
			// text to each writer, e.g. 18446744073709551615 appears digit for digit.
			string text = value.ToString();
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteString(text);
				}
			}
		}

		protected void writeValue(float value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteValue(value);
				}
			}
		}

		protected void writeValue(double value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteValue(value);
				}
			}
		}

		/// <summary>
		/// Starts a new line at the current indent without opening anything and marks crCalled, so
		/// the enclosing writeEndElementCR will also put its end tag on a new line.
		/// </summary>
		protected void cr()
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Adds an attribute to the element currently open on each writer; null or empty text adds
		/// no attribute at all. The text goes to WriteString directly, not through the
		/// character-reference path used for element text.
		/// </summary>
		protected void writeAttributeValue(string attribute, string text)
		{
			if(text == null)
			{
				return;
			}
			if(text == "")
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(text);
					xmlWriters[i].WriteEndAttribute();
				}
			}
		}

		/// <summary>
		/// Scratch result of the most recent checkUnicode call, shared between a helper and its
		/// writer loop; it is meaningful only right after checkUnicode within the same call.
		/// </summary>
		private bool containsUnicode;

		private void checkUnicode(string text)
		{
			containsUnicode = false;
			// Sets the flag on any char with code 256 or more; the scan still runs to the end of
			// the text, but the result cannot change once one is found.
			foreach(char c in text)
			{
				if((c >= 256))
				{
					containsUnicode = true;
				}
			}
		}

		/// <summary>
		/// Writes the text one character at a time. A high surrogate followed by a low surrogate
		/// becomes one reference for the combined code point. Other chars of 256 or above become a
		/// single character reference. Lower chars go through WriteValue, which escapes markup
		/// characters such as &lt; and &amp;.
		/// </summary>
		private void writeUnicodeString(XmlTextWriter xmlWriter, string text)
		{
			for(int k = 0; k < text.Length; k++)
			{
				char c = text[k];
				if(char.IsHighSurrogate(c) && k + 1 < text.Length && char.IsLowSurrogate(text[k + 1]))
				{
					// WriteSurrogateCharEntity takes the low surrogate first and the high
					// surrogate second, hence the swapped order; k is advanced so the low half is
					// not visited again.
					xmlWriter.WriteSurrogateCharEntity(text[k + 1], c);
					k++;
				}
				else if((c >= 256))
				{
					xmlWriter.WriteCharEntity(c);
				}
				else
				{
					xmlWriter.WriteValue(c.ToString());
				}
			}
		}

		/// <summary>
		/// Writes a complete leaf element on a new line at the current indent without changing the
		/// indent level, e.g. at level 2 with text "abc": CRLF, two tabs, then
		/// &lt;element&gt;abc&lt;/element&gt;. Null or empty text writes no element. crCalled is
		/// set so the parent's writeEndElementCR puts its end tag on its own line.
		/// </summary>
		protected void writeElementString(string element, string text)
		{
			if(text == null)
			{
				return;
			}
			if(text == "")
			{
				return;
			}
			checkUnicode(text);
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					if(containsUnicode)
					{
						writeUnicodeString(xmlWriters[i], text);
					}
					else
					{
						xmlWriters[i].WriteString(text);
					}
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementAttributeString(string element, string attribute, string attributeText, string text)
		{
			// Skips the element when either string is null or when both are empty; if only one is
			// empty the element is still written, e.g. attributeText "" and text "5" give an empty
			// attribute with 5 as content. Only the element text gets character references;
			// attributeText is written as is.
			if(attributeText == null || text == null)
			{
				return;
			}
			if(attributeText == "" && text == "")
			{
				return;
			}
			checkUnicode(text);
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(attributeText);
					xmlWriters[i].WriteEndAttribute();
					if(containsUnicode)
					{
						writeUnicodeString(xmlWriters[i], text);
					}
					else
					{
						xmlWriters[i].WriteString(text);
					}
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Same as writeElementString but wraps the text in a nested subelement; both end tags
		/// follow inline, so the pair occupies one line.
		/// </summary>
		protected void writeElementElementString(string element, string subelement, string text)
		{
			if(text == null)
			{
				return;
			}
			if(text == "")
			{
				return;
			}
			checkUnicode(text);
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartElement(subelement);
					if(containsUnicode)
					{
						writeUnicodeString(xmlWriters[i], text);
					}
					else
					{
						xmlWriters[i].WriteString(text);
					}
					xmlWriters[i].WriteEndElement();
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Combines the nesting of writeElementElementString with the null and empty rules of
		/// writeElementAttributeString; the attribute is placed on the inner subelement, not on the
		/// outer element.
		/// </summary>
		protected void writeElementElementAttributeString(string element, string subelement, string attribute, string attributeText, string text)
		{
			if(attributeText == null || text == null)
			{
				return;
			}
			if(attributeText == "" && text == "")
			{
				return;
			}
			checkUnicode(text);
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartElement(subelement);
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(attributeText);
					xmlWriters[i].WriteEndAttribute();
					if(containsUnicode)
					{
						writeUnicodeString(xmlWriters[i], text);
					}
					else
					{
						xmlWriters[i].WriteString(text);
					}
					xmlWriters[i].WriteEndElement();
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Like writeElementString but without checkUnicode: the text is passed to WriteString
		/// directly, so chars of 256 and above are not turned into references here.
		/// </summary>
		protected void writeElementValue(string element, string text)
		{
			if(text == null)
			{
				return;
			}
			if(text == "")
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteString(text);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Same skip rules as writeElementAttributeString, but neither string goes through the
		/// character-reference path.
		/// </summary>
		protected void writeElementAttributeValue(string element, string attribute, string attributeText, string text)
		{
			if(attributeText == null || text == null)
			{
				return;
			}
			if(attributeText == "" && text == "")
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(attributeText);
					xmlWriters[i].WriteEndAttribute();
					xmlWriters[i].WriteString(text);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Writes an element with a fixed DEST attribute holding dest, and path as content; unlike
		/// the other string helpers it has no null or empty check of its own.
		/// </summary>
		protected void writeElementRef(string element, string dest, string path)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartAttribute("DEST");
					xmlWriters[i].WriteString(dest);
					xmlWriters[i].WriteEndAttribute();
					xmlWriters[i].WriteString(path);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// WriteValue writes a bool as XML boolean text, that is true or false in lower case.
		/// </summary>
		protected void writeElementValue(string element, bool value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementAttributeValue(string element, string attribute, string attributeText, bool value)
		{
			// Only a null attributeText skips the element; an empty one still produces the element
			// with an empty attribute, because the bool content cannot be empty. The long and
			// double overloads below follow the same rule.
			if(attributeText == null)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(attributeText);
					xmlWriters[i].WriteEndAttribute();
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementValue(string element, bool? value)
		{
			// A null value writes nothing; otherwise the unwrapped value is written as in the
			// non-nullable overload. The long? and double? overloads below work the same way.
			if(value == null)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteValue((bool)value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementValue(string element, long value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementAttributeValue(string element, string attribute, string attributeText, long value)
		{
			if(attributeText == null)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(attributeText);
					xmlWriters[i].WriteEndAttribute();
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}
		protected void writeElementValue(string element, long? value)
		{
			if(value == null)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteValue((long)value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementValue(string element, ulong? value)
		{
			// As in writeValue(ulong), the number is converted once with ToString and written as
			// plain text; a null value writes nothing.
			if(value == null)
			{
				return;
			}
			string text = ((ulong)value).ToString();
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteString(text);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// WriteValue formats the double through XmlConvert, so the output does not depend on the
		/// current culture; e.g. 2.5 is written as 2.5 even where the decimal separator is a comma.
		/// </summary>
		protected void writeElementValue(string element, double value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementAttributeValue(string element, string attribute, string attributeText, double value)
		{
			if(attributeText == null)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartAttribute(attribute);
					xmlWriters[i].WriteString(attributeText);
					xmlWriters[i].WriteEndAttribute();
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Writes the value inside subelement inside element on one indented line, e.g.
		/// &lt;element&gt;&lt;subelement&gt;1.5&lt;/subelement&gt;&lt;/element&gt;.
		/// </summary>
		protected void writeElementElementValue(string element, string subelement, double value)
		{
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteStartElement(subelement);
					xmlWriters[i].WriteValue(value);
					xmlWriters[i].WriteEndElement();
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		protected void writeElementValue(string element, double? value)
		{
			if(value == null)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					xmlWriters[i].WriteValue((double)value);
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}

		/// <summary>
		/// Writes one outer element holding one subelement per array entry, all on the same line;
		/// e.g. {1, 2} gives
		/// &lt;element&gt;&lt;subelement&gt;1&lt;/subelement&gt;&lt;subelement&gt;2&lt;/subelement&gt;&lt;/element&gt;.
		/// An empty array writes nothing and leaves crCalled unchanged; values must not be null.
		/// </summary>
		protected void writeElementElementValue(string element, string subelement, double[] values)
		{
			if(values.Length == 0)
			{
				return;
			}
			for(int i = maxIndex; i >= 0; i--)
			{
				if(writeText[i])
				{
					xmlWriters[i].WriteWhitespace(lineBreaks[lineIndentLtd]);
					xmlWriters[i].WriteStartElement(element);
					foreach(double v in values)
					{
						xmlWriters[i].WriteStartElement(subelement);
						xmlWriters[i].WriteValue(v);
						xmlWriters[i].WriteEndElement();
					}
					xmlWriters[i].WriteEndElement();
				}
			}
			crCalled = true;
		}
	}
}
