/*
 * Reads stock movements through one shared query that left-joins each movement to its batch. The
 * three Lista overloads filter it by one origin document, by several origin documents of one
 * origin, or by movement ids. Each overload returns its rows ordered by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class MovimentoDeEstoqueReader : BasicReader
    {
        /// <summary>
        /// The stock movements made by one document of the given origin ("Transferência",
        /// "Fabricação", ...), in the order they were made.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Lista(string origem, int idOrigem)
        {
            return QueryMovimentos.Where(m => m.Origem == origem && m.IdOrigem == idOrigem).OrderBy(m => m.Id).ToList();
        }

        /// <summary>
        /// The stock movements made by several documents of the given origin.
        /// </summary>
        public List<MovimentoDeEstoqueDTO> Lista(string origem, IEnumerable<int> idsOrigens)
        {
            // The ids are copied to a list once so that Contains can be sent to the database as a
            // list of values. An empty set of ids matches no movement.
            var ids = idsOrigens.ToList();
            return QueryMovimentos.Where(m => m.Origem == origem && ids.Contains(m.IdOrigem)).OrderBy(m => m.Id).ToList();
        }

        public List<MovimentoDeEstoqueDTO> Lista(IEnumerable<int> idsMovimentos)
        {
            // As above, the ids are copied to a list for Contains, and an empty set matches
            // nothing.
            var ids = idsMovimentos.ToList();
            return QueryMovimentos.Where(m => ids.Contains(m.Id)).OrderBy(m => m.Id).ToList();
        }

        /// <summary>
        /// Movements with the number and expiry of their batch, when they have one.
        /// </summary>
        IQueryable<MovimentoDeEstoqueDTO> QueryMovimentos
        {
            get
            {
                // The left join keeps movements with no batch.
                return from movimento in Db.GetTable<MovimentoDeEstoque>()
                       join lote in Db.GetTable<LoteDeEstoqueEntity>() on movimento.IdLote equals lote.Id into lotes
                       from lote in lotes.DefaultIfEmpty()
                       select new MovimentoDeEstoqueDTO
                       {
                           Id = movimento.Id,
                           TimeStamp = movimento.TimeStamp,
                           IdItem = movimento.IdItem,
                           IdLocal = movimento.IdLocal,
                           Lote = lote == null ? null : new MovimentoDeEstoqueDTO.LoteDTO { Id = lote.Id, Numero = lote.Numero, DataDeValidade = lote.DataDeValidade },
                           IdUsuario = movimento.IdUsuario,
                           DataEHora = movimento.DataEHora,
                           DataReferencia = movimento.DataReferencia,
                           Natureza = movimento.Natureza,
                           NumeroDocumento = movimento.NumeroDocumento,
                           Historico = movimento.Historico,
                           Quantidade = movimento.Quantidade,
                           NumeroDeVolumes = movimento.NumeroDeVolumes,
                           Multiplo = movimento.Multiplo,
                           IdUnidadeDeMedida = movimento.IdUnidadeDeMedida,
                           IdUnidadeDeVolume = movimento.IdUnidadeDeVolume,
                           Valor = movimento.Valor,
                           CustoMedio = movimento.CustoMedio,
                           Origem = movimento.Origem,
                           IdOrigem = movimento.IdOrigem,
                           IdPesagem = movimento.IdPesagem
                       };
            }
        }
    }
}
