/*
 * One query reads the open orders sorted by number. Three more queries then read the fields,
 * inputs and records belonging to those order ids. Each set is grouped in memory by order id, and
 * the loop attaches the groups to their orders. The orders must be read first, because their ids
 * limit every child query.
 */
using System.Linq;
using DataAccess.Entity;
using MobileDataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The open service orders ("Em Aberto"), with their fields, inputs and records, for the
    /// mobile app.
    /// </summary>
    public class OrdensDeServicosMDTOReader : BasicReader
    {
        public OrdensDeServicosMDTO ListaOrdens()
        {
            // This is an exact match on the stored situation text, so any other spelling or
            // situation is left out.
            var ordens = (from ordem in Db.GetTable<OrdemDeServicoEntity>()
                          where ordem.Situacao == "Em Aberto"
                          orderby ordem.Numero
                          select new OrdensDeServicosMDTO.Ordem
                          {
                              Id = ordem.Id,
                              Numero = ordem.Numero,
                              DataDeEmissao = ordem.DataDeEmissao,
                              DataExecucaoInicial = ordem.DataExecucaoInicial,
                              DataExecucaoFinal = ordem.DataExecucaoFinal,
                              IdAnoAgricola = ordem.IdAnoAgricola,
                              Safra = ordem.Safra,
                              IdFazenda = ordem.IdFazenda,
                              IdCultura = ordem.IdCultura,
                              IdOperacaoAgricola = ordem.IdOperacaoAgricola,
                              Situacao = ordem.Situacao,
                              AreaTotal = ordem.AreaTotal
                          }).ToList();
            var ids = ordens.Select(o => o.Id).ToList();

            // Fields are sorted by sequence before grouping, and each order keeps that order. The
            // anonymous pair carries the order id, which the field DTO itself lacks, so the rows
            // can be grouped.
            var lavouras = Db.GetTable<LavouraDeOrdemDeServicoEntity>().Where(l => ids.Contains(l.IdOrdemDeServico)).OrderBy(l => l.Sequencia)
                .Select(l => new { l.IdOrdemDeServico, Lavoura = new OrdensDeServicosMDTO.Lavoura { IdLavoura = l.IdLavoura, Area = l.Area, Sequencia = l.Sequencia } })
                .ToList().ToLookup(l => l.IdOrdemDeServico, l => l.Lavoura);
            // Inputs are sorted by sequence, like the fields, so an order's list follows its entry
            // sequence.
            var insumos = Db.GetTable<InsumoDeOrdemDeServicoEntity>().Where(i => ids.Contains(i.IdOrdemDeServico)).OrderBy(i => i.Sequencia)
                .Select(i => new
                {
                    i.IdOrdemDeServico,
                    Insumo = new OrdensDeServicosMDTO.Insumo
                    {
                        IdItemDeEstoque = i.IdItemDeEstoque,
                        DosePorHectare = i.DosePorHectare,
                        QuantidadeTotal = i.QuantidadeTotal,
                        QuantidadeRetirada = i.QuantidadeRetirada,
                        QuantidadeDevolvida = i.QuantidadeDevolvida
                    }
                }).ToList().ToLookup(i => i.IdOrdemDeServico, i => i.Insumo);
            // Records are sorted by start time, so each order's records run from earliest to
            // latest.
            var apontamentos = Db.GetTable<ApontamentoDeOrdemDeServicoEntity>().Where(a => ids.Contains(a.IdOrdemDeServico)).OrderBy(a => a.DataEHoraInicio)
                .Select(a => new
                {
                    a.IdOrdemDeServico,
                    Apontamento = new OrdensDeServicosMDTO.Apontamento
                    {
                        IdApontamento = a.Id,
                        DataEHoraInicio = a.DataEHoraInicio,
                        DataEHoraTermino = a.DataEHoraTermino,
                        IdLavoura = a.IdLavoura,
                        IdOperador = a.IdOperador,
                        IdMaquina = a.IdMaquina,
                        IdImplemento1 = a.IdImplemento1,
                        IdImplemento2 = a.IdImplemento2,
                        HorimetroInicial = a.HorimetroInicial,
                        HorimetroFinal = a.HorimetroFinal,
                        HorasTrabalhadas = a.HorasTrabalhadas,
                        AreaRealizada = a.AreaRealizada,
                        PercentagemRealizada = a.PercentagemRealizada,
                        IdCombustivel = a.IdCombustivel,
                        IdLocalDeAbastecimento = a.IdLocalDeAbastecimento,
                        QuantidadeDeCombustivel = a.QuantidadeDeCombustivel,
                        Observacoes = a.Observacoes
                    }
                }).ToList().ToLookup(a => a.IdOrdemDeServico, a => a.Apontamento);

            // The lookup indexer returns an empty sequence for an order with no rows, so all three
            // lists are non-null.
            foreach (var ordem in ordens)
            {
                ordem.Lavouras = lavouras[ordem.Id].ToList();
                ordem.Insumos = insumos[ordem.Id].ToList();
                ordem.Apontamentos = apontamentos[ordem.Id].ToList();
            }
            return new OrdensDeServicosMDTO { Ordens = ordens };
        }
    }
}
