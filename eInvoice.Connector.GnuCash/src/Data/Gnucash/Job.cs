/*
 * Plain record of a job: identifiers, name, reference, active flag, an optional owner type and the
 * linked customer.
 */
using eInvoice.Abstractions.Dto;
using eInvoice.Abstractions.Interfaces;
using eInvoice.Core;

namespace eInvoice.Connector.GnuCash.Data.Gnucash
{
  public class Job
  {
    #region Properties

    public string? Guid { get; set; }
    public string? Id { get; set; }
    public string? Name { get; set; }
    public string? Reference { get; set; }
    public bool Active { get; set; }
    public int? OwnerType { get; set; }

    public CustomerData? Customer { get; set; }
    #endregion
  }
}
