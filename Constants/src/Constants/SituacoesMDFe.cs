/*
 * Declares the five MDFe status labels as string constants, with the same text as the SituacoesCTe
 * values.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class SituacoesMDFe
    {
        public const string Transmitido = "Transmitido";
        public const string Autorizado = "Autorizado";
        public const string Rejeitado = "Rejeitado";
        public const string Cancelado = "Cancelado";
        public const string Encerrado = "Encerrado";

        /// <summary>
        /// The expression body runs on every access, so each read returns a new list in declaration
        /// order.
        /// </summary>
        public static List<string> Situacoes => new List<string>()
        {
            Transmitido,
            Autorizado,
            Rejeitado,
            Cancelado,
            Encerrado
        };
    }
}
