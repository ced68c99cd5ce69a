using System.Globalization;
using System.Text;
using eInvoice.Abstractions.Interfaces;
using log4net;

namespace eInvoice.Core;

public static class CoreExtensions
{
    /// <summary>
    /// The notes value under key, else under the first alias that the alias table maps to key
    /// (alias table: "alias:key"); null when none is there.
    /// </summary>
    public static string? FindUsingAlias(this IReadOnlyDictionary<string, string> dict, IReadOnlyDictionary<string, string>? aliasTable, string? key)
    {
        if (dict == null || string.IsNullOrEmpty(key))
            return null;
        if (dict.TryGetValue(key, out var value))
            return value;
        foreach (var alias in aliasTable ?? new Dictionary<string, string>())
        {
            if (string.Equals(alias.Value, key, StringComparison.OrdinalIgnoreCase) && dict.TryGetValue(alias.Key, out value))
                return value;
        }
        return null;
    }

    /// <summary>
    /// The alias table's value for name, else defaultValue.
    /// </summary>
    public static string? Filter(this IReadOnlyDictionary<string, string>? aliasTable, string name, string? defaultValue)
    {
        if (aliasTable != null && name != null && aliasTable.TryGetValue(name, out var value))
            return value;
        return defaultValue;
    }

    /// <summary>
    /// Expands a path pattern with the invoice; '/' becomes the platform's separator. Throws when
    /// the pattern cannot be expanded.
    /// </summary>
    public static string FluidExpandPath(this IInvoice invoice, string pattern, CultureInfo culture)
    {
        var res = FluidSupport.TryExpand(pattern, invoice, culture);
        if (res.IsFailure)
            throw new Exception($"Cannot expand path '{pattern}': {res.ErrorMessage}");
        return res.Value.Replace('/', Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// An encoding name (utf-8, windows-1252) or code page number (1252) to its Encoding.
    /// </summary>
    public static Encoding ToEncoding(this string nameOrCodePage, ILog? log)
    {
        var encoding = int.TryParse(nameOrCodePage, out var codePage)
            ? Encoding.GetEncoding(codePage)
            : Encoding.GetEncoding(nameOrCodePage.Trim());
        log?.Info($"Using encoding: {encoding.WebName} ({encoding.CodePage})");
        return encoding;
    }
}
