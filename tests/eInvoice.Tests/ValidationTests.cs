using eInvoice.Connector.GnuCash;
using eInvoiceBridge.Core;
using log4net;
using static eInvoiceBridge.Core.Validate;

namespace eInvoice.Tests;

/// <summary>
/// Validate.DoValidate against the validator stand-in (stubs/validator).
/// </summary>
public class ValidationTests : IDisposable
{
    private static readonly ILog Log = LogManager.GetLogger("tests");
    private readonly GnuCashHelper _gnc = Book.Open();
    private readonly string _folder = Directory.CreateTempSubdirectory("validation-").FullName;

    public void Dispose()
    {
        _gnc.Dispose();
        Directory.Delete(_folder, true);
    }

    private static Microsoft.Extensions.Configuration.IConfiguration Settings(string? javaHome = null, string? scenario = null, string? jarMask = null) => Book.Settings(new()
    {
        ["eInvoiceBridge.Core:Validation:JavaHome"] = javaHome ?? Path.Combine(Cli.RepoRoot, "stubs", "validator", "jre"),
        ["eInvoiceBridge.Core:Validation:ValidatorPath"] = Path.Combine(Cli.RepoRoot, "stubs", "validator", "Validator"),
        ["eInvoiceBridge.Core:Validation:ValidatorJarMask"] = jarMask ?? "validationtool-*-standalone.jar",
        ["eInvoiceBridge.Core:Validation:ValidatorScenarioFile"] = scenario ?? "scenarios.xml",
    });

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
        Assert.Contains("valid=\"true\"", File.ReadAllText(Path.Combine(_folder, "report", "xrechnung-000002-report.xml")));
        Assert.True(File.Exists(Path.Combine(_folder, "report", "xrechnung-000002-report.html")));
    }

    [Fact]
    public void Broken_sum_is_rejected()
    {
        var (result, _) = Run(xml => xml.Replace("<ram:GrandTotalAmount>183.20<", "<ram:GrandTotalAmount>183.21<"));
        Assert.False(result.Success);
        Assert.Contains("Validation failed", result.ErrorMsg);
        Assert.Contains("BR-CO-15", File.ReadAllText(Path.Combine(_folder, "report", "xrechnung-000002-report.xml")));
    }

    [Fact]
    public void Missing_java_scenario_or_jar_fail_before_running()
    {
        Assert.Contains("Java not found", Run(settings: Settings(javaHome: _folder)).Result.ErrorMsg);
        Assert.Contains("scenario file", Run(settings: Settings(scenario: "none.xml")).Result.ErrorMsg);
        Assert.Contains("Validator jar 'nothing-*.jar' not found", Run(settings: Settings(jarMask: "nothing-*.jar")).Result.ErrorMsg);
    }
}
