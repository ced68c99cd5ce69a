namespace eInvoiceBridge.Core;

/// <summary>
/// The address dump: buyers' addresses written to OutputFile (a Fluid path pattern).
/// </summary>
public class AddressesConfig
{
    public const string AddressesSection = "eInvoiceBridge.Core:Addresses";

    public bool Dump { get; set; }
    public string OutputFile { get; set; } = "addresses.csv";
    public string Delimiter { get; set; } = ";";
    public string? Encoding { get; set; }
}
