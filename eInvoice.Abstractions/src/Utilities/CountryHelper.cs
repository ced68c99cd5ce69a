using System.Text.Json.Serialization;
using System.Text.Json;
using log4net;
using eInvoice.Abstractions.Dto;

namespace eInvoice.Abstractions.Utilities;

/// <summary>
/// The lookup tables are static and filled only by Initialize. Calling it again adds to or
/// overwrites the entries already there.
/// </summary>
public class CountryHelper
{
    static string CountryFileName = "countries.json";

    static Dictionary<string, CountryData> CountryName2Code = new(StringComparer.OrdinalIgnoreCase);
    static Dictionary<string, CountryData> CountryShortCode = new(StringComparer.OrdinalIgnoreCase);
    static Dictionary<string, CountryData> CountryAlpha2Code = new(StringComparer.OrdinalIgnoreCase);
    static Dictionary<string, CountryData> CountryAlpha3Code = new(StringComparer.OrdinalIgnoreCase);

    static Dictionary<string, CountryData> CountryAliasTable = new(StringComparer.OrdinalIgnoreCase);

    static CountryData? DefaultCountry = null;

    /// <summary>
    /// Initialize the CountryHelper with data from the countries.json file
    /// </summary>
    /// <param name="log"></param>
    /// <exception cref="FileNotFoundException"></exception>
    public static void Initialize(ILog log)
    {
        string dataPath = StaticHelper.FindAndExpandConfigurationFile(CountryFileName);
        if (string.IsNullOrEmpty(dataPath))
        {
            throw new FileNotFoundException($"CountryHelper: countries.json file not found in the config directory.");
        }

        log.Info("Loading country data from: " + dataPath);
        var list = ReadCountriesFromJson(dataPath);
        foreach (var c in list)
        {
            // Later entries with the same name, code or alias overwrite earlier ones. All keys are
            // compared case-insensitively.
            CountryName2Code[c.Name] = c;
            if (!string.IsNullOrEmpty(c.Short))
            {
                CountryShortCode[c.Short] = c;
            }

            CountryAlpha2Code[c.Alpha2] = c;
            CountryAlpha3Code[c.Alpha3] = c;
            // CountryAliasTable is only filled when Alias is non-empty. Entries without an alias
            // depend on the CountryData default for this property.
            foreach (var alias in c.CountryAliasTable)
            {
                CountryAliasTable[alias] = c;
            }
        }

        // Try to get the country WE are running in - to have a proper default value for address detection
        if (!TryGetCountryByName(System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName, out DefaultCountry))
        {
            // in this case, we just take Germany as default country
            TryGetCountryByName("Germany", out DefaultCountry);
            log.Warn($"Country: {System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName} not found in tables. Use german");
        }
        // DefaultCountry is null here if neither lookup succeeded, and this line then throws.
        log.Info($"Use default country for address detection: {DefaultCountry.Name}");
    }

    /// <summary>
    /// Retrieves the data for a country by its name.
    /// </summary>
    /// <param name="name">The name of the country to retrieve the data for.</param>
    /// <param name="cd">When this method returns, contains the data for the country if found; otherwise, null.</param>
    /// <returns>True if the country data is found; otherwise, false.</returns>
    public static bool TryGetCountryByName(string name, out CountryData? cd)
    {
        // Lookup order is full name, short name, Alpha2, Alpha3, then alias. The first table that
        // matches wins.
        cd = null;
        if (CountryName2Code.TryGetValue(name, out cd)) return true;
        if (CountryShortCode.TryGetValue(name, out cd)) return true;
        if (CountryAlpha2Code.TryGetValue(name, out cd)) return true;
        if (CountryAlpha3Code.TryGetValue(name, out cd)) return true;
        if (CountryAliasTable.TryGetValue(name, out cd)) return true;
        return false;
    }

    private static List<CountryData> ReadCountriesFromJson(string filePath)
    {
        try
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"The file '{filePath}' was not found.");
            }

            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true, // Make property names case-insensitive
                ReadCommentHandling = JsonCommentHandling.Skip, // Skip comments
                AllowTrailingCommas = true, // Allow trailing commas
            };

            var data = File.ReadAllText(filePath);
            var list = JsonSerializer.Deserialize<List<CountryData>>(data, options);
            // Split and trim the 'Alias' if it's present
            foreach (var l in list)
            {
                if (!string.IsNullOrEmpty(l.Alias))
                {
                    // "UK, Great Britain" becomes ["UK", "Great Britain"]. Empty pieces are
                    // dropped.
                    l.CountryAliasTable = l.Alias.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => s.Trim()).ToArray();
                }
            }
            return list;
        }
        catch (Exception e)
        {
            // Any failure, including a missing file, is rethrown as a plain Exception that keeps
            // the original as the inner exception.
            throw new Exception($"Error reading countries from JSON file '{filePath}':\r\n" + e.Message, e);
        }
    }
}
