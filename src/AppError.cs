using System;

namespace SolveVan
{
    /// <summary>
    /// The program's general log: each call appends a timestamped block, tagged, to the daily log
    /// under Public\.appdata\log. It never throws, because it is called inside catch blocks and
    /// from several workers at once.
    /// </summary>
    static class AppError
    {
        public static void error(string message, string tag)
        {
            try
            {
                Error.error(message, tag);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
    }
}
