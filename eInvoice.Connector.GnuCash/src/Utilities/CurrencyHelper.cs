/*
 * Maps ISO currency codes to display symbols by searching the region data of all specific
 * cultures. Every answer, a miss included, is cached in a static dictionary.
 */
using System.Globalization;

namespace eInvoice.Connector.GnuCash.Utilities
{
  public static class CurrencyHelper
  {
    private static readonly Dictionary<string, string> _currencyToSymbol = new ();

    public static string GetCurrencySymbol(string currencyISO)
    {
      if (string.IsNullOrEmpty(currencyISO))
        return string.Empty;

      if (_currencyToSymbol.TryGetValue(currencyISO, out string? symbol) == false)
      {
        // The search runs only on a cache miss; an unknown code such as XYZ is stored as itself,
        // so later calls return XYZ without searching again.
        if (TryGetCurrencySymbol(currencyISO, out symbol) == false)
          symbol = currencyISO;

        _currencyToSymbol[currencyISO] = symbol!;
      }

      return symbol!;
    }

    public static bool TryGetCurrencySymbol(string isoCurrencySymbol, out string? symbol)
    {
      // Takes the first region, in culture enumeration order, whose ISO code matches exactly, case
      // included; cultures that have an empty name or no region yield null and are skipped.
      symbol = CultureInfo.GetCultures(CultureTypes.AllCultures)
                          .Where(c => c.IsNeutralCulture == false)
                          .Select(culture =>
                          {
                            try
                            {
                              if (string.IsNullOrEmpty(culture.Name))
                                return null;

                              return new RegionInfo(culture.Name);
                            }
                            catch
                            {
                              return null;
                            }
                          })
                          .Where(ri => ri != null && ri.ISOCurrencySymbol == isoCurrencySymbol)
                          .Select(ri => ri!.CurrencySymbol)
                          .FirstOrDefault();

      return symbol != null;
    }
  }
}
