using System.Globalization;
using eInvoice.Abstractions.Interfaces;
using eInvoice.Abstractions.Utilities;
using eInvoice.Core;
using log4net;
using Microsoft.Extensions.Configuration;

namespace eInvoiceBridge.Core;

/// <summary>
/// The invoice document: its template, expanded with the invoice and the translated labels, and
/// the shell commands configured to turn it into a PDF.
/// </summary>
public class DocumentHandling
{
    public const string TemplateKey = "eInvoiceBridge.Core:Document:InvoiceTemplate";
    public const string TranslationsFile = "Translations.json";
    public const string PDFCreationSection = "eInvoiceBridge.Core:PDFCreation";

    private readonly ILog _log;
    private readonly IInvoice _invoice;
    private readonly IConfiguration _config;

    public DocumentHandling(ILog log, IInvoice invoice, IConfiguration config)
    {
        _log = log;
        _invoice = invoice;
        _config = config;
    }

    private CultureInfo Culture => _invoice.CI ?? CultureInfo.CurrentCulture;

    /// <summary>
    /// The template that the settings name, found like the other config files, expanded with the
    /// invoice and its labels; with the template's extension.
    /// </summary>
    public Result<(string, string)> FindInvoiceTemplate()
    {
        var nr = _invoice.InvoiceId;
        var name = _config[TemplateKey];
        if (string.IsNullOrWhiteSpace(name))
            return Result<(string, string)>.Failure($"Nr:{nr}: No invoice template configured ({TemplateKey})");
        var path = StaticHelper.FindAndExpandConfigurationFile(name);
        if (path == null)
            return Result<(string, string)>.Failure($"Nr:{nr}: Invoice template '{name}' not found");
        var translations = StaticHelper.FindAndExpandConfigurationFile(TranslationsFile);
        if (translations == null)
            return Result<(string, string)>.Failure($"Nr:{nr}: '{TranslationsFile}' not found");
        try
        {
            var labels = TranslationHelper.CreateFromJson(translations).GetTranslations(Culture);
            var expanded = FluidSupport.TryExpand(File.ReadAllText(path), _invoice, Culture, null, labels);
            if (expanded.IsFailure)
                return Result<(string, string)>.Failure($"Nr:{nr}: Template '{path}': {expanded.ErrorMessage}");
            _log?.Debug($"Nr:{nr}: Template '{path}' expanded");
            return Result<(string, string)>.Success((expanded.Value, Path.GetExtension(path)));
        }
        catch (Exception ex)
        {
            return Result<(string, string)>.Failure($"Nr:{nr}: Template '{path}': {ex.Message}");
        }
    }

    /// <summary>
    /// The section of the command configured for a document extension (".typ" reads
    /// PDFCreation:typ), or null.
    /// </summary>
    public IConfigurationSection? GetPDFCreationSection(string? extension)
    {
        var section = _config.GetSection(PDFCreationSection).GetSection((extension ?? string.Empty).TrimStart('.'));
        return section.Exists() ? section : null;
    }

    public static Result<T> TryGetShellCommand<T>(string name, IConfigurationSection section) where T : ShellCommand
    {
        var command = section.Get<T>();
        if (command == null || string.IsNullOrWhiteSpace(command.Cmd))
            return Result<T>.Failure($"{name}: no command configured in '{section.Path}'");
        return Result<T>.Success(command);
    }

    /// <summary>
    /// Expands the command's arguments with the invoice and the extra values (e.g. srcFile).
    /// </summary>
    public Result TryExpandShellCommand(string name, IInvoice invoice, ShellCommand shellCommand, Dictionary<string, string> addArguments)
    {
        var args = FluidSupport.TryExpand(shellCommand.Args ?? string.Empty, invoice, invoice.CI ?? CultureInfo.CurrentCulture, addArguments);
        if (args.IsFailure)
            return Result.Failure($"{name}: cannot expand arguments '{shellCommand.Args}': {args.ErrorMessage}");
        shellCommand.Args = args.Value;
        return Result.Success();
    }
}
