/*
 * Reads payment-term bands with their instalments in two queries, whatever filter the caller
 * applies: first the bands sorted by limit value, then the instalments of all of them, grouped by
 * band in memory.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the payment-term bands, each with its instalments in order.
    /// </summary>
    public class FaixaDePrazoDePagamentoReader : BasicReader
    {
        /// <summary>
        /// All bands, by limit value.
        /// </summary>
        public List<FaixaDePrazoDePagamentoDTO> Lista()
        {
            return Monta(Db.GetTable<FaixaDePrazoDePagamentoEntity>());
        }

        /// <summary>
        /// The band with this id, or null.
        /// </summary>
        public FaixaDePrazoDePagamentoDTO ConsultaFaixa(int idFaixa)
        {
            // Reuses Monta with a one-band filter; an unknown Id yields an empty list and so null.
            return Monta(Db.GetTable<FaixaDePrazoDePagamentoEntity>().Where(f => f.Id == idFaixa)).FirstOrDefault();
        }

        private List<FaixaDePrazoDePagamentoDTO> Monta(IQueryable<FaixaDePrazoDePagamentoEntity> query)
        {
            var faixas = query.OrderBy(f => f.ValorLimite).ThenBy(f => f.Id)
                .Select(f => new FaixaDePrazoDePagamentoDTO { Id = f.Id, TimeStamp = f.TimeStamp, ValorLimite = f.ValorLimite })
                .ToList();
            var ids = faixas.Select(f => f.Id).ToList();
            // The lookup keeps the query's order within each band, so instalments stay sorted by
            // number. An empty Id list simply matches no instalments.
            var prazos = Db.GetTable<PrazoDeFaixaDePagamentoEntity>()
                .Where(p => ids.Contains(p.IdFaixa))
                .OrderBy(p => p.NumeroDaParcela)
                .Select(p => new FaixaDePrazoDePagamentoDTO.Prazo
                {
                    Id = p.Id,
                    IdFaixa = p.IdFaixa,
                    NumeroDaParcela = p.NumeroDaParcela,
                    Percentagem = p.Percentagem,
                    DiasDePrazo = p.DiasDePrazo
                })
                .ToList()
                .ToLookup(p => p.IdFaixa);
            // A band with no instalments is absent from the lookup, and indexing the lookup then
            // returns an empty sequence, so Prazos becomes an empty list.
            foreach (var faixa in faixas)
                faixa.Prazos = prazos[faixa.Id].ToList();
            return faixas;
        }
    }
}
