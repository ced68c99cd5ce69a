/*
 * Turns connection settings into a provider connect string and picks the matching helper class.
 * CreateGnuCashConnectString reports problems through its out exception and a false result instead
 * of throwing. It also catches exceptions raised by the provider builders in the same way.
 * DatabaseFactory maps the same enum to the SQLite, MySQL or PostgreSQL helper and throws for any
 * other value.
 */
using eInvoice.Connector.GnuCash.Interfaces;
using MySqlConnector;
using Npgsql;

namespace eInvoice.Connector.GnuCash.DatabaseHelper
{
  public static class ConnectStringBuilder
  {
    public static bool CreateGnuCashConnectString(DatabaseTypes dbType, out Exception? ex, out string? connectString, string? sqliteFileName, string? host, string? port, string? userId, string? password, string? dbName)
    {
      ex = null;
      connectString = null;
      try
      {
        // Build the connection string based on the database type
        switch (dbType)
        {
          // Unknown is handled as SQLite here, so a file name alone is enough; DatabaseFactory, by
          // contrast, throws for Unknown.
          case DatabaseTypes.Unknown:
          case DatabaseTypes.SQLite:
          {
            if (string.IsNullOrEmpty(sqliteFileName))
            {
              ex = new ArgumentException("SQLite file name cannot be null or empty.");
              return false;
            }
            else
            {
              connectString = $"Data Source={sqliteFileName}";
            }
            return true;
          }
          case DatabaseTypes.MySQL:
          {
            // A missing host, port, user or password falls back to a fixed default (localhost and
            // 3306 here); only the database name is required.
            if (string.IsNullOrEmpty(host))
              host = "localhost";
            if (string.IsNullOrEmpty(port))
              port = "3306";
            if (string.IsNullOrEmpty(userId))
              userId = "root";
            if (string.IsNullOrEmpty(password))
              password = "root";
            if (string.IsNullOrEmpty(dbName))
            {
              ex = new ArgumentException("MySQL needs a database name");
              return false;
            }

            // Parsed as unsigned because MySqlConnectionStringBuilder.Port takes that type; e.g.
            // "abc" or "-1" fails here.
            if (uint.TryParse(port, out uint portNo) == false)
            {
              ex = new ArgumentException($"MySQL: cannot parse port:{port}");
              return false;
            }

            // The provider's builder produces the final string, so the values are formatted by its
            // own rules.
            connectString = new MySqlConnectionStringBuilder
            {
              Server = host,
              Port = portNo,
              UserID = userId,
              Password = password,
              Database = dbName
            }.ToString();
            return true;
          }
          case DatabaseTypes.PostgreSQL:
          {
            // Same defaults as for MySQL, except that the port is 5432.
            if (string.IsNullOrEmpty(host))
              host = "localhost";
            if (string.IsNullOrEmpty(port))
              port = "5432";
            if (string.IsNullOrEmpty(userId))
              userId = "root";
            if (string.IsNullOrEmpty(password))
              password = "root";
            if (string.IsNullOrEmpty(dbName))
            {
              ex = new ArgumentException("PostgreSQL needs a database name");
              return false;
            }

            // NpgsqlConnectionStringBuilder.Port is an int, so the port is parsed as an int here.
            if (int.TryParse(port, out int portNo) == false)
            {
              ex = new ArgumentException($"PostgreSQL: cannot parse port:{port}");
              return false;
            }

            connectString = new NpgsqlConnectionStringBuilder 
            { 
              Host = host,
              Port = portNo,
              Username = userId,
              Password = password,
              Database = dbName
            }.ToString();
            return true;
          }
          default:
            ex = new ArgumentException("Unsupported database type.");
            return false;
        }
      }
      catch (Exception e)
      {
        // Any exception, e.g. a builder rejecting a value, is returned through ex instead of
        // propagating.
        ex = e;
        return false;
      }
    }
  }

  public static class DatabaseFactory
  {
    public static IDatabaseHelper CreateHelper(DatabaseTypes dbType, string? fileNameOrConnectString)
    {
      // Each call creates a new helper that has not opened a connection yet.
      switch (dbType)
      {
        case DatabaseTypes.SQLite:
          return new SQLiteDatabaseHelper(fileNameOrConnectString);
        case DatabaseTypes.MySQL:
          return new MySqlDatabaseHelper(fileNameOrConnectString);
        case DatabaseTypes.PostgreSQL:
          return new PostgreSQLDatabaseHelper(fileNameOrConnectString);
        default:
          throw new NotImplementedException($"Database type {dbType} not implemented");
      }
    }
  }
}
