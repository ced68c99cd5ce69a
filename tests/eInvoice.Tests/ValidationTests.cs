/*
 * Turns invoice 000002 into XRechnung XML, writes it into a folder of the test's own, and passes
 * it to Validate.DoValidate with settings built from the repository's validator folder. The cases
 * check the reports written for an accepted invoice, relative setting paths, a rejected total, and
 * the checks for Java, the scenario file and the jar that fail before the validator is started.
 * Dispose removes the folder.
 */
using eInvoice.Connector.GnuCash;
using eInvoiceBridge.Core;
using log4net;
using Microsoft.Extensions.Configuration;
using static eInvoiceBridge.Core.Validate;

namespace eInvoice.Tests;

/// <summary>
/// Validate.DoValidate against the validator stand-in (stubs/validator).
/// </summary>
public class ValidationTests : IDisposable
{
    private static readonly ILog Log = LogManager.GetLogger("tests");
    private readonly GnuCashHelper _gnc = Book.Open();
    // under the working directory, so that a relative path stays inside it
    private readonly string _folder = Directory.CreateDirectory($"validation-{Guid.NewGuid():N}").FullName;

    public void Dispose()
    {
        _gnc.Dispose();
        Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Any of Java home, scenario file and jar mask can be replaced; otherwise they point into the
    /// repository's validator folder.
    /// </summary>
    private static Microsoft.Extensions.Configuration.IConfiguration Settings(string? javaHome = null, string? scenario = null, string? jarMask = null) => Book.Settings(new()
    {
        ["eInvoiceBridge.Core:Validation:JavaHome"] = javaHome ?? Path.Combine(Cli.RepoRoot, "stubs", "validator", "jre"),
        ["eInvoiceBridge.Core:Validation:ValidatorPath"] = Path.Combine(Cli.RepoRoot, "stubs", "validator", "Validator"),
        ["eInvoiceBridge.Core:Validation:ValidatorJarMask"] = jarMask ?? "validationtool-*-standalone.jar",
        ["eInvoiceBridge.Core:Validation:ValidatorScenarioFile"] = scenario ?? "scenarios.xml",
    });

    /// <summary>
    /// The change function can rewrite the XML text before it is written, so that a case can break
    /// it. Reports go to the report folder, with an HTML report as well.
    /// </summary>
    private (ValidateResults Result, string Xml) Run(Func<string, string>? change = null, Microsoft.Extensions.Configuration.IConfiguration? settings = null)
    {
        var invoice = _gnc.GetInvoice("000002")!;
        var xml = XRechnungTests.Generate(invoice, out _).ToString();
        var file = Path.Combine(_folder, "xrechnung-000002.xml");
        File.WriteAllText(file, change?.Invoke(xml) ?? xml);
        return (DoValidate(Log, settings ?? Settings(), invoice, file, Path.Combine(_folder, "report"), ValidateOptions.CreateHtmlReport), file);
    }

    [Fact]
    public void Accepted_invoice_gets_its_reports()
    {
        var (result, _) = Run();
        Assert.True(result.Success, result.ErrorMsg);
        // The report names are derived from the input file name with a -report suffix.
        Assert.Contains("valid=\"true\"", File.ReadAllText(Path.Combine(_folder, "report", "xrechnung-000002-report.xml")));
        Assert.True(File.Exists(Path.Combine(_folder, "report", "xrechnung-000002-report.html")));
        Assert.Equal(Path.Combine(_folder, "report", "xrechnung-000002-report.xml"), result.ReportXml);
    }

    [Fact]
    public void Relative_paths_in_the_settings_are_taken_from_the_working_directory()
    {
        string Relative(params string[] path) => Path.GetRelativePath(Environment.CurrentDirectory, Path.Combine(path));
        var validator = Path.Combine(Cli.RepoRoot, "stubs", "validator", "Validator");
        // Later sources win, so the in-memory values replace the validator path and set a results
        // path, both relative to the current directory.
        var settings = new ConfigurationBuilder().AddConfiguration(Settings(scenario: Relative(validator, "scenarios.xml")))
            .AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["eInvoiceBridge.Core:Validation:ValidatorPath"] = Relative(validator),
                ["eInvoiceBridge.Core:Validation:ValidatorResultsPath"] = Relative(_folder, "results"),
            }).Build();
        var (result, _) = Run(settings: settings);
        Assert.True(result.Success, result.ErrorMsg);
        // With a results path set, the report is written there rather than to the report folder
        // given to DoValidate.
        Assert.True(File.Exists(Path.Combine(_folder, "results", "xrechnung-000002-report.xml")));
    }

    [Fact]
    public void Broken_sum_is_rejected()
    {
        // Raising the grand total by one cent makes it disagree with the net sum plus tax, which
        // the report names as rule BR-CO-15.
        var (result, _) = Run(xml => xml.Replace("<ram:GrandTotalAmount>183.20<", "<ram:GrandTotalAmount>183.21<"));
        Assert.False(result.Success);
        Assert.Contains("Validation failed", result.ErrorMsg);
        Assert.Contains("BR-CO-15", File.ReadAllText(Path.Combine(_folder, "report", "xrechnung-000002-report.xml")));
    }

    [Fact]
    public void Missing_java_scenario_or_jar_fail_before_running()
    {
        // Pointing Java home at an empty folder, or naming a missing scenario file or jar, each
        // fails with its own message.
        Assert.Contains("Java not found", Run(settings: Settings(javaHome: _folder)).Result.ErrorMsg);
        Assert.Contains("scenario file", Run(settings: Settings(scenario: "none.xml")).Result.ErrorMsg);
        Assert.Contains("Validator jar 'nothing-*.jar' not found", Run(settings: Settings(jarMask: "nothing-*.jar")).Result.ErrorMsg);
    }
}
