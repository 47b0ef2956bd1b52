/*
 * Holds unit preferences for lavouras: the selected area and productivity strings with an
 * adjustment coefficient, the lists of available choices, and four string constants.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
   public class PreferenciasDeLavourasDTO
    {
        /// <summary>
        /// Const values are copied into callers at compile time, so changing one requires
        /// rebuilding them.
        /// </summary>
        public const String HA = "ha";

        public const String ALQ = "alq";

        public const String KG = "kg";

        public const String SC = "sc";

       public PreferenciaDTO Preferencia { get; set; }

       public List<String> Areas { get; set; }

       public List<String> Produtividade { get; set; }

       public class PreferenciaDTO
       {
           public String Area { get; set; }

           public String Produtividade { get; set; }

           public Decimal CoeficienteDeAjuste { get; set; }
       }
    }
}
