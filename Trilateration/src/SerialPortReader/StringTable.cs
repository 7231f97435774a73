/*
 * Builds a column-oriented table of strings and writes it as comma-separated rows. Each column is
 * keyed by its first cell: AddValue appends to the column whose key matches, or creates a new
 * column at the end. WriteToFile emits one line per row up to the longest column and leaves empty
 * cells where shorter columns run out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SerialPortReader
{
    public class StringTable
    {
        /// <summary>
        /// Each inner list is one column, with its key at index 0 followed by values.
        /// AddValueToColumn always adds the key first, so every column has at least one element,
        /// which GetColumn relies on.
        /// </summary>
        private List<List<string>> table = null;

        public StringTable()
        {
            table = new List<List<string>>();
        }

        /// <summary>
        /// Returns the stored column itself, key included at index 0, or null for an unknown key;
        /// changes to the returned list change the table.
        /// </summary>
        public List<string> this[string key]
        {
            get
            {
                return GetColumn(key);
            }
        }

        public void AddValue(string key, string value)
        {
            AddValueToColumn(key, value);
        }

        public void WriteToFile(string filename)
        {
            // The writer is created outside the try, so a bad path throws to the caller; errors
            // while writing show a message box instead.
            TextWriter writer = new StreamWriter(filename);

            // Figure out how many rows need to be written
            int maxRows = MaxColumnLength();

            try
            {

                // Example: columns [a,1,2] and [b,3] give the lines "a,b,", "1,3," and "2,,";
                // every cell is followed by a comma, including the last.
                for (int row = 0; row < maxRows; row++)
                {
                    for (int i = 0; i < table.Count; i++)
                    {
                        if (table[i].Count > row)
                            writer.Write(table[i][row]);
                        writer.Write(',');
                    }
                    writer.WriteLine();
                }
                writer.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("Could not write string table: " + e.Message,
                    "Failed to write table",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private int MaxColumnLength()
        {
            int max = 0;
            for (int i = 0; i < table.Count; i++)
            {
                if (table[i].Count > max)
                    max = table[i].Count;
            }
            return max;
        }

        private List<string> GetColumn(string key)
        {
            List<string> values = null;
            int column = 0;
            bool found = false;

            // Linear scan comparing only each column's first cell with string Equals, which is
            // case-sensitive; the first match wins.
            while (column < table.Count && !found)
            {
                if (table[column][0].Equals(key))
                {
                    values = table[column];
                    found = true;
                }
                column++;
            }
            return values;
        }

        /// <summary>
        /// Example: on an empty table, AddValue("x", "1") creates column [x, 1]; a second
        /// AddValue("x", "2") extends it to [x, 1, 2].
        /// </summary>
        private void AddValueToColumn(string key, string value)
        {
            List<string> values = GetColumn(key);

            if (values == null)
            {
                values = new List<string>();
                values.Add(key);
                table.Add(values);
            }
            values.Add(value);
        }
    }
}
