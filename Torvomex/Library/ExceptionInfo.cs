/*
 * Joins the messages of an exception and each inner exception, outermost first, each preceded by a
 * newline.
 */
namespace Torvomex.Library
{
    using System;

    public class ExceptionInfo
    {
        public static string ExtractText(Exception ex)
        {
            string msg = string.Empty;
            for (Exception eex = ex; eex != null; eex = eex.InnerException)
            {
                msg += '\n' + eex.Message;
            }
            return msg;
        }
    }
}
