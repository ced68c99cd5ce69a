using eInvoice.Abstractions.Interfaces;
using eInvoice.Connector.GnuCash.Utilities;
using log4net;
using Microsoft.Extensions.Configuration;

namespace eInvoiceBridge.Core
{
    public class InvoiceFileCreator

    {
        private readonly IConfiguration _configuration;

        private readonly ILog _log;
        private readonly IInvoice _invoice;
        private readonly string _invoiceNr;

        private eInvoice.Core.eInvoice? _einvoice;

        private readonly DocumentHandling _documentHandling;

        private string? _srcInvoiceFile;
        private string? _srcInvoiceFileExtension;

        public InvoiceFileCreator(ILog log, IConfiguration config, IInvoice invoice)
        {
            _log = log;
            _configuration = config;
            _invoice = invoice;
            _invoiceNr = _invoice.InvoiceId;

            _documentHandling = new DocumentHandling(_log, _invoice, _configuration);
        }



        /// <summary>
        /// Creates the output directory before generating, so a bad path fails early rather than
        /// after generation has run. An empty outputFileName still generates the data and keeps it
        /// for embedding, but writes no file.
        /// </summary>
        public Result TryCreateXRechnung(string outputFileName)
        {
            if (!string.IsNullOrEmpty(outputFileName))
            {
                // before we start the process validate the outputFileName to
                // avoid creating the file and then failing on a
                // invalid file path!
                Result outputFileNameResult = CreateDirectoryIfNotExist(outputFileName);
                if (outputFileNameResult.IsFailure)
                    return Result.Failure(outputFileNameResult.ErrorMessage);
            }



            // Keeping this instance is what lets TryEmbedXRechnungIntoPDF work later; that method
            // fails until this has run.
            _einvoice = new eInvoice.Core.eInvoice(_log, _invoice);

            byte[] xRechnungData = [];
            Result result = _einvoice.TryGenerate(ref xRechnungData);
            if (result.IsFailure)
                return Result.Failure(result.ErrorMessage);

            if (!string.IsNullOrEmpty(outputFileName))
                try
                {
                    File.WriteAllBytes(outputFileName, xRechnungData);
                    _log?.Info($"Nr:{_invoiceNr}: XRechnung ({xRechnungData.Length} bytes) written to '{outputFileName}'");
                }
                catch (Exception ex)
                {
                    return Result.Failure($"Nr:{_invoiceNr}: Failed to validate XRechnung output file path '{outputFileName}': {ex.ExtMessage()}");
                }
            return Result.Success();
        }

        public Result<string> TryCreateInvoiceFile(string invoiceOutputFileExpanded)
        {

            Result<(string, string)> templateResult = _documentHandling.FindInvoiceTemplate();
            if (templateResult.IsFailure)
                return Result<string>.Failure(templateResult.ErrorMessage);
            // The template's second element is appended as the file extension, so the caller
            // passes a path without one; e.g. "out/inv42" plus ".html" gives "out/inv42.html".
            invoiceOutputFileExpanded += templateResult.Value.Item2;
            // TryCreatePDF depends on these two fields, so this method has to run first on the
            // same instance or GuardSrcFile throws.
            _srcInvoiceFile = invoiceOutputFileExpanded;
            _srcInvoiceFileExtension = Path.GetExtension(_srcInvoiceFile).ToLowerInvariant();

            Result verifyResult = CreateDirectoryIfNotExist(invoiceOutputFileExpanded);
            if (verifyResult.IsFailure)
                return Result<string>.Failure(verifyResult.ErrorMessage);

            string invoiceDataToOutput;
            // finally, we have to generate the full content of the invoice
            invoiceDataToOutput = templateResult.Value.Item1;

            try
            {
                // Write the content to the targetFileName
                File.WriteAllText(invoiceOutputFileExpanded, invoiceDataToOutput);
                _log?.Info($"Nr:{_invoiceNr}: Invoice document created successfully at '{invoiceOutputFileExpanded}'.");
            }
            catch (Exception ex)
            {
                return Result<string>.Failure($"Nr:{_invoiceNr}: Failed to write invoice document to '{invoiceOutputFileExpanded}': {ex.Message}");
            }
            return Result<string>.Success(invoiceOutputFileExpanded);
        }


        /// <summary>
        /// Requires TryCreateInvoiceFile to have set the source file; otherwise GuardSrcFile throws
        /// instead of returning a failure.
        /// </summary>
        public Result<string> TryCreatePDF()
        {
            GuardSrcFile();

            // derive the target from srcFIle, just change the extension to PDF
            string pdfOutputFile = Path.ChangeExtension(_srcInvoiceFile, ".pdf");

            // A configured command for this extension takes priority over the built-in HTML
            // rendering.
            var pdfConfSection = _documentHandling.GetPDFCreationSection(_srcInvoiceFileExtension);

            // normal case is that we provide the PDF creation command in the configuration
            // with the pdf output being supported by the pdf creation binary (e.g. typst, pandoc)
            if (pdfConfSection != null)
            {
                string name = "PDF Creation Extension:" + _srcInvoiceFileExtension;
                Result<ShellCommand> shellCmdResult = DocumentHandling.TryGetShellCommand<ShellCommand>(name, pdfConfSection);
                if (shellCmdResult.IsFailure)
                    return Result<string>.Failure(shellCmdResult.ErrorMessage);

                ShellCommand shellCommand = shellCmdResult.Value;
                var addArguments = new Dictionary<string, string>
                {
                    {"srcFile", Path.GetFullPath(_srcInvoiceFile) }
                };
                Result pdfCommandResult = _documentHandling.TryExpandShellCommand(name, _invoice, shellCommand, addArguments);
                if (pdfCommandResult.IsFailure)
                    return Result<string>.Failure(pdfCommandResult.ErrorMessage);

                string? srcFileDirectory = Path.GetDirectoryName(_srcInvoiceFile);
                // Some tools only resolve cross-references on a second pass, so RunTwice repeats
                // the same expanded command in the same directory.
                int count = shellCommand.RunTwice ? 2 : 1;
                for (int i = 0; i < count; i++)
                {
                    // Runs with the source file's directory as working directory, so relative
                    // paths in the command resolve beside the invoice.
                    Result<int> execResult = shellCommand.CallProcess(_log, srcFileDirectory, _invoice.InvoiceId);
                    if (execResult.IsFailure)
                        return Result<string>.Failure(execResult.ErrorMessage);

                    // Temp files are kept after earlier passes because a second run may need them;
                    // they are only deleted after the final run succeeds.
                    if (shellCommand.RemoveLogFilesOnSuccess && (i == count - 1)) // only remove logs on last run
                        if (!string.IsNullOrEmpty(shellCommand.TempfileExtension))
                            foreach (var ext in shellCommand.TempfileExtension.Split(" "))
                            {
                                string tmpLogFileName = Path.ChangeExtension(_srcInvoiceFile, ext);
                                if (File.Exists(tmpLogFileName))
                                    File.Delete(tmpLogFileName);
                            }
                }
                return Result<string>.Success(pdfOutputFile);
            }

            // Only HTML has a built-in fallback; any other extension without a configured command
            // ends in failure.
            if (_srcInvoiceFileExtension == ".html")
            {
                // no pdf creation command, but we can create the PDF from HTML using Playwright
                // if html is given as a simple <html> something </html>,  Playwright is to slow and
                // creates a massive PDF file.
                // CreateXRechnungHandling can create a fixed HTML template for simple cases
                // where as we want to support more complex invoices with more CSS and language elements.
                // E.g.: <p lang="de">Rechnung nach §14 (4) UStG</p>
                Result pdfResult = TryCreatePDFFromHtml(_srcInvoiceFile, pdfOutputFile);
                if (pdfResult.IsFailure)
                    return Result<string>.Failure(pdfResult.ErrorMessage);

                // this PDF is not PDF3-A compliant, so we need to use GhostScript to convert it
                GhostScriptHandling ghostScriptHandling = new GhostScriptHandling(_log, _invoice, _configuration);
                // The converted PDF/A-3 replaces or accompanies pdfOutputFile; the returned path
                // stays the derived ".pdf" name.
                Result<string> pdfAResult = ghostScriptHandling.TryCreatePDFAWithGS(pdfOutputFile, _srcInvoiceFile);
                if (pdfAResult.IsFailure)
                    return Result<string>.Failure("Nr:" + _invoiceNr + ": Failed to create PDF/A-3 from PDF:" + pdfAResult.ErrorMessage);

            }
            else
                return Result<string>.Failure($"Nr:{_invoiceNr}: Failed to get pdf creation command. " +
                    $"No command defined and no internal support for extension '{_srcInvoiceFileExtension}'.");

            return Result<string>.Success(pdfOutputFile);
        }

        /// <summary>
        /// Needs TryCreateXRechnung to have run on this instance first.
        /// </summary>
        public Result TryEmbedXRechnungIntoPDF(string pdfOutputFile, bool keepOrgPDF)
        {
            if (_einvoice == null)
                return Result.Failure("XRechnung was not created");

            return _einvoice.TryEmbedIntoPDF(pdfOutputFile, keepOrgPDF);
        }

        // To create a PDF from HTML, you could use a library like Playwright or Puppeteer, but since this refers
        // to Linux I use playwright to leverage the cross platform capabilities of .NET.
        Result TryCreatePDFFromHtml(string htmlFile, string pdfFile)
        {

            // Playwright is async but TryCreatePDFFromHtml() is sync → use GetAwaiter().GetResult()

            try
            {
                // Blocking on the async calls keeps this method synchronous; the Playwright
                // instance is disposed at the end of the using scope.
                using var playwright = Microsoft.Playwright.Playwright.CreateAsync().GetAwaiter().GetResult();
                var browser = playwright.Chromium.LaunchAsync().GetAwaiter().GetResult();
                var page = browser.NewPageAsync().GetAwaiter().GetResult();

                var html = File.ReadAllText(htmlFile);
                page.SetContentAsync(html).GetAwaiter().GetResult();
                // A4 with these margins is used unless the page CSS defines its own size, because
                // PreferCSSPageSize is set.
                page.PdfAsync(new Microsoft.Playwright.PagePdfOptions
                {
                    Path = pdfFile,
                    Format = "A4",
                    PrintBackground = true,
                    PreferCSSPageSize = true, // optional
                    Margin = new Microsoft.Playwright.Margin { Top = "20mm", Bottom = "20mm", Left = "10mm", Right = "10mm" }
                }).GetAwaiter().GetResult();

                _log?.Info($"Nr:{_invoiceNr}: PDF created successfully from HTML at '{pdfFile}'.");
                return Result.Success();
            }
            catch (Exception ex)
            {
                return Result.Failure($"Nr:{_invoiceNr}: Failed to create PDF from HTML '{htmlFile}': {ex.Message}");
            }
        }

        /// <summary>
        /// A path with no directory part, such as a bare file name, is accepted and nothing gets
        /// created.
        /// </summary>
        Result CreateDirectoryIfNotExist(string fileName)
        {
            // Ensure the directory exists
            string? directory = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                    _log?.DebugFormat("Directory created: '" + directory + "'");
                }
                catch (Exception ex)
                {
                    return Result.Failure($"Failed to create directory '" + directory + "' for XRechnung output file: " + ex.ExtMessage());
                }
            }
            return Result.Success();
        }

        void GuardSrcFile()
        {
            if (string.IsNullOrEmpty(_srcInvoiceFile))
                throw new Exception("Expecting _srcFile set");
        }
    }
}
