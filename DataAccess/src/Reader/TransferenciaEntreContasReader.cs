/*
 * Loads one transfer between accounts. For each side that has a movement Id, it calls
 * MovimentacaoFinanceiraReader.ConsultaMovimentacao to fetch the cash movement. The transfer row
 * is read first, and the movement lookups run only for sides whose Id is set. A side without a
 * movement gets a null property.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a transfer between current accounts with the cash movements it made on each side.
    /// </summary>
    public class TransferenciaEntreContasReader : BasicReader
    {
        /// <summary>
        /// Returns null when no transfer has the Id. Otherwise it reads the transfer and then makes
        /// one ConsultaMovimentacao call per linked side.
        /// </summary>
        public TransferenciaEntreContasDTO ConsultaTransferencia(int idTransferencia)
        {
            var transferencia = Db.GetTable<TransferenciaEntreContasEntity>().FirstOrDefault(t => t.Id == idTransferencia);
            if (transferencia == null)
                return null;

            // The same reader instance serves both the origin and the destination lookups.
            var movimentacoes = new MovimentacaoFinanceiraReader();
            return new TransferenciaEntreContasDTO
            {
                Id = transferencia.Id,
                TimeStamp = transferencia.TimeStamp,
                Data = transferencia.Data,
                DataVencimento = transferencia.DataVencimento,
                Descricao = transferencia.Descricao,
                NumeroDoDocumento = transferencia.NumeroDoDocumento,
                Valor = transferencia.Valor,
                IdTipoDeTransferencia = transferencia.IdTipoDeTransferencia,
                MovimentacaoDeOrigem = transferencia.IdMovimentacaoFinanceiraDeOrigem.HasValue
                    ? movimentacoes.ConsultaMovimentacao(transferencia.IdMovimentacaoFinanceiraDeOrigem.Value) : null,
                MovimentacaoDeDestino = transferencia.IdMovimentacaoFinanceiraDeDestino.HasValue
                    ? movimentacoes.ConsultaMovimentacao(transferencia.IdMovimentacaoFinanceiraDeDestino.Value) : null
            };
        }
    }
}
