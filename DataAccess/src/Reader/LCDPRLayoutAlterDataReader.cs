/*
 * Turns the cash-book entries that LCDPRReader returns for a filter into an export layout. It
 * loads the IRPF postings of those entries with their accounts' reduced codes in one query. It
 * then pairs, in memory, each entry's debit postings with its credit postings. Entries keep the
 * order LCDPRReader gave them.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The entries of the rural cash book (LCDPR) laid out for import into an accounting system:
    /// each entry with its postings paired as debit and credit accounts (IRPF reduced codes).
    /// </summary>
    public class LCDPRLayoutAlterDataReader : BasicReader
    {
        /// <summary>
        /// Which entries appear is decided entirely by LCDPRReader.ListaItens with the same filter.
        /// </summary>
        public LCDPRLayoutAlterDataDTO Lista(FiltroDoLCDPRDTO filtro)
        {
            var itens = new LCDPRReader().ListaItens(filtro);
            // Duplicate entry ids are harmless here, since they are only used in a Contains test.
            var idsLancamentos = itens.Select(i => i.IdLancamento).ToList();
            // The account join is an inner join, so a posting with no account is dropped. Sorting
            // by posting id fixes the order in which pairs are built.
            var partidas = (from partida in Db.GetTable<PartidaIRPFEntity>()
                            join conta in Db.GetTable<ContaIRPFEntity>() on partida.IdContaIRPF equals conta.Id
                            where idsLancamentos.Contains(partida.IdLancamento)
                            orderby partida.Id
                            select new { partida.IdLancamento, partida.IdImovelRural, partida.ValorDebito, partida.ValorCredito, conta.CodigoReduzido }).ToList();
            return new LCDPRLayoutAlterDataDTO
            {
                Lancamentos = itens.Select(item =>
                {
                    // An entry with no postings ends with an empty Partidas list.
                    var doLancamento = partidas.Where(p => p.IdLancamento == item.IdLancamento).ToList();
                    // A posting with a null or zero debit is not treated as a debit. One with both
                    // a debit and a credit appears in both lists.
                    var debitos = doLancamento.Where(p => (p.ValorDebito ?? 0) != 0).ToList();
                    var creditos = doLancamento.Where(p => (p.ValorCredito ?? 0) != 0).ToList();
                    // Example: one credit C and debits D1 of 60 and D2 of 40 give two pairs, D1/C
                    // for 60 and D2/C for 40. With one debit and one credit the first branch
                    // applies and the value is the debit's. Two debits and two credits give four
                    // one-sided lines.
                    var pares = new List<LCDPRLayoutAlterDataDTO.Partida>();
                    // One side with a single posting pairs with each posting of the other side; any
                    // other shape keeps each posting on its own side.
                    if (creditos.Count == 1)
                        pares.AddRange(debitos.Select(d => partida(item, d.CodigoReduzido.ToString(), creditos[0].CodigoReduzido.ToString(), d.IdImovelRural ?? creditos[0].IdImovelRural, d.ValorDebito.Value)));
                    else if (debitos.Count == 1)
                        pares.AddRange(creditos.Select(c => partida(item, debitos[0].CodigoReduzido.ToString(), c.CodigoReduzido.ToString(), c.IdImovelRural ?? debitos[0].IdImovelRural, c.ValorCredito.Value)));
                    else
                    {
                        // The value of a one-sided line is that posting's own amount. The other
                        // account code stays null.
                        pares.AddRange(debitos.Select(d => partida(item, d.CodigoReduzido.ToString(), null, d.IdImovelRural, d.ValorDebito.Value)));
                        pares.AddRange(creditos.Select(c => partida(item, null, c.CodigoReduzido.ToString(), c.IdImovelRural, c.ValorCredito.Value)));
                    }
                    // Everything except the postings is copied from the LCDPR item unchanged.
                    return new LCDPRLayoutAlterDataDTO.Lancamento
                    {
                        IdLancamento = item.IdLancamento,
                        DataReferencia = item.DataReferencia,
                        NumeroDocumento = item.NumeroDocumento,
                        CodigoDoTipoDeDocumento = item.CodigoDoTipoDeDocumento,
                        Historico = item.Historico,
                        Partidas = pares
                    };
                }).ToList()
            };
        }

        /// <summary>
        /// Builds one exported line. The rural property comes from the posting first and falls back
        /// to the entry's. The entry type and the participant id are copied from the entry.
        /// </summary>
        private static LCDPRLayoutAlterDataDTO.Partida partida(LCDPRDTO.Item item, string debito, string credito, int? idImovelRural, decimal valor)
        {
            return new LCDPRLayoutAlterDataDTO.Partida
            {
                CodigoDaContaDebito = debito,
                CodigoDaContaCredito = credito,
                IdImovelRural = idImovelRural ?? item.IdImovelRural,
                Valor = valor,
                TipoLanc = item.TipoLanc,
                CnpjCpfDoParticipante = item.IdPartic
            };
        }
    }
}
