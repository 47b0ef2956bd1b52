/*
 * Lists the medicine dosings for the feed batches produced on a given day, in two steps. The first
 * query reads the dosings joined with batch, prescription, feed and farm; inner joins drop a
 * dosing whose related row is missing. The second query reads the dosed medicines of those
 * dosings. In memory, one DTO is then built per dosing, with its medicines taken from a lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the medicine dosings of the feed batches produced on one day, each with its dosed
    /// medicines.
    /// </summary>
    public class DosagemDeMedicamentosParaRacaoReader : BasicReader
    {
        public List<DosagemDeMedicamentosParaRacaoDTO> ListaDosagens(DateTime dataDeProducao)
        {
            // Midnight up to the next midnight, exclusive, so batches produced at any time of that
            // day are included.
            var inicio = dataDeProducao.Date;
            var fim = inicio.AddDays(1);
            var dosagens = (from dosagem in Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>()
                            join batelada in Db.GetTable<BateladaDeRacaoEntity>() on dosagem.IdBatelada equals batelada.Id
                            join prescricao in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>() on dosagem.IdPrescricao equals prescricao.Id
                            join racao in Db.GetTable<ItemDeEstoqueEntity>() on dosagem.IdRacao equals racao.Id
                            join granja in Db.GetTable<Granja>() on dosagem.IdGranja equals granja.Id
                            where batelada.DataDeProducao >= inicio && batelada.DataDeProducao < fim
                            orderby batelada.NumeroDaBatelada
                            select new { dosagem, batelada.NumeroDaBatelada, prescricao.DataDeEmissao, NomeDaRacao = racao.Nome, NomeDaGranja = granja.Nome }).ToList();

            // The ids found by the first query limit the second; when none are found, the second
            // query matches nothing.
            var idsDosagens = dosagens.Select(d => d.dosagem.Id).ToList();
            // ToLookup runs the query. Within each dosing the medicines keep the sort by name.
            var medicamentos = (from medicamento in Db.GetTable<MedicamentoDosadoParaRacaoEntity>()
                                join item in Db.GetTable<ItemDeEstoqueEntity>() on medicamento.IdMedicamento equals item.Id
                                where idsDosagens.Contains(medicamento.IdDosagem)
                                orderby item.Nome
                                select new DosagemDeMedicamentosParaRacaoDTO.MedicamentoDosadoDTO
                                {
                                    Id = medicamento.Id,
                                    IdDosagem = medicamento.IdDosagem,
                                    Medicamento = new DosagemDeMedicamentosParaRacaoDTO.ItemDeEstoqueDTO { Id = item.Id, Nome = item.Nome },
                                    DoseMgPorKgPV = medicamento.DoseMgPorKgPV,
                                    InclusaoKgPorTon = medicamento.InclusaoKgPorTon,
                                    InclusaoKgTotal = medicamento.InclusaoKgTotal,
                                    InclusaoEfetivaKgTotal = medicamento.InclusaoEfetivaKgTotal
                                }).ToLookup(m => m.IdDosagem);

            // The dosings keep their batch-number order, and a dosing with no medicines gets an
            // empty list from the lookup.
            return dosagens.Select(d => new DosagemDeMedicamentosParaRacaoDTO
            {
                Id = d.dosagem.Id,
                TimeStamp = d.dosagem.TimeStamp,
                Prescricao = new DosagemDeMedicamentosParaRacaoDTO.PrescricaoDTO { Id = d.dosagem.IdPrescricao, DataDeEmissao = d.DataDeEmissao },
                Batelada = new DosagemDeMedicamentosParaRacaoDTO.BateladaDTO { Id = d.dosagem.IdBatelada, Numero = d.NumeroDaBatelada, QuantidadeDeRacao = d.dosagem.QuantidadeDeRacaoDaBatelada },
                Racao = new DosagemDeMedicamentosParaRacaoDTO.ItemDeEstoqueDTO { Id = d.dosagem.IdRacao, Nome = d.NomeDaRacao },
                Granja = new DosagemDeMedicamentosParaRacaoDTO.GranjaDTO { Id = d.dosagem.IdGranja, Nome = d.NomeDaGranja },
                MedicamentosDosados = medicamentos[d.dosagem.Id].ToList()
            }).ToList();
        }
    }
}
