namespace eInvoice.Abstractions.Dto;

/// <summary>
/// One entry of countries.json. Alias holds a comma separated list that the CountryHelper splits
/// into CountryAliasTable.
/// </summary>
public class CountryData
{
    public string Name { get; set; } = string.Empty;
    public string? Short { get; set; }
    public string Alpha2 { get; set; } = string.Empty;
    public string Alpha3 { get; set; } = string.Empty;
    public string? Alias { get; set; }
    public string? Culture { get; set; }
    public string[] CountryAliasTable { get; set; } = Array.Empty<string>();
}
