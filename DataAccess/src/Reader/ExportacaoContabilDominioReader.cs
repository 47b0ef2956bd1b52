/*
 * Turns a company's accounting postings for a date range into semicolon-separated text lines and
 * totals for the Domínio platform. One database query joins, filters and orders the postings. The
 * rows are then formatted in memory and counted and summed from that same list, so the totals
 * match the lines.
 */
using DataAccess.Entity;
using DataTransfer.Command;
using DataTransfer.DTO;
using System.Globalization;
using System.Linq;

namespace DataAccess.Reader
{
    public class ExportacaoContabilDominioReader : BasicReader
    {
        /// <summary>
        /// The company's entries of the period (forecasts and opening balances left out) as lines for
        /// the Domínio platform, one per posting: date;debit account;credit account;value;history,
        /// the accounts by reduced code. NumeroDeLancamentos counts the entries, ValorTotal sums the
        /// debits.
        /// </summary>
        public ExportacaoContabilDTO Exporta(ExportacaoContabilDominioCommand command)
        {
            // The upper bound is an exclusive midnight after the final day: a DataFinal of day D
            // at 15:00 becomes D+1 at 00:00, so every entry on day D, at any hour, is kept.
            var dataFinal = command.DataFinal.Date.AddDays(1);
            // Inner joins drop any posting whose entry or account row is missing. Ordering by
            // date, entry and posting keeps each entry's postings together in the output.
            var partidas = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                            join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                            where lancamento.IdEmpresa == command.IdEmpresa && lancamento.DataReferencia >= command.DataInicial.Date
                                  && lancamento.DataReferencia < dataFinal && !lancamento.IsPrevisao && !partida.IsPrevisao
                                  && lancamento.Origem != "ImplantacaoDeSaldo"
                            orderby lancamento.DataReferencia, lancamento.Id, partida.Id
                            select new
                            {
                                IdLancamento = lancamento.Id,
                                lancamento.DataReferencia,
                                HistoricoDoLancamento = lancamento.Historico,
                                partida.Historico,
                                partida.Natureza,
                                partida.Valor,
                                conta.CodigoReduzido
                            }).ToList();

            // With the invariant culture the value uses a dot whatever the server's culture, as
            // 1234.5 giving 1234.50.
            var cultura = CultureInfo.InvariantCulture;
            // Each posting fills only the debit or the credit column with its account's reduced
            // code and leaves the other empty. The posting's own history is used, or the entry's
            // when it is blank. Line breaks become spaces and semicolons become commas, so every
            // line keeps exactly five fields.
            var linhas = partidas.Select(p => string.Join(";",
                p.DataReferencia.ToString("dd/MM/yyyy", cultura),
                p.Natureza == "DEBITO" ? p.CodigoReduzido.ToString(cultura) : "",
                p.Natureza == "CREDITO" ? p.CodigoReduzido.ToString(cultura) : "",
                p.Valor.ToString("0.00", cultura),
                ((string.IsNullOrEmpty(p.Historico) ? p.HistoricoDoLancamento : p.Historico) ?? "").Replace('\n', ' ').Replace('\r', ' ').Replace(';', ','))).ToList();

            return new ExportacaoContabilDTO
            {
                IdEmpresa = command.IdEmpresa,
                DataInicial = command.DataInicial,
                DataFinal = command.DataFinal,
                DataDeRealizacao = System.DateTime.Today,
                SistemaDeContabilidade = "DOMÍNIO",
                NumeroDeLancamentos = partidas.Select(p => p.IdLancamento).Distinct().Count(),
                ValorTotal = partidas.Where(p => p.Natureza == "DEBITO").Sum(p => p.Valor),
                Lancamentos = linhas
            };
        }
    }
}
