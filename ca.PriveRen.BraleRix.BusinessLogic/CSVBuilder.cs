using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// Utility class to help easily add lines to a CSV file.
    /// </summary>
    public class CSVBuilder
    {
        private ArrayList _Header { get; set; }
        private ArrayList _DataList { get; set; }
        private ArrayList _CurrentData { get; set; }

        /// <summary>
        /// Constructor for CSVBuilder.
        /// </summary>
        public CSVBuilder()
        {
            _Header = new ArrayList();
            _DataList = new ArrayList();
            _CurrentData = new ArrayList();
        }

        /// <summary>
        /// Add a label for a column.
        /// </summary>
        /// <param name="label">Column label text.</param>
        /// <returns>This.</returns>
        public CSVBuilder AddHeader(string label)
        {
            _Header.Add(label);
            return this;
        }

        /// <summary>
        /// Add a data point to the current line.
        /// </summary>
        /// <param name="data">Data point.</param>
        /// <returns>This.</returns>
        public CSVBuilder AddData(String data)
        {
            _CurrentData.Add(data ?? "");
            return this;
        }

        /// <summary>
        /// Add a data point to the current line.
        /// </summary>
        /// <param name="data">Data point.</param>
        /// <param name="format">Decimal format.</param>
        /// <returns>This.</returns>
        public CSVBuilder AddData(double? data, string format = "")
        {
            if (data != null)
            {
                if (String.IsNullOrEmpty(format))
                {
                    _CurrentData.Add(data.ToString());
                }
                else
                {
                    _CurrentData.Add(data.Value.ToString(format));
                }
            }
            else
            {
                _CurrentData.Add("");
            }
            return this;
        }

        /// <summary>
        /// Add a data point to the current line.
        /// </summary>
        /// <param name="data">Data point.</param>
        /// <returns>This.</returns>
        public CSVBuilder AddData(int? data)
        {
            if (data != null)
            {
                _CurrentData.Add(data.ToString());
            }
            else
            {
                _CurrentData.Add("");
            }
            return this;
        }

        /// <summary>
        /// Add a data point to the current line.
        /// </summary>
        /// <param name="data">Data point.</param>
        /// <returns>This.</returns>
        public CSVBuilder AddData(bool? data)
        {
            if (data != null)
            {
                _CurrentData.Add(data.ToString());
            }
            else
            {
                _CurrentData.Add("");
            }
            return this;
        }

        /// <summary>
        /// Method to signal the start / creation of a new line.
        /// </summary>
        /// <returns>This.</returns>
        public CSVBuilder NewData()
        {
            // Rows are stored as clones because _CurrentData is cleared and reused for the next
            // line, so any data added without a later NewData call never appears in the output.
            _DataList.Add(_CurrentData.Clone());
            _CurrentData.Clear();
            return this;
        }

        /// <summary>
        /// Builds the CSV string.
        /// </summary>
        /// <returns>The CSV string.</returns>
        public new string ToString()
        {
            string csv = "";
            int i = 0;

            String[] header = new string[_Header.Count];

            foreach (String h in _Header.ToArray(typeof(String)))
            {
                header[i++] = BraleRixHelpers.ToCSVString(h);
            }
            csv = String.Join(",", header);

            // Each row gets its own array, at least as wide as the header, so a short row ends in
            // empty cells and a long row keeps all of its own.
            foreach (ArrayList lineData in _DataList)
            {
                i = 0;
                String[] data = new string[Math.Max(_Header.Count, lineData.Count)];
                foreach (String cell in lineData.ToArray(typeof(String)))
                {
                    data[i++] = BraleRixHelpers.ToCSVString(cell);
                }
                csv += Environment.NewLine + String.Join(",", data);
            }

            return csv;
        }

        /// <summary>
        ///  Builds the CSV string, limited by the headers.
        /// </summary>
        /// <param name="colsToShow">Limited columns.</param>
        /// <returns>The CSV string.</returns>
        public string ToString(List<ColumnModel> colsToShow)
        {
            String csv = "";
            int i = 0;

            String[] header = new String[_Header.Count];
            String[] data = new String[_Header.Count];
            List<int> indexToRemove = new List<int>();

            foreach (String h in _Header.ToArray(typeof(String)))
            {
                // A header is kept when it starts with a checked column's ControlName, or with its
                // DisplayName when ControlName is empty, so a short name can match several
                // headers.
                if (colsToShow == null ||
                    colsToShow.Where(col => col.Checked).Any(col => (col.ControlName.Equals("") ? h.StartsWith(col.DisplayName) : h.StartsWith(col.ControlName))))
                {
                    // its one we want to keep
                    header[i] = BraleRixHelpers.ToCSVString(h);
                }
                else
                {
                    // Positions are recorded against the full header list so data cells can be
                    // dropped by the same index in each row.
                    indexToRemove.Add(i);
                }

                i++;
            }
            // Removed columns are left null in the array and filtered out here, which is how the
            // row and header widths shrink together.
            header = header.Where(h => h != null).ToArray();
            if (header != null && header.Count() > 0)
            {
                csv = string.Join(",", header);
            }

            foreach (ArrayList lineData in _DataList)
            {
                i = 0;
                foreach (String cell in lineData.ToArray(typeof(String)))
                {
                    // With a null column list every cell is kept, matching the header loop, which
                    // also keeps every label in that case.
                    if (colsToShow == null || !indexToRemove.Contains(i))
                    {
                        // its one we want to keep
                        data[i] = BraleRixHelpers.ToCSVString(cell);
                    }
                    i++;
                }
                // A row whose cells are all removed produces no line at all, rather than an empty
                // line.
                data = data.Where(h => h != null).ToArray();
                if (data != null && data.Count() > 0)
                {
                    csv += Environment.NewLine + String.Join(",", data);
                }
                // The array is rebuilt at full header width because the filter above shortened it,
                // and the next row indexes by original position.
                data = new string[_Header.Count];
            }

            return csv;
        }
    }
}
