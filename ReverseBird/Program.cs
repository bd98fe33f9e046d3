/*
 * Converts a Thunderbird address book into an XML phone book of name and number entries. Main
 * first sets the static prefixes and codes of PhoneNumber, taking registry values and then any
 * given on the command line. It reads the whole .mab file as UTF-8, and ReadMork turns it into one
 * cell dictionary per row. Each row is then written through PrintEntry, one entry per phone
 * column. ReadMork, ReadDictionary, ReadValue, ReadUntil and SkipLine pass one position index
 * forward through the text. The column and atom maps fill as dictionaries appear, so a row can
 * only resolve ids defined earlier in the text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ncid.Net.PhoneNumbers;

namespace ncid.Net
{
    /// <summary>
    /// Writes the cards of a Thunderbird address book (.mab, in the Mork text format) into a
    /// phone-book XML file, as ReverseGen does for Outlook.
    /// </summary>
    class Program
    {
        /// <summary>
        /// The phone fields of a card, in the order their entries are written.
        /// </summary>
        private static readonly string[] phoneColumns = { "WorkPhone", "HomePhone", "FaxNumber", "PagerNumber", "CellularNumber" };

        #region Entry

        /// <summary>
        /// Returns true only when an entry was written, which is what Main counts; an empty or null
        /// number or name writes nothing.
        /// </summary>
        private static bool PrintEntry(XmlTextWriter wr, String number, String name)
        {
            if (number == null || number.Length == 0)
                return false;
            if (name == null || name.Length == 0)
                return false;

            // Normalised with the prefixes and codes set in Main; nothing usable left, no entry.
            PhoneNumber pn = new PhoneNumber(number);
            if (pn.Length == 0)
                return false;

            // Writes one self-contained element, such as <entry number="..." name="Ann Lee" />.
            wr.WriteStartElement("entry");
            wr.WriteAttributeString("number", pn.ToString());
            wr.WriteAttributeString("name", name);
            wr.WriteEndElement();
            return true;
        }

        #endregion

        static void Help()
        {
            Console.WriteLine(" 1.  Argument   Thunderbird address book (.mab)");
            Console.WriteLine(" 2.  Argument   Output file name");
            Console.WriteLine(" --- optional ---");
            Console.WriteLine(" 3.  Argument   International Prefix,Country Code,Area Prefix,Area Code,Local Prefix");
            Console.WriteLine(" --- Samples ---");
            Console.WriteLine("Gemany: ReverseBird abook.mab phonebook  00,49,0,69");
            Console.WriteLine("USA   : ReverseBird abook.mab phonebook 011,1,1,203,0");
        }

        #region Mork

        /// <summary>
        /// The rows of a Mork file, each as its cells by column name. Dictionaries give the names
        /// of the columns (scope c) and the values (atoms) that rows refer to as ^id; a row
        /// written again in a later group changes its cells, or with '-' replaces them.
        /// </summary>
        public static List<Dictionary<string, string>> ReadMork(string text)
        {
            // columns maps column ids to names and atoms maps atom ids to values. rowsById returns
            // the same dictionary when a row id comes again, while rows keeps the order in which
            // rows first appear.
            Dictionary<string, string> columns = new Dictionary<string, string>();
            Dictionary<string, string> atoms = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, string>> rowsById = new Dictionary<string, Dictionary<string, string>>();
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

            int pos = 0;
            while (pos < text.Length)
            {
                char c = text[pos];
                if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '/')
                {
                    pos = SkipLine(text, pos);
                }
                else if (c == '<')
                {
                    pos = ReadDictionary(text, pos + 1, columns, atoms);
                }
                else if (c == '[')
                {
                    pos++;
                    // The row id runs up to the first '(', '[' or ']', so "[-1(^83=x)]" gives
                    // "-1", which sets replace and leaves "1".
                    string id = ReadUntil(text, ref pos, "([]").Trim();
                    bool replace = id.StartsWith("-");
                    id = id.TrimStart('-');
                    Dictionary<string, string> row;
                    // The '-' is trimmed before the lookup, so "-1" and "1" address the same row.
                    if (!rowsById.TryGetValue(id, out row))
                    {
                        row = new Dictionary<string, string>();
                        rowsById[id] = row;
                        rows.Add(row);
                    }
                    if (replace)
                        row.Clear();
                    while (pos < text.Length && text[pos] != ']')
                    {
                        if (text[pos] == '(')
                        {
                            pos++;
                            string column = ReadUntil(text, ref pos, "^=)");
                            // A cell such as (^83=x) has nothing before its '^', so the id after
                            // it is looked up in columns. A literal name such as (FirstName=x) is
                            // used as it stands.
                            if (column.Length == 0 && pos < text.Length && text[pos] == '^')
                            {
                                pos++;
                                column = ReadUntil(text, ref pos, "^=)");
                                // TryGetValue sets column to null for an unknown id; the value is
                                // still read to move past ')' but is then dropped.
                                columns.TryGetValue(column, out column);
                            }
                            string value = ReadValue(text, ref pos, atoms);
                            if (column != null)
                                row[column] = value;
                        }
                        else
                        {
                            // Skips spaces, line breaks and anything else between cells.
                            pos++;
                        }
                    }
                    // Steps past ']'; at the end of the text this moves past Length and the outer
                    // loop stops.
                    pos++;
                }
                else if (c == '(')
                {
                    // a cell outside rows and dictionaries, such as a table's meta data
                    pos++;
                    // The value is read only to move pos past the cell.
                    ReadValue(text, ref pos, atoms);
                }
                else
                {
                    pos++;
                }
            }
            return rows;
        }

        /// <summary>
        /// Reads the cells (id=value) of a dictionary up to its '>'. A meta dictionary
        /// &lt;(a=c)&gt; puts the cells that follow into the column names.
        /// </summary>
        private static int ReadDictionary(string text, int pos, Dictionary<string, string> columns, Dictionary<string, string> atoms)
        {
            // Cells go into atoms until a meta dictionary with (a=c) switches them to columns, so
            // <<(a=c)>(80=FirstName)> puts 80 -> FirstName into columns.
            Dictionary<string, string> target = atoms;
            while (pos < text.Length && text[pos] != '>')
            {
                char c = text[pos];
                if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '/')
                {
                    pos = SkipLine(text, pos);
                }
                else if (c == '<')
                {
                    pos++;
                    string meta = ReadUntil(text, ref pos, ">");
                    pos++;
                    // Only spaces are removed, so "(a = c)" also matches.
                    if (meta.Replace(" ", string.Empty).Contains("(a=c)"))
                        target = columns;
                }
                else if (c == '(')
                {
                    pos++;
                    // A cell without '=' stops at ')', and ReadValue then returns an empty value
                    // for it.
                    string id = ReadUntil(text, ref pos, "=)").TrimStart('^');
                    target[id] = ReadValue(text, ref pos, atoms);
                }
                else
                {
                    pos++;
                }
            }
            // Steps past the closing '>'.
            return pos + 1;
        }

        /// <summary>
        /// Reads the rest of a cell after its column: =literal or ^atom, up to and past ')'. In a
        /// literal '\' takes the next character as it is (a line break there continues the
        /// value), and $XX is one byte of the UTF-8 text.
        /// </summary>
        private static string ReadValue(string text, ref int pos, Dictionary<string, string> atoms)
        {
            // A reference "^id)" yields the atom's text, or an empty string when that atom is not
            // defined yet.
            if (pos < text.Length && text[pos] == '^')
            {
                pos++;
                string id = ReadUntil(text, ref pos, ")");
                pos++;
                string atom;
                return atoms.TryGetValue(id, out atom) ? atom : string.Empty;
            }

            // Bytes are gathered and decoded once at the end, so a multi-byte character written as
            // "$C3$A4" comes out as the single character 'ä'.
            List<byte> bytes = new List<byte>();
            if (pos < text.Length && text[pos] == '=')
                pos++;
            while (pos < text.Length && text[pos] != ')')
            {
                char c = text[pos++];
                // The escaped character is kept as is; a backslash before a line break drops the
                // break, and CR LF counts as one break.
                if (c == '\\' && pos < text.Length)
                {
                    c = text[pos++];
                    if (c == '\r' || c == '\n')
                    {
                        if (c == '\r' && pos < text.Length && text[pos] == '\n')
                            pos++;
                        continue;
                    }
                }
                else if (c == '$' && pos + 1 < text.Length)
                {
                    // Non-hex digits make Convert.ToByte throw, which ends the whole run in Main's
                    // catch.
                    bytes.Add(Convert.ToByte(text.Substring(pos, 2), 16));
                    pos += 2;
                    continue;
                }
                // Plain characters are encoded back to UTF-8 so they share one byte buffer with
                // the $XX bytes.
                bytes.AddRange(Encoding.UTF8.GetBytes(c.ToString()));
            }
            // Steps past ')'.
            pos++;
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        /// <summary>
        /// Returns the text from pos up to the first stop character and leaves pos on that
        /// character without consuming it; the result is empty when pos already sits on a stop.
        /// </summary>
        private static string ReadUntil(string text, ref int pos, string stops)
        {
            int start = pos;
            while (pos < text.Length && stops.IndexOf(text[pos]) < 0)
                pos++;
            return text.Substring(start, pos - start);
        }

        /// <summary>
        /// Leaves pos on the '\n' itself, which the callers' loops then skip as an ordinary
        /// character.
        /// </summary>
        private static int SkipLine(string text, int pos)
        {
            while (pos < text.Length && text[pos] != '\n')
                pos++;
            return pos;
        }

        #endregion

        static void Main(string[] args)
        {
            // A first argument starting with '-', or with '/' where it names no file, is a
            // request for help, not a file name.
            if (args.Length < 2 || args[0][0] == '-' || (args[0][0] == '/' && !File.Exists(args[0])))
            {
                Help();
                return;
            }

            #region Options

            string mabFile = args[0];
            // The output name always gets the xml extension, so "phonebook" becomes
            // "phonebook.xml".
            string xmlFile = System.IO.Path.ChangeExtension(args[1], "xml");
            string opt = "";

            // Registry values load first so that any position given on the command line overrides
            // them.
            PhoneNumber.InitFromRegistry();

            if (args.Length > 2)
            {
                opt = args[2];
                // Positions are applied from the left. "00,49,0,69" leaves LocalPrefix at its
                // registry value, and an empty position sets an empty string.
                String[] nrOptions = args[2].Split(',');
                if (nrOptions.Length > 0)
                    PhoneNumber.IntlPrefix = nrOptions[0];
                if (nrOptions.Length > 1)
                    PhoneNumber.CountryCode = nrOptions[1];
                if (nrOptions.Length > 2)
                    PhoneNumber.AreaPrefix = nrOptions[2];
                if (nrOptions.Length > 3)
                    PhoneNumber.AreaCode = nrOptions[3];
                if (nrOptions.Length > 4)
                    PhoneNumber.LocalPrefix = nrOptions[4];
            }
            #endregion

            Console.WriteLine("Thunderbird " + mabFile + " " + xmlFile + " " + opt);
            Console.WriteLine("------------------------------------------");
            Console.WriteLine("Prefixes " + PhoneNumber.IntlPrefix + ", " + PhoneNumber.AreaPrefix + ", " + PhoneNumber.LocalPrefix);
            Console.WriteLine("Codes    " + PhoneNumber.CountryCode + ", " + PhoneNumber.AreaCode);

            XmlTextWriter wr = null;
            int cnt = 0;
            try
            {
                try
                {
                    // The file is read and parsed before the output is created, so a failure here
                    // leaves no output file and wr stays null.
                    List<Dictionary<string, string>> cards = ReadMork(File.ReadAllText(mabFile, Encoding.UTF8));

                    wr = new XmlTextWriter(xmlFile, Encoding.UTF8);
                    wr.Formatting = Formatting.Indented;
                    wr.WriteStartDocument();
                    wr.WriteStartElement("ncid");
                    wr.WriteStartElement("phonebook");

                    // Every row is treated as a card; rows with no name or no phone column write
                    // nothing.
                    foreach (Dictionary<string, string> card in cards)
                    {
                        string name;
                        // A missing DisplayName leaves name null, which falls through to the first
                        // and last name.
                        card.TryGetValue("DisplayName", out name);
                        if (string.IsNullOrEmpty(name))
                        {
                            string first, last;
                            card.TryGetValue("FirstName", out first);
                            card.TryGetValue("LastName", out last);
                            // Null parts concatenate as empty, so a first name alone gives "Ann".
                            // With neither part the name is empty, and PrintEntry writes nothing.
                            name = (first + " " + last).Trim();
                        }

                        foreach (string column in phoneColumns)
                        {
                            string number;
                            // Each phone column with a usable number gives its own entry, so a
                            // number stored in two columns is written twice.
                            if (card.TryGetValue(column, out number) && PrintEntry(wr, number, name))
                                cnt++;
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            finally
            {
                if (wr != null)
                {
                    // This closes phonebook, the innermost open element, and Close then ends the
                    // still-open ncid element.
                    wr.WriteFullEndElement();
                    wr.Close();
                }
            }

            // After a failure this still reports the entries written before it.
            Console.WriteLine("Entries: {0}", cnt);
            Console.WriteLine("End");
        }
    }
}
