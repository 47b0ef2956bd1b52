/*
 * Builds the ledger book. It chooses a list of ledger account ids, orders them by classification,
 * and calls RazaoContabilReader.Lista once per account with the filter's period and companies.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class LivroRazaoReader : BasicReader
    {
        /// <summary>
        /// The ledger (RazaoContabilReader, forecasts left out) of each chosen account, of every
        /// account that has postings when none is chosen, in classification order.
        /// </summary>
        public LivroRazaoDTO ListaLivroRazao(FiltroDoLivroRazaoDTO filtro)
        {
            // A null list of companies is passed on as empty.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // With no accounts chosen, every account used by any posting is taken, of any date or
            // company, so some ledgers may have nothing in the period.
            var idsContas = filtro.IdsContas != null && filtro.IdsContas.Any()
                ? filtro.IdsContas
                : Db.GetTable<PartidaContabilEntity>().Select(p => p.IdContaContabil).Distinct().ToList();
            // Ids that match no account are dropped, and the rest are sorted by classification.
            var contas = Db.GetTable<ContaContabilEntity>().Where(c => idsContas.Contains(c.Id)).OrderBy(c => c.Classificacao).Select(c => c.Id).ToList();
            var reader = new RazaoContabilReader();
            // Razoes follows the account order, one query per account.
            return new LivroRazaoDTO
            {
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                IncluirTermosDeAberturaEEncerramento = filtro.IncluirTermosDeAberturaEEncerramento,
                Razoes = contas.Select(idConta => reader.Lista(new FiltroDoRazaoContabilDTO
                {
                    IdContaContabil = idConta,
                    DataInicial = filtro.DataInicial,
                    DataFinal = filtro.DataFinal,
                    IdsEmpresas = idsEmpresas
                })).ToList()
            };
        }
    }
}
