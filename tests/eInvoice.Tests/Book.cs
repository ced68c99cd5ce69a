/*
 * Builds the sample book. CreateSqlite loads the SQL dump into a new SQLite file on each call,
 * Settings supplies the connector's settings, and Open connects a GnuCashHelper with those
 * settings and the shared alias table.
 */
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.DatabaseHelper;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;

namespace eInvoice.Tests;

/// <summary>
/// The stand-in GnuCash book (stubs/gnucash) loaded from its dump into a fresh SQLite file.
/// </summary>
public static class Book
{
    /// <summary>
    /// Keys compare in any case, so a note key in other casing still maps to vat or buyerRef.
    /// </summary>
    public static readonly Dictionary<string, string> AliasTable = new(StringComparer.OrdinalIgnoreCase)
    {
        ["USt-IdNr"] = "vat",
        ["Leitweg-ID"] = "buyerRef",
    };

    public static string CreateSqlite()
    {
        // A new GUID per call gives each test its own file, which the caller deletes.
        var file = Path.Combine(Path.GetTempPath(), $"book-{Guid.NewGuid():N}.gnucash");
        Sql(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "sample-sqlite.sql")));
        return file;
    }

    /// <summary>Runs SQL on a SQLite book and returns the first value it selects.</summary>
    public static object? Sql(string file, string sql)
    {
        // Pooling is off so that disposing the connection releases the file and it can be deleted.
        using var connection = new SqliteConnection($"Data Source={file};Pooling=false");
        connection.Open();
        using var cmd = connection.CreateCommand();
        cmd.CommandText = sql;
        // Returns the first column of the first row, or null when nothing is selected.
        return cmd.ExecuteScalar();
    }

    public static IConfiguration Settings(Dictionary<string, string?>? more = null)
    {
        var values = new Dictionary<string, string?>
        {
            ["eInvoice.Connector.GnuCash:DefaultCountry"] = "Germany",
            ["eInvoice.Connector.GnuCash:Culture"] = "de-DE",
            ["eInvoice.Connector.GnuCash:DeliveryDateFormat"] = "yyyy-MM-dd",
            ["eInvoice.Connector.GnuCash:AccountIBAN"] = "DE02120300000000202051",
            ["eInvoice.Connector.GnuCash:AccountBIC"] = "BYLADEM1001",
            ["eInvoice.Connector.GnuCash:AccountOwner"] = "Beispiel Software GmbH",
        };
        // Extra values override or add keys, so a test can change a single setting.
        foreach (var kv in more ?? new()) values[kv.Key] = kv.Value;
        return new ConfigurationBuilder().AddInMemoryCollection(values).Build();
    }

    public static GnuCashHelper Open() => Open(DatabaseTypes.SQLite, CreateSqlite());

    /// <summary>
    /// The sample book; on MySQL and PostgreSQL as stubs/gnucash/load.sh servers loads it.
    /// </summary>
    public static GnuCashHelper Open(DatabaseTypes type, string? file = null, string password = "gnucash")
    {
        var helper = new GnuCashHelper(Settings(), AliasTable);
        // Either failure throws, with the reason from the connect string or from Initialize as the
        // inner exception.
        if (!ConnectStringBuilder.CreateGnuCashConnectString(type, out var ex, out var connect, file, "127.0.0.1", null, "gnucash", password, "gnucash")
            || !helper.Initialize(type, connect!, out ex))
            throw new Exception("Cannot open the sample book", ex);
        return helper;
    }
}
