/*
 * Exports one company's accounting entries for a period as fixed-width text lines in the
 * ExportacaoContabilDTO. Exporta reads the MAPEAR_CONTAS_CONTABEIS_PARA_EXPORTACAO parameter into
 * a field, and both line builders read that field to choose between the destination and the normal
 * classification, so Exporta must set it before they run. Entries come from two queries, their
 * lines are loaded in one call and grouped by entry, and each entry passes a set of filters before
 * it is written as one or more lines.
 */
using PartidaContabil = Domain.entity.PartidaContabil;
using LancamentoContabilEntity = DataAccess.Entity.LancamentoContabilEntity;
using PartidaContabilDAO = DataAccess.DAO.PartidaContabilDAO;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using DataAccess.Context;
using DataAccess.Repository;
using DataAccess.Entity;
using DataAccess.DAO;
using Domain.interfaces;
using Domain.ContabilidadeGerencial;

namespace BusinessObjects.exportador
{
    public class ExportadorDeLancamentosContabeisDalnovio
    {
        private bool utilizarMapeamentoDeContas;
        public ExportacaoContabilDTO Exporta(ExportacaoContabilDTO exportacao)
        {
            var db = WorkingUnit.GetDb();
            exportacao.Lancamentos = new List<string>();
            exportacao.NumeroDeLancamentos = 0;
            exportacao.ValorTotal = decimal.Zero;
            utilizarMapeamentoDeContas = new DataAccess.Repository.ParametroDeSistemaRepository().ValorDeParametroAsBool("MAPEAR_CONTAS_CONTABEIS_PARA_EXPORTACAO");

            // Entries from MovimentacaoFinanceira and RecebimentoDeTitulo are selected directly.
            // Adiantamento entries are joined to their Adiantamento through IdOrigem and kept only
            // for the types Baixa and Dinheiro.
            var lancamentos = db.GetTable<LancamentoContabilEntity>()
                .Where(lancamento =>
                    lancamento.IdEmpresa == exportacao.IdEmpresa &&
                    lancamento.DataReferencia >= exportacao.DataInicial &&
                    lancamento.DataReferencia <= exportacao.DataFinal &&
                    (
                        lancamento.Origem == "MovimentacaoFinanceira" ||
                        lancamento.Origem == "RecebimentoDeTitulo"
                    )
                );

            var lancamentosAdiantamentos = db.GetTable<LancamentoContabilEntity>()
                .Join(db.GetTable<Domain.entity.Adiantamento>(), lancamento => lancamento.IdOrigem, adiantamento => adiantamento.Id, (lancamento, adiantamento) => new { lancamento, adiantamento })
                .Where(h => h.lancamento.IdEmpresa == exportacao.IdEmpresa &&
                    h.lancamento.DataReferencia >= exportacao.DataInicial &&
                    h.lancamento.DataReferencia <= exportacao.DataFinal &&
                    h.lancamento.Origem == "Adiantamento" &&
                    (
                        h.adiantamento.Tipo == "Baixa" ||
                        h.adiantamento.Tipo == "Dinheiro"
                    ))
                .Select(h => h.lancamento);

            // Union drops entries that appear in both queries, and the combined list is ordered by
            // date only.
            var lista = lancamentos
                .Union(lancamentosAdiantamentos)
                .OrderBy(l => l.DataReferencia)
                .ToList();

            var idsLancamentos = lista.Select(l => l.Id).ToList();
            var partidas = new PartidaContabilDAO().Lista(idsLancamentos);
            var lookupPartidas = partidas.ToLookup(partida => partida.IdLancamento);

            // An entry is skipped in any of these cases: it has no lines; none of its lines uses
            // an account in IdsContasContabeis; mapping is on and any line lacks a destination
            // classification; it is a forecast; or its origin is Rateio or RateioPorCapacidade.
            foreach (var lancamento in lista)
            {
                var partidas2 = lookupPartidas[lancamento.Id].ToList();

                if (!partidas2.Any())
                    continue;

                var temContaConectora = partidas2.Where(p => exportacao.IdsContasContabeis.Contains(p.IdContaContabil));
                if (!temContaConectora.Any())
                    continue;

                if (utilizarMapeamentoDeContas)
                {
                    var semClasseDeDestino = partidas2.Where(p => string.IsNullOrEmpty(p.ClassificacaoDaContaContabilDeDestino));
                    if (semClasseDeDestino.Any())
                        continue;
                }

                if (lancamento.IsPrevisao)
                    continue;

                if (lancamento.Origem == "Rateio" || lancamento.Origem=="RateioPorCapacidade") continue;

                // ValorTotal grows by the entry's value once, however many lines the entry
                // produces. An entry with exactly two lines becomes one line naming both accounts.
                // Any other count gives one line per partida, with the other account left blank.
                exportacao.ValorTotal += lancamento.Valor;

                if (partidas2.Count == 2)
                    exportacao.Lancamentos.Add(montaPartidaDobrada(lancamento, partidas2, exportacao));
                else
                    foreach (var partida in partidas2)
                        exportacao.Lancamentos.Add(montaPartidaSimples(lancamento, partida, exportacao));
            }

            return exportacao;
        }

        /// <summary>
        /// Uses the same 271-character layout as the IRPF export. The counter is incremented first,
        /// so the index starts at 1. The debit is whichever of the two lines has DEBITO, the credit
        /// is the one with CREDITO, and the value is the entry's total.
        /// </summary>
        private string montaPartidaDobrada(LancamentoContabilEntity lancamento, List<PartidaContabil> partidas, ExportacaoContabilDTO exportacao)
        {
            exportacao.NumeroDeLancamentos += 1;
            var debito = partidas[0].Natureza == "DEBITO" ? partidas[0] : partidas[1];
            var credito = partidas[0].Natureza == "CREDITO" ? partidas[0] : partidas[1];
            var data = lancamento.DataReferencia.ToString("ddMM");
            // With mapping on, the destination classification is used; Exporta has already skipped
            // entries that lack it. Dots are removed and the result is left-padded to 16.
            var contaDebito = utilizarMapeamentoDeContas ? debito.ClassificacaoDaContaContabilDeDestino.Replace(".", "").PadLeft(16) : debito.ClassificacaoDaContaContabil.Replace(".", "").PadLeft(16);
            var contaCredito = utilizarMapeamentoDeContas ? credito.ClassificacaoDaContaContabilDeDestino.Replace(".", "").PadLeft(16) : credito.ClassificacaoDaContaContabil.Replace(".", "").PadLeft(16);
            var consts = new string(' ', 20);
            var historicos = lancamento.Historico.Truncate(150).PadRight(150);
            var valor = lancamento.Valor.ToString("0.00").PadLeft(14);
            // A null document number becomes empty; at most 20 characters are kept, padded to 20.
            var documento = (lancamento.NumeroDocumento ?? "").Truncate(20).PadRight(20);
            var indicie = exportacao.NumeroDeLancamentos.ToString("000000000000000000000000000000");

            var partida = string.Empty;
            partida += data;
            partida += contaDebito;
            partida += contaCredito;
            partida += consts;
            partida += historicos;
            partida += valor;
            partida += "0";
            partida += documento;
            partida += indicie;

            return partida;
        }

        /// <summary>
        /// Writes a single line. Its account goes in the debit or credit column according to
        /// Natureza, the other column is 16 spaces, and the value is the line's own amount, not the
        /// entry's.
        /// </summary>
        private string montaPartidaSimples(LancamentoContabilEntity lancamento, PartidaContabil partida, ExportacaoContabilDTO exportacao)
        {
            exportacao.NumeroDeLancamentos += 1;
            var data = lancamento.DataReferencia.ToString("ddMM");
            var conta = utilizarMapeamentoDeContas ? partida.ClassificacaoDaContaContabilDeDestino.Replace(".", "").PadLeft(16) : partida.ClassificacaoDaContaContabil.Replace(".", "").PadLeft(16);
            var conaDebito = partida.Natureza == "DEBITO" ? conta : new string(' ', 16);
            var contaCredito = partida.Natureza == "CREDITO" ? conta : new string(' ', 16);
            var consts = new string(' ', 20);
            var historicos = lancamento.Historico.Truncate(150).PadRight(150);
            var valor = partida.Valor.ToString("0.00").PadLeft(14);
            var documento = (lancamento.NumeroDocumento ?? "").Truncate(20).PadRight(20);
            var indicie = exportacao.NumeroDeLancamentos.ToString("000000000000000000000000000000");

            var sql = string.Empty;
            sql += data;
            sql += conaDebito;
            sql += contaCredito;
            sql += consts;
            sql += historicos;
            sql += valor;
            sql += "0";
            sql += documento;
            sql += indicie;

            return sql;
        }
    }
}
