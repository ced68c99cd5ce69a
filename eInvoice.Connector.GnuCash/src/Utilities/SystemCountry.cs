using System.Globalization;
using System.Text.RegularExpressions;

namespace eInvoice.Connector.GnuCash.Utilities
{
  public static class SystemCountry
  {
    /// <summary>
    /// Primary language-native name (incl. non-ASCII characters).
    /// Examples: "Deutschland", "España", "United States"
    /// </summary>
    public static string? GetCountryName()
    {
      // Tries each culture in turn because neutral or POSIX-style names make RegionInfo throw.
      foreach (var ci in new[] { CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, CultureInfo.InstalledUICulture })
      {
        try
        {
          if (!string.IsNullOrEmpty(ci?.Name))
          {
            var ri = new RegionInfo(ci.Name);
            if (!string.IsNullOrEmpty(ri.DisplayName))
              return ri.DisplayName;
          }
        }
        catch { /* ignore bad culture names (like "C.UTF-8" or "POSIX") */ }
      }

      // Last resort; null when even the current region can't be read.
      try { return RegionInfo.CurrentRegion.DisplayName; } catch { return null; }
    }

    /// <summary>
    /// English (invariant) name.
    /// Examples: "Germany", "Spain", "United States"
    /// </summary>
    public static string? GetCountryEnglishName()
    {
      // Same fallback order as GetCountryName, returning the English name instead.
      foreach (var ci in new[] { CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, CultureInfo.InstalledUICulture })
      {
        try
        {
          if (!string.IsNullOrEmpty(ci?.Name))
          {
            var ri = new RegionInfo(ci.Name);
            if (!string.IsNullOrEmpty(ri.EnglishName))
              return ri.EnglishName;
          }
        }
        catch { }
      }

      try { return RegionInfo.CurrentRegion.EnglishName; } catch { return null; }
    }

    /// <summary>
    /// ISO 3166-1 alpha-2 code (e.g., "DE", "ES", "US")
    /// </summary>
    public static string? GetTwoLetterISORegion()
    {
      return TryGetRegion(r => r?.TwoLetterISORegionName);
    }

    /// <summary>
    /// Helper function to safely execute a RegionInfo getter
    /// </summary>
    private static T? TryGetRegion<T>(Func<RegionInfo?, T?> selector)
    {
      // Either step may throw for cultures without a region, so each is guarded separately.
      try
      {
        // Try CurrentCulture first (best respects user settings)
        var ci = CultureInfo.CurrentCulture ?? CultureInfo.InvariantCulture;
        if (!string.IsNullOrEmpty(ci.Name))
        {
          var ri = new RegionInfo(ci.Name);
          return selector(ri);
        }
      }
      catch { }

      // Fallback: try RegionInfo.CurrentRegion
      try
      {
        return selector(RegionInfo.CurrentRegion);
      }
      catch { return default; }
    }

    /// <summary>
    /// Builds a date format from the current culture with a four-digit year, two-digit month and
    /// day, e.g. "M/d/yyyy" becomes "MM-dd-yyyy".
    /// </summary>
    public static string GetDefaultDateFormat(bool forceDash = true)
    {
      var ci = CultureInfo.CurrentCulture ?? CultureInfo.InvariantCulture;

      // Template parsing of .NET: https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings
      string pattern = ci.DateTimeFormat?.ShortDatePattern ?? "yyyy-MM-dd";

      // Normalize to 4 digit year and 2 digit month and day
      pattern = NormalizeDatePattern(pattern);

      // If caller wants dashes, replace separators
      if (forceDash)
      {
        // The culture separator may be more than one character, so it is replaced as a whole
        // string first.
        var sep = ci.DateTimeFormat?.DateSeparator ?? "/";
        pattern = pattern.Replace(sep, "-");          // whatever the culture uses → "-"
        // Also catches literal separators that differ from the culture's DateSeparator.
        pattern = pattern.Replace("/", "-").Replace(".", "-"); // belt & suspenders
      }
      return pattern;
    }

    private static string NormalizeDatePattern(string pattern)
    {
      if (string.IsNullOrEmpty(pattern)) return "yyyy-MM-dd";

      // yy  -> yyyy  (don't touch if already yyyy)
      pattern = Regex.Replace(pattern, @"(?<!y)yy(?!y)", "yyyy", RegexOptions.Compiled);

      // M   -> MM    (month: single M → two M)
      pattern = Regex.Replace(pattern, @"(?<!M)M(?!M)", "MM", RegexOptions.Compiled);

      // d   -> dd    (day: single d → two d)
      pattern = Regex.Replace(pattern, @"(?<!d)d(?!d)", "dd", RegexOptions.Compiled);

      return pattern;
    }
  }
}
