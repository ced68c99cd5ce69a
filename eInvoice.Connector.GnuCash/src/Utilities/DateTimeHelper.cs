/*
 * Converts dates for filtering and storage. ParseDateReturnLocalTime turns a yyyy, yyyymm or
 * yyyymmdd string into the first and last instant of that year, month or day, as local times.
 * ConvertToGnuCashDate renders a time as UTC text.
 */
namespace eInvoice.Connector.GnuCash.Utilities
{
  public static class DateTimeHelper
  {
    public static bool ParseDateReturnLocalTime(string yearMonthDay, out DateTime dtMin, out DateTime dtMax, out string? error)
    {
      dtMin = DateTime.MinValue;
      dtMax = DateTime.MaxValue;
      error = null;

      // Null counts as length 0, which yields the full DateTime range and returns true.
      int nDateLen = yearMonthDay?.Length ?? 0;
      if (nDateLen > 8)
      {
        error = $"Date string too long {yearMonthDay}";
        return false; // Date string too long
      }

      try
      {
        // Parse the year, month and day
        if (nDateLen > 3)
        {
          // Fields are fixed slices: characters 0-3 give the year, 4-5 the month and 6-7 the day.
          // With a length of 5 or 7, the last character is never read.
          if (int.TryParse(yearMonthDay?.Substring(0, 4), out int nYear) == false)
          {
            error = $"Invalid year {yearMonthDay}";
            return false; // Invalid year
          }

          if (nDateLen > 5)
          {
            if (int.TryParse(yearMonthDay?.Substring(4, 2), out int nMonth) == false)
            {
              error = $"Invalid month {yearMonthDay}";
              return false; // Invalid month
            }
            if (nDateLen > 7)
            {
              if (int.TryParse(yearMonthDay?.Substring(6, 2), out int nDay) == false)
              {
                error = $"Invalid day {yearMonthDay}";
                return false; // Invalid day
              }

              // E.g. "20240315" gives 2024-03-15 00:00:00.000 to 23:59:59.999; an impossible date
              // such as month 13 throws here and is reported through error.
              dtMin = new DateTime(nYear, nMonth, nDay);
              dtMax = new DateTime(nYear, nMonth, nDay) + TimeSpan.FromHours(24) - TimeSpan.FromMilliseconds(1);
            }
            else
            {
              dtMin = new DateTime(nYear, nMonth, 1);
              // December rolls over to January of the next year; e.g. "202412" ends at 2024-12-31
              // 23:59:59.999.
              if (nMonth == 12)
              {
                nMonth = 0;
                nYear++;
              }
              dtMax = new DateTime(nYear, nMonth + 1, 1) - TimeSpan.FromMilliseconds(1);
            }
          }
          else
          {
            dtMin = new DateTime(nYear, 1, 1);
            dtMax = new DateTime(nYear + 1, 1, 1) - TimeSpan.FromMilliseconds(1);
          }
        }
        else
        {
          if (nDateLen != 0)
          {
            error = $"Invalid year {yearMonthDay}";
            return false; // Invalid year
          }
          else
          {
            dtMin = DateTime.MinValue;
            dtMax = DateTime.MaxValue;
          }
        }
        // Sets the kind without shifting the clock value.
        dtMin = DateTime.SpecifyKind(dtMin, DateTimeKind.Local);
        dtMax = DateTime.SpecifyKind(dtMax, DateTimeKind.Local);
        return true;
      }
      catch (Exception ex)
      {
        error = ex.Message;
        return false;
      }
    }

    public static string ConvertToGnuCashDate(DateTime dateTime)
    {
      // Local or unspecified values are converted to UTC before formatting.
      return dateTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
    }
  }
}
