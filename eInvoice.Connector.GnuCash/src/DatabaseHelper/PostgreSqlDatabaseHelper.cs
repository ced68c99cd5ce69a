/*
 * PostgreSQL helper built on Npgsql; it opens and describes connections the same way the MySQL
 * helper does.
 */
using DbCommand = System.Data.Common.DbCommand;
using Npgsql;

namespace eInvoice.Connector.GnuCash.DatabaseHelper
{
  public class PostgreSQLDatabaseHelper : BaseDatabaseHelper
  {
    public PostgreSQLDatabaseHelper(string? connectString) : base(connectString)
    {
    }

    public override bool OpenConnection(out Exception? ex)
    {
      // Returns early when a connection already exists from an earlier call.
      if (base.OpenConnection(out ex) == true)
        return true;

      try
      {
        var builder = new NpgsqlConnectionStringBuilder(ConnectString);
        DatabaseOrFileName = builder.Database;
        DBConnection = new NpgsqlConnection(ConnectString);
        DBConnection.Open();
        // The stored description leaves out the password entry of the connect string.
        ConnectionInformation = $"Connect to PostgreSQL: {RemoveKeyFromConnectionString(ConnectString, "password")}";
        return true;
      }
      catch (Exception e)
      {
        ConnectionInformation = $"Failed to connect to PostgreSQL database. Error: {e.Message}";
        ex = e;
      }
      return false;
    }

    public override DbCommand CreateCommand(string sql)
    {
      // The command uses the connection current at creation time, which is null before
      // OpenConnection has succeeded.
      return new NpgsqlCommand(sql, DBConnection as NpgsqlConnection);
    }

    public override void AddWithValue(DbCommand cmd, string parameterName, object value)
    {
      // A command from another provider is rejected with an exception.
      if (cmd is not NpgsqlCommand npgsqlCmd)
        throw new Exception("Expecting postgresql command in AddWithValue");
      // Text goes untyped, so that PostgreSQL reads it as the column's type (GnuCash's dates are
      // handed over as text).
      if (value is string)
        npgsqlCmd.Parameters.Add(new NpgsqlParameter(parameterName, NpgsqlTypes.NpgsqlDbType.Unknown) { Value = value });
      else
        npgsqlCmd.Parameters.AddWithValue(parameterName, value);
    }
  }
}
