/*
 * Tests the repository's filters, the encrypted connection key and how it is read from settings,
 * and the path from template to invoice file to PDF. Each test gets a fresh copy of the sample
 * book and its own folder, and both are removed in Dispose.
 */
using eInvoiceBridge.Core;
using log4net;
using Microsoft.Extensions.Configuration;

namespace eInvoice.Tests;

/// <summary>
/// The rules of eInvoiceBridge.Core that the program's jobs rest on.
/// </summary>
public class BridgeCoreTests : IDisposable
{
    private static readonly ILog Log = LogManager.GetLogger("tests");
    /// <summary>
    /// Set per test instance, so no test sees another test's book or output.
    /// </summary>
    private readonly string _file = Book.CreateSqlite();
    // under the working directory, so that a relative output path stays inside it
    private readonly string _folder = Directory.CreateDirectory($"core-{Guid.NewGuid():N}").FullName;

    public void Dispose()
    {
        File.Delete(_file);
        Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Connects to this test's book and loads it, failing the test with the reason if either step
    /// fails.
    /// </summary>
    private InvoiceRepository Repository(IConfiguration? settings = null)
    {
        var repository = new InvoiceRepository(settings ?? Book.Settings(), Book.AliasTable);
        Assert.True(repository.SetDatabaseConnection(new DatabaseConfiguration { FileName = _file }, out var ex), ex?.Message);
        Assert.True(repository.Refresh(out ex), ex?.Message);
        return repository;
    }

    [Fact]
    public void Filters_narrow_one_after_the_other_and_survive_a_refresh()
    {
        var repository = Repository();
        string[] Ids() => repository.InvoiceOverviews.Select(o => o.InvoiceId!).OrderBy(i => i).ToArray();
        // Each ApplyFilter narrows the list left by the ones before: six ids, then four names
        // matching the regex after r:, then one date.
        repository.ApplyFilter(FilterType.InvoiceId, "00000?");
        Assert.Equal(6, Ids().Length);
        repository.ApplyFilter(FilterType.CustomerName, "r:^(muster|albion)");
        Assert.Equal(new[] { "000001", "000002", "000003", "000004" }, Ids());
        repository.ApplyFilter(FilterType.Date, "20261110");
        Assert.Equal(new[] { "000003" }, Ids());
        // A bad regex throws, and the filters already set stay in place, as the checks after
        // Refresh show.
        Assert.ThrowsAny<ArgumentException>(() => repository.ApplyFilter(FilterType.InvoiceId, "r:("));
        Assert.True(repository.Refresh(out _));
        Assert.Equal(new[] { "000003" }, Ids());
        Assert.Equal(6, repository.InvoiceOverviewsOriginal.Count);

        var exact = Repository();
        // A name without r: selects both invoices of that customer; the id 5 then matches none, so
        // an id filter is not a substring search.
        exact.ApplyFilter(FilterType.CustomerName, "ACME INC.");
        Assert.Equal(new[] { "000005", "000006" }, exact.InvoiceOverviews.Select(o => o.InvoiceId).OrderBy(i => i));
        exact.ApplyFilter(FilterType.InvoiceId, "5");
        Assert.Empty(exact.InvoiceOverviews);
    }

    [Fact]
    public void Connection_keys_round_trip_and_a_broken_one_is_refused()
    {
        // The key does not hold the password in plain text and decodes back to the same values.
        var key = new DatabaseConfiguration { FileName = _file, Password = "secret" }.Serialize();
        Assert.DoesNotContain("secret", key);
        Assert.Equal(("secret", _file), (DatabaseConfiguration.Deserialize(key).Password, DatabaseConfiguration.Deserialize(key).FileName));
        var repository = new InvoiceRepository(Book.Settings(), Book.AliasTable);
        Assert.True(repository.SetDatabaseConnection(key, out var ex), ex?.Message);
        // Four characters of the key are replaced; the test expects that key to be refused with
        // this message.
        Assert.False(repository.SetDatabaseConnection(key.Substring(0, 20) + "AAAA" + key.Substring(24), out ex));
        Assert.Equal("Cannot deserialize database configuration.", ex.Message);

        var settings = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ConnectionKey"] = key,
            ["eInvoiceBridge.Core:Connection:FileName"] = "other.gnucash",
        }).Build();
        // ConnectionKey is taken over the plain FileName, and settings with neither give success
        // with no configuration.
        Assert.True(CoreCommon.TryGetDatabaseConfiguration(settings, Log, out var dbConfig, out ex));
        Assert.Equal(_file, dbConfig!.FileName);
        Assert.True(CoreCommon.TryGetDatabaseConfiguration(new ConfigurationBuilder().Build(), Log, out dbConfig, out ex));
        Assert.Null(dbConfig);
        // MySQL with no database name is expected to fail with a message naming it.
        Assert.False(repository.SetDatabaseConnection(new DatabaseConfiguration { DatabaseType = eInvoice.Connector.GnuCash.DatabaseHelper.DatabaseTypes.MySQL }, out ex));
        Assert.Contains("database name", ex.Message);
    }

    [Fact]
    public void Missing_template_or_command_fails_and_a_configured_command_makes_the_PDF()
    {
        var template = Path.Combine(_folder, "note.txt");
        File.WriteAllText(template, "{{ labels.Invoice }} {{ InvoiceId }} {{ GrossAmountSum | format_number: \"N2\" }}");
        // Only a non-null cmd adds a PDFCreation:txt section, whose Args turn srcFile into its
        // .pdf counterpart.
        IConfiguration Settings(string templateName, string? cmd) => Book.Settings(cmd == null
            ? new() { ["eInvoiceBridge.Core:Document:InvoiceTemplate"] = templateName }
            : new()
            {
                ["eInvoiceBridge.Core:Document:InvoiceTemplate"] = templateName,
                ["eInvoiceBridge.Core:PDFCreation:txt:ExePath"] = "/usr/bin",
                ["eInvoiceBridge.Core:PDFCreation:txt:Cmd"] = cmd,
                ["eInvoiceBridge.Core:PDFCreation:txt:Args"] = "\"{{ srcFile }}\" \"{{ srcFile | replace: '.txt', '.pdf' }}\"",
                ["eInvoiceBridge.Core:PDFCreation:txt:RunTwice"] = "true",
                ["eInvoiceBridge.Core:PDFCreation:txt:RemoveLogFilesOnSuccess"] = "true",
            });
        var invoice = Repository().GetInvoice("000003");
        var output = Path.Combine(_folder, "out", "inv");

        // A template missing from the configuration folders fails before anything is written.
        var missing = new InvoiceFileCreator(Log, Settings("missing.html", "cp"), invoice).TryCreateInvoiceFile(output);
        Assert.Contains("Invoice template 'missing.html' not found", missing.ErrorMessage);

        var creator = new InvoiceFileCreator(Log, Settings(template, null), invoice);
        // The file gets the template's extension, and the labels and the amount are filled in.
        Assert.Equal(output + ".txt", creator.TryCreateInvoiceFile(output).Value);
        Assert.Equal("Invoice 000003 960.00", File.ReadAllText(output + ".txt"));
        // Without a txt section there is no command for the extension.
        Assert.Contains("No command defined and no internal support for extension '.txt'", creator.TryCreatePDF().ErrorMessage);

        // An empty Cmd still makes the section exist, so the failure comes from the command check
        // instead.
        creator = new InvoiceFileCreator(Log, Settings(template, ""), invoice);
        creator.TryCreateInvoiceFile(output);
        Assert.Contains("no command configured", creator.TryCreatePDF().ErrorMessage);

        // a relative output path, as in the shipped settings; the command runs in the output folder
        creator = new InvoiceFileCreator(Log, Settings(template, "cp"), invoice);
        // cp copies the text to inv.pdf; the test expects only the two files in the folder
        // afterwards.
        creator.TryCreateInvoiceFile(Path.GetRelativePath(Environment.CurrentDirectory, output));
        var pdf = creator.TryCreatePDF();
        Assert.True(pdf.IsSuccess, pdf.ErrorMessage);
        Assert.Equal(new[] { "inv.pdf", "inv.txt" }, Directory.GetFiles(Path.Combine(_folder, "out")).Select(Path.GetFileName).OrderBy(f => f));
        // Embedding into a copied text file is expected to fail.
        Assert.True(creator.TryEmbedXRechnungIntoPDF(pdf.Value, true).IsFailure);
    }
}
