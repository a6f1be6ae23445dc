// Stand-in for the Jet/ACE OLE DB providers (Windows components; Mono's own System.Data.OleDb is not implemented, and
// its connection's finalizer throws on the finalizer thread, which ends the host). These classes are compiled into the
// site from its own source, so they take the place of System.Data's types of the same full names (warning CS0436)
// with no change to the pages. Only the members the import pages call, reading for real: an Excel 8.0 / Excel 12.0 Xml
// workbook through ExcelDataReader, or a folder of CSV files ('text'); with HDR=Yes the first row names the columns.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>A workbook (Data Source is the file) or a folder of CSV files (Extended Properties 'text').</summary>
    public sealed class OleDbConnection : IDisposable
    {
        public OleDbConnection() : this("") { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        public ConnectionState State { get; private set; }

        public void Open()
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            string source = builder.ContainsKey("Data Source") ? (string)builder["Data Source"] : "";
            string[] properties = (builder.ContainsKey("Extended Properties") ? (string)builder["Extended Properties"] : "").Split(';');
            bool text = properties[0].Trim().Equals("text", StringComparison.OrdinalIgnoreCase);
            bool header = !properties.Any(p => Regex.IsMatch(p, @"^\s*HDR\s*=\s*No\s*$", RegexOptions.IgnoreCase));
            if (text ? !Directory.Exists(source) : !File.Exists(source))
                throw new InvalidOperationException("'" + source + "' is not a valid path.");
            Files = new FileTables(source, text, header);
            State = ConnectionState.Open;
        }

        public void Close()
        {
            State = ConnectionState.Closed;
            Files = null;
        }

        public void Dispose() { Close(); }

        internal FileTables Files { get; private set; }

        /// <summary>Tables: one row a sheet ("Name$", by name as Jet lists them) or a CSV file of the folder.</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open) throw new InvalidOperationException("The connection is not open.");
            var table = new DataTable("Tables");
            foreach (string column in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                table.Columns.Add(column);
            foreach (string name in Files.Names())
                table.Rows.Add(null, null, name, "TABLE");
            return table;
        }
    }

    public sealed class OleDbCommand
    {
        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
    }

    /// <summary>Fills a table from "SELECT * FROM [Sheet1$]" or "SELECT * FROM file.csv".</summary>
    public sealed class OleDbDataAdapter : FileDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) : base(selectCommandText, () => selectConnection.Files) { }
    }

    /// <summary>What the OLE DB and ODBC adapters share: the query, read through the open connection's tables.</summary>
    public abstract class FileDataAdapter : IDisposable
    {
        readonly string selectCommandText;
        readonly Func<FileTables> files;

        internal FileDataAdapter(string selectCommandText, Func<FileTables> files)
        {
            this.selectCommandText = selectCommandText;
            this.files = files;
        }

        /// <summary>Reads through the open connection, as the pages open it first.</summary>
        public int Fill(DataTable dataTable)
        {
            FileTables open = files();
            if (open == null) throw new InvalidOperationException("Fill: the connection is not open.");
            return open.Fill(dataTable, selectCommandText);
        }

        public void Dispose() { }
    }

    /// <summary>The tables of a workbook (its sheets) or of a folder (its CSV files), read whole.</summary>
    internal sealed class FileTables
    {
        readonly string source;
        readonly bool text, header;

        internal FileTables(string source, bool text, bool header)
        {
            this.source = source;
            this.text = text;
            this.header = header;
        }

        internal IEnumerable<string> Names()
        {
            if (text) return Directory.GetFiles(source, "*.csv").Select(Path.GetFileName).OrderBy(n => n, StringComparer.OrdinalIgnoreCase);
            var names = new List<string>();
            using (var stream = File.Open(source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
                do names.Add(Regex.IsMatch(reader.Name, @"^\w+$") ? reader.Name + "$" : "'" + reader.Name + "$'");
                while (reader.NextResult());
            return names.OrderBy(n => n.Trim('\''), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Adds the table's columns (blank names become F1, F2 ...) and its rows that hold any value.</summary>
        internal int Fill(DataTable table, string commandText)
        {
            Match query = Regex.Match(commandText, @"^\s*select\s+\*\s+from\s+(.+?)\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!query.Success) throw new InvalidOperationException("Only SELECT * FROM a table is read: " + commandText);
            string name = query.Groups[1].Value.Trim('[', ']').Trim('\'');
            List<object[]> rows = text ? ReadCsv(name) : ReadSheet(name.EndsWith("$") ? name.Substring(0, name.Length - 1) : name);
            rows.RemoveAll(r => r.All(v => v == null));
            int width = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            object[] names = header && rows.Count > 0 ? rows[0] : new object[0];
            List<object[]> data = header && rows.Count > 0 ? rows.Skip(1).ToList() : rows;
            var columns = new DataColumn[width];
            for (int i = 0; i < width; i++)
            {
                string columnName = i < names.Length && names[i] != null ? Convert.ToString(names[i]).Trim() : "";
                if (columnName == "") columnName = "F" + (i + 1);
                List<Type> types = data.Select(r => i < r.Length ? r[i] : null).Where(v => v != null).Select(v => v.GetType()).Distinct().ToList();
                columns[i] = table.Columns[columnName] ?? table.Columns.Add(columnName, types.Count == 1 ? types[0] : typeof(string));
            }
            foreach (object[] values in data)
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < values.Length; i++)
                    row[columns[i]] = values[i] == null ? DBNull.Value : columns[i].DataType == typeof(string) ? Convert.ToString(values[i]) : values[i];
                table.Rows.Add(row);
            }
            return data.Count;
        }

        List<object[]> ReadSheet(string sheet)
        {
            using (var stream = File.Open(source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                    if (string.Equals(reader.Name, sheet, StringComparison.OrdinalIgnoreCase)) return ReadAll(reader);
                while (reader.NextResult());
            }
            throw new InvalidOperationException("The database engine could not find the object '" + sheet + "$'. Make sure the object exists and that you spell its name and the path name correctly.");
        }

        // Jet reads a text file as comma-separated; an empty field is null.
        List<object[]> ReadCsv(string file)
        {
            string path = Path.Combine(source, file);
            if (!File.Exists(path))
                throw new InvalidOperationException("The database engine could not find the object '" + file + "'. Make sure the object exists and that you spell its name and the path name correctly.");
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateCsvReader(stream, new ExcelReaderConfiguration { AutodetectSeparators = new[] { ',' } }))
                return ReadAll(reader).Select(r => r.Select(v => v as string == "" ? null : v).ToArray()).ToList();
        }

        static List<object[]> ReadAll(IExcelDataReader reader)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                rows.Add(values);
            }
            return rows;
        }
    }
}
