/*
 * Names the A4 and 79mm weighing ticket layouts; Layouts returns a new list with A4 first on each
 * call.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class LayoutsTicketsDePesagem
    {
        public const string LayoutA4 = "A4";

        public const string Layout79mm = "79mm";

        public static List<string> Layouts
        {
            get
            {
                return new List<string> { LayoutA4, Layout79mm };
            }
        }
    }
}
