// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// Reads a CAN database file (*.dbc) into a CAN bus with its nodes, frames, signals and attributes.

using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Vector.COMdbLib
{
    class DbcReader
    {
        // transmitter or receiver that stands for no node
        private const string NoNode = "Vector__XXX";
        private const string IndependentSignalsMessage = "VECTOR__INDEPENDENT_SIG_MSG";

        private static readonly HashSet<string> keywords = new HashSet<string> {
            "VERSION", "NS_", "BS_", "BU_", "BO_", "SG_", "BO_TX_BU_", "CM_", "BA_DEF_", "BA_DEF_REL_", "BA_DEF_DEF_",
            "BA_DEF_DEF_REL_", "BA_", "BA_REL_", "VAL_", "VAL_TABLE_", "SIG_VALTYPE_", "SIG_GROUP_", "SG_MUL_VAL_",
            "EV_", "ENVVAR_DATA_", "SGTYPE_", "SIG_TYPE_REF_", "BU_SG_REL_", "BU_EV_REL_", "BU_BO_REL_", "CAT_DEF_", "CAT_", "FILTER" };

        private readonly Tokenizer tok;
        private readonly Database database = new Database();
        private readonly CANBus bus = new CANBus();
        private readonly Dictionary<uint, CANFrame> frames = new Dictionary<uint, CANFrame>();
        private readonly Dictionary<CANFrame, Dictionary<string, MappedSignal>> frameSignals = new Dictionary<CANFrame, Dictionary<string, MappedSignal>>();
        private CANFrame currentFrame;

        internal DbcReader(string text, string fileName)
        {
            tok = new Tokenizer(text, false);
            bus.Name = fileName;
            bus.Database = database;
            database.DBNetwork = bus;
        }

        internal Database Read()
        {
            while (!tok.AtEnd)
            {
                Token token = tok.Next();
                switch (token.IsString ? "" : token.Text)
                {
                    case "VERSION": tok.Next(); break;
                    case "NS_": readNewSymbols(); break;
                    case "BS_": skipLine(token); break;
                    case "BU_": readNodes(token); break;
                    case "BO_": readFrame(); break;
                    case "SG_": readSignal(token); break;
                    case "BO_TX_BU_": readTransmitters(); break;
                    case "CM_": readComment(); break;
                    case "BA_DEF_":
                    case "BA_DEF_REL_": readAttributeDefinition(); break;
                    case "BA_DEF_DEF_":
                    case "BA_DEF_DEF_REL_": readAttributeDefault(); break;
                    case "BA_": readAttributeValue(); break;
                    case "BA_REL_": readRelationAttributeValue(); break;
                    case "VAL_": readValueDescriptions(); break;
                    case "SIG_VALTYPE_": readSignalValueType(); break;
                    case "SIG_GROUP_": readSignalGroup(); break;
                    case "SG_MUL_VAL_": readMultiplexorValues(); break;
                    default: skipStatement(); break;
                }
            }
            linkMultiplexedSignals();
            return database;
        }

        // ---- sections ----

        // NS_ : followed by the indented list of the new symbols
        private void readNewSymbols()
        {
            tok.Accept(":");
            while (!tok.AtEnd && tok.Peek().Column > 0)
            {
                tok.Next();
            }
        }

        private void skipLine(Token first)
        {
            while (!tok.AtEnd && tok.Peek().Line == first.Line)
            {
                tok.Next();
            }
        }

        // a section that nothing reads: up to its ';' or the next section
        private void skipStatement()
        {
            while (!tok.AtEnd)
            {
                Token token = tok.Peek();
                if (token.Column == 0 && !token.IsString && keywords.Contains(token.Text))
                {
                    return;
                }
                tok.Next();
                if (token.Is(";"))
                {
                    return;
                }
            }
        }

        // BU_: node node ...
        private void readNodes(Token first)
        {
            tok.Expect(":");
            while (!tok.AtEnd && tok.Peek().Line == first.Line)
            {
                CANNode node = new CANNode { Name = tok.NextText() };
                bus.Nodes.Add(node);
            }
        }

        // BO_ id name: size transmitter
        private void readFrame()
        {
            CANFrame frame = new CANFrame();
            frame.ID = Tokenizer.ParseUInt(tok.NextText());
            frame.Name = tok.NextText();
            tok.Expect(":");
            frame.DLC = Tokenizer.ParseUInt(tok.NextText());
            frame.Bytecount = frame.DLC;
            frame.IsHelperMessageVectorIndependentSigMsg = frame.Name == IndependentSignalsMessage;
            addTransmitter(frame, tok.NextText());
            bus.Messages.Add(frame);
            bus.Frames.Add(frame);
            frames[frame.ID] = frame;
            frameSignals[frame] = new Dictionary<string, MappedSignal>();
            currentFrame = frame;
        }

        // SG_ name [M|mN|mNM] : start|length@order sign (factor,offset) [min|max] "unit" receiver,receiver
        private void readSignal(Token first)
        {
            Signal signal = new Signal { Name = tok.NextText() };
            MappedSignal mapped = new MappedSignal { Signal = signal };
            string mux = tok.Peek().Is(":") ? "" : tok.NextText();
            tok.Expect(":");
            mapped.Startbit = Tokenizer.ParseUInt(tok.NextText());
            tok.Expect("|");
            signal.Bitcount = Tokenizer.ParseUInt(tok.NextText());
            tok.Expect("@");
            string orderAndSign = tok.NextText();
            mapped.IsMotorola = orderAndSign[0] == '0';
            signal.IsSigned = orderAndSign.EndsWith("-");
            tok.Expect("(");
            signal.Factor = Tokenizer.ParseNumber(tok.NextText());
            tok.Expect(",");
            signal.Offset = Tokenizer.ParseNumber(tok.NextText());
            tok.Expect(")");
            tok.Expect("[");
            signal.Min = Tokenizer.ParseNumber(tok.NextText());
            tok.Expect("|");
            signal.Max = Tokenizer.ParseNumber(tok.NextText());
            tok.Expect("]");
            signal.Unit = tok.NextText();
            List<string> receivers = new List<string>();
            while (!tok.AtEnd && tok.Peek().Line == first.Line)
            {
                string receiver = tok.NextText();
                if (receiver != ",")
                {
                    receivers.Add(receiver);
                }
            }

            CANFrame frame = currentFrame;
            if (frame == null)
            {
                return;
            }
            Match match = Regex.Match(mux, "^m([0-9]+)(M?)$");
            if (mux == "M" || (match.Success && match.Groups[2].Value == "M"))
            {
                mapped.IsMultiplexor = true;
                frame.Multiplexors.Add(mapped);
            }
            if (match.Success)
            {
                uint value = uint.Parse(match.Groups[1].Value);
                mapped.IsMultiplexed = true;
                mapped.Ranges.Add(new MultiplexorValueRange { LowerBound = value, UpperBound = value });
                frame.Multiplexed.Add(mapped);
            }
            frame.Signals.Add(mapped);
            frameSignals[frame][signal.Name] = mapped;

            foreach (string receiver in receivers)
            {
                CANNode node = (CANNode)bus.Nodes.GetCANNodeByName(receiver);
                if (receiver == NoNode || node == null)
                {
                    continue;
                }
                mapped.Receivers.Add(new NodeRxSignal { Node = node });
                frame.RxCAN.AddOnce(node);
                frame.Receivers.AddOnce(node);
                node.RxMessages.AddOnce(frame);
                node.RxFrames.AddOnce(frame);
            }
        }

        // BO_TX_BU_ id : node,node;
        private void readTransmitters()
        {
            CANFrame frame = findFrame(tok.NextText());
            tok.Expect(":");
            while (!tok.Accept(";"))
            {
                string name = tok.NextText();
                if (frame != null && name != ",")
                {
                    addTransmitter(frame, name);
                }
            }
        }

        // CM_ [BU_ node | BO_ id | SG_ id signal | EV_ variable] "text";
        private void readComment()
        {
            Token token = tok.Next();
            if (token.IsString)
            {
                bus.Comment = token.Text;
            }
            else if (token.Text == "BU_")
            {
                Node node = (Node)bus.Nodes.GetCANNodeByName(tok.NextText());
                string text = tok.NextText();
                if (node != null)
                {
                    node.Comment = text;
                }
            }
            else if (token.Text == "BO_")
            {
                CANFrame frame = findFrame(tok.NextText());
                string text = tok.NextText();
                if (frame != null)
                {
                    frame.Comment = text;
                }
            }
            else if (token.Text == "SG_")
            {
                MappedSignal mapped = findSignal(tok.NextText(), tok.NextText());
                string text = tok.NextText();
                if (mapped != null)
                {
                    ((Signal)mapped.Signal).Comment = text;
                }
            }
            skipStatement();
        }

        // BA_DEF_ [BU_|BO_|SG_|EV_] "name" INT min max | HEX min max | FLOAT min max | STRING | ENUM "v","v";
        // BA_DEF_REL_ BU_SG_REL_|BU_BO_REL_|BU_EV_REL_ "name" ...;
        private void readAttributeDefinition()
        {
            AttributeDefinition definition = new AttributeDefinition();
            if (!tok.Peek().IsString)
            {
                definition.ObjectKind = tok.NextText();
            }
            definition.Name = tok.NextText();
            switch (tok.NextText())
            {
                case "INT": definition.DataType = COMdbLibDataType.COMdbLibDataTypeInteger; break;
                case "HEX": definition.DataType = COMdbLibDataType.COMdbLibDataTypeHex; break;
                case "FLOAT": definition.DataType = COMdbLibDataType.COMdbLibDataTypeFloat; break;
                case "STRING": definition.DataType = COMdbLibDataType.COMdbLibDataTypeString; break;
                case "ENUM":
                    definition.DataType = COMdbLibDataType.COMdbLibDataTypeEnumeration;
                    long index = 0;
                    while (!tok.Peek().Is(";"))
                    {
                        Token token = tok.Next();
                        if (!token.Is(","))
                        {
                            definition.EnumValues.Add(index++, token.Text);
                        }
                    }
                    break;
            }
            database.Definitions.Add(definition);
            skipStatement();
        }

        // BA_DEF_DEF_ "name" value;  (an enumeration's default is given by its text)
        private void readAttributeDefault()
        {
            AttributeDefinition definition = database.Definitions.Find(tok.NextText());
            Token value = tok.Next();
            if (definition != null)
            {
                AttributeValue parsed = parseValue(definition, value);
                definition.DefaultNumber = parsed.NumberValue;
                definition.DefaultString = definition.DataType == COMdbLibDataType.COMdbLibDataTypeEnumeration ? parsed.StringValue : value.Text;
            }
            skipStatement();
        }

        // BA_ "name" [BU_ node | BO_ id | SG_ id signal | EV_ variable] value;
        private void readAttributeValue()
        {
            string name = tok.NextText();
            Attributes target = (Attributes)bus.Attributes;
            Token token = tok.Next();
            if (!token.IsString && token.Text == "BU_")
            {
                INode node = bus.Nodes.GetCANNodeByName(tok.NextText());
                target = node == null ? null : (Attributes)node.Attributes;
                token = tok.Next();
            }
            else if (!token.IsString && token.Text == "BO_")
            {
                CANFrame frame = findFrame(tok.NextText());
                target = frame == null ? null : (Attributes)frame.Attributes;
                token = tok.Next();
            }
            else if (!token.IsString && token.Text == "SG_")
            {
                MappedSignal mapped = findSignal(tok.NextText(), tok.NextText());
                target = mapped == null ? null : (Attributes)mapped.Signal.Attributes;
                token = tok.Next();
            }
            else if (!token.IsString && token.Text == "EV_")
            {
                target = null;
            }
            if (target != null)
            {
                target.Values.Add(parseValue(database.Definitions.Find(name), token));
            }
            skipStatement();
        }

        // BA_REL_ "name" BU_SG_REL_ node SG_ id signal value;  (other relations are not read)
        private void readRelationAttributeValue()
        {
            string name = tok.NextText();
            if (tok.Accept("BU_SG_REL_"))
            {
                string nodeName = tok.NextText();
                tok.Expect("SG_");
                MappedSignal mapped = findSignal(tok.NextText(), tok.NextText());
                Token token = tok.Next();
                if (mapped != null)
                {
                    foreach (INodeRxSignal rx in mapped.NodeRxSignals)
                    {
                        if (rx.Node.Name == nodeName)
                        {
                            ((Attributes)rx.Attributes).Values.Add(parseValue(database.Definitions.Find(name), token));
                        }
                    }
                }
            }
            skipStatement();
        }

        // VAL_ id signal value "text" value "text" ...;  (value descriptions of environment variables are not read)
        private void readValueDescriptions()
        {
            MappedSignal mapped = null;
            if (Regex.IsMatch(tok.Peek().Text, "^[0-9]"))
            {
                mapped = findSignal(tok.NextText(), tok.NextText());
            }
            while (mapped != null && !tok.Peek().Is(";"))
            {
                long value = (long)Tokenizer.ParseNumber(tok.NextText());
                ((Signal)mapped.Signal).Encodings.Add(value, tok.NextText());
            }
            skipStatement();
        }

        // SIG_VALTYPE_ id signal : 1 (IEEE float) | 2 (IEEE double);
        private void readSignalValueType()
        {
            MappedSignal mapped = findSignal(tok.NextText(), tok.NextText());
            tok.Accept(":");
            string type = tok.NextText();
            if (mapped != null)
            {
                ((Signal)mapped.Signal).ValueType = type == "1" ? RuntimeValueType.Single : type == "2" ? RuntimeValueType.Double : RuntimeValueType.Int;
            }
            skipStatement();
        }

        // SIG_GROUP_ id name repetitions : signal signal ...;
        private void readSignalGroup()
        {
            CANFrame frame = findFrame(tok.NextText());
            SignalGroup group = new SignalGroup { Name = tok.NextText() };
            MappedSignalGroup mappedGroup = new MappedSignalGroup { SignalGroup = group, Startbit = uint.MaxValue };
            tok.Next();
            tok.Expect(":");
            while (!tok.Peek().Is(";"))
            {
                string name = tok.NextText();
                MappedSignal mapped;
                if (frame != null && name != "," && frameSignals[frame].TryGetValue(name, out mapped))
                {
                    group.Members.Add(new MappedGroupSignal { Signal = mapped.Signal });
                    mappedGroup.Signals.Add(mapped);
                    if (mapped.Startbit < mappedGroup.Startbit)
                    {
                        mappedGroup.Startbit = mapped.Startbit;
                    }
                }
            }
            if (frame != null)
            {
                if (mappedGroup.Startbit == uint.MaxValue)
                {
                    mappedGroup.Startbit = 0;
                }
                frame.SignalGroups.Add(mappedGroup);
            }
            skipStatement();
        }

        // SG_MUL_VAL_ id signal multiplexor low-high, low-high;  (extended multiplexing)
        private void readMultiplexorValues()
        {
            CANFrame frame = findFrame(tok.NextText());
            MappedSignal mapped = frame == null ? null : findSignal(frame, tok.NextText());
            MappedSignal multiplexor = frame == null ? null : findSignal(frame, tok.NextText());
            if (mapped != null && multiplexor != null)
            {
                mapped.Multiplexor = multiplexor;
                mapped.Ranges.Clear();
                while (!tok.Peek().Is(";"))
                {
                    string range = tok.NextText();
                    int dash = range.IndexOf('-', 1);
                    if (range != "," && dash > 0)
                    {
                        mapped.Ranges.Add(new MultiplexorValueRange {
                            LowerBound = Tokenizer.ParseUInt(range.Substring(0, dash)),
                            UpperBound = Tokenizer.ParseUInt(range.Substring(dash + 1)) });
                    }
                }
            }
            skipStatement();
        }

        // ---- helpers ----

        private void addTransmitter(CANFrame frame, string name)
        {
            CANNode node = (CANNode)bus.Nodes.GetCANNodeByName(name);
            if (name == NoNode || node == null)
            {
                return;
            }
            frame.TxCAN.AddOnce(node);
            frame.Transmitters.AddOnce(node);
            node.TxMessages.AddOnce(frame);
            node.TxFrames.AddOnce(frame);
        }

        private CANFrame findFrame(string id)
        {
            CANFrame frame;
            frames.TryGetValue(Tokenizer.ParseUInt(id), out frame);
            return frame;
        }

        private MappedSignal findSignal(string frameId, string name)
        {
            CANFrame frame = findFrame(frameId);
            return frame == null ? null : findSignal(frame, name);
        }

        private MappedSignal findSignal(CANFrame frame, string name)
        {
            MappedSignal mapped;
            frameSignals[frame].TryGetValue(name, out mapped);
            return mapped;
        }

        // a value as its definition reads it: an enumeration's value is its index, with its text
        private static AttributeValue parseValue(AttributeDefinition definition, Token token)
        {
            AttributeValue value = new AttributeValue { AttributeDefinition = definition };
            value.ValueType = definition != null ? definition.DataType
                : token.IsString ? COMdbLibDataType.COMdbLibDataTypeString : COMdbLibDataType.COMdbLibDataTypeFloat;
            if (value.ValueType == COMdbLibDataType.COMdbLibDataTypeString)
            {
                value.StringValue = token.Text;
            }
            else if (value.ValueType == COMdbLibDataType.COMdbLibDataTypeEnumeration)
            {
                long index = -1;
                if (token.IsString)
                {
                    foreach (ITextualEncoding encoding in definition.EnumValues.TextualEncodings)
                    {
                        if (encoding.Text == token.Text)
                        {
                            index = encoding.LowerBound;
                            break;
                        }
                    }
                }
                else
                {
                    index = (long)Tokenizer.ParseNumber(token.Text);
                }
                string text;
                definition.EnumValues.GetTextualValue(index, out text);
                value.NumberValue = index < 0 ? 0 : index;
                value.StringValue = token.IsString ? token.Text : text;
            }
            else
            {
                double number;
                double.TryParse(token.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number);
                value.NumberValue = number;
            }
            return value;
        }

        // a multiplexed signal is switched by the one its SG_MUL_VAL_ names, else by the frame's multiplexor
        private void linkMultiplexedSignals()
        {
            foreach (CANFrame frame in bus.Messages)
            {
                MappedSignal main = null;
                foreach (IMappedSignal signal in frame.Multiplexors)
                {
                    if (main == null || (main.IsMultiplexed && !signal.IsMultiplexed))
                    {
                        main = (MappedSignal)signal;
                    }
                }
                foreach (IMappedSignal signal in frame.Multiplexed)
                {
                    MappedSignal mapped = (MappedSignal)signal;
                    if (mapped.Multiplexor == null && main != mapped)
                    {
                        mapped.Multiplexor = main;
                    }
                    if (mapped.Multiplexor != null)
                    {
                        ((MappedSignal)mapped.Multiplexor).Switched.Add(mapped);
                    }
                }
            }
        }
    }
}
