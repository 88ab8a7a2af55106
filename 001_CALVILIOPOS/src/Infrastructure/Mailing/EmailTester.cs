using System;
using System.Text;

namespace CALVILIO.POS.Infrastructure.Mailing.Impl
{
    public static class EmailTester
    {
        // The message of the exception followed by those of its inner exceptions (the SMTP client wraps the socket error).
        public static string FormatEmailException(Exception ex)
        {
            var text = new StringBuilder(ex.Message);
            for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
                text.Append(Environment.NewLine).Append(inner.Message);
            return text.ToString();
        }
    }
}
