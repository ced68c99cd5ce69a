/*
 * Opens the GnuCash book and makes it the repository's helper. The old helper stays in use until
 * the new one has opened, and is then disposed.
 */
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.DatabaseHelper;

namespace eInvoiceBridge.Core
{
    public partial class InvoiceRepository
    {
        /// <summary>
        /// Connects to the book: the connect string from ConnectStringBuilder, then a GnuCashHelper
        /// with the settings and the alias table. Every failure comes back in ex.
        /// </summary>
        public bool SetDatabaseConnection(DatabaseConfiguration dbConfig, out Exception ex)
        {
            ex = null;
            try
            {
                // Unknown is treated as SQLite, and the same type goes to both the connect string
                // and Initialize.
                var type = dbConfig.DatabaseType == DatabaseTypes.Unknown ? DatabaseTypes.SQLite : dbConfig.DatabaseType;
                if (!ConnectStringBuilder.CreateGnuCashConnectString(type, out var cex, out var connectString,
                        dbConfig.FileName, dbConfig.Host, dbConfig.Port, dbConfig.User, dbConfig.Password, dbConfig.DatabaseName))
                {
                    ex = cex;
                    return false;
                }
                var helper = new GnuCashHelper(_config, _aliasTable);
                if (!helper.Initialize(type, connectString, out var iex))
                {
                    // A helper that failed to open is disposed here and never stored.
                    helper.Dispose();
                    ex = iex ?? new Exception("Cannot open the GnuCash database");
                    return false;
                }
                // The old connection is closed only after success, so a failed call leaves the
                // earlier book connected.
                _gnuCashHelper?.Dispose();
                _gnuCashHelper = helper;
                return true;
            }
            catch (Exception e)
            {
                ex = e;
                return false;
            }
        }
    }
}
