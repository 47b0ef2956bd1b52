/*
 * Reads feed-medication prescriptions for this partial reader. QueryPrescricoes supplies the
 * joined base rows. ListaPrescricoesDisponiveis narrows those rows in the database by feed, farm
 * and issue date. It then filters them in memory by validity and by the totals dosed so far, and
 * finally attaches each remaining prescription's medicines from a second query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    public partial class PrescricaoDeMedicamentosParaRacaoReader
    {
        /// <summary>
        /// The prescriptions of the feed for the farm still in force on the production date (issued
        /// on or before it, within their days of validity) and not yet dosed in full, oldest first,
        /// with their medicines.
        /// </summary>
        public List<PrescricaoDeMedicamentosParaRacaoDTO> ListaPrescricoesDisponiveis(int idRacao, int idGranja, DateTime dataDeProducao)
        {
            // Every date test below compares against midnight of the production date, not its time
            // of day.
            var dia = dataDeProducao.Date;
            // Only the feed, farm and issue-date tests run in the database. The validity and
            // dosed-quantity tests need per-row arithmetic and the dosing totals, so they run
            // after ToList.
            var candidatas = QueryPrescricoes.Where(p => p.Racao.Id == idRacao && p.Granja.Id == idGranja && p.DataDeEmissao <= dia).ToList();
            var ids = candidatas.Select(p => p.Id).ToList();
            // ToDictionary throws on a repeated key, so this step expects at most one statistics
            // row per prescription. A prescription with no statistics row counts as 0 dosed.
            var dosadas = QueryEstatisticasDeDosagens.Where(e => ids.Contains(e.IdPrescricao)).ToList().ToDictionary(e => e.IdPrescricao, e => e.QuantidadeDosada);

            // A prescription issued on 1 March with 10 days of validity passes through 11 March
            // inclusive. One whose dosed total has reached its feed quantity, say 500 of 500, is
            // dropped. Ties on issue date are broken by id, which gives a stable oldest-first
            // order.
            var disponiveis = candidatas
                .Where(p => p.DataDeEmissao.Date.AddDays(p.DiasDeValidade) >= dia)
                .Where(p => (dosadas.ContainsKey(p.Id) ? dosadas[p.Id] : 0m) < p.QuantidadeDeRacao)
                .OrderBy(p => p.DataDeEmissao).ThenBy(p => p.Id)
                .ToList();

            // Medicines are read only for the prescriptions that survived the filters, in one
            // query rather than one per prescription.
            var idsDisponiveis = disponiveis.Select(p => p.Id).ToList();
            // ToLookup keeps the Sequencia order within each prescription. A prescription with no
            // medicines gets an empty list, because a lookup returns an empty sequence for a
            // missing key.
            var medicamentos = QueryMedicamentosPrescritos.Where(m => idsDisponiveis.Contains(m.IdPrescricao)).OrderBy(m => m.Sequencia).ToList().ToLookup(m => m.IdPrescricao);
            foreach (var prescricao in disponiveis)
                prescricao.MedicamentosPrescritos = medicamentos[prescricao.Id].ToList();
            return disponiveis;
        }

        /// <summary>
        /// Prescriptions with the names of their feed, farm and veterinarian; medicines,
        /// attachments and dosings are loaded apart.
        /// </summary>
        private IQueryable<PrescricaoDeMedicamentosParaRacaoDTO> QueryPrescricoes
        {
            get
            {
                // All three joins are inner joins, so a prescription whose feed, farm or
                // veterinarian row is missing never appears.
                return from prescricao in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>()
                       join racao in Db.GetTable<ItemDeEstoqueEntity>() on prescricao.IdRacao equals racao.Id
                       join granja in Db.GetTable<Granja>() on prescricao.IdGranja equals granja.Id
                       join veterinario in Db.GetTable<ClienteFornecedorEntity>() on prescricao.IdVeterinario equals veterinario.Id
                       select new PrescricaoDeMedicamentosParaRacaoDTO
                       {
                           Id = prescricao.Id,
                           DataDeEmissao = prescricao.DataDeEmissao,
                           DiasDeValidade = prescricao.DiasDeValidade,
                           QuantidadeDeRacao = prescricao.QuantidadeDeRacao,
                           Racao = new GenericoVO { Id = racao.Id, Nome = racao.Nome },
                           Granja = new GenericoVO { Id = granja.Id, Nome = granja.Nome },
                           Veterinario = new GenericoVO { Id = veterinario.Id, Nome = veterinario.Nome }
                       };
            }
        }
    }
}
