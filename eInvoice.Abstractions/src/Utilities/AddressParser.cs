using eInvoice.Abstractions.Dto;

namespace eInvoice.Abstractions.Utilities;

/// <summary>
/// Helper class to parse addresses
/// </summary>
public static class AddressParser
{
    /// <summary>
    /// Parse tha address and add the fields like Country, Culture, CountryCode, City, Street to the AddressData object
    /// </summary>
    /// <param name="addr"></param>
    /// <param name="defaultCountry"></param>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public static void Parse(AddressData addr, string defaultCountry)
    {
        // Parse requires CountryHelper.Initialize to have run, since every country lookup goes
        // through its static tables.
        string? countryString = null;
        int lastEntryIndex = -1;
        if (addr.AddrLines.Count==0) return; // nothing is set!
        // iterate Address backwards to find country information. Should be the last entry
        for (int i = addr.AddrLines.Count - 1; i >= 0; i--)
        {
            // The loop is bounded by AddrLines.Count but reads OrgAddrLines, so both lists must
            // have at least as many entries as AddrLines.
            var r = addr.OrgAddrLines[i]?.Trim();
            if (!string.IsNullOrEmpty(r))
            {
                lastEntryIndex = i;
                countryString = r;
                break;
            }
        }
        // remove the last entry from the list if it is a country
        CountryData? cd = null;
        if (countryString != null)
        {
            if (!CountryHelper.TryGetCountryByName(countryString, out cd))
            {
                // try to find different formatting (US => USA - United States of America)
                var idx = countryString.IndexOfAny(new[] { ' ', '-' });
                // The separator must fall at index 1 to 4, so only a short code such as "US" or
                // "USA" is split off the front of the line.
                if (idx > 0 && idx < 5) // this we check to ensure we dont get something like :   CA. 2C6 9105, out of range 
                {
                    var s = countryString.Substring(0, idx).Trim();
                    if (CountryHelper.TryGetCountryByName(s, out cd))
                    {
                        var rest = countryString.Substring(idx + 1).Trim();
                        if (rest.StartsWith("-")) rest = rest.Substring(1).Trim();
                        // The line keeps its remaining text, and lastEntryIndex is then moved past
                        // it so the extractors below also search that line.
                        addr.AddrLines[lastEntryIndex] = rest; // delete Country and separator from LatestAddrEntry
                        lastEntryIndex++;
                    }
                }
            }
            else addr.AddrLines.Remove(countryString);
        }

        // With an empty defaultCountry, cd stays null here, no country fields are set and only
        // Street is filled.
        if (cd == null)
        {
            // in this case we have no country set. we set the default country
            if (!string.IsNullOrEmpty(defaultCountry) && !CountryHelper.TryGetCountryByName(defaultCountry, out cd))
            {
                throw new Exception($"DefaultCountry entry '{defaultCountry}' unknown. Maybe add an alias to Countries.json file");
            }

            // The country line stays in the list as ordinary text, so the search for town and
            // postcode starts on that line.
            lastEntryIndex++; // correct index as we did not remove the country line
        }

        // expand the data with country dependent information
        if (cd !=null)
        {
            addr.Country = cd.Name;
            addr.CountryCode = cd.Alpha2;
            addr.Culture = cd.Culture;
            // expand the culture dependent data
            switch (addr.CountryCode)
            {
                case "GB":
                    ExtractTownAndZipForGB(addr, lastEntryIndex);
                    break;
                case "IE":
                    ExtractTownAndZipForIE(addr, lastEntryIndex);
                    break;
                case "US":
                    ExtractTownAndZipForUS(addr, lastEntryIndex);
                    break;
                case "CA":
                    ExtractTownAndZipForCA(addr, lastEntryIndex);
                    break;
                case "JP":
                    ExtractTownAndZipForJP(addr, lastEntryIndex);
                    break;
                default:
                    ExtractTownAndZipStandard(addr, lastEntryIndex);
                    break;
            }
        }
        
        // Street is always the first remaining line, even if an extractor has already taken that
        // line as the city.
        addr.Street = addr.AddrLines.Count > 0 ? addr.AddrLines[0] : string.Empty;
    }

    private static void ExtractTownAndZipForJP(AddressData addr, int lastEntryIndex)
    {
        // Unlike the other extractors this loop never breaks. Every non-empty line is checked, so
        // a higher line can overwrite PostCode; City and SubCountry come from the lowest line
        // that holds both, so a street line above with a comma keeps them.
        for (int i = lastEntryIndex - 1; i >= 0; i--)
        {
            var a = addr.AddrLines[i].Trim();
            if (!string.IsNullOrEmpty(a))
            {
                var match = System.Text.RegularExpressions.Regex.Match(a, @"〒?\d{3}-\d{4}");
                if (match.Success)
                {
                    addr.PostCode = match.Value.Replace("〒", "").Trim();
                }
                else
                {
                    // check for city and state. We assume it could be just two entries like:  '札幌, 北海道'
                    var components = a.Split(',');
                    if (components.Length >= 2 && string.IsNullOrEmpty(addr.City))
                    {
                        addr.City = components[0].Trim();
                        addr.SubCountry = components[1].Trim();
                    }
                }
            }
        }
    }

    private static void ExtractTownAndZipForGB(AddressData addr, int lastEntryIndex)
    {
        for (int i = lastEntryIndex - 1; i >= 0; i--)
        {
            var a = addr.AddrLines[i].Trim();
            if (!string.IsNullOrEmpty(a))
            {
                // A UK style postcode such as "SW1A 1AA". Any text before it on the same line
                // becomes the city.
                var match = System.Text.RegularExpressions.Regex.Match(a, @"\b[A-Z]{1,2}[0-9][0-9A-Z]?\s[0-9][A-Z]{2}\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    addr.PostCode = match.Value.Trim();
                    addr.City = a.Substring(0, match.Index).Trim();
                    if (string.IsNullOrEmpty(addr.City) && i > 0)
                    {
                        // With nothing before the postcode, the line above is taken as the city.
                        addr.City = addr.AddrLines[i - 1].Trim();
                    }
                    break;
                }
            }
        }
    }

    private static void ExtractTownAndZipForUS(AddressData addr, int lastEntryIndex)
    {
        for (int i = lastEntryIndex - 1; i >= 0; i--)
        {
            var a = addr.AddrLines[i].Trim();
            if (!string.IsNullOrEmpty(a))
            {
                var match = System.Text.RegularExpressions.Regex.Match(a, @"\b\d{5}(-\d{4})?\b");
                if (match.Success)
                {
                    addr.PostCode = match.Value;
                    // If the city check for city and state. We assume it could be just two entries like:  'Grand Rapids, MN'
                    var s = a.Substring(0, match.Index).Trim();
                    // For "Grand Rapids, MN" this gives City "Grand Rapids" and SubCountry "MN".
                    // Without a trailing two-letter code the whole prefix becomes City.
                    match = System.Text.RegularExpressions.Regex.Match(s, @"^(.*),\s*([A-Z]{2})$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        addr.City = match.Groups[1].Value.Trim();
                        addr.SubCountry = match.Groups[2].Value.Trim();
                    }
                    else
                    {
                        addr.City = s;
                    }
                    break;
                }
            }
        }
    }

    private static void ExtractTownAndZipForCA(AddressData addr, int lastEntryIndex)
    {
        for (int i = lastEntryIndex - 1; i >= 0; i--)
        {
            var a = addr.AddrLines[i].Trim();
            if (!string.IsNullOrEmpty(a))
            {
                var match = System.Text.RegularExpressions.Regex.Match(a, @"\b[A-Z][0-9][A-Z]\s[0-9][A-Z][0-9]\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    addr.PostCode = match.Value;
                    // If the city check for city and province. We assume it could be just two entries like:  'Toronto ON'
                    var s = a.Substring(0, match.Index).Trim();
                    // For "Toronto ON" this gives City "Toronto" and SubCountry "ON". The province
                    // code is separated by whitespace, not by a comma.
                    match = System.Text.RegularExpressions.Regex.Match(s, @"^(.*)\s([A-Z]{2})$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        addr.City = match.Groups[1].Value.Trim();
                        addr.SubCountry = match.Groups[2].Value.Trim();
                    }
                    else
                    {
                        addr.City = s;
                    }
                    break;
                }
            }
        }
    }

    private static void ExtractTownAndZipForIE(AddressData addr, int lastEntryIndex)
    {
        for (int i = lastEntryIndex - 1; i >= 0; i--)
        {
            var a = addr.AddrLines[i].Trim();
            if (!string.IsNullOrEmpty(a))
            {
                // Two groups of 3 and 4 alphanumerics, such as "D02 X285". The city is taken from
                // the line above, not from the postcode line.
                var match = System.Text.RegularExpressions.Regex.Match(a, @"\b[A-Z0-9]{3}\s[A-Z0-9]{4}\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    addr.PostCode = match.Value; 
                    if (i - 1 < 0) break;
                    // A trailing number is stripped from the city, so "Dublin 2" becomes "Dublin".
                    var sub = System.Text.RegularExpressions.Regex.Replace(addr.AddrLines[i - 1].Trim(), @"\s\d+$", ""); //  remove number 
                    addr.City = sub;  
                    break;
                }
            }
        }
    }

    private static void ExtractTownAndZipStandard(AddressData addr, int lastEntryIndex)
    {
        for (int i = lastEntryIndex - 1; i >= 0; i--)
        {
            var a = addr.AddrLines[i].Trim();
            if (!string.IsNullOrEmpty(a))
            {
                // For "10115 Berlin" this gives PostCode "10115" and City "Berlin". The first
                // token counts as the postcode even if it has no digits.
                var components = a.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);

                if (components.Length >= 2)
                {
                    // Always assume the first part is the Postcode and the rest is the town
                    addr.PostCode = components[0].Trim();
                    addr.City = string.Join(" ", components, 1, components.Length - 1).Trim();
                    break;
                }
                else if (components.Length == 1)
                {
                    // if we cant split and this is the last one, this might be the town
                    addr.City = components[0].Trim();
                    // Only the last non-empty line before the country is ever looked at, because
                    // every branch breaks.
                    break;
                }
                else
                {
                    // nothing found break the search
                    break;
                }
            }
        }
    }
}
