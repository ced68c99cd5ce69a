namespace eInvoice.Abstractions.Dto;

/// <summary>
/// One entry of TaxData.json: the tax category (e.g. AE), its VATEX code and the exemption reason
/// by language. TaxReason is the text chosen for an invoice's culture.
/// </summary>
public class TaxData
{
    public string TaxCategory { get; set; } = string.Empty;
    public string VatexCode { get; set; } = string.Empty;
    public Dictionary<string, string>? TaxReasons { get; set; }
    public string? TaxReason { get; set; }
}
