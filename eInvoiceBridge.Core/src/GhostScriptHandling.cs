using eInvoice.Abstractions.Interfaces;
using log4net;
using Microsoft.Extensions.Configuration;

namespace eInvoiceBridge.Core;

/// <summary>
/// Turns a PDF into PDF/A-3 with Ghostscript, the command from the GhostScript settings.
/// </summary>
public class GhostScriptHandling
{
    public const string GhostScriptSection = "eInvoiceBridge.Core:GhostScript";

    private readonly ILog _log;
    private readonly IInvoice _invoice;
    private readonly IConfiguration _config;
    private readonly DocumentHandling _documentHandling;

    public GhostScriptHandling(ILog log, IInvoice invoice, IConfiguration config)
    {
        _log = log;
        _invoice = invoice;
        _config = config;
        _documentHandling = new DocumentHandling(log, invoice, config);
    }

    /// <summary>
    /// Converts pdfFile (made from srcFile) to PDF/A-3 and keeps the result under the same name.
    /// The arguments see inFile, outFile and srcFile.
    /// </summary>
    public Result<string> TryCreatePDFAWithGS(string pdfFile, string srcFile)
    {
        const string name = "Ghostscript";
        var cmdResult = DocumentHandling.TryGetShellCommand<ShellCommand>(name, _config.GetSection(GhostScriptSection));
        if (cmdResult.IsFailure)
            return Result<string>.Failure(cmdResult.ErrorMessage);
        var command = cmdResult.Value;
        if (string.IsNullOrEmpty(command.ExePath) && !Path.IsPathRooted(command.Cmd))
        {
            var found = PathResolver.GetFullPathFromPath(command.Cmd);
            if (found == null)
                return Result<string>.Failure($"{name}: '{command.Cmd}' not found on the PATH; install Ghostscript or set {GhostScriptSection}:ExePath");
            command.Cmd = found;
        }

        // the command runs in the PDF's folder, so it is given full paths
        var input = Path.GetFullPath(pdfFile);
        var pdfa = Path.ChangeExtension(input, ".pdfa.pdf");
        var values = new Dictionary<string, string> { { "inFile", input }, { "outFile", pdfa }, { "srcFile", Path.GetFullPath(srcFile) } };
        var expand = _documentHandling.TryExpandShellCommand(name, _invoice, command, values);
        if (expand.IsFailure)
            return Result<string>.Failure(expand.ErrorMessage);

        var run = command.CallProcess(_log, Path.GetDirectoryName(input)!, _invoice.InvoiceId + "_gs");
        if (run.IsFailure)
            return Result<string>.Failure(run.ErrorMessage);
        if (!File.Exists(pdfa))
            return Result<string>.Failure($"{name}: no output '{pdfa}' written");
        File.Move(pdfa, pdfFile, true);
        _log?.Info($"Nr:{_invoice.InvoiceId}: PDF/A-3 written to '{pdfFile}'");
        return Result<string>.Success(pdfFile);
    }
}
