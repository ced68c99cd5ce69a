/*
 * Turns the invoices of a GnuCash book into output files. Main builds settings, logger and alias
 * table through Startup, connects an InvoiceRepository and loads the invoice overviews. It can
 * print an encrypted connection key and dump addresses, then narrows the overviews with the
 * configured filters. The requested steps are resolved into three-state flags: a step that a later
 * step needs is switched on as "create, then delete". The matching invoices are loaded in one call
 * and processed concurrently under a semaphore, each running template, PDF, XRechnung, validation
 * and ZUGFeRD embedding in that order. Every failure clears one shared success flag, which becomes
 * exit code 1.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using eInvoice.Abstractions.Utilities;
using eInvoice.Connector.GnuCash;
using eInvoice.Connector.GnuCash.Data.Gnucash;
using eInvoice.Connector.GnuCash.Utilities;
using eInvoice.Core;
using eInvoiceBridge.Core;
using log4net;
using static eInvoiceBridge.Core.CoreCommon;

namespace eInvoiceBridge.Cli
{
    internal class Program
    {
        /// <summary>
        /// Errors are mostly logged rather than thrown. Startup, connection and refresh failures
        /// are thrown into the outer catch, while per-invoice failures only clear result. So the
        /// method always returns 0 or 1 and sets the same value as the process exit code.
        /// </summary>
        private static async Task<int> Main(string[] args)
        {
            // After this line it is only ever assigned false, also from the parallel tasks, so it
            // ends true only if no step anywhere reported a failure.
            bool result = true; // Assume success

            // Stays null until Startup has succeeded, which is why every use is written log?.; an
            // exception thrown while building Startup is therefore only printed to the console.
            ILog? log = null;

            // Runs before Startup, so help needs neither settings nor a database; any one of these
            // flags anywhere in the argument list is enough, and no arguments at all also shows
            // help.
            if (args.Length == 0 || args.Contains("-h") || args.Contains("--help") || args.Contains("-?"))
            {
                DisplayCommandLineHelp();
                return 0; // EXIT_SUCCESS
            }

            try
            {

                // Startup receives the raw arguments and supplies the configuration, connection
                // settings, logger and alias table used throughout Main; an exception here goes
                // straight to the outer catch and gives exit code 1.
                var appStart = new Startup(args);
                var config = appStart.Configuration;
                var databaseConfiguration = appStart.DatabaseConfiguration;
                log = appStart.Logger;
                var aliasTable = appStart.AliasTable;

                // Set the configuration for GnuCash library and apply enrichment alias table
                eInvoice.Core.eInvoice.SetConfiguration(log, config, aliasTable);

                // The repository is the single source of invoice data for the rest of Main: it is
                // connected next, then refreshed, filtered and finally asked for full invoices.
                var repository = new InvoiceRepository(config, aliasTable);

                // Setting up the database access
                if (!repository.SetDatabaseConnection(databaseConfiguration, out Exception? databaseException))
                {
                    // Rethrowing the exception that SetDatabaseConnection reported hands it to the
                    // outer catch, so nothing below runs without a working connection.
                    throw databaseException;
                }

                // Check if we got a key from the configuration generation mode
                var cliOptions = StaticHelper.TryGetConfigurationOrThrow<AppCliOptions>(log, config, "eInvoiceBridge.Cli");
                // Only the presence of CreateKey matters: GetValue returns null when the key is
                // absent, and any given value, even "0", triggers printing the key.
                var createKeyValue = config.GetValue<string>("eInvoiceBridge.Core:Connection:CreateKey");
                if (databaseConfiguration != null && createKeyValue is not null)
                {
                    // Printing the key is a side task: a failure while serializing or writing is
                    // logged as a warning, does not clear result, and the normal run continues
                    // afterwards.
                    try
                    {
                        Console.WriteLine("Create key parameter detected! Copy the following part into appsettings.json");
                        Console.WriteLine("---------------------------------------------");
                        // The printed line is already in JSON key/value form, so it can be pasted
                        // into the connection section as EncryptedKey.
                        Console.WriteLine($"\"EncryptedKey\": \"{databaseConfiguration.Serialize()}\"");
                        Console.WriteLine("---------------------------------------------");
                    }
                    catch (Exception ex)
                    {
                        log?.Warn($"Failed to copy database connection string to clipboard: {ex.ExtMessage()}", ex);
                    }
                }

                // Read the addresses configuration
                var addresses = StaticHelper.TryGetConfigurationOrThrow<AddressesConfig>(log, config, AddressesConfig.AddressesSection);

                // Load the invoice overviews for filtering processing
                if (!repository.Refresh(out databaseException, true))
                {
                    // The filters applied later narrow these freshly loaded overviews, so Refresh
                    // has to succeed before filtering and before any invoice is processed.
                    throw databaseException;
                }

                // Dump addresses if configured
                if (addresses.Dump)
                {
                    // The configured output file is a Liquid pattern; it is expanded below without
                    // a model, using the current culture.
                    var destination = addresses.OutputFile;
                    var delimiter = addresses.Delimiter;                    

                    // Any failure inside the dump is logged and clears result, but the dump is
                    // optional and invoice processing still continues after it.
                    try
                    {
                        // --- Resolve encoding ---
                        var encoding = Encoding.UTF8;
                        // A bad encoding setting does not stop the dump: the catch keeps UTF-8,
                        // logs a warning and only marks the run as failed.
                        try
                        {
                            // Registering the code-pages provider makes legacy code-page encodings
                            // available on .NET, which would otherwise be unknown when the
                            // configured name is resolved.
                            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

                            var encodingName = addresses.Encoding;
                            // A missing encoding setting is not an error: UTF-8 is kept and only
                            // an info line is written.
                            if (encodingName == null)
                            {
                                log?.Info("Encoding configuration is missing. Using default UTF-8 encoding.");
                            } else
                            {
                               encoding = encodingName.ToEncoding(log);
                            }
                            
                        } catch (Exception ex)
                        {
                            // The dump still goes ahead in UTF-8 after this, yet result becomes
                            // false so the exit code reports the problem.
                            log?.Warn("Could not parse Encoding:" + ex.Message + "! Using default encoding:" + encoding.EncodingName);
                            result = false;
                        }

                        // --- Expand destination path with Fluid ---
                        var pathResult = FluidSupport.TryExpand(destination,
                                                                null,
                                                                System.Globalization.CultureInfo.CurrentCulture);

                        // Throwing here jumps to the dump's own catch, so no file is written when
                        // the pattern cannot be expanded.
                        if (pathResult.IsFailure)
                        {
                            throw new Exception($"Cannot expand dump address path: {destination}! Error:{pathResult.ErrorMessage}");
                        }

                        // Normalises forward slashes to the platform separator, so a pattern such
                        // as out/addresses.csv also works on Windows.
                        var dumpPath = pathResult.Value.Replace('/', Path.DirectorySeparatorChar);

                        // --- Dump to file ---
                        var dumpText = repository.DumpAddresses(delimiter);
                        // GetDirectoryName returns null for a root path; that case only logs a
                        // warning and leaves result unchanged.
                        var dir = Path.GetDirectoryName(dumpPath);
                        if (dir != null)
                        {
                            if (!Path.Exists(dir)) // Create directory if it does not exist
                            {
                                Directory.CreateDirectory(dir);
                            }
                            // WriteAllText replaces any existing file at the path with the new
                            // dump.
                            File.WriteAllText(dumpPath, dumpText, encoding);
                            log?.Info($"Addresses dumped to '{dumpPath}'");
                        }
                        else
                        {
                            log?.Warn($"Cannot determine destination path for address file: {dumpPath}");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged here, without the stack trace.
                        log?.Error($"Failed to dump addresses to '{destination}': {ex.Message}");
                        result = false;
                    }
                }

                // -------- Filter Handling --------
                ApplyConfigurationFilters(config, repository);

                // Holds only the overviews left after filtering; when no filter was configured the
                // repository was cleared, so this is empty.
                var overview = repository.InvoiceOverviews;
                // No match is not an error: result stays true and the exit code is 0.
                if (overview.Count == 0)
                {
                    const string msg = "No invoices found matching the specified filter criteria.";
                    log?.Warn(msg);
                    // Nothing further to do; exit gracefully
                }
                else
                {
                    // Each pattern stays null unless its step is enabled and configured; the
                    // checks below read the patterns from the options.
                    string invoiceOutputFilePattern = null;
                    string? xRechnungOutputFilePattern = null;
                    string? validationOutputPathPattern = null;
                    ILog? logValidation = null;
                    // One named logger is shared by every InvoiceFileCreator created in the
                    // parallel tasks.
                    var logFileCreator = LogManager.GetLogger("CreatePDF");

                    // Each bool becomes the three-state flag: an explicitly requested step is yes,
                    // and a step only pulled in as a prerequisite becomes yesDelete.
                    var createExpandedTemplate = cliOptions.CreateExpandedTemplate ? CreationFlags.yes : CreationFlags.no;
                    var createZUGfERD = cliOptions.CreateZUGfERD ? CreationFlags.yes : CreationFlags.no;
                    var createXRechnung = cliOptions.CreateXRechnung ? CreationFlags.yes : CreationFlags.no;
                    var createPDF = cliOptions.CreatePDF ? CreationFlags.yes : CreationFlags.no;
                    var createValidationReport = cliOptions.CreateValidationReport ? CreationFlags.yes : CreationFlags.no;

                    // Promotion order matters: ZUGFeRD is resolved to PDF before PDF is resolved
                    // to the template. With only CreateZUGfERD=true, PDF becomes yesDelete and
                    // then the template becomes yesDelete as well. ZUGFeRD does not promote
                    // XRechnung.
                    if (createZUGfERD != CreationFlags.no && createPDF == CreationFlags.no)
                    {
                        createPDF = CreationFlags.yesDelete;
                    }
                    if (createPDF != CreationFlags.no && createExpandedTemplate == CreationFlags.no)
                    {
                        createExpandedTemplate = CreationFlags.yesDelete;
                    }
                    // Validation reads the XRechnung file, so it pulls XRechnung in as yesDelete
                    // when that step was not requested itself.
                    if (createValidationReport != CreationFlags.no && createXRechnung == CreationFlags.no)
                    {
                        createXRechnung = CreationFlags.yesDelete;
                    }

                    // Turning the template off here for an empty path does not reset the PDF or
                    // ZUGFeRD flags already derived from it.
                    if (createExpandedTemplate != CreationFlags.no)
                    {
                        invoiceOutputFilePattern = cliOptions.InvoiceOutputFile;
                        if (string.IsNullOrEmpty(invoiceOutputFilePattern))
                        {
                            const string msg = "Invoice output file path is not specified in configuration! Disable invoice creation";
                            log?.Warn(msg);
                            createExpandedTemplate = CreationFlags.no;
                        }
                    }

                    // An empty XRechnung path turns the step off, including when it was only
                    // promoted for validation.
                    if (createXRechnung != CreationFlags.no)
                    {
                        xRechnungOutputFilePattern = cliOptions.XRechnungOutputFile;
                        if (string.IsNullOrEmpty(xRechnungOutputFilePattern))
                        {
                            const string msg = "XRechnung output file path is not specified in configuration.";
                            log?.Warn(msg);
                            createXRechnung = CreationFlags.no;
                        }
                    }
                    // The validation logger is only created when a path exists; it is passed to
                    // DoValidate for each invoice.
                    if (createValidationReport != CreationFlags.no)
                    {
                        validationOutputPathPattern = cliOptions.ValidationOutputPath;
                        if (string.IsNullOrEmpty(validationOutputPathPattern))
                        {
                            const string msg = "Validation output file path is not specified in configuration.";
                            log?.Warn(msg);
                            createValidationReport = CreationFlags.no;
                        } else
                        {
                            logValidation = LogManager.GetLogger("Validation");
                        }
                    }

                    // -------- Processing: Load Each Invoice Once, Parallel Export --------
                    if (createExpandedTemplate != CreationFlags.no || createXRechnung != CreationFlags.no)
                    {
                        // After promotion, PDF and ZUGFeRD always imply the template and
                        // validation implies XRechnung, so this block covers every step. It only
                        // stays skipped when the needed output paths were missing.
                        var invoiceIds = overview.Select(o => o.InvoiceId).ToList();

                        // Load each invoice only once to avoid threading issues
                        List<Invoice> loadedInvoices;
                        try
                        {
                            // All matching invoices are fetched in one call before any task
                            // starts, so the tasks never query the repository themselves.
                            loadedInvoices = repository.GetInvoices(invoiceIds);
                        }
                        catch (Exception ex)
                        {
                            log?.Error($"Failed to load invoices for parallel processing: {ex.Message}");
                            result = false;
                            // An empty list produces no tasks, so WhenAll below completes at once
                            // and only the cleared result remains.
                            loadedInvoices = new List<Invoice>(); // Empty list to skip processing
                        }

                        // Determine max degree of parallelism from app config
                        var dop = cliOptions.MaxDegreeOfParallelism;
                        // Clamps the setting to the range 1 to processor count. For example, 0
                        // becomes 1, and 32 on an 8-core machine becomes 8.
                        if (dop < 1)
                        {
                            dop = 1;
                        }
                        if (dop > Environment.ProcessorCount)
                        {
                            dop = Environment.ProcessorCount;
                        }

                        // Use semaphore to limit concurrent operations
                        var throttler = new SemaphoreSlim(dop);
                        // Collects the exceptions from the invoice tasks; they are only counted in
                        // the final warning.
                        var exceptions = new ConcurrentBag<Exception>();

                        // Process each loaded invoice once to create template and/or XRechnung
                        var tasks = loadedInvoices.Select(invoice =>
                            Task.Run(async () =>
                            {
                                // All tasks are created at once by ToArray and then queue on the
                                // semaphore; these locals are per task, so invoices never share
                                // file names or status.
                                var invoiceNr = invoice.InvoiceId;
                                string? xRechnungOutputFile = null;
                                string? invoiceOutputFileName = null;
                                Exception? threadEx = null;
                                string? pdfOutputFile = null;
                                // Starts true so that, when no PDF is attempted, a promoted
                                // template file is still deleted in the finally.
                                bool pdfCreatedOK = true;
                                // A per-invoice copy, so switching embedding off after one failed
                                // XRechnung does not affect other invoices.
                                var createZUGfERDForInvoice = createZUGfERD;

                                // Acquired before the try, so the Release in the finally only runs
                                // after a successful wait; at most dop invoices are inside the
                                // block at any time.
                                await throttler.WaitAsync();
                                try
                                {
                                    // Use invoice's culture if available, otherwise use current culture
                                    CultureInfo invoiceCulture = invoice.CI ?? CultureInfo.CurrentCulture;

                                    log?.Info("Creating invoice nr: " + invoice.InvoiceId + " / " + invoice.Buyer.Company.Name);

                                    // One creator per invoice. The PDF step is called without a
                                    // path and only after TryCreateInvoiceFile has succeeded on
                                    // this same instance.
                                    var fileCreator = new eInvoiceBridge.Core.InvoiceFileCreator(logFileCreator, config, invoice);
                                    if (createPDF != CreationFlags.no || createExpandedTemplate != CreationFlags.no)
                                    {
                                        // Create invoice files
                                        invoiceOutputFileName = invoice.FluidExpandPath(invoiceOutputFilePattern, invoiceCulture);
                                        var invoiceResult = fileCreator.TryCreateInvoiceFile(invoiceOutputFileName);
                                        if (invoiceResult.IsFailure)
                                        {
                                            log?.Error($"Nr:{invoiceNr}: Failed to export invoice: {invoiceResult.ErrorMessage}");
                                            result = false;
                                        }
                                        else
                                        {
                                            // From here the name is the file actually written,
                                            // which is also what the finally deletes for a
                                            // promoted template.
                                            invoiceOutputFileName = invoiceResult.Value; // update to actual file name

                                            if (createPDF != CreationFlags.no)
                                            {
                                                var pdfResult = fileCreator.TryCreatePDF();

                                                if (pdfResult.IsFailure)
                                                {
                                                    log?.Error($"Nr:{invoiceNr}: Failed to export invoice: {pdfResult.ErrorMessage}");
                                                    result = false;
                                                    // Marks the PDF as failed so that the finally keeps
                                                    // the template file instead of deleting it.
                                                    pdfCreatedOK = false;
                                                }
                                                else
                                                {
                                                    log?.Info("PDF created for invoice nr: " + invoice.InvoiceId + " / " + invoice.Buyer.Company.Name);
                                                }
                                                // Taken whether or not the PDF step failed; the
                                                // ZUGFeRD step below only tests it for null.
                                                pdfOutputFile = pdfResult.Value;
                                            }
                                        }
                                    }
                                    // Validity is checked after template and PDF, so an invalid
                                    // invoice can still get those files; only XRechnung,
                                    // validation and ZUGFeRD are skipped.
                                    if (!invoice.Valid)
                                    {
                                        log?.Error($"Nr:{invoiceNr}: The invoice has an error. No further processing:  {invoice.ErrorMsg}");
                                        result = false;
                                    }
                                    if (invoice.Valid)
                                    {
                                        // Also entered when only ZUGFeRD is active. The XRechnung
                                        // path then stays null and TryCreateXRechnung is called
                                        // with null, since embedding needs the XRechnung data.
                                        if (createXRechnung != CreationFlags.no || createZUGfERDForInvoice != CreationFlags.no)
                                        {
                                            // Also serves as the "XRechnung succeeded" flag, which
                                            // the ZUGFeRD step checks before embedding.
                                            var doValidation = true;
                                            if (createXRechnung != CreationFlags.no)
                                            {
                                                xRechnungOutputFile = invoice.FluidExpandPath(xRechnungOutputFilePattern, invoiceCulture);
                                            }
                                            var xRechnungCreationResult = fileCreator.TryCreateXRechnung(xRechnungOutputFile);
                                            if (xRechnungCreationResult.IsFailure)
                                            {
                                                log?.Error($"Nr:{invoiceNr}: Failed to create XRechnung document: {xRechnungCreationResult.ErrorMessage}");
                                                result = false;
                                                // No sense to validate if invoice creation failed
                                                doValidation = false;
                                                createZUGfERDForInvoice = CreationFlags.no; // Disable any PDF embedding if template creation failed
                                            }
                                            else
                                            {
                                                log?.Info("XRechnung created for invoice nr: " + invoice.InvoiceId + " / " + invoice.Buyer.Company.Name);
                                            }
                                            // ------------ validation ---------------
                                            if (createValidationReport != CreationFlags.no && doValidation)
                                            {
                                                var validationOutputFile = invoice.FluidExpandPath(validationOutputPathPattern, invoiceCulture);
                                                // Validates the XRechnung file just written, against
                                                // the XRechnung CII rules, and writes the report to
                                                // the expanded validation path.
                                                var valResult = Validate.DoValidate(logValidation, config, invoice, xRechnungOutputFile, validationOutputFile, Validate.ValidateOptions.xrechnungCII);
                                                // A failed validation marks the run as failed but
                                                // does not block the embedding below, which depends
                                                // only on XRechnung creation.
                                                if (!valResult.Success)
                                                {
                                                    log?.Error($"Nr:{invoiceNr}: Failed to validate XRechnung document: {valResult.ErrorMsg}");
                                                    result = false;
                                                }
                                                else
                                                {
                                                    log?.Info("Validation done for invoice nr: " + invoice.InvoiceId + " / " + invoice.Buyer.Company.Name);
                                                }

                                            }
                                            // ------------ ZUGfERD creation ---------------
                                            if (createZUGfERDForInvoice != CreationFlags.no)
                                            {
                                                // Null when no PDF was attempted, for example
                                                // because the template step failed, so nothing is
                                                // embedded then.
                                                if (pdfOutputFile != null)
                                                {
                                                    if (doValidation)
                                                    {
                                                        //------------ Embed xRechnung into PDF ---------------
                                                        var zugferdResult = fileCreator.TryEmbedXRechnungIntoPDF(pdfOutputFile, createPDF == CreationFlags.yes);
                                                        if (zugferdResult.IsFailure)
                                                        {
                                                            log?.Error($"Nr:{invoiceNr}: Failed to embed xRechnung into PDF: {zugferdResult.ErrorMessage}");
                                                            result = false;
                                                        }
                                                        else
                                                        {
                                                            log?.Info("Creating ZUGFeRD invoice nr: " + invoice.InvoiceId + " / " + invoice.Buyer.Company.Name);
                                                        }
                                                    }
                                                    else if (createPDF == CreationFlags.yes)
                                                    {
                                                        // When XRechnung creation failed, an explicitly
                                                        // requested PDF is deleted here instead of being
                                                        // embedded.
                                                        log?.Info($"Nr:{invoiceNr}: Delete PDF since ZUGFeRD was active but failed.");
                                                        File.Delete(pdfOutputFile!);
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    if (threadEx != null)
                                    {
                                        exceptions.Add(threadEx);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Catching per invoice keeps one failing invoice from stopping
                                    // the others, and the finally still cleans up and frees the
                                    // slot.
                                    log?.Error($"Nr:{invoiceNr}: Failed to process invoice: {ex.Message}");
                                    exceptions.Add(ex);
                                    result = false;
                                }
                                finally
                                {
                                    // The finally runs after validation and embedding, so a
                                    // promoted XRechnung file exists while those steps read it and
                                    // is removed afterwards, even after an exception.
                                    if (createXRechnung == CreationFlags.yesDelete && !string.IsNullOrEmpty(xRechnungOutputFile))
                                    {
                                        File.Delete(xRechnungOutputFile);
                                    }
                                    // Only a promoted template is removed; an explicitly requested
                                    // one, or one whose PDF failed, is kept.
                                    if (createExpandedTemplate == CreationFlags.yesDelete && !string.IsNullOrEmpty(invoiceOutputFileName))
                                    {
                                        // Delete invoice output file if configured
                                        // Ensure PDF was created before deleting to avoid 0 byte PDFs
                                        if (pdfCreatedOK)
                                        {
                                            File.Delete(invoiceOutputFileName);
                                        }
                                    }
                                    // Released last, so the slot stays taken while this invoice's
                                    // files are being deleted.
                                    throttler.Release();
                                }
                            })).ToArray();

                        // Wait for all tasks to complete
                        await Task.WhenAll(tasks);

                        // The count includes only exceptions caught in the tasks; failures
                        // reported through result objects clear result but are not counted.
                        if (!exceptions.IsEmpty)
                        {
                            log?.Warn($"Parallel processing completed with {exceptions.Count} exceptions.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Startup, connection, refresh, configuration and unexpected errors end here. The
                // message goes to the console as well, since log may still be null.
                var msg = "Fatal error during application startup: " + ex?.ExtMessage();
                result = false;
                System.Console.WriteLine(msg);
                log?.Error(msg);
            }
            var exitCode = result ? 0 : 1;
            // Setting Environment.ExitCode as well as returning keeps both in agreement.
            System.Environment.ExitCode = exitCode;
            return exitCode;
        }

        /// <summary>
        /// Prints the usage; needs neither settings nor a database.
        /// </summary>
        private static void DisplayCommandLineHelp()
        {
            // A raw string literal: indentation up to the closing quotes is removed, and since it
            // is not interpolated, the {{ InvoiceId }} braces are printed exactly as written.
            Console.WriteLine("""
                eInvoiceBridge.Cli - invoices from a GnuCash book to documents, PDF, XRechnung and ZUGFeRD

                Usage: eInvoiceBridge.Cli --Section:Key=value [--Section:Key=value ...]
                       eInvoiceBridge.Cli -h | --help | -?

                Settings come from appsettings.json (beside the program or in its config/ folder);
                every setting can be given on the command line as --Section:Key=value.

                Connection (eInvoiceBridge.Core:Connection):
                  DatabaseType=SQLite|MySQL|PostgreSQL, FileName (SQLite), Host, Port, DatabaseName, User, Password
                  EncryptedKey=<key>          a connection made by CreateKey (takes precedence)
                  CreateKey=1                 print the EncryptedKey line for the current connection

                What to create (eInvoiceBridge.Cli), true or false:
                  CreateExpandedTemplate      the invoice document from the template (InvoiceOutputFile)
                  CreatePDF                   a PDF/A-3 of the document
                  CreateXRechnung             the XRechnung XML (XRechnungOutputFile)
                  CreateValidationReport      validate the XRechnung (ValidationOutputPath)
                  CreateZUGfERD               the PDF with the XRechnung embedded
                  MaxDegreeOfParallelism      invoices processed at once
                  Steps that a later step needs are run as well; their files are deleted afterwards.
                  Output paths are Liquid patterns, e.g. out/{{ InvoiceId }}/invoice

                Filters (eInvoiceBridge.Core:Filter): InvoiceId, Customer, Date (yyyyMMdd)
                  exact value, wildcards * and ?, or a regular expression as r:<regex>.
                  Without any filter no invoice is processed.

                Address dump (eInvoiceBridge.Core:Addresses): Dump=true, OutputFile, Delimiter, Encoding

                Example:
                  eInvoiceBridge.Cli --eInvoiceBridge.Core:Connection:FileName=book.gnucash \
                      --eInvoiceBridge.Core:Filter:InvoiceId=000001 --eInvoiceBridge.Cli:CreateZUGfERD=true

                Exit codes: 0 success (also when no invoice matches), 1 any error.
                """);
        }

        /// <summary>
        /// Any value other than no runs the step. yesDelete marks a step that runs only because a
        /// later step needs it; its output file is deleted once the later steps are done.
        /// </summary>
        private enum CreationFlags
        {
            no,
            yesDelete,
            yes
        }

        /// <summary>
        /// Passes each configured filter to the repository in the order InvoiceId, Customer, Date,
        /// skipping empty or missing values.
        /// </summary>
        private static void ApplyConfigurationFilters(IConfiguration config, InvoiceRepository repository)
        {
            bool filterProvided = false;
            var invoiceId = config.GetValue<string>("eInvoiceBridge.Core:Filter:InvoiceId");
            if (!string.IsNullOrEmpty(invoiceId))
            {
                repository.ApplyFilter(FilterType.InvoiceId, invoiceId);
                filterProvided = true;
            }
            var customer = config.GetValue<string>("eInvoiceBridge.Core:Filter:Customer");
            if (!string.IsNullOrEmpty(customer))
            {
                repository.ApplyFilter(FilterType.CustomerName, customer);
                filterProvided = true;
            }
            var dateFilter = config.GetValue<string>("eInvoiceBridge.Core:Filter:Date");
            if (!string.IsNullOrEmpty(dateFilter))
            {
                repository.ApplyFilter(FilterType.Date, dateFilter);
                filterProvided = true;
            }
            // With no filter at all the overviews are cleared, so a run without filters processes
            // no invoice and exits with 0.
            if (!filterProvided)
            {
                repository.Clear();
            }
        }
    }
}
