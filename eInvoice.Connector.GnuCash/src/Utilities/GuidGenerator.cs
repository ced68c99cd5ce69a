/*
 * Creates a new random GUID as 32 hex digits without dashes.
 */
namespace eInvoice.Connector.GnuCash.Utilities
{
  public static class GuidGenerator
  {
    public static string CreateGuid()
    {
      return Guid.NewGuid().ToString().Replace("-", "");
    }
  }
}
