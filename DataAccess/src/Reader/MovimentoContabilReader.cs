using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Debit and credit totals of the ledger lines (forecasts left out), per account.
    /// </summary>
    public class MovimentoContabilReader : BasicReader, IMovimentoContabilReader
    {
        /// <summary>
        /// The totals of each result account (one with a DRE group) of the company in the farming
        /// year, leaving out the year's own closing entry, to be closed.
        /// </summary>
        public List<MovimentoContabilDTO> ListaMovimentosParaEncerramento(AnoAgricolaBO ano, int idEmpresa)
        {
            var idAno = ano.Id;
            return (from partida in Db.GetTable<PartidaContabilEntity>()
                    join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                    join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                    where lancamento.IdEmpresa == idEmpresa && lancamento.IdAnoAgricola == idAno &&
                          lancamento.Origem != "EncerramentoDeExercicio" && !partida.IsPrevisao &&
                          conta.GrupoDoDRE != null && conta.GrupoDoDRE != ""
                    group partida by new { conta.Id, conta.CodigoReduzido, conta.Nome } into partidas
                    orderby partidas.Key.CodigoReduzido
                    select new MovimentoContabilDTO
                    {
                        IdConta = partidas.Key.Id,
                        CodigoReduzidoDaConta = partidas.Key.CodigoReduzido,
                        NomeDaConta = partidas.Key.Nome,
                        ValorDebito = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : 0m),
                        ValorCredito = partidas.Sum(p => p.Natureza == "CREDITO" ? p.Valor : 0m)
                    }).ToList();
        }

        /// <summary>
        /// The totals of one account of the company in the farming year, per calendar year of the
        /// entries (the balance-sheet year).
        /// </summary>
        public List<MovimentoContabilDTO> ListaMovimentosPorAnoDeBalanco(int idContaContabil, int idEmpresa, int idAnoAgricola)
        {
            return (from partida in Db.GetTable<PartidaContabilEntity>()
                    join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                    join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                    where partida.IdContaContabil == idContaContabil && lancamento.IdEmpresa == idEmpresa &&
                          lancamento.IdAnoAgricola == idAnoAgricola && !partida.IsPrevisao
                    group partida by new { conta.Id, conta.CodigoReduzido, conta.Nome, lancamento.DataReferencia.Year } into partidas
                    orderby partidas.Key.Year
                    select new MovimentoContabilDTO
                    {
                        IdConta = partidas.Key.Id,
                        CodigoReduzidoDaConta = partidas.Key.CodigoReduzido,
                        NomeDaConta = partidas.Key.Nome,
                        AnoDeBalanco = partidas.Key.Year,
                        ValorDebito = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : 0m),
                        ValorCredito = partidas.Sum(p => p.Natureza == "CREDITO" ? p.Valor : 0m)
                    }).ToList();
        }
    }
}
