namespace eInvoice.Abstractions.Dto;

/// <summary>
/// A postal address with its contact data. AddrLines starts as a copy of OrgAddrLines (nulls
/// turned into empty strings) and is edited by the AddressParser; OrgAddrLines keeps the lines
/// as they were read.
/// </summary>
public class AddressData
{
    public string? Contact { get; set; }
    public List<string> AddrLines { get; set; } = new();
    public IReadOnlyList<string?> OrgAddrLines { get; set; } = Array.Empty<string?>();
    public string? Phone { get; set; }
    public string? Mail { get; set; }
    public string? Fax { get; set; }

    public string? Street { get; set; }
    public string? PostCode { get; set; }
    public string? City { get; set; }
    public string? SubCountry { get; set; }
    public string? Country { get; set; }
    public string? CountryCode { get; set; }
    public string? Culture { get; set; }

    public AddressData()
    {
    }

    public AddressData(string? contact, IEnumerable<string?> lines, string? phone, string? email, string? fax)
    {
        Contact = contact;
        OrgAddrLines = lines.ToArray();
        AddrLines = OrgAddrLines.Select(l => l ?? string.Empty).ToList();
        Phone = phone;
        Mail = email;
        Fax = fax;
    }
}
