/*
 * Common base for the connection helpers. It keeps the connect string and the open DbConnection,
 * while each derived class supplies the provider's way of opening, creating commands and binding
 * parameters. Derived OpenConnection calls this one first; it returns true only when a connection
 * object already exists, so a repeated open reuses the existing connection. IsOpen only checks
 * that such an object exists, not its state.
 */
using eInvoice.Connector.GnuCash.Interfaces;
using System.Data.Common;

namespace eInvoice.Connector.GnuCash.DatabaseHelper
{
  public abstract class BaseDatabaseHelper : IDisposable, IDatabaseHelper
  {
    private bool _disposed;

    public string? ConnectionInformation { get; protected set; }

    public virtual string? Title { get { return ConnectString; } }

    public string? DatabaseOrFileName { get; protected set; }

    protected DbConnection? DBConnection;
    protected string? ConnectString;

    public DbConnection? Connection { get { return DBConnection; } }

    public bool IsOpen { get { return DBConnection != null; } }

    public abstract DbCommand CreateCommand(string sql);

    public abstract void AddWithValue(DbCommand cmd, string parameterName, object value);

    public BaseDatabaseHelper(string? fileNameOrConnectString)
    {
      ConnectString = fileNameOrConnectString;
    }

    public virtual bool OpenConnection(out Exception? exception)
    {
      exception = null; // No exception
      if (DBConnection != null)
        return  true;
      // Should be overridden by derived classes
      return false;
    }

    public virtual void CloseConnection()
    {
      // Clearing the field after disposal lets a later OpenConnection create a new connection.
      DBConnection?.Dispose();
      DBConnection = null;
    }

    public virtual void Dispose()
    {
      // The flag ensures that repeated Dispose calls close the connection only once.
      if (!_disposed)
      {
        _disposed = true;
        CloseConnection();
      }
      GC.SuppressFinalize(this);
    }

    protected static string? RemoveKeyFromConnectionString(string? connectionString, string key)
    {
      // ReSharper disable once MergeConditionalExpression
      if (string.IsNullOrEmpty(connectionString))
        return connectionString;

      // E.g. "Server=h;Password=x;Database=d" with key password gives "Server=h;Database=d"; the
      // key match ignores case, and empty segments are dropped.
      var parts = connectionString
                                  .Split(';')
                                  .Where(p => !p.Trim().StartsWith(key + "=", StringComparison.OrdinalIgnoreCase))
                                  .Where(p => !string.IsNullOrWhiteSpace(p));
      return string.Join(";", parts);
    }
  }
}
