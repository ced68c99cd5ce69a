/*
 * MySQL helper built on MySqlConnector. Opening parses the connect string to record the database
 * name, then opens the connection. It stores a description of the connection with the password
 * entry removed, and on failure it returns the exception and puts its message in the description.
 */
using DbCommand = System.Data.Common.DbCommand;
using MySqlConnector;

namespace eInvoice.Connector.GnuCash.DatabaseHelper
{
  public class MySqlDatabaseHelper : BaseDatabaseHelper
  {
    public MySqlDatabaseHelper(string? connectString) : base(connectString)
    {
    }

    public override bool OpenConnection(out Exception? ex)
    {
      if (base.OpenConnection(out ex))
        return true;

      try
      {
        // Parsing first also rejects a malformed connect string before any connection object is
        // created.
        var builder = new MySqlConnectionStringBuilder(ConnectString);

        DatabaseOrFileName = builder.Database;
        DBConnection = new MySqlConnection(ConnectString);
        DBConnection.Open();

        ConnectionInformation = $"Connect to Mysql: {RemoveKeyFromConnectionString(ConnectString, "password")}";
        return true;
      }
      catch (Exception e)
      {
        ex = e;
        ConnectionInformation = $"Failed to connect to MySQL database. Error: {e.Message}";
      }
      return false;
    }

    public override DbCommand CreateCommand(string sql)
    {
      // The command is bound to whatever connection is current at the moment it is created.
      return new MySqlCommand(sql, DBConnection as MySqlConnection);
    }

    public override void AddWithValue(DbCommand cmd, string parameterName, object value)
    {
      if (cmd is not MySqlCommand mySqlCmd)
        throw new Exception("Expecting sqlite command in AddWithValue");
      mySqlCmd.Parameters.AddWithValue(parameterName, value);
    }
  }
}
