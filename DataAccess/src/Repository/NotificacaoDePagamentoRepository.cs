/*
 * Records payment notices to suppliers. Inclui copies each DTO into a new entity, inserts the
 * whole batch with one SubmitChanges, and then copies each entity's Id and TimeStamp back onto its
 * DTO.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payment notices to suppliers.
    /// </summary>
    public class NotificacaoDePagamentoRepository : RepositoryBase
    {
        /// <summary>
        /// Inserts the notices and writes at once, so each DTO has its Id on return.
        /// </summary>
        public void Inclui(IEnumerable<NotificacaoDePagamentoDTO> notificacoes)
        {
            // The pairs are built into a list so the entities inserted are the same objects read
            // from afterwards; an empty input writes nothing and changes no DTO.
            var pares = notificacoes.Select(n => new
            {
                dto = n,
                entity = new NotificacaoDePagamentoEntity
                {
                    IdEmpresa = n.IdEmpresa,
                    IdFornecedor = n.IdFornecedor,
                    ValorTotal = n.ValorTotal,
                    DataDoPagamento = n.DataDoPagamento,
                    DataDoEnvio = n.DataDoEnvio,
                    FormaDePagamento = n.FormaDePagamento,
                    IdModeloDoRecibo = n.IdModeloDoRecibo,
                    Email = n.Email,
                    Texto = n.Texto,
                    NomeDoFornecedor = n.NomeDoFornecedor,
                    CnpjCpfDoFavorecido = n.CnpjCpfDoFavorecido,
                    IdMovimentacaoFinanceira = n.IdMovimentacaoFinanceira
                }
            }).ToList();

            Db.GetTable<NotificacaoDePagamentoEntity>().InsertAllOnSubmit(pares.Select(p => p.entity));
            Db.SubmitChanges();

            foreach (var par in pares)
            {
                // TimeStamp is copied along with Id, so the DTO holds the value the entity carries
                // after the write.
                par.dto.Id = par.entity.Id;
                par.dto.TimeStamp = par.entity.TimeStamp;
            }
        }
    }
}
