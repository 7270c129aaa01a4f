// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// Reads a LIN description file (*.ldf) into a LIN bus with its nodes, signals, frames and schedule tables.
// With a Channel_name, the names of nodes, signals, frames and schedule tables carry "_" and the channel name.

using System.Collections.Generic;

namespace Vector.COMdbLib
{
    class LdfReader
    {
        private const uint MasterRequestId = 0x3C;
        private const uint SlaveResponseId = 0x3D;

        // a frame or signal entry as written, resolved once the whole file is read
        private class FrameEntry
        {
            internal string Name;
            internal List<string> Values = new List<string>();
            internal List<KeyValuePair<string, uint>> Signals = new List<KeyValuePair<string, uint>>();
        }

        private class SlotEntry
        {
            internal string Command;
            internal List<string> Arguments = new List<string>();
            internal double Delay;
        }

        private readonly string text;
        private readonly Tokenizer tok;
        private readonly Database database = new Database();
        private readonly LINBus bus = new LINBus();

        private List<string> masterValues;
        private readonly List<string> slaveNames = new List<string>();
        private readonly List<FrameEntry> signalEntries = new List<FrameEntry>();
        private readonly List<FrameEntry> frameEntries = new List<FrameEntry>();
        private readonly List<FrameEntry> diagnosticFrameEntries = new List<FrameEntry>();
        private readonly List<FrameEntry> sporadicEntries = new List<FrameEntry>();
        private readonly List<FrameEntry> eventTriggeredEntries = new List<FrameEntry>();
        private readonly Dictionary<string, Dictionary<string, List<string>>> nodeAttributes = new Dictionary<string, Dictionary<string, List<string>>>();
        private readonly Dictionary<string, List<KeyValuePair<string, string>>> configurableFrames = new Dictionary<string, List<KeyValuePair<string, string>>>();
        private readonly Dictionary<string, List<List<Token>>> encodings = new Dictionary<string, List<List<Token>>>();
        private readonly Dictionary<string, string> representations = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, List<SlotEntry>>> scheduleEntries = new List<KeyValuePair<string, List<SlotEntry>>>();

        private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        private readonly Dictionary<string, Signal> signals = new Dictionary<string, Signal>();
        private readonly Dictionary<string, LINFrame> frames = new Dictionary<string, LINFrame>();
        private readonly Dictionary<string, LINScheduleTable> tables = new Dictionary<string, LINScheduleTable>();
        private LINMasterNode master;
        private LINFrame masterRequest;

        internal LdfReader(string text, string fileName)
        {
            this.text = text;
            tok = new Tokenizer(text, true);
            bus.Name = fileName;
            bus.Database = database;
            database.DBNetwork = bus;
        }

        internal Database Read()
        {
            bus.Comment = headerComment();
            if (!tok.Accept("LIN_description_file"))
            {
                throw new System.FormatException("no LIN description file");
            }
            tok.Expect(";");
            while (!tok.AtEnd)
            {
                string section = tok.NextText();
                switch (section)
                {
                    case "LIN_protocol_version": bus.ProtocolVersion = readSetting()[0]; break;
                    case "LIN_language_version": database.LINLanguageVersion = readSetting()[0]; break;
                    case "LIN_speed": bus.BaudRate = Tokenizer.ParseNumber(readSetting()[0]); break;
                    case "Channel_name": bus.ChannelPostfix = readSetting()[0]; break;
                    case "Nodes": readNodes(); break;
                    case "Signals":
                    case "Diagnostic_signals": readSignals(); break;
                    case "Frames":
                    case "Diagnostic_frames": readFrames(section == "Frames" ? frameEntries : diagnosticFrameEntries); break;
                    case "Sporadic_frames": readFrameLists(sporadicEntries); break;
                    case "Event_triggered_frames": readFrameLists(eventTriggeredEntries); break;
                    case "Node_attributes": readNodeAttributes(); break;
                    case "Schedule_tables": readScheduleTables(); break;
                    case "Signal_encoding_types": readEncodings(); break;
                    case "Signal_representation": readRepresentations(); break;
                    default: skipSection(); break;
                }
            }
            build();
            return database;
        }

        // ---- reading the sections ----

        // the comments before LIN_description_file, as written
        private string headerComment()
        {
            int pos = 0;
            while (true)
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                {
                    pos++;
                }
                if (string.CompareOrdinal(text, pos, "/*", 0, 2) == 0)
                {
                    int end = text.IndexOf("*/", pos + 2);
                    pos = end < 0 ? text.Length : end + 2;
                }
                else if (string.CompareOrdinal(text, pos, "//", 0, 2) == 0)
                {
                    int end = text.IndexOf('\n', pos);
                    pos = end < 0 ? text.Length : end + 1;
                }
                else
                {
                    return text.Substring(0, pos).Trim();
                }
            }
        }

        // name = value [unit];
        private List<string> readSetting()
        {
            tok.Expect("=");
            return readValues();
        }

        // the values up to ';', without the commas
        private List<string> readValues()
        {
            List<string> values = new List<string>();
            while (!tok.Accept(";"))
            {
                Token token = tok.Next();
                if (!token.Is(","))
                {
                    values.Add(token.Text);
                }
            }
            return values;
        }

        private void skipSection()
        {
            while (true)
            {
                Token token = tok.Next();
                if (token.Is(";"))
                {
                    return;
                }
                if (token.Is("{"))
                {
                    skipBlock();
                    return;
                }
            }
        }

        // skips up to the '}' closing an opened '{'
        private void skipBlock()
        {
            int depth = 1;
            while (depth > 0)
            {
                Token token = tok.Next();
                depth += token.Is("{") ? 1 : token.Is("}") ? -1 : 0;
            }
        }

        // Nodes { Master: name, time base ms, jitter ms [, header bits, tolerance %]; Slaves: name, ...; }
        private void readNodes()
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                string kind = tok.NextText();
                tok.Expect(":");
                List<string> values = readValues();
                if (kind == "Master")
                {
                    masterValues = values;
                }
                else if (kind == "Slaves")
                {
                    slaveNames.AddRange(values);
                }
            }
        }

        // Signals { name: size, init, publisher, subscriber, ...; }  with init a value or { byte, ... }
        // Diagnostic_signals { name: size, init; }
        private void readSignals()
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                FrameEntry entry = new FrameEntry { Name = tok.NextText() };
                tok.Expect(":");
                while (!tok.Accept(";"))
                {
                    Token token = tok.Next();
                    if (token.Is("{"))
                    {
                        List<string> bytes = new List<string>();
                        while (!tok.Accept("}"))
                        {
                            string value = tok.NextText();
                            if (value != ",")
                            {
                                bytes.Add(value);
                            }
                        }
                        entry.Values.Add("{" + string.Join(",", bytes));
                    }
                    else if (!token.Is(","))
                    {
                        entry.Values.Add(token.Text);
                    }
                }
                signalEntries.Add(entry);
            }
        }

        // Frames { name: id, publisher, size { signal, offset; ... } }
        // Diagnostic_frames { name: id { signal, offset; ... } }
        private void readFrames(List<FrameEntry> entries)
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                FrameEntry entry = new FrameEntry { Name = tok.NextText() };
                tok.Expect(":");
                while (!tok.Accept("{"))
                {
                    string value = tok.NextText();
                    if (value != ",")
                    {
                        entry.Values.Add(value);
                    }
                }
                while (!tok.Accept("}"))
                {
                    List<string> placement = readValues();
                    entry.Signals.Add(new KeyValuePair<string, uint>(placement[0], Tokenizer.ParseUInt(placement[1])));
                }
                entries.Add(entry);
            }
        }

        // Sporadic_frames { name: frame, ...; }  Event_triggered_frames { name: [table,] id, frame, ...; }
        private void readFrameLists(List<FrameEntry> entries)
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                FrameEntry entry = new FrameEntry { Name = tok.NextText() };
                tok.Expect(":");
                entry.Values = readValues();
                entries.Add(entry);
            }
        }

        // Node_attributes { node { name = value, ...; configurable_frames { frame [= message id]; ... } } }
        private void readNodeAttributes()
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                string node = tok.NextText();
                Dictionary<string, List<string>> attributes = new Dictionary<string, List<string>>();
                List<KeyValuePair<string, string>> configurable = new List<KeyValuePair<string, string>>();
                nodeAttributes[node] = attributes;
                configurableFrames[node] = configurable;
                tok.Expect("{");
                while (!tok.Accept("}"))
                {
                    string name = tok.NextText();
                    if (name == "configurable_frames" && tok.Accept("{"))
                    {
                        while (!tok.Accept("}"))
                        {
                            string frame = tok.NextText();
                            string messageId = tok.Accept("=") ? tok.NextText() : null;
                            tok.Expect(";");
                            configurable.Add(new KeyValuePair<string, string>(frame, messageId));
                        }
                    }
                    else if (tok.Accept("{"))
                    {
                        skipBlock();
                    }
                    else
                    {
                        tok.Accept("=");
                        attributes[name] = readValues();
                    }
                }
            }
        }

        // Schedule_tables { table { entry [{ arguments }] delay time ms; ... } }
        private void readScheduleTables()
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                List<SlotEntry> slots = new List<SlotEntry>();
                scheduleEntries.Add(new KeyValuePair<string, List<SlotEntry>>(tok.NextText(), slots));
                tok.Expect("{");
                while (!tok.Accept("}"))
                {
                    SlotEntry slot = new SlotEntry { Command = tok.NextText() };
                    if (tok.Accept("{"))
                    {
                        while (!tok.Accept("}"))
                        {
                            string argument = tok.NextText();
                            if (argument != ",")
                            {
                                slot.Arguments.Add(argument);
                            }
                        }
                    }
                    tok.Expect("delay");
                    slot.Delay = Tokenizer.ParseNumber(readValues()[0]);
                    slots.Add(slot);
                }
            }
        }

        // Signal_encoding_types { encoding { logical_value, value [, "text"]; physical_value, min, max, scale, offset [, "unit"]; ... } }
        private void readEncodings()
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                List<List<Token>> entries = new List<List<Token>>();
                encodings[tok.NextText()] = entries;
                tok.Expect("{");
                while (!tok.Accept("}"))
                {
                    List<Token> entry = new List<Token>();
                    while (!tok.Accept(";"))
                    {
                        Token token = tok.Next();
                        if (!token.Is(","))
                        {
                            entry.Add(token);
                        }
                    }
                    entries.Add(entry);
                }
            }
        }

        // Signal_representation { encoding: signal, ...; }
        private void readRepresentations()
        {
            tok.Expect("{");
            while (!tok.Accept("}"))
            {
                string encoding = tok.NextText();
                tok.Expect(":");
                foreach (string signal in readValues())
                {
                    representations[signal] = encoding;
                }
            }
        }

        // ---- building the bus ----

        private string named(string name)
        {
            return bus.ChannelPostfix == "" ? name : name + "_" + bus.ChannelPostfix;
        }

        private void build()
        {
            bus.BaseProtocolVersion = baseProtocolVersion(bus.ProtocolVersion);
            buildNodes();
            buildSignals();
            buildFrames();
            buildNodeAttributes();
            buildScheduleTables();
        }

        private static LINBaseProtocolVersion baseProtocolVersion(string version)
        {
            if (version.StartsWith("1."))
            {
                return LINBaseProtocolVersion.LBPVLIN13;
            }
            if (version == "2.0" || version.StartsWith("J2602"))
            {
                return LINBaseProtocolVersion.LBPVLIN20;
            }
            if (version == "2.1")
            {
                return LINBaseProtocolVersion.LBPVLIN21;
            }
            return LINBaseProtocolVersion.LBPVLIN22;
        }

        private void buildNodes()
        {
            if (masterValues != null && masterValues.Count > 0)
            {
                master = new LINMasterNode { Name = masterValues[0] };
                List<double> numbers = new List<double>();
                foreach (string value in masterValues.GetRange(1, masterValues.Count - 1))
                {
                    double number;
                    if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
                    {
                        numbers.Add(number);
                    }
                }
                master.Timebase = numbers.Count > 0 ? numbers[0] : 0;
                master.Jitter = numbers.Count > 1 ? numbers[1] : 0;
                master.J2602HeaderLength = numbers.Count > 2 ? numbers[2] : 0;
                master.J2602ResponseTolerance = numbers.Count > 3 ? numbers[3] : 0;
                nodes[masterValues[0]] = master;
                bus.AllNodes.Add(master);
            }
            foreach (string name in slaveNames)
            {
                LINSlaveNode slave = new LINSlaveNode { Name = named(name) };
                nodes[name] = slave;
                bus.AllNodes.Add(slave);
            }
        }

        private void buildSignals()
        {
            foreach (FrameEntry entry in signalEntries)
            {
                Signal signal = new Signal { Name = named(entry.Name), Bitcount = Tokenizer.ParseUInt(entry.Values[0]) };
                LDFSignalSpecialValues special = new LDFSignalSpecialValues();
                string init = entry.Values.Count > 1 ? entry.Values[1] : "0";
                if (init.StartsWith("{"))
                {
                    // a byte array, its first byte the least significant
                    special.IsByteArray = true;
                    string[] bytes = init.Substring(1).Split(',');
                    for (int i = 0; i < bytes.Length && i < 8; i++)
                    {
                        if (bytes[i] != "")
                        {
                            special.ByteArrayInitValue |= (ulong)Tokenizer.ParseNumber(bytes[i]) << (8 * i);
                        }
                    }
                }
                else
                {
                    special.InitValue = (ulong)Tokenizer.ParseNumber(init);
                }
                signal.LDFSignalSpecialValues = special;

                List<List<Token>> encoding;
                string encodingName;
                if (representations.TryGetValue(entry.Name, out encodingName) && encodings.TryGetValue(encodingName, out encoding))
                {
                    applyEncoding(signal, encoding);
                }
                signals[entry.Name] = signal;
            }
        }

        // logical values become textual encodings; the first physical range gives factor, offset, unit,
        // minimum and maximum
        private static void applyEncoding(Signal signal, List<List<Token>> encoding)
        {
            bool physical = false;
            foreach (List<Token> entry in encoding)
            {
                string kind = entry[0].Text;
                if (kind == "logical_value" && entry.Count > 1)
                {
                    signal.Encodings.Add((long)Tokenizer.ParseNumber(entry[1].Text), entry.Count > 2 ? entry[2].Text : "");
                }
                else if (kind == "physical_value" && entry.Count > 4 && !physical)
                {
                    double minimum = Tokenizer.ParseNumber(entry[1].Text);
                    double maximum = Tokenizer.ParseNumber(entry[2].Text);
                    signal.Factor = Tokenizer.ParseNumber(entry[3].Text);
                    signal.Offset = Tokenizer.ParseNumber(entry[4].Text);
                    signal.Unit = entry.Count > 5 ? entry[5].Text : "";
                    signal.Min = System.Math.Min(minimum * signal.Factor + signal.Offset, maximum * signal.Factor + signal.Offset);
                    signal.Max = System.Math.Max(minimum * signal.Factor + signal.Offset, maximum * signal.Factor + signal.Offset);
                    physical = true;
                }
            }
        }

        private void buildFrames()
        {
            foreach (FrameEntry entry in frameEntries)
            {
                Node publisher;
                nodes.TryGetValue(entry.Values.Count > 1 ? entry.Values[1] : "", out publisher);
                LINUnconditionalFrame frame = new LINUnconditionalFrame { Name = named(entry.Name), ID = Tokenizer.ParseUInt(entry.Values[0]) };

                // without a size (LIN 1.3) the ID gives it
                frame.Bytecount = entry.Values.Count > 2 ? Tokenizer.ParseUInt(entry.Values[2]) : frame.ID < 0x20 ? 2u : frame.ID < 0x30 ? 4u : 8u;
                frame.CSModel = checksumModel(publisher);
                addFrame(entry.Name, frame);
                if (publisher != null)
                {
                    addTransmitter(frame, publisher);
                }
                mapSignals(frame, entry, null);
            }

            // sporadic frames: sent by the master in the slot of one of their frames, which gives their ID
            foreach (FrameEntry entry in sporadicEntries)
            {
                LINSporadicFrame frame = new LINSporadicFrame { Name = named(entry.Name) };
                addAssociatedFrames(frame, frame.Associated, entry.Values);
                addFrame(entry.Name, frame);
            }

            // event-triggered frames: the collision resolving table (LIN 2.1 on) comes before the ID
            foreach (FrameEntry entry in eventTriggeredEntries)
            {
                LINEventTriggeredFrame frame = new LINEventTriggeredFrame { Name = named(entry.Name) };
                int idIndex = entry.Values.Count > 1 && !char.IsDigit(entry.Values[0][0]) ? 1 : 0;
                addAssociatedFrames(frame, frame.Associated, entry.Values.GetRange(idIndex + 1, entry.Values.Count - idIndex - 1));
                frame.ID = Tokenizer.ParseUInt(entry.Values[idIndex]);
                addFrame(entry.Name, frame);
            }

            // diagnostic frames: the master request goes to all slaves, the slaves respond to the master
            foreach (FrameEntry entry in diagnosticFrameEntries)
            {
                LINUnconditionalFrame frame = new LINUnconditionalFrame {
                    Name = named(entry.Name), ID = Tokenizer.ParseUInt(entry.Values[0]), Bytecount = 8, CSModel = LinChecksumModel.Classic };
                addFrame(entry.Name, frame);
                List<Node> receivers = new List<Node>();
                foreach (INode node in bus.AllNodes)
                {
                    if ((node == master) == (frame.ID == MasterRequestId))
                    {
                        addTransmitter(frame, (Node)node);
                    }
                    else
                    {
                        receivers.Add((Node)node);
                    }
                }
                mapSignals(frame, entry, receivers);
                if (frame.ID == MasterRequestId)
                {
                    masterRequest = frame;
                }
            }
        }

        private void addFrame(string name, LINFrame frame)
        {
            frames[name] = frame;
            bus.LinFrames.Add(frame);
            bus.Frames.Add(frame);
        }

        // classic checksum for LIN 1.x and for frames that a LIN 1.x slave publishes
        private LinChecksumModel checksumModel(Node publisher)
        {
            LINSlaveNode slave = publisher as LINSlaveNode;
            List<string> protocol;
            if (bus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN13
                || (slave != null && nodeAttributes.ContainsKey(nodeName(slave)) && nodeAttributes[nodeName(slave)].TryGetValue("LIN_protocol", out protocol) && protocol[0].StartsWith("1.")))
            {
                return LinChecksumModel.Classic;
            }
            return LinChecksumModel.Enhanced;
        }

        private string nodeName(Node node)
        {
            foreach (KeyValuePair<string, Node> entry in nodes)
            {
                if (entry.Value == node)
                {
                    return entry.Key;
                }
            }
            return "";
        }

        private static void addTransmitter(LINFrame frame, Node node)
        {
            frame.Transmitters.AddOnce(node);
            node.TxFrames.AddOnce(frame);
        }

        private static void addReceiver(LINFrame frame, Node node)
        {
            frame.Receivers.AddOnce(node);
            node.RxFrames.AddOnce(frame);
        }

        // places the signals at their offsets; they are received by their subscribers (or the given nodes)
        private void mapSignals(LINFrame frame, FrameEntry entry, List<Node> receivers)
        {
            foreach (KeyValuePair<string, uint> placement in entry.Signals)
            {
                Signal signal;
                if (!signals.TryGetValue(placement.Key, out signal))
                {
                    continue;
                }
                MappedSignal mapped = new MappedSignal { Signal = signal, Startbit = placement.Value };
                frame.Signals.Add(mapped);
                List<Node> subscribers = receivers ?? subscribersOf(placement.Key);
                foreach (Node node in subscribers)
                {
                    mapped.Receivers.Add(new NodeRxSignal { Node = node });
                    addReceiver(frame, node);
                }
            }
        }

        private List<Node> subscribersOf(string signal)
        {
            List<Node> subscribers = new List<Node>();
            foreach (FrameEntry entry in signalEntries)
            {
                if (entry.Name == signal)
                {
                    for (int i = 3; i < entry.Values.Count; i++)
                    {
                        Node node;
                        if (nodes.TryGetValue(entry.Values[i], out node))
                        {
                            subscribers.Add(node);
                        }
                    }
                }
            }
            return subscribers;
        }

        // a sporadic or event-triggered frame has the size, senders and receivers of its frames
        private void addAssociatedFrames(LINFrame frame, ObjectSet<ILINUnconditionalFrame> associated, List<string> names)
        {
            frame.CSModel = bus.BaseProtocolVersion == LINBaseProtocolVersion.LBPVLIN13 ? LinChecksumModel.Classic : LinChecksumModel.Enhanced;
            foreach (string name in names)
            {
                LINFrame member;
                if (frames.TryGetValue(name, out member) && member is LINUnconditionalFrame)
                {
                    if (associated.Count == 0)
                    {
                        frame.ID = member.ID;
                        frame.Bytecount = member.Bytecount;
                    }
                    associated.Add((LINUnconditionalFrame)member);
                    foreach (INode node in member.TxNodes)
                    {
                        addTransmitter(frame, (Node)node);
                    }
                    foreach (INode node in member.RxNodes)
                    {
                        addReceiver(frame, (Node)node);
                    }
                }
            }
        }

        private void buildNodeAttributes()
        {
            foreach (KeyValuePair<string, Dictionary<string, List<string>>> entry in nodeAttributes)
            {
                Node node;
                LINSlaveNode slave = nodes.TryGetValue(entry.Key, out node) ? node as LINSlaveNode : null;
                if (slave == null)
                {
                    continue;
                }
                Dictionary<string, List<string>> attributes = entry.Value;
                List<string> values;
                if (attributes.TryGetValue("LIN_protocol", out values))
                {
                    slave.ProtocolVersion = values[0];
                }
                if (attributes.TryGetValue("configured_NAD", out values))
                {
                    slave.ConfiguredNAD = Tokenizer.ParseUInt(values[0]);
                }
                if (attributes.TryGetValue("initial_NAD", out values))
                {
                    slave.InitialNAD = Tokenizer.ParseUInt(values[0]);
                }
                if (attributes.TryGetValue("product_id", out values))
                {
                    slave.SupplierID = Tokenizer.ParseUInt(values[0]);
                    slave.FunctionID = values.Count > 1 ? Tokenizer.ParseUInt(values[1]) : 0;
                    slave.Variant = values.Count > 2 ? Tokenizer.ParseUInt(values[2]) : 0;
                }
                Signal signal;
                if (attributes.TryGetValue("response_error", out values) && signals.TryGetValue(values[0], out signal))
                {
                    slave.ResponseErrorSignal = signal;
                }
                if (attributes.TryGetValue("response_tolerance", out values))
                {
                    slave.J2602ResponseTolerance = Tokenizer.ParseNumber(values[0]);
                }
                foreach (KeyValuePair<string, string> configurable in configurableFrames[entry.Key])
                {
                    LINFrame frame;
                    if (frames.TryGetValue(configurable.Key, out frame))
                    {
                        slave.Configurable.Add(new ConfigurableFrame {
                            LINFrame = frame, MessageID = configurable.Value == null ? 0 : Tokenizer.ParseUInt(configurable.Value) });
                    }
                }
            }
        }

        private void buildScheduleTables()
        {
            foreach (KeyValuePair<string, List<SlotEntry>> entry in scheduleEntries)
            {
                LINScheduleTable table = new LINScheduleTable { Name = named(entry.Key) };
                tables[entry.Key] = table;
                bus.ScheduleTables.Add(table);
            }
            foreach (FrameEntry entry in eventTriggeredEntries)
            {
                LINScheduleTable table;
                if (tables.TryGetValue(entry.Values[0], out table))
                {
                    ((LINEventTriggeredFrame)frames[entry.Name]).CollisionResolvingScheduleTable = table;
                }
            }
            foreach (KeyValuePair<string, List<SlotEntry>> entry in scheduleEntries)
            {
                foreach (SlotEntry slotEntry in entry.Value)
                {
                    ScheduleTableSlot slot = createSlot(slotEntry);
                    if (slot != null)
                    {
                        slot.SlotDelay = slotEntry.Delay;
                        tables[entry.Key].Entries.Add(slot);
                    }
                }
            }
        }

        // one slot of the kind its entry names; a command is sent in the master request frame
        private ScheduleTableSlot createSlot(SlotEntry entry)
        {
            List<string> args = entry.Arguments;
            LINSlaveNode slave = args.Count > 0 && nodes.ContainsKey(args[0]) ? nodes[args[0]] as LINSlaveNode : null;
            ScheduleTableSlot slot;
            switch (entry.Command)
            {
                case "AssignNAD":
                    slot = new AssignNADSlot { LINSlaveNode = slave };
                    if (slave != null)
                    {
                        uint initialNAD = 0;
                        slave.GetInitialNAD(ref initialNAD);
                        setData(slot, initialNAD, 0x06, 0xB0, slave.SupplierID & 0xFF, slave.SupplierID >> 8,
                                slave.FunctionID & 0xFF, slave.FunctionID >> 8, slave.ConfiguredNAD);
                    }
                    break;
                case "AssignFrameId":
                case "UnassignFrameId":
                    LINFrame frame = args.Count > 1 && frames.ContainsKey(args[1]) ? frames[args[1]] : null;
                    slot = entry.Command == "AssignFrameId"
                        ? (ScheduleTableSlot)new AssignFrameIdSlot { LINSlaveNode = slave, FrameToAssign = frame }
                        : new UnassignFrameIdSlot { LINSlaveNode = slave, FrameToUnassign = frame };
                    if (slave != null && frame != null)
                    {
                        uint messageId = 0;
                        foreach (IConfigurableFrame configurable in slave.ConfigurableFrames)
                        {
                            if (configurable.LINFrame == frame)
                            {
                                configurable.GetMessageID(ref messageId);
                            }
                        }
                        setData(slot, slave.ConfiguredNAD, 0x06, 0xB1, slave.SupplierID & 0xFF, slave.SupplierID >> 8,
                                messageId & 0xFF, messageId >> 8, entry.Command == "AssignFrameId" ? protectedId(frame.ID) : 0x40);
                    }
                    break;
                case "ConditionalChangeNAD":
                    ConditionalChangeNADSlot change = new ConditionalChangeNADSlot();
                    uint[] values = new uint[6];
                    for (int i = 0; i < 6 && i < args.Count; i++)
                    {
                        values[i] = Tokenizer.ParseUInt(args[i]);
                    }
                    change.NAD = values[0];
                    change.ID = values[1];
                    change.ByteIndex = values[2];
                    change.Mask = values[3];
                    change.Invert = values[4];
                    change.NewNAD = values[5];
                    setData(change, values[0], 0x06, 0xB3, values[1], values[2], values[3], values[4], values[5]);
                    slot = change;
                    break;
                case "DataDump":
                    slot = new DataDumpSlot { LINSlaveNode = slave };
                    setData(slot, slave == null ? 0 : slave.ConfiguredNAD, 0x06, 0xB4, argument(args, 1), argument(args, 2),
                            argument(args, 3), argument(args, 4), argument(args, 5));
                    break;
                case "SaveConfiguration":
                    slot = new SaveConfigurationSlot { LINSlaveNode = slave };
                    setData(slot, slave == null ? 0 : slave.ConfiguredNAD, 0x01, 0xB6, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF);
                    break;
                case "AssignFrameIdRange":
                    AssignFrameIdRangeSlot range = new AssignFrameIdRangeSlot { LINSlaveNode = slave, FrameIndex = argument(args, 1) };
                    for (int i = 0; i < 4; i++)
                    {
                        // without given PIDs: those of the configurable frames from the index on, 0xFF past their end
                        uint index = range.FrameIndex + (uint)i;
                        range.PIDs[i] = (ushort)(args.Count > 2 + i ? argument(args, 2 + i)
                            : slave != null && index < slave.Configurable.Count ? protectedId(slave.Configurable[index].LINFrame.ID) : 0xFF);
                    }
                    setData(range, slave == null ? 0 : slave.ConfiguredNAD, 0x06, 0xB7, range.FrameIndex,
                            range.PIDs[0], range.PIDs[1], range.PIDs[2], range.PIDs[3]);
                    slot = range;
                    break;
                case "FreeFormat":
                    slot = new FreeFormatSlot();
                    setData(slot, argument(args, 0), argument(args, 1), argument(args, 2), argument(args, 3),
                            argument(args, 4), argument(args, 5), argument(args, 6), argument(args, 7));
                    break;
                default:
                    LINFrame target;
                    if (!frames.TryGetValue(entry.Command, out target))
                    {
                        return null;
                    }
                    if (target is LINSporadicFrame)
                    {
                        slot = new SporadicFrameSlot { LINSporadicFrame = (LINSporadicFrame)target };
                    }
                    else if (target is LINEventTriggeredFrame)
                    {
                        slot = new EventTriggeredFrameSlot { LINEventTriggeredFrame = (LINEventTriggeredFrame)target };
                    }
                    else if (target.ID == MasterRequestId || target.ID == SlaveResponseId)
                    {
                        slot = new DiagnosticFrameSlot();
                    }
                    else
                    {
                        slot = new UnconditionalFrameSlot { LINUnconditionalFrame = (LINUnconditionalFrame)target };
                    }
                    slot.LINFrame = target;
                    return slot;
            }
            slot.LINFrame = masterRequest;
            return slot;
        }

        private static uint argument(List<string> args, int index)
        {
            return index < args.Count ? Tokenizer.ParseUInt(args[index]) : 0xFF;
        }

        private static void setData(ScheduleTableSlot slot, params uint[] bytes)
        {
            for (int i = 0; i < 8; i++)
            {
                slot.Data[i] = (byte)bytes[i];
            }
        }

        // the frame ID with its two parity bits
        private static uint protectedId(uint id)
        {
            uint bit(int n) { return (id >> n) & 1; }
            uint p0 = bit(0) ^ bit(1) ^ bit(2) ^ bit(4);
            uint p1 = 1 ^ (bit(1) ^ bit(3) ^ bit(4) ^ bit(5));
            return (id & 0x3F) | (p0 << 6) | (p1 << 7);
        }
    }
}
