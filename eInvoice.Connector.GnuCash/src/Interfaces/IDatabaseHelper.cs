using System.Data.Common;

namespace eInvoice.Connector.GnuCash.Interfaces
{
  /// <summary>
  /// Access to one GnuCash database (SQLite file or server), as the GnuCashHelper uses it.
  /// </summary>
  public interface IDatabaseHelper
  {
    string? ConnectionInformation { get; }
    string? Title { get; }
    string? DatabaseOrFileName { get; }
    DbConnection? Connection { get; }
    bool IsOpen { get; }
    bool OpenConnection(out Exception? exception);
    void CloseConnection();
    DbCommand CreateCommand(string sql);
    void AddWithValue(DbCommand cmd, string parameterName, object value);
  }
}
