/*
 * Connects to a GnuCash book stored as a SQLite file and creates SQLite commands and parameters
 * for it. Commands are bound to whatever DBConnection holds when they are created, so
 * OpenConnection has to succeed first.
 */
using DbCommand = System.Data.Common.DbCommand;
using Microsoft.Data.Sqlite;

namespace eInvoice.Connector.GnuCash.DatabaseHelper
{
  public class SQLiteDatabaseHelper : BaseDatabaseHelper
  {
    public SQLiteDatabaseHelper(string? connectString) : base(connectString)
    {
    }

    /// <summary>
    /// Same flow as the server helpers; a missing file is an error instead of a new empty book.
    /// </summary>
    public override bool OpenConnection(out Exception? ex)
    {
      // When the base call already reports success, it returns true without building a SQLite
      // connection.
      if (base.OpenConnection(out ex))
        return true;

      try
      {
        var builder = new SqliteConnectionStringBuilder(ConnectString);
        // Set before the existence check, so the name is available even when opening fails.
        DatabaseOrFileName = builder.DataSource;
        if (!File.Exists(builder.DataSource))
          throw new FileNotFoundException($"SQLite file not found: {builder.DataSource}", builder.DataSource);
        // Pooling is off, so closing the connection does not leave it held in a pool.
        builder.Pooling = false;
        DBConnection = new SqliteConnection(builder.ToString());
        DBConnection.Open();
        ConnectionInformation = $"Connect to SQLite: {builder.DataSource}";
        return true;
      }
      catch (Exception e)
      {
        // On any failure the partial connection is closed. The exception is returned through ex
        // and described in ConnectionInformation.
        CloseConnection();
        ex = e;
        ConnectionInformation = $"Failed to connect to SQLite database. Error: {e.Message}";
      }
      return false;
    }

    public override DbCommand CreateCommand(string sql)
    {
      return new SqliteCommand(sql, DBConnection as SqliteConnection);
    }

    public override void AddWithValue(DbCommand cmd, string parameterName, object value)
    {
      // Parameters can only be added to commands made by this helper's CreateCommand.
      if (cmd is not SqliteCommand sqliteCmd)
        throw new Exception("Expecting sqlite command in AddWithValue");
      sqliteCmd.Parameters.AddWithValue(parameterName, value);
    }
  }
}
