using System;
using System.Globalization;
using System.Threading;

namespace Tests
{
    static class Culture
    {
        /// <summary>
        /// Runs action with a culture that writes decimal commas, then restores the culture.
        /// </summary>
        public static void German(Action action)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
