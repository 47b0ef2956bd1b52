/*
 * Carries the payroll settings that link a ledger account to a supplier, with an option to group
 * by CEI. Copia transfers every property from one instance into another.
 */
using Infra.Type;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The PropertyChanged weaving attribute makes each property setter raise change notifications.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ParametroDeFolhaDePagamentoDTO
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int IdContaContabil { get; set; }
        public int CodigoReduzidoDaContaContabil { get; set; }
        public int IdFornecedor { get; set; }
        public string NomeDaContaContabil { get; set; }
        public string NomeDoFornecedor { get; set; }
        public bool IsAgruparPorCEI { get; set; }

        /// <summary>
        /// Assigns all eight properties onto an existing object, so bindings on that object are
        /// notified. TimeStamp's array reference is shared between the two objects rather than
        /// duplicated.
        /// </summary>
        public static void Copia(ParametroDeFolhaDePagamentoDTO origem, ParametroDeFolhaDePagamentoDTO destino)
        {
            destino.CodigoReduzidoDaContaContabil = origem.CodigoReduzidoDaContaContabil;
            destino.Id = origem.Id;
            destino.IdContaContabil = origem.IdContaContabil;
            destino.IdFornecedor = origem.IdFornecedor;
            destino.IsAgruparPorCEI = origem.IsAgruparPorCEI;
            destino.NomeDaContaContabil = origem.NomeDaContaContabil;
            destino.NomeDoFornecedor = origem.NomeDoFornecedor;
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
