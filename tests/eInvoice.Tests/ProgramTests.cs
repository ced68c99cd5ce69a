/*
 * Runs the command-line program as a separate process on a copy of the sample book and checks its
 * exit code, its messages and the files it leaves in its working folder. Each case gets its own
 * folder and book through a Cli created for it and removed in Dispose. The cases cover help, one
 * invoice with every output, filters, the address dump, a created encrypted key used as the only
 * connection setting, and failures that end with exit code 1.
 */
using System.Text;
using System.Xml.Linq;

namespace eInvoice.Tests;

/// <summary>
/// The jobs of eInvoiceBridge.Cli, run as a process on the sample book.
/// </summary>
public class ProgramTests : IDisposable
{
    /// <summary>
    /// A new folder and book for every case, so the file lists compared below hold only that case's
    /// output.
    /// </summary>
    private readonly Cli _cli = new();

    public void Dispose() => _cli.Dispose();

    [Fact]
    public void Help_needs_no_settings()
    {
        // Run without any connection setting: help must work before anything is configured.
        var (exit, output, _) = _cli.Run(false, "--help");
        Assert.Equal(0, exit);
        Assert.Contains("Usage: eInvoiceBridge.Cli", output);
        Assert.Contains("Without any filter no invoice is processed", output);
    }

    [Fact]
    public void One_invoice_with_every_output_but_validation()
    {
        var (exit, _, err) = _cli.Run("--eInvoiceBridge.Core:Filter:InvoiceId=000002", "--eInvoiceBridge.Cli:CreatePDF=true",
            "--eInvoiceBridge.Cli:CreateXRechnung=true", "--eInvoiceBridge.Cli:CreateZUGfERD=true");
        Assert.True(exit == 0, err);
        // the HTML document was only needed for the PDF: deleted
        Assert.Equal(new[] { "out/000002/invoice-000002-zugferd.pdf", "out/000002/invoice-000002.pdf", "out/000002/xrechnung-000002.xml" }, _cli.Files());
        // Latin-1 maps every byte to one character, so the binary PDF can be searched as text.
        var pdf = Encoding.Latin1.GetString(File.ReadAllBytes(Path.Combine(_cli.Folder, "out/000002/invoice-000002.pdf")));
        // The pattern accepts the PDF/A part given either as an XMP attribute or as an element, as
        // long as it is 3.
        Assert.Matches("pdfaid:part='?\"?>?3", pdf);
        var zugferd = Encoding.Latin1.GetString(File.ReadAllBytes(Path.Combine(_cli.Folder, "out/000002/invoice-000002-zugferd.pdf")));
        Assert.Contains("xrechnung.xml", zugferd);
        Assert.Contains("<fx:ConformanceLevel>XRECHNUNG</fx:ConformanceLevel>", zugferd);
        var xml = XDocument.Load(Path.Combine(_cli.Folder, "out/000002/xrechnung-000002.xml"));
        Assert.Contains(xml.Descendants(), e => e.Name.LocalName == "GrandTotalAmount" && e.Value == "183.20");
    }

    [Fact]
    public void Document_asked_for_is_kept_and_filters_select_invoices()
    {
        // "muster*" matches the customer despite the lower case. The r: prefix makes the date
        // filter a regular expression, here any date whose yyyyMMdd form starts with 2026110 or
        // 2026111.
        var (exit, _, err) = _cli.Run("--eInvoiceBridge.Core:Filter:Customer=muster*", "--eInvoiceBridge.Core:Filter:Date=r:^202611(0|1)",
            "--eInvoiceBridge.Cli:CreateExpandedTemplate=true");
        Assert.True(exit == 0, err);
        Assert.Equal(new[] { "out/000001/invoice-000001.html", "out/000002/invoice-000002.html", "out/000004/invoice-000004.html" }, _cli.Files());
        var html = File.ReadAllText(Path.Combine(_cli.Folder, "out/000004/invoice-000004.html"));
        Assert.Contains("<h1>Gutschrift</h1>", html);
        // The credit note is rendered with German number and currency formatting.
        Assert.Contains("59,38 €", html);
    }

    [Fact]
    public void No_filter_processes_nothing_but_dumps_addresses()
    {
        // No invoice filter is given, so XRechnung is asked for but nothing is made. The dump path
        // is a template, and its date expression becomes the current year.
        var (exit, _, err) = _cli.Run("--eInvoiceBridge.Cli:CreateXRechnung=true", "--eInvoiceBridge.Core:Addresses:Dump=true",
            "--eInvoiceBridge.Core:Addresses:OutputFile=out/{{ \"now\" | date: \"%Y\" }}/addresses.csv", "--eInvoiceBridge.Core:Addresses:Encoding=1252");
        Assert.True(exit == 0, err);
        var dump = Assert.Single(_cli.Files());
        Assert.Equal($"out/{DateTime.Now.Year}/addresses.csv", dump);
        // Code page 1252 is not built into .NET; it is available only after this provider is
        // registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var lines = File.ReadAllLines(Path.Combine(_cli.Folder, dump), Encoding.GetEncoding(1252));
        Assert.Equal(4, lines.Length);
        // The ß in the street must survive being written in code page 1252 and read back.
        Assert.StartsWith("\"C001\";\"Muster GmbH\";\"\";\"DE987654321\";\"\";\"Erika Mustermann\";\"Hauptstraße 5\"", lines[1]);
    }

    [Fact]
    public void CreateKey_prints_a_key_that_alone_connects()
    {
        var (exit, output, err) = _cli.Run("--eInvoiceBridge.Core:Connection:CreateKey=1");
        Assert.True(exit == 0, err);
        var line = output.Split('\n').Single(l => l.StartsWith("\"EncryptedKey\": \""));
        // The line has the form "EncryptedKey": "value", so the fourth piece after splitting on
        // quotes is the value.
        var key = line.Split('"')[3];
        (exit, _, err) = _cli.Run(false, $"--eInvoiceBridge.Core:Connection:EncryptedKey={key}", "--eInvoiceBridge.Core:Filter:InvoiceId=000005",
            "--eInvoiceBridge.Cli:CreateXRechnung=true");
        Assert.True(exit == 0, err);
        Assert.Equal(new[] { "out/000005/xrechnung-000005.xml" }, _cli.Files());
    }

    [Fact]
    public void Failures_end_with_exit_code_1()
    {
        // an unposted invoice has no XRechnung
        var (exit, _, err) = _cli.Run("--eInvoiceBridge.Core:Filter:InvoiceId=000006", "--eInvoiceBridge.Cli:CreateXRechnung=true");
        Assert.Equal(1, exit);
        Assert.Contains("BT-2 invoice date", err);
        (exit, var output, _) = _cli.Run(false, "--eInvoiceBridge.Core:Connection:FileName=missing.gnucash", "--eInvoiceBridge.Core:Filter:InvoiceId=000001");
        Assert.Equal(1, exit);
        Assert.Contains("SQLite file not found", output);
        (exit, output, _) = _cli.Run(false, "--eInvoiceBridge.Core:Connection:EncryptedKey=broken");
        Assert.Equal(1, exit);
        Assert.Contains("Cannot read the database connection", output);
    }
}
