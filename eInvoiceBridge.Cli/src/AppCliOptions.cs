/*
 * Holds the switches and Liquid output path patterns that Program reads from the
 * eInvoiceBridge.Cli configuration section. It uses them to choose the steps run for each invoice
 * and how many invoices run at once.
 */
namespace eInvoiceBridge.Cli
{
    public sealed class AppCliOptions
    {
        public bool CreateExpandedTemplate { get; set; }
        public bool CreatePDF { get; set; }
        public bool CreateXRechnung { get; set; }
        public bool CreateZUGfERD { get; set; }
        public bool CreateInvoice { get; set; }
        public bool CreateValidationReport { get; set; }
        public string InvoiceOutputFile { get; set; } = string.Empty;
        public string XRechnungOutputFile { get; set; } = string.Empty;
        public string ValidationOutputPath { get; set; } = string.Empty;
        /// <summary>
        /// Program clamps this value to between 1 and the processor count, so 0 or a negative value
        /// still processes one invoice at a time.
        /// </summary>
        public int MaxDegreeOfParallelism { get; set; } = 1;
    }
}
