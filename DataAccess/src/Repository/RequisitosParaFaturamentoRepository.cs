/*
 * Reads and stores, per customer, four billing-requirement flags, creating the customer's row the
 * first time the requirements are saved.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// What each customer requires before it is billed: one row per customer, none meaning it
    /// requires nothing.
    /// </summary>
    public class RequisitosParaFaturamentoRepository : RepositoryBase
    {
        /// <summary>
        /// Always returns a DTO, even for an unknown customer: NomeDoCliente is null when no
        /// customer row exists, and each flag is false when the customer has no requirements row.
        /// </summary>
        public RequisitosParaFaturamentoDTO ConsultaRequisitos(int idCliente)
        {
            var cliente = Db.GetTable<ClienteFornecedorEntity>().FirstOrDefault(c => c.Id == idCliente);
            var requisitos = Db.GetTable<RequisitosParaFaturamentoEntity>().FirstOrDefault(r => r.IdCliente == idCliente);
            // The && short-circuits, so a missing requirements row reads as false and is never
            // dereferenced.
            return new RequisitosParaFaturamentoDTO
            {
                IdCliente = idCliente,
                NomeDoCliente = cliente == null ? null : cliente.Nome,
                AutorizacaoDeServico = requisitos != null && requisitos.AutorizacaoDeServico,
                NotaFiscalEmPdf = requisitos != null && requisitos.NotaFiscalEmPdf,
                NotaFiscalEmXml = requisitos != null && requisitos.NotaFiscalEmXml,
                RequisicaoDeServicoExterno = requisitos != null && requisitos.RequisicaoDeServicoExterno
            };
        }

        /// <summary>
        /// Stores the customer's requirements and writes at once.
        /// </summary>
        public void SalvaRequisitos(RequisitosParaFaturamentoDTO requisitos)
        {
            var table = Db.GetTable<RequisitosParaFaturamentoEntity>();
            var entity = table.FirstOrDefault(r => r.IdCliente == requisitos.IdCliente);
            // With no row yet, one is created with the customer's Id and queued; IdCliente is only
            // set here, and an existing row keeps its own.
            if (entity == null)
            {
                entity = new RequisitosParaFaturamentoEntity { IdCliente = requisitos.IdCliente };
                table.InsertOnSubmit(entity);
            }
            entity.AutorizacaoDeServico = requisitos.AutorizacaoDeServico;
            entity.NotaFiscalEmPdf = requisitos.NotaFiscalEmPdf;
            entity.NotaFiscalEmXml = requisitos.NotaFiscalEmXml;
            entity.RequisicaoDeServicoExterno = requisitos.RequisicaoDeServicoExterno;
            Db.SubmitChanges();
        }
    }
}
