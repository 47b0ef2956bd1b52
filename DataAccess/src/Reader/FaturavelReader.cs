/*
 * Reads billable records from the FaturavelEntity table as FaturavelDTO, by a set of ids, by the
 * fleet service order that produced them, or by one id. All three lookups filter the same private
 * query property. They therefore share its field-by-field projection and its order by due date,
 * then Id.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the billable records (Faturavel) of the billing queue.
    /// </summary>
    public class FaturavelReader : BasicReader
    {
        public List<FaturavelDTO> ListaFaturaveis(IEnumerable<int> idsFaturaveis)
        {
            // A null id collection is treated as empty, and an empty one returns a new empty list
            // before any query is built. Ids that match no record are simply absent, and a
            // repeated id still yields its record once, because the records are filtered rather
            // than looked up per id.
            var ids = (idsFaturaveis ?? Enumerable.Empty<int>()).ToList();
            if (!ids.Any()) return new List<FaturavelDTO>();
            // The local list's Contains becomes part of the database filter.
            return query.Where(f => ids.Contains(f.Id)).ToList();
        }

        /// <summary>
        /// The records that the fleet service order generated: its main billable ("Ordem de serviço") and its rebates ("Rebate").
        /// </summary>
        public List<FaturavelDTO> ListaFaturaveis(OrdemDeServicoFrotasBO ordem)
        {
            // Both the origin id and one of the two origin labels must match, so records from
            // other origins that happen to share the same numeric IdOrigem are not returned. The
            // ordem argument is read for its Id, so a null ordem fails.
            return query.Where(f => f.IdOrigem == ordem.Id && (f.Origem == "Ordem de serviço" || f.Origem == "Rebate")).ToList();
        }

        public FaturavelDTO ConsultaFaturavel(int idFaturavel)
        {
            // Returns null when no record has this id.
            return query.Where(f => f.Id == idFaturavel).FirstOrDefault();
        }

        /// <summary>
        /// A property, not a cached query: each get builds a new unexecuted query, so each caller
        /// adds its own Where before it runs.
        /// </summary>
        private IQueryable<FaturavelDTO> query
        {
            get
            {
                return from faturavel in Db.GetTable<FaturavelEntity>()
                       orderby faturavel.DataDeVencimento, faturavel.Id
                       select new FaturavelDTO
                       {
                           Id = faturavel.Id,
                           TimeStamp = faturavel.TimeStamp,
                           IdEmpresa = faturavel.IdEmpresa,
                           IdCliente = faturavel.IdCliente,
                           Origem = faturavel.Origem,
                           IdOrigem = faturavel.IdOrigem,
                           Descricao = faturavel.Descricao,
                           Quantidade = faturavel.Quantidade,
                           UnidadeDeMedida = faturavel.UnidadeDeMedida,
                           ValorUnitario = faturavel.ValorUnitario,
                           ValorTotal = faturavel.ValorTotal,
                           DataDeVencimento = faturavel.DataDeVencimento,
                           IdItemDeNotaFiscal = faturavel.IdItemDeNotaFiscal,
                           IdItemDeRecibo = faturavel.IdItemDeRecibo,
                           IdSacado = faturavel.IdSacado,
                           IdContrato = faturavel.IdContrato,
                           IdServico = faturavel.IdServico,
                           IdUnidadeDeNegocio = faturavel.IdUnidadeDeNegocio,
                           IdContaDeReceita = faturavel.IdContaDeReceita,
                           Situacao = faturavel.Situacao,
                           SaldoFaturamentoAntecipado = faturavel.SaldoFaturamentoAntecipado,
                           ValorMateriais = faturavel.ValorMateriais,
                           ValorServicos = faturavel.ValorServicos,
                           NumeroDaNotaDeEmpenho = faturavel.NumeroDaNotaDeEmpenho,
                           NumeroDaDotacao = faturavel.NumeroDaDotacao,
                           NomeDoDepartamento = faturavel.NomeDoDepartamento,
                           NomeDaUnidade = faturavel.NomeDaUnidade,
                           NomeDoCentroDeCustos = faturavel.NomeDoCentroDeCustos,
                           PlacaOuIdentificacao = faturavel.PlacaOuIdentificacao,
                           DataDeCriacao = faturavel.DataDeCriacao,
                           ValorAjuste = faturavel.ValorAjuste,
                           Observacoes = faturavel.Observacoes
                       };
            }
        }
    }
}
