// Stand-in for the ODBC text driver ("Microsoft Text Driver (*.txt; *.csv)", a Windows component; Mono's
// System.Data.Odbc needs unixODBC and a driver, neither of which is here) with which ImportMaster reads a CSV file.
// Compiled into the site from its own source, these classes take the place of System.Data's types of the same full
// names (warning CS0436). Only the members ImportMaster calls: Dbq names the folder, the first row names the columns.
using System.Data.Common;
using System.Data.OleDb;
using System.IO;

namespace System.Data.Odbc
{
    public sealed class OdbcConnection : IDisposable
    {
        public OdbcConnection() : this("") { }
        public OdbcConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; set; }
        public ConnectionState State { get; private set; }
        internal FileTables Files { get; private set; }

        public void Open()
        {
            var builder = new DbConnectionStringBuilder(true) { ConnectionString = ConnectionString };
            string folder = builder.ContainsKey("Dbq") ? (string)builder["Dbq"] : "";
            if (!Directory.Exists(folder)) throw new InvalidOperationException("'" + folder + "' is not a valid path.");
            Files = new FileTables(folder, true, true);
            State = ConnectionState.Open;
        }

        public void Close()
        {
            State = ConnectionState.Closed;
            Files = null;
        }

        public void Dispose() { Close(); }
    }

    public sealed class OdbcDataAdapter : FileDataAdapter
    {
        public OdbcDataAdapter(string selectCommandText, OdbcConnection selectConnection) : base(selectCommandText, () => selectConnection.Files) { }
    }
}
