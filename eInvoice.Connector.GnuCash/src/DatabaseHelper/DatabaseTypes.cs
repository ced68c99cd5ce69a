namespace eInvoice.Connector.GnuCash.DatabaseHelper
{
  /// <summary>
  /// The kinds of GnuCash books. XMLFile is named by the configuration but has no helper.
  /// </summary>
  public enum DatabaseTypes
  {
    Unknown,
    SQLite,
    MySQL,
    PostgreSQL,
    XMLFile
  }
}
