/*
 * Defines the reimbursable expense entry types: expense, advance and receipt; Tipos returns a new
 * list in that order.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeLancamentosDeDespesasAReembolsar
    {
        public const string Despesa = "Despesa";

        public const string Adiantamento = "Adiantamento";

        public const string Recebimento = "Recebimento";

        public static List<string> Tipos => new List<string> { Despesa, Adiantamento, Recebimento };
    }
}
