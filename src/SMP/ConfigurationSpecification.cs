/*
 * Reads an XML configuration specification into parameter descriptors, assignment conditions and
 * two writing-order lists, all filled once during construction. Load parses the XML a single time
 * and hands the root element to a series of Parse methods. Each of them checks the root name, the
 * child element names and one attribute of each child against fixed keys from g.S.A.cd, then turns
 * every row's single-letter attributes into objects. Enumerations are parsed first, because the
 * condition parsers resolve named values through them and each descriptor receives its own group
 * of values; irrelevance conditions come next so descriptors can select theirs. A row that fails
 * to parse is dropped silently and the rest of its table is still read, while most text-to-enum
 * helpers throw FormatException on unknown text so that the row is dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Selvinex.Common;

namespace Selvinex.SMP
{
    /// <summary>
    /// The parsed results are exposed through properties with private setters, which only Load
    /// assigns, so no member of this class replaces them after the constructor returns.
    /// </summary>
    internal class ConfigurationSpecification
    {
        public const string ROOT_NODE_NAME = "meta";
        public const string TABLE_NODE_NAME = "table";
        public const string TABLE_NAME_ATTRIBUTE = "name";

        public const string ROW_NODE_NAME = "row";
        public const char FIRST_COLUMN_ATTRIBUTE = 'a';

        public const string TABLE_PARAMETER_DESCRIPTOR_EXTERNAL = @"Param Extern";
        public const string TABLE_PARAMETER_DESCRIPTOR_INTERNAL = @"Param Intern";
        public const string TABLE_VALUE_ENUMERATIONS_EXTERNAL = @"Enum Extern";
        public const string TABLE_VALUE_ENUMERATIONS_INTERNAL = @"Enum Intern";
        public const string TABLE_WRITING_ORDER = @"Writing Order";
        public const string TABLE_ASSIGNMENT_CONDITIONS = @"Assign";
        public const string TABLE_IRRELEVANCE_CONDITIONS = @"Irrelevance";

        /// <summary>
        /// Each row stores its fields in attributes named by single lowercase letters; these
        /// strings are the keys for XmlAttributeCollection's string indexer, which returns null
        /// when the attribute is absent, and that null is what the optional-column checks below
        /// test for.
        /// </summary>
        private static readonly string ATTRIBUTE_A = 'a'.ToString();
        private static readonly string ATTRIBUTE_B = 'b'.ToString();
        private static readonly string ATTRIBUTE_C = 'c'.ToString();
        private static readonly string ATTRIBUTE_D = 'd'.ToString();
        private static readonly string ATTRIBUTE_E = 'e'.ToString();
        private static readonly string ATTRIBUTE_F = 'f'.ToString();
        private static readonly string ATTRIBUTE_G = 'g'.ToString();
        private static readonly string ATTRIBUTE_H = 'h'.ToString();
        private static readonly string ATTRIBUTE_I = 'i'.ToString();
        private static readonly string ATTRIBUTE_J = 'j'.ToString();
        private static readonly string ATTRIBUTE_K = 'k'.ToString();
        private static readonly string ATTRIBUTE_L = 'l'.ToString();
        private static readonly string ATTRIBUTE_M = 'm'.ToString();
        private static readonly string ATTRIBUTE_N = 'n'.ToString();
        private static readonly string ATTRIBUTE_O = 'o'.ToString();
        private static readonly string ATTRIBUTE_P = 'p'.ToString();
        private static readonly string ATTRIBUTE_Q = 'q'.ToString();
        private static readonly string ATTRIBUTE_R = 'r'.ToString();
        private static readonly string ATTRIBUTE_S = 's'.ToString();
        private static readonly string ATTRIBUTE_T = 't'.ToString();
        private static readonly string ATTRIBUTE_U = 'u'.ToString();

        internal Selvinex.Common.DebugLogger logger;

        private ParameterDescriptor[] _descriptors;
        private NumericalCondition[] _assignments;
        private SmpAdiParamCode[] _start;
        private SmpAdiParamCode[] _end;
        
        /// <summary>
        /// One entry per successfully parsed row of either parameter table, in document order, with
        /// external and internal rows mixed together and told apart only by the flag each
        /// descriptor receives.
        /// </summary>
        public ParameterDescriptor[] Descriptors
        {
            get { return _descriptors; }
            private set { _descriptors = value; }
        }

        /// <summary>
        /// Conditions read from the assignment table; an empty array when the table is absent or
        /// every row failed.
        /// </summary>
        public NumericalCondition[] Assignments
        {
            get { return _assignments; }
            private set { _assignments = value; }
        }

        /// <summary>
        /// Codes from column a of the writing-order rows; rows lacking column a are skipped, so
        /// this list and WritingOrderEnd can differ in length.
        /// </summary>
        public SmpAdiParamCode[] WritingOrderStart
        {
            get { return _start; }
            private set { _start = value; }
        }

        /// <summary>
        /// Codes from column b of the same writing-order rows, parsed independently of
        /// WritingOrderStart.
        /// </summary>
        public SmpAdiParamCode[] WritingOrderEnd
        {
            get { return _end; }
            private set { _end = value; }
        }
        
        /// <summary>
        /// Creates a new instance of the <see cref="ConfigurationSpecification"/> class.
        /// </summary>
        /// 
        /// <param name="stream">A stream containing the XML configuration specification.</param>
        /// 
        /// <exception cref="XmlException">Stream contains invalid XML.</exception>
        public ConfigurationSpecification(Stream stream)
        {
            logger = new Selvinex.Common.DebugLogger(this);
            // Invalid XML raises XmlException out of the constructor, unlike errors inside a
            // single row, which the parsers swallow.
            Load(stream);
        }

        /// <summary>
        /// The path is opened for reading and the stream is disposed when Load returns or throws,
        /// so file errors from File.OpenRead reach the caller unchanged.
        /// </summary>
        public ConfigurationSpecification(string file)
        {
            logger = new Selvinex.Common.DebugLogger(this);
            Load(file);
        }

        private void Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            // The whole document is read into memory here; every parser below walks the same tree
            // again from DocumentElement.
            doc.Load(stream);

            // Must run first: the irrelevance and assignment parsers turn non-numeric value text
            // into numbers by looking up these nicknames, and the descriptor parser selects each
            // parameter's values from this array by group.
            NamedValue<double>[] enumerations = this.ParseEnumerations(doc.DocumentElement);


            // Parsed before the descriptors because ParseDescriptors attaches to each parameter
            // the conditions whose Subject equals its code.
            ConfigurationSpecificationCondition[] irrelevancies = this.ParseIrrelevancies(doc.DocumentElement, enumerations);

            this.Descriptors =
                this.ParseDescriptors(
                    root: doc.DocumentElement,
                    enumerations: enumerations,
                    irrelevancies: irrelevancies);

            // Needs only the enumerations, so its position relative to the descriptors does not
            // matter.
            this.Assignments = this.ParseAssignments(doc.DocumentElement, enumerations);

            // Both lists come from the same table; only the column letter passed in differs, a for
            // the start list and b for the end list.
            this.WritingOrderStart = this.ParseWritingOrder(doc.DocumentElement, ConfigurationSpecification.ATTRIBUTE_A);
            this.WritingOrderEnd = this.ParseWritingOrder(doc.DocumentElement, ConfigurationSpecification.ATTRIBUTE_B);

        }

        private void Load(string file)
        {
            using (Stream file_stream = File.OpenRead(file))
                this.Load(file_stream);
        }

        /// <summary>
        /// Builds a flat list of named values from the matching table, numbering them automatically
        /// within groups; the group stored on each value is what ParseDescriptors later filters on.
        /// </summary>
        private NamedValue<double>[] ParseEnumerations(XmlNode root)
        {
            List<NamedValue<double>> result = new List<NamedValue<double>>();

            // A root element with an unexpected name yields an empty array instead of an
            // exception; every parser here behaves the same, so a wrong root produces an empty
            // specification.
            if (root.Name == g.S.A.cd(2054011536))
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name != g.S.A.cd(2054011551))
                        continue;

                    XmlAttribute attribute = node.Attributes[g.S.A.cd(2054011531)];
                    if (attribute == null)
                        continue;

                    // Group and counter are reset for each matching table, so numbering never
                    // carries over from one table to the next.
                    string group = string.Empty;
                    if (attribute.Value == g.S.A.cd(2054011574))
                    {
                        // Running value for the next row; it advances only when a row is actually
                        // added, and a column-c value overrides it.
                        uint value = 00u;
                        foreach (XmlNode row in node.ChildNodes)
                        {
                            if (row.Name != g.S.A.cd(2054011556))
                                continue;

                            try
                            {
                                // Worked example: rows with a equal to A, A, then B get numbers 0,
                                // 1 and 0, because a change of group resets the counter, while a
                                // row without a stays in the current group and keeps counting; the
                                // switch happens before the name and value are parsed, so a row
                                // that later fails still changes the group.
                                if ((attribute = row.Attributes[ConfigurationSpecification.ATTRIBUTE_A]) != null &&
                                    group != attribute.Value)
                                {
                                    group = attribute.Value;
                                    value = 0u;
                                }

                                //////////////////
                                //
                                // NAME
                                //
                                string name = row.Attributes[ConfigurationSpecification.ATTRIBUTE_B].Value;
                                // Rows whose name starts with this prefix (compared
                                // case-insensitively) are skipped before the counter advances, so
                                // the next row takes the number this one would have had; a missing
                                // b attribute throws NullReferenceException here, which the catch
                                // below absorbs.
                                if (name.StartsWith(g.S.A.cd(2054011218), comparisonType: StringComparison.InvariantCultureIgnoreCase))
                                    continue;

                                //////////////////
                                //
                                // VALUE
                                //
                                if ((attribute = row.Attributes[ConfigurationSpecification.ATTRIBUTE_C]) != null)
                                {
                                    // An explicit value resets the counter; text with the prefix
                                    // has its first two characters removed and is parsed as hex,
                                    // and anything else as decimal, so negative or oversized text
                                    // throws and drops the row without moving the counter.
                                    value =
                                        attribute.Value.StartsWith(g.S.A.cd(2054003545), comparisonType: StringComparison.InvariantCultureIgnoreCase)
                                            ? uint.Parse(attribute.Value.Substring(2), System.Globalization.NumberStyles.HexNumber) // 0x...
                                            : uint.Parse(attribute.Value);
                                }


                                //////////////////
                                //
                                // RELEVANCE
                                //
                                string asm_min = (attribute = row.Attributes[ConfigurationSpecification.ATTRIBUTE_D]) != null ? attribute.Value : string.Empty;


                                //////////////////
                                //
                                // RELEVANCE
                                //
                                string asm_max = (attribute = row.Attributes[ConfigurationSpecification.ATTRIBUTE_E]) != null ? attribute.Value : string.Empty;


                                // The post-increment stores the current number and then advances
                                // it, so with c set to 7 on one row, the next row without c is
                                // stored as 8.
                                result.Add(new NamedValue<double>(
                                    value++,
                                    name,
                                    asm_min,
                                    asm_max,
                                    group));
                            }
                            catch (Exception)
                            {// Invalid attribute value or missing attribute.
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Reads the irrelevance table: columns a and b hold parameter codes, c holds a comparison
        /// keyword, and every attribute from the fourth onward is a comparison value.
        /// </summary>
        private ConfigurationSpecificationCondition[] ParseIrrelevancies(XmlNode root, NamedValue<double>[] enumerations)
        {
            List<ConfigurationSpecificationCondition> result = new List<ConfigurationSpecificationCondition>();

            if (root.Name == g.S.A.cd(2054011536))
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name != g.S.A.cd(2054011551))
                        continue;

                    XmlAttribute attribute = node.Attributes[g.S.A.cd(2054011531)];
                    if (attribute == null)
                        continue;

                    if (attribute.Value == g.S.A.cd(2054011225))
                    {
                        foreach (XmlNode subnode in node.ChildNodes)
                        {
                            if (subnode.Name != g.S.A.cd(2054011556))
                                continue;


                            try
                            {
                                // Substring(2) removes the first two characters without inspecting
                                // them and the rest is parsed as hex, so digits 00A3 give 163;
                                // text shorter than two characters or above FFFF throws and the
                                // row is lost.
                                SmpAdiParamCode condition = (SmpAdiParamCode)ushort.Parse(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_A].Value.Substring(2), System.Globalization.NumberStyles.HexNumber);
                                SmpAdiParamCode irrelevant = (SmpAdiParamCode)ushort.Parse(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_B].Value.Substring(2), System.Globalization.NumberStyles.HexNumber);

                                // An unknown comparison keyword throws FormatException from
                                // ParseComparison, dropping the whole row.
                                NumericalConditionComparisonType type = this.ParseComparison(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_C].Value);

                                List<double> values = new List<double>();
                                // Values are found by position, not by name: attributes keep their
                                // document order, so a, b and c must be written first, and with
                                // attributes a to e, only d and e become values.
                                for (int i = 3; i < subnode.Attributes.Count; i++)
                                {
                                    double numerical_value;
                                    // Numeric text is used directly; other text is matched by
                                    // trimmed, case-insensitive nickname against all enumerations
                                    // regardless of group, and Array.Find takes the first match,
                                    // so with duplicate nicknames the earliest parsed value wins.
                                    if (double.TryParse(subnode.Attributes[i].Value, out numerical_value))
                                    {
                                        values.Add(numerical_value);
                                    }
                                    else
                                    {
                                        values.Add(Array.Find<NamedValue<double>>(enumerations, j => j.Nickname.Trim().Equals(subnode.Attributes[i].Value.Trim(), StringComparison.InvariantCultureIgnoreCase)).Value);
                                    }
                                }

                                // A row with no value attributes still produces a condition,
                                // holding an empty value array.
                                result.Add(new ConfigurationSpecificationCondition(condition, irrelevant, type, values.ToArray()));


                            }
                            catch (Exception)
                            {// Invalid attribute value or missing attribute.
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Reads the assignment table in the same way as ParseIrrelevancies, but each row names
        /// only one parameter code, so the comparison keyword sits in column b and values begin at
        /// the third attribute.
        /// </summary>
        private NumericalCondition[] ParseAssignments(XmlNode root, NamedValue<double>[] enumerations)
        {
            List<NumericalCondition> result = new List<NumericalCondition>();

            if (root.Name == g.S.A.cd(2054011536))
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name != g.S.A.cd(2054011551))
                        continue;

                    XmlAttribute attribute = node.Attributes[g.S.A.cd(2054011531)];
                    if (attribute == null)
                        continue;

                    if (attribute.Value == g.S.A.cd(2054011215))
                    {

                        foreach (XmlNode subnode in node.ChildNodes)
                        {
                            if (subnode.Name != g.S.A.cd(2054011556))
                                continue;


                            try
                            {
                                // The same two-character strip and hex parse as the irrelevance
                                // codes; any failure here drops the row.
                                SmpAdiParamCode condition = (SmpAdiParamCode)ushort.Parse(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_A].Value.Substring(2), System.Globalization.NumberStyles.HexNumber);

                                NumericalConditionComparisonType type = this.ParseComparison(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_B].Value);

                                List<double> values = new List<double>();
                                // Index 2 assumes a and b are the first two attributes of the row
                                // in document order.
                                for (int i = 2; i < subnode.Attributes.Count; i++)
                                {
                                    double value;
                                    if (double.TryParse(subnode.Attributes[i].Value, out value))
                                    {
                                        values.Add(value);
                                    }
                                    else
                                    {
                                        // The nickname lookup is identical to the one in
                                        // ParseIrrelevancies and searches every group.
                                        values.Add(Array.Find<NamedValue<double>>(enumerations, j => j.Nickname.Trim().Equals(subnode.Attributes[i].Value.Trim(), StringComparison.InvariantCultureIgnoreCase)).Value);
                                    }
                                }

                                result.Add(new NumericalCondition(condition, type, values.ToArray()));


                            }
                            catch (Exception)
                            {// Invalid attribute value or missing attribute.
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Reads both parameter tables into descriptors, attaching each parameter's enumeration
        /// values and irrelevance conditions; the table key that matched decides the internal flag.
        /// </summary>
        private ParameterDescriptor[] ParseDescriptors(XmlNode root, NamedValue<double>[] enumerations, ConfigurationSpecificationCondition[] irrelevancies)
        {
            List<ParameterDescriptor> result = new List<ParameterDescriptor>();

            if (root.Name == g.S.A.cd(2054011536))
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name != g.S.A.cd(2054011551))
                        continue;

                    XmlAttribute attribute;
                    if ((attribute = node.Attributes[g.S.A.cd(2054011531)]) != null)
                    {
                        // Either of two table keys is accepted, so rows from both tables land in
                        // the same result list in document order.
                        if (attribute.Value == g.S.A.cd(2054011256) ||
                            attribute.Value == g.S.A.cd(2054011247))
                        {
                            // True only for the first of the two keys; rows of the other table get
                            // false.
                            bool intern = (attribute.Value == g.S.A.cd(2054011256));

                            foreach (XmlNode subnode in node.ChildNodes)
                            {
                                if (subnode.Name != g.S.A.cd(2054011556))
                                    continue;


                                try
                                {
                                    // The code is parsed before everything else, so a bad code
                                    // drops the row before any other column is read.
                                    SmpAdiParamCode code = (SmpAdiParamCode)ushort.Parse(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_A].Value.Substring(2), System.Globalization.NumberStyles.HexNumber);

                                    string name, min, max;
                                    SmpDataType type;
                                    SmpUserType read, write;
                                    double limit_min, limit_max;
                                    SmpParamDisplayFormat format;
                                    SmpParamRuntimeType runtime;
                                    SmpParamGroup group;
                                    SmpParamUnitFormat unit_min, unit_max;
                                    bool saveable;
                                    SmpParamBlacklist blacklist;
                                    bool read_only, persistent, hidden;
                                    Selvinex.Common.NamedValue<double>[] specific_enumerations;
                                    Selvinex.Common.NumericalCondition[] specific_irrelevancies;


                                    // A missing name is the only absent column that skips the row
                                    // through continue rather than through an exception.
                                    if ((attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_B]) == null)
                                        continue;
                                    name = attribute.Value;

                                    // The minimum and maximum texts are optional and passed on
                                    // unparsed, with an empty string when absent.
                                    min = (attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_C]) != null ? attribute.Value : string.Empty;

                                    max = (attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_D]) != null ? attribute.Value : string.Empty;

                                    // Columns e, f, g, l, m, n, o, p, s, t and u are required: a
                                    // missing one throws NullReferenceException on Value, and
                                    // unknown text throws FormatException, both caught below so
                                    // the row is dropped.
                                    type = this.ParseType(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_E].Value);

                                    read = this.ParseUser(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_F].Value);

                                    write = this.ParseUser(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_G].Value);

                                    // The type is parsed first because ParseLimit needs it; a
                                    // missing h gives double.MinValue, and the same extreme is
                                    // passed as the fallback, so unparsable text ends the same way
                                    // as an absent attribute.
                                    limit_min = (attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_H]) != null
                                        ? this.ParseLimit(attribute.Value, type, double.MinValue)
                                        : double.MinValue;

                                    // Likewise for the upper limit with double.MaxValue.
                                    limit_max = (attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_I]) != null
                                        ? this.ParseLimit(attribute.Value, type, double.MaxValue)
                                        : double.MaxValue;

                                    // Display format is optional and defaults to Default, but
                                    // present text that is not recognised still throws and drops
                                    // the row.
                                    format = (attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_K]) != null
                                        ? this.ParseFormat(attribute.Value)
                                        : SmpParamDisplayFormat.Default;

                                    runtime = this.ParseRuntime(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_L].Value);

                                    group = this.ParseGroup(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_M].Value);

                                    unit_min = this.ParseUnit(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_N].Value);

                                    unit_max = this.ParseUnit(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_O].Value);

                                    saveable = this.ParseBoolean(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_P].Value);

                                    // Blacklist is optional; ParseBlacklist never throws on
                                    // unrecognised text, it just returns None.
                                    blacklist = (attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_Q]) != null
                                        ? this.ParseBlacklist(attribute.Value)
                                        : SmpParamBlacklist.None;

                                    if ((attribute = subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_R]) != null)
                                    {
                                        // Column r names an enumeration group: all values whose
                                        // Group equals it are copied in parse order, and FindAll
                                        // runs immediately, so later reuse of the attribute
                                        // variable cannot change the result.
                                        specific_enumerations = Array.FindAll<NamedValue<double>>(
                                            enumerations,
                                            i => i.Group == attribute.Value);
                                    }
                                    else
                                        specific_enumerations = new NamedValue<double>[0];

                                    read_only = this.ParseBoolean(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_S].Value);

                                    persistent = this.ParseBoolean(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_T].Value);

                                    hidden = this.ParseBoolean(subnode.Attributes[ConfigurationSpecification.ATTRIBUTE_U].Value);


                                    // Picks the irrelevance conditions whose Subject equals this
                                    // code; storing the result in a NumericalCondition array
                                    // requires ConfigurationSpecificationCondition to derive from
                                    // NumericalCondition.
                                    specific_irrelevancies = Array.FindAll<ConfigurationSpecificationCondition>(
                                        irrelevancies,
                                        j => j.Subject == code);

                                    // The argument order here differs from the parse order above
                                    // (group comes before the limits), so check both when adding a
                                    // column.
                                    result.Add(new ParameterDescriptor(
                                        code,
                                        name,
                                        min,
                                        max,
                                        type,
                                        read,
                                        write,
                                        group,
                                        limit_min,
                                        limit_max,
                                        format,
                                        runtime,
                                        unit_min,
                                        unit_max,
                                        saveable,
                                        blacklist,
                                        read_only,
                                        persistent,
                                        hidden,
                                        intern,
                                        specific_enumerations,
                                        specific_irrelevancies));
                                }
                                catch
                                {// Invalid attribute value or missing attribute.
                                }
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Collects parameter codes from one column of the writing-order table in document order;
        /// rows without that column are skipped and rows whose text fails to parse are dropped
        /// silently.
        /// </summary>
        private SmpAdiParamCode[] ParseWritingOrder(XmlNode root, string column)
        {
            List<SmpAdiParamCode> result = new List<SmpAdiParamCode>();

            if (root.Name == g.S.A.cd(2054011536))
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name != g.S.A.cd(2054011551))
                        continue;

                    XmlAttribute attribute = node.Attributes[g.S.A.cd(2054011531)];
                    if (attribute == null)
                        continue;

                    if (attribute.Value == g.S.A.cd(2054011138))
                    {

                        foreach (XmlNode subnode in node.ChildNodes)
                        {
                            if (subnode.Name != g.S.A.cd(2054011556))
                                continue;


                            // Skipping rows that lack the column lets one table give start and end
                            // lists of different lengths.
                            if (subnode.Attributes[column] != null)
                            {
                                try
                                {
                                    string value = subnode.Attributes[column].Value;
                                    // The first two characters are removed unchecked before the
                                    // hex parse, exactly as for the codes in the other tables.
                                    value = value.Substring(2); // 0x...
                                    result.Add((SmpAdiParamCode)ushort.Parse(value, System.Globalization.NumberStyles.HexNumber));

                                }
                                catch
                                {
                                    // Invalid attribute value
                                }
                            }
                        }
                    }
                }

            }

            return result.ToArray();
        }

        /// <summary>
        /// Maps type text, lowercased first, to a data type; unknown text throws FormatException
        /// whose message combines this method's name with the original text, and ParseDescriptors
        /// catches it and drops the row.
        /// </summary>
        private SmpDataType ParseType(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054011190)) return SmpDataType.DT_BOOL;
            if (key == g.S.A.cd(2054011197)) return SmpDataType.DT_INT8;
            if (key == g.S.A.cd(2054011176)) return SmpDataType.DT_INT16;
            if (key == g.S.A.cd(2054011348)) return SmpDataType.DT_INT32;
            if (key == g.S.A.cd(2054011328)) return SmpDataType.DT_UINT8;
            if (key == g.S.A.cd(2054011340)) return SmpDataType.DT_UINT16;
            if (key == g.S.A.cd(2054011385)) return SmpDataType.DT_UINT32;
            if (key == g.S.A.cd(2054011370)) return SmpDataType.DT_FLOAT;
            if (key == g.S.A.cd(2054011286)) return SmpDataType.DT_ENUM;

            if (key == g.S.A.cd(2054011293)) return SmpDataType.DT_INT64;
            if (key == g.S.A.cd(2054011273)) return SmpDataType.DT_UINT64;

            if (key == g.S.A.cd(2054011322)) return SmpDataType.DT_STRING;
            if (key == g.S.A.cd(2054011307)) return SmpDataType.DT_BINARY;
            if (key == g.S.A.cd(2054010964)) return SmpDataType.DT_VAR32;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Maps user-level text to SmpUserType in the same way; the same function serves the read
        /// and write columns, and unknown text throws.
        /// </summary>
        private SmpUserType ParseUser(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054010944)) return SmpUserType.USER_DEFAULT;
            if (key == g.S.A.cd(2054010959)) return SmpUserType.USER_PROFI;
            if (key == g.S.A.cd(2054011003)) return SmpUserType.USER_ADVANCED;
            if (key == g.S.A.cd(2054010986)) return SmpUserType.USER_ROOT;
            if (key == g.S.A.cd(2054010897)) return SmpUserType.USER_SPECIAL;
            if (key == g.S.A.cd(2054010882)) return SmpUserType.USER_NONE;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Turns limit text into a double: named keywords are checked first, then the text is
        /// parsed with the parser that matches the data type, and fallback covers every other case.
        /// </summary>
        private double ParseLimit(string value, SmpDataType type, double fallback)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054010893)) return type != SmpDataType.DT_INT8 ? Convert.ToDouble(sbyte.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054010940)) return type != SmpDataType.DT_INT8 ? Convert.ToDouble(sbyte.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054010927)) return type != SmpDataType.DT_UINT8 ? Convert.ToDouble(byte.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054011103)) return type != SmpDataType.DT_UINT8 ? Convert.ToDouble(byte.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054011087)) return type != SmpDataType.DT_INT16 ? Convert.ToDouble(short.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054011135)) return type != SmpDataType.DT_INT16 ? Convert.ToDouble(short.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054011119)) return type != SmpDataType.DT_UINT16 ? Convert.ToDouble(ushort.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054011036)) return type != SmpDataType.DT_UINT16 ? Convert.ToDouble(ushort.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054011021)) return type != SmpDataType.DT_INT32 ? Convert.ToDouble(int.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054011069)) return type != SmpDataType.DT_INT32 ? Convert.ToDouble(int.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054011053)) return type != SmpDataType.DT_UINT32 ? Convert.ToDouble(uint.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054012738)) return type != SmpDataType.DT_UINT32 ? Convert.ToDouble(uint.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054012787)) return type != SmpDataType.DT_INT64 ? Convert.ToDouble(long.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054012771)) return type != SmpDataType.DT_INT64 ? Convert.ToDouble(long.MaxValue) : double.MaxValue;
            if (key == g.S.A.cd(2054012691)) return type != SmpDataType.DT_UINT64 ? Convert.ToDouble(ulong.MinValue) : double.MinValue;
            if (key == g.S.A.cd(2054012672)) return type != SmpDataType.DT_UINT64 ? Convert.ToDouble(ulong.MaxValue) : double.MaxValue;
            // For this keyword, float and var32 parameters get the double extreme and every other
            // type gets the float minimum widened to double.
            if (key == g.S.A.cd(2054012721))
            {
                switch (type)
                {
                    case SmpDataType.DT_FLOAT:
                    case SmpDataType.DT_VAR32: return double.MinValue;

                    default: return Convert.ToDouble(float.MinValue);
                }
            }
            // The matching maximum keyword, with the same split between float and var32 and all
            // other types.
            if (key == g.S.A.cd(2054012705))
            {
                switch (type)
                {
                    case SmpDataType.DT_FLOAT:
                    case SmpDataType.DT_VAR32: return double.MaxValue;

                    default: return Convert.ToDouble(float.MaxValue);
                }
            }
            // These two keywords give the double extremes for any type.
            if (key == g.S.A.cd(2054012881)) return double.MinValue;
            if (key == g.S.A.cd(2054012870)) return double.MaxValue;

            // Example: for DT_UINT8, text 300 makes byte.Parse throw OverflowException, the catch
            // swallows it and fallback is returned; for DT_INT16, text -5 returns -5.
            try
            {
                switch (type)
                {
                    case SmpDataType.DT_UINT8: return byte.Parse(value);
                    case SmpDataType.DT_INT8: return sbyte.Parse(value);
                    case SmpDataType.DT_UINT16: return ushort.Parse(value);
                    case SmpDataType.DT_INT16: return short.Parse(value);
                    case SmpDataType.DT_UINT32: return uint.Parse(value);
                    case SmpDataType.DT_INT32: return int.Parse(value);
                    case SmpDataType.DT_UINT64: return ulong.Parse(value);
                    case SmpDataType.DT_INT64: return long.Parse(value);

                    case SmpDataType.DT_FLOAT: return float.Parse(value);
                    case SmpDataType.DT_DOUBLE: return double.Parse(value);
                    case SmpDataType.DT_VAR32: return float.Parse(value);

                    //no valid value range available
                    case SmpDataType.DT_STRING:
                    // String, boolean, binary and enum types have no numeric range, so they fall
                    // through to fallback, as does any type that has no case here.
                    case SmpDataType.DT_BOOL:
                    case SmpDataType.DT_BINARY:
                    case SmpDataType.DT_ENUM:
                        break;
                }
            }
            catch { }

            return fallback;
        }

        /// <summary>
        /// Maps display-format text to SmpParamDisplayFormat; only called when column k is present,
        /// and unknown text throws.
        /// </summary>
        private SmpParamDisplayFormat ParseFormat(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054012919)) return SmpParamDisplayFormat.Default;
            if (key == g.S.A.cd(2054012897)) return SmpParamDisplayFormat.HexFull;
            if (key == g.S.A.cd(2054012819)) return SmpParamDisplayFormat.HexShort;
            if (key == g.S.A.cd(2054012802)) return SmpParamDisplayFormat.Date;
            if (key == g.S.A.cd(2054012809)) return SmpParamDisplayFormat.Time;
            if (key == g.S.A.cd(2054012852)) return SmpParamDisplayFormat.Version;
            if (key == g.S.A.cd(2054012838)) return SmpParamDisplayFormat.Decimals0;
            if (key == g.S.A.cd(2054012502)) return SmpParamDisplayFormat.Decimals1;
            if (key == g.S.A.cd(2054012486)) return SmpParamDisplayFormat.IP;
            if (key == g.S.A.cd(2054012495)) return SmpParamDisplayFormat.MAC;
            if (key == g.S.A.cd(2054012533)) return SmpParamDisplayFormat.OtpAssembly;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Maps runtime text to one of three kinds; any other text throws and drops the descriptor
        /// row.
        /// </summary>
        private SmpParamRuntimeType ParseRuntime(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054012523)) return SmpParamRuntimeType.Cyclic;
            if (key == g.S.A.cd(2054012436)) return SmpParamRuntimeType.Asynchronous;
            if (key == g.S.A.cd(2054012427)) return SmpParamRuntimeType.Permanent;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Maps group text to SmpParamGroup; unknown text throws.
        /// </summary>
        private SmpParamGroup ParseGroup(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054012475)) return SmpParamGroup.None;
            if (key == g.S.A.cd(2054012454)) return SmpParamGroup.Motor;
            if (key == g.S.A.cd(2054012626)) return SmpParamGroup.Voltage;
            if (key == g.S.A.cd(2054012636)) return SmpParamGroup.Gear;
            if (key == g.S.A.cd(2054012619)) return SmpParamGroup.Brake;
            if (key == g.S.A.cd(2054012663)) return SmpParamGroup.Referencing;
            if (key == g.S.A.cd(2054012647)) return SmpParamGroup.Controller;
            if (key == g.S.A.cd(2054012564)) return SmpParamGroup.Positioning;
            if (key == g.S.A.cd(2054012548)) return SmpParamGroup.Device;
            if (key == g.S.A.cd(2054012593)) return SmpParamGroup.Communication;
            if (key == g.S.A.cd(2054012581)) return SmpParamGroup.Ethernet;

            if (key == g.S.A.cd(2054012244)) return SmpParamGroup.Common;
            if (key == g.S.A.cd(2054012225)) return SmpParamGroup.Information;
            if (key == g.S.A.cd(2054012236)) return SmpParamGroup.OTP;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Maps unit text, used for both unit columns; the first key is the same one ParseGroup
        /// maps to None, and unknown text throws.
        /// </summary>
        private SmpParamUnitFormat ParseUnit(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054012475)) return SmpParamUnitFormat.None;
            if (key == g.S.A.cd(2054012282)) return SmpParamUnitFormat.Range;
            if (key == g.S.A.cd(2054012262)) return SmpParamUnitFormat.Velocity;
            if (key == g.S.A.cd(2054012177)) return SmpParamUnitFormat.Acceleration;
            if (key == g.S.A.cd(2054012164)) return SmpParamUnitFormat.Jerk;
            if (key == g.S.A.cd(2054012211)) return SmpParamUnitFormat.Ampere;
            if (key == g.S.A.cd(2054012220)) return SmpParamUnitFormat.MilliAmpere;
            if (key == g.S.A.cd(2054012370)) return SmpParamUnitFormat.MicroAmpere;
            if (key == g.S.A.cd(2054012352)) return SmpParamUnitFormat.Second;
            if (key == g.S.A.cd(2054012365)) return SmpParamUnitFormat.MilliSecond;
            if (key == g.S.A.cd(2054012387)) return SmpParamUnitFormat.MicroSecond;
            if (key == g.S.A.cd(2054012305)) return SmpParamUnitFormat.Celsius;
            if (key == g.S.A.cd(2054012291)) return SmpParamUnitFormat.Percent;
            if (key == g.S.A.cd(2054012301)) return SmpParamUnitFormat.Volt;
            if (key == g.S.A.cd(2054012344)) return SmpParamUnitFormat.MilliVolt;
            if (key == g.S.A.cd(2054012328)) return SmpParamUnitFormat.MicroVolt;
            if (key == g.S.A.cd(2054011992)) return SmpParamUnitFormat.Ohm;
            if (key == g.S.A.cd(2054011974)) return SmpParamUnitFormat.MilliOhm;
            if (key == g.S.A.cd(2054012017)) return SmpParamUnitFormat.MicroOhm;
            if (key == g.S.A.cd(2054012000)) return SmpParamUnitFormat.Henry;
            if (key == g.S.A.cd(2054012012)) return SmpParamUnitFormat.MilliHenry;
            if (key == g.S.A.cd(2054011933)) return SmpParamUnitFormat.MicroHenry;
            if (key == g.S.A.cd(2054011954)) return SmpParamUnitFormat.NewtonMetrePerAmpere;
            if (key == g.S.A.cd(2054011945)) return SmpParamUnitFormat.MilliNewtonMetrePerAmpere;
            if (key == g.S.A.cd(2054012105)) return SmpParamUnitFormat.MicroNewtonMetrePerAmpere;
            if (key == g.S.A.cd(2054012137)) return SmpParamUnitFormat.Hertz;
            if (key == g.S.A.cd(2054012053)) return SmpParamUnitFormat.KiloHertz;
            if (key == g.S.A.cd(2054012037)) return SmpParamUnitFormat.MegaHertz;
            if (key == g.S.A.cd(2054012085)) return SmpParamUnitFormat.Baud;
            if (key == g.S.A.cd(2054012064)) return SmpParamUnitFormat.KiloBaud;
            if (key == g.S.A.cd(2054005587)) return SmpParamUnitFormat.MegaBaud;

            if (key == g.S.A.cd(2054005570)) return SmpParamUnitFormat.Bit;
            if (key == g.S.A.cd(2054005576)) return SmpParamUnitFormat.KiloBit;
            if (key == g.S.A.cd(2054005626)) return SmpParamUnitFormat.MegaBit;

            if (key == g.S.A.cd(2054005604)) return SmpParamUnitFormat.VoltPerAmpere;
            if (key == g.S.A.cd(2054005528)) return SmpParamUnitFormat.MilliVoltPerAmpere;
            if (key == g.S.A.cd(2054005553)) return SmpParamUnitFormat.MicroVoltPerAmpere;
            if (key == g.S.A.cd(2054005550)) return SmpParamUnitFormat.NewtonMetreSecondPerRad;
            if (key == g.S.A.cd(2054005704)) return SmpParamUnitFormat.MilliNewtonMetreSecondPerRad;
            if (key == g.S.A.cd(2054005743)) return SmpParamUnitFormat.MicroNewtonMetreSecondPerRad;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Sets one flag per keyword found anywhere in the lowercased text, so one value can
        /// combine several flags; text matching none gives None and nothing here throws.
        /// </summary>
        private SmpParamBlacklist ParseBlacklist(string value)
        {
            SmpParamBlacklist result = SmpParamBlacklist.None;

            if (value.ToLowerInvariant().Contains(g.S.A.cd(2054005682))) result |= SmpParamBlacklist.UsbHost;
            if (value.ToLowerInvariant().Contains(g.S.A.cd(2054005688))) result |= SmpParamBlacklist.Anybus;
            if (value.ToLowerInvariant().Contains(g.S.A.cd(2054005671))) result |= SmpParamBlacklist.Profibus;
            if (value.ToLowerInvariant().Contains(g.S.A.cd(2054005676))) result |= SmpParamBlacklist.Web; 

            return result;            
        }

        /// <summary>
        /// Accepts exactly two keywords after lowercasing; any other text, numbers included, throws
        /// and drops the row.
        /// </summary>
        private bool ParseBoolean(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054005338)) return false;
            if (key == g.S.A.cd(2054005315)) return true;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }

        /// <summary>
        /// Maps comparison text to one of six comparison types for both condition tables; unknown
        /// text throws and the condition row is dropped.
        /// </summary>
        private NumericalConditionComparisonType ParseComparison(string value)
        {
            string key = value.ToLowerInvariant();

            if (key == g.S.A.cd(2054005321)) return NumericalConditionComparisonType.Equal;
            if (key == g.S.A.cd(2054005365)) return NumericalConditionComparisonType.NotEqual;
            if (key == g.S.A.cd(2054005348)) return NumericalConditionComparisonType.Less;
            if (key == g.S.A.cd(2054005267)) return NumericalConditionComparisonType.LessOrEqual;
            if (key == g.S.A.cd(2054005249)) return NumericalConditionComparisonType.Greater;
            if (key == g.S.A.cd(2054005299)) return NumericalConditionComparisonType.GreaterOrEqual;

            throw new System.FormatException(Selvinex.Common.Strings.WordSequence(System.Reflection.MethodBase.GetCurrentMethod().Name, value));
        }
    }
}
