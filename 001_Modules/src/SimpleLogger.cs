/*
 * Logs an exception's full text, stack trace included, with an ERROR prefix.
 */
namespace Ixtelin.Synapse3.Common
{
    using Ixtelin.Synapse3.Logging;
    using System;

    public static class SimpleLogger
    {
        public static void Err(Exception ex)
        {
            RzLogger.WriteLine("ERROR: " + ex);
        }
    }
}
