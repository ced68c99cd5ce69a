using System.Globalization;
using eInvoice.Abstractions.Interfaces;
using Fluid;

namespace eInvoice.Core;

/// <summary>
/// Expands Liquid templates (Fluid) with a model, formatting numbers and dates for a culture.
/// </summary>
public static class FluidSupport
{
    private static readonly FluidParser Parser = new();

    /// <summary>
    /// Expands text with model (may be null). values are set as top level variables (e.g. srcFile);
    /// labels are reachable as "labels" (e.g. {{ labels.Invoice }}).
    /// </summary>
    public static Result<string> TryExpand(string text, object? model, CultureInfo culture,
        IReadOnlyDictionary<string, string>? values = null, IReadOnlyDictionary<string, string>? labels = null)
    {
        if (!Parser.TryParse(text ?? string.Empty, out var template, out var error))
        {
            return Result<string>.Failure($"Cannot parse template: {error}");
        }
        try
        {
            var options = new TemplateOptions
            {
                CultureInfo = culture ?? CultureInfo.CurrentCulture,
                MemberAccessStrategy = new UnsafeMemberAccessStrategy()
            };
            var context = model == null ? new TemplateContext(options) : new TemplateContext(model, options);
            foreach (var kv in values ?? new Dictionary<string, string>())
            {
                context.SetValue(kv.Key, kv.Value);
            }
            if (labels != null)
            {
                context.SetValue("labels", labels.ToDictionary(kv => kv.Key, kv => (object)kv.Value, StringComparer.OrdinalIgnoreCase));
            }
            return Result<string>.Success(template.Render(context));
        }
        catch (Exception ex)
        {
            return Result<string>.Failure($"Cannot expand template: {ex.Message}");
        }
    }
}
