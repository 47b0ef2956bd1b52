/*
 * Reads, deletes and saves payment-term bands and their numbered instalments. Both reads go
 * through Monta, which loads the bands and then all their instalments in one more query, attaching
 * them band by band. SalvaFaixa reconciles the stored instalments with the BO by Id, deleting any
 * the BO no longer holds. All writes wait for the caller's SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payment-term bands with their instalments. Saving and deleting queue the writes for the
    /// caller's SubmitChanges.
    /// </summary>
    public class FaixaDePrazoDePagamentoRepository : RepositoryBase, IFaixaDePrazoDePagamentoRepository
    {
        /// <summary>
        /// The band with its instalments in order, or null.
        /// </summary>
        public FaixaDePrazoDePagamentoBO ConsultaFaixa(int idFaixa)
        {
            // At most one band has this id, so FirstOrDefault yields it or null.
            return Monta(Db.GetTable<FaixaDePrazoDePagamentoEntity>().Where(f => f.Id == idFaixa)).FirstOrDefault();
        }

        public void ExcluiFaixa(int idFaixa)
        {
            var prazos = Db.GetTable<PrazoDeFaixaDePagamentoEntity>();
            // The band's instalments are queued for deletion before the band itself. When no band
            // has this id, the method throws.
            prazos.DeleteAllOnSubmit(prazos.Where(p => p.IdFaixa == idFaixa).ToList());
            var faixas = Db.GetTable<FaixaDePrazoDePagamentoEntity>();
            var faixa = faixas.FirstOrDefault(f => f.Id == idFaixa);
            if (faixa == null) throw new Exception("Faixa de prazo de pagamento não encontrada!");
            faixas.DeleteOnSubmit(faixa);
        }

        /// <summary>
        /// All bands by limit value.
        /// </summary>
        public List<FaixaDePrazoDePagamentoBO> Lista()
        {
            // Bands come ordered by limit value, with ties broken by Id.
            return Monta(Db.GetTable<FaixaDePrazoDePagamentoEntity>());
        }

        /// <summary>
        /// Inserts or updates the band and its instalments; instalments no longer in the band are
        /// deleted.
        /// </summary>
        public void SalvaFaixa(FaixaDePrazoDePagamentoBO faixa)
        {
            var faixas = Db.GetTable<FaixaDePrazoDePagamentoEntity>();
            FaixaDePrazoDePagamentoEntity entity;
            if (faixa.Id == 0)
            {
                entity = new FaixaDePrazoDePagamentoEntity();
                faixas.InsertOnSubmit(entity);
            }
            else
            {
                entity = faixas.FirstOrDefault(f => f.Id == faixa.Id);
                // A non-zero Id that no longer exists is an error rather than a new insert.
                if (entity == null) throw new Exception("Faixa de prazo de pagamento não encontrada!");
            }
            entity.ValorLimite = faixa.ValorLimite;
            Copia(faixa.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += faixa.EntityChanged;

            var prazos = Db.GetTable<PrazoDeFaixaDePagamentoEntity>();
            // Holds the stored instalments keyed by Id. Matched ones are removed in the loop, so
            // the remainder is what the BO dropped.
            var gravados = faixa.Id == 0 ? new Dictionary<int, PrazoDeFaixaDePagamentoEntity>() : prazos.Where(p => p.IdFaixa == faixa.Id).ToDictionary(p => p.Id);
            foreach (var prazo in faixa.Prazos)
            {
                PrazoDeFaixaDePagamentoEntity linha;
                // Example: stored instalments 10 and 11, and BO instalments 10 and 0. Instalment
                // 10 is updated, 0 is inserted and 11 is deleted after the loop.
                if (prazo.Id == 0 || !gravados.TryGetValue(prazo.Id, out linha))
                {
                    linha = new PrazoDeFaixaDePagamentoEntity();
                    prazos.InsertOnSubmit(linha);
                }
                else
                {
                    gravados.Remove(prazo.Id);
                }
                // For a new band this is 0 until the handler below replaces it with the generated
                // Id.
                linha.IdFaixa = faixa.Id;
                linha.NumeroDaParcela = prazo.NumeroDaParcela;
                linha.Percentagem = prazo.Percentagem;
                linha.DiasDePrazo = prazo.DiasDePrazo;
                Copia(prazo.TimeStamp, linha.TimeStamp);

                // A new band gets its Id only when inserted; its instalments follow it.
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") registro.IdFaixa = entity.Id; };
                linha.PropertyChanged += prazo.EntityChanged;
            }
            if (gravados.Any()) prazos.DeleteAllOnSubmit(gravados.Values);
        }

        private List<FaixaDePrazoDePagamentoBO> Monta(IQueryable<FaixaDePrazoDePagamentoEntity> query)
        {
            // Ordering by Id after ValorLimite gives bands with the same limit a fixed order.
            var faixas = query.OrderBy(f => f.ValorLimite).ThenBy(f => f.Id).ToList();
            var ids = faixas.Select(f => f.Id).ToList();
            // One query fetches all the bands' instalments in instalment-number order. It is
            // materialized and grouped by band, and a band with no instalments gets an empty group
            // from the lookup.
            var prazos = Db.GetTable<PrazoDeFaixaDePagamentoEntity>().Where(p => ids.Contains(p.IdFaixa)).OrderBy(p => p.NumeroDaParcela).ToList().ToLookup(p => p.IdFaixa);
            return faixas.Select(f =>
            {
                var faixa = new FaixaDePrazoDePagamentoBO { Id = f.Id, TimeStamp = f.TimeStamp, ValorLimite = f.ValorLimite };
                faixa.AdicionaPrazos(prazos[f.Id].Select(p => new FaixaDePrazoDePagamentoBO.Prazo
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    IdFaixa = p.IdFaixa,
                    NumeroDaParcela = p.NumeroDaParcela,
                    Percentagem = p.Percentagem,
                    DiasDePrazo = p.DiasDePrazo
                }));
                return faixa;
            }).ToList();
        }
    }
}
