/*
 * Ways of sending a bank slip, which Modos returns in declaration order as a new three-item list
 * on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class ModosDeEnvioDeBoletoBancario
    {
        public const string Email = "E-mail";
        public const string Impresso = "Impresso";
        public const string ArquivoPdf = "Arquivo Pdf";

        public static List<string> Modos
        {
            get
            {
                List<string> modos = new List<string>()
                {
                    Email,
                    Impresso,
                    ArquivoPdf,
                };

                return modos;
            }
        }
    }
}
