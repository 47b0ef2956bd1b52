/*
 * Every public method starts from one shared query that left-joins each account to its mother
 * account and its cash-flow statement account, then narrows or orders it. The query is composed,
 * not loaded, so each method's filter, join and order reach the database with it as one statement.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the chart of accounts, with the parent account and the cash-flow account of each one.
    /// </summary>
    public class ContaContabilReader : BasicReader
    {
        /// <summary>
        /// Each read of the property builds a new query. When the mother or cash-flow account is
        /// missing, their names and the mother's classification are null and the account itself is
        /// kept.
        /// </summary>
        private IQueryable<ContaContabilDTO> QueryContas
        {
            get
            {
                return from conta in Db.GetTable<ContaContabilEntity>()
                       join mae in Db.GetTable<ContaContabilEntity>() on conta.IdContaMae equals mae.Id into maes
                       from mae in maes.DefaultIfEmpty()
                       join dfc in Db.GetTable<ContaDaDemonstracaoDeFluxoDeCaixaEntity>() on conta.IdContaDaDfc equals dfc.Id into dfcs
                       from dfc in dfcs.DefaultIfEmpty()
                       select new ContaContabilDTO
                       {
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           CodigoReduzido = conta.CodigoReduzido,
                           IdContaMae = conta.IdContaMae,
                           NomeDaContaMae = mae.Nome,
                           ClassificacaoDaContaMae = mae.Classificacao,
                           Natureza = conta.Natureza,
                           GrupoDeOrcamentoAgricola = conta.GrupoDeOrcamentoAgricola,
                           TipoDeCustoVariavel = conta.TipoDeCustoVariavel,
                           Nome = conta.Nome,
                           SequenciaClassificacao = conta.SequenciaClassificacao,
                           Grau = conta.Grau,
                           Ativa = conta.Ativa,
                           GrupoDoDRE = conta.GrupoDoDRE,
                           Classificacao = conta.Classificacao,
                           ClassificacaoDestino = conta.ClassificacaoDestino,
                           IdContaIRPF = conta.IdContaIRPF,
                           IdContaDaDfc = conta.IdContaDaDfc,
                           NomeDaContaDaDfc = dfc.Nome,
                           IsEbitda = conta.IsEbitda,
                           Finalidade = conta.Finalidade,
                           NivelDeAcesso = conta.NivelDeAcesso
                       };
            }
        }

        public List<ContaContabilDTO> ListaContas()
        {
            return QueryContas.OrderBy(c => c.Classificacao).ToList();
        }

        public ContaContabilDTO ConsultaConta(int idContaContabil)
        {
            // Null when no account has this id.
            return QueryContas.FirstOrDefault(c => c.Id == idContaContabil);
        }

        /// <summary>
        /// The accounts posted on the given side (natureza of the entry) by entries of the given
        /// origin, the most used first.
        /// </summary>
        public List<ContaContabilDTO> ListaContasFrequentes(string natureza, string origem)
        {
            // Counts, per account, the entries on the given side whose posting has the given
            // origin; the grouping runs in the database.
            var usos = from partida in Db.GetTable<PartidaContabilEntity>()
                       join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                       where partida.Natureza == natureza && lancamento.Origem == origem
                       group partida by partida.IdContaContabil into grupo
                       select new { IdConta = grupo.Key, Quantidade = grupo.Count() };
            // The inner join leaves out accounts never used this way. An account used 12 times
            // comes before one used 5 times, and equal counts fall back to classification order.
            var contas = from conta in QueryContas
                         join uso in usos on conta.Id equals uso.IdConta
                         orderby uso.Quantidade descending, conta.Classificacao
                         select conta;
            return contas.ToList();
        }

        /// <summary>
        /// The accounts that hold entries of customers or suppliers.
        /// </summary>
        public List<ContaContabilDTO> ListaContasDoRazaoDeClientesFornecedores(FiltroDoRazaoDeClienteFornecedorDTO filtro)
        {
            // Distinct ids of the accounts with at least one entry tied to a customer or supplier,
            // kept as a subquery so the filter runs in the same statement.
            var idsContas = Db.GetTable<PartidaContabilEntity>().Where(p => p.IdClienteFornecedor != null).Select(p => p.IdContaContabil).Distinct();
            return QueryContas.Where(c => idsContas.Contains(c.Id)).OrderBy(c => c.Classificacao).ToList();
        }
    }
}
