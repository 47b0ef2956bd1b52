/*
 * Serves the chart of accounts as ContaContabilBO objects projected from the ContaContabilEntity
 * table. Reads by id or parameter and the full listing use one in-memory dictionary keyed by id,
 * filled by a single query on first use. ConsultaContaSemUsarCache and ConsultaMaiorCodigoReduzido
 * query the table directly instead. Salva and Exclui only queue inserts, updates and deletes on
 * the context, which writes them at its SubmitChanges, and both set the dictionary to null so the
 * next cached read reloads every account.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The chart of accounts. The accounts are read once and kept for the life of this repository;
    /// the "parametrized" accounts are those whose reduced code a CONTA_CONTABIL_* system parameter
    /// holds.
    /// </summary>
    public class ContaContabilRepository : RepositoryBase, IContaContabilRepository
    {
        /// <summary>
        /// All accounts keyed by Id; null until the first read through Pool, and null again after
        /// each Salva or Exclui.
        /// </summary>
        private Dictionary<int, ContaContabilBO> pool;

        /// <summary>
        /// Deferred query: nothing runs until it is enumerated, and each enumeration reads the
        /// table again.
        /// </summary>
        private IQueryable<ContaContabilBO> QueryContas
        {
            get
            {
                return from conta in Db.GetTable<ContaContabilEntity>()
                       select new ContaContabilBO
                       {
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           CodigoReduzido = conta.CodigoReduzido,
                           Classificacao = conta.Classificacao,
                           ClassificacaoDestino = conta.ClassificacaoDestino,
                           Nome = conta.Nome,
                           Natureza = conta.Natureza,
                           Grau = conta.Grau,
                           SequenciaClassificacao = conta.SequenciaClassificacao,
                           IdContaMae = conta.IdContaMae,
                           Ativa = conta.Ativa,
                           GrupoDoDRE = conta.GrupoDoDRE,
                           GrupoDeOrcamentoAgricola = conta.GrupoDeOrcamentoAgricola,
                           TipoDeCustoVariavel = conta.TipoDeCustoVariavel,
                           IdContaIRPF = conta.IdContaIRPF,
                           IdContaDaDfc = conta.IdContaDaDfc,
                           IsEbitda = conta.IsEbitda,
                           Finalidade = conta.Finalidade,
                           NivelDeAcesso = conta.NivelDeAcesso
                       };
            }
        }

        /// <summary>
        /// Loads the whole table in one query on first access; later reads reuse the same objects
        /// until pool is cleared.
        /// </summary>
        private Dictionary<int, ContaContabilBO> Pool
        {
            get { return pool ?? (pool = QueryContas.ToDictionary(c => c.Id)); }
        }

        /// <summary>
        /// Null when no account has this id.
        /// </summary>
        public ContaContabilBO ConsultaConta(int idContaContabil)
        {
            ContaContabilBO conta;
            // TryGetValue avoids the KeyNotFoundException the indexer would throw for an unknown
            // id.
            return Pool.TryGetValue(idContaContabil, out conta) ? conta : null;
        }

        public ContaContabilBO ConsultaContaSemUsarCache(int idContaContabil)
        {
            // Bypasses the pool, so the result reflects the database even when the cached copy is
            // stale, and the caller may change it without touching the pool.
            return QueryContas.FirstOrDefault(c => c.Id == idContaContabil);
        }

        /// <summary>
        /// The account whose reduced code the parameter holds; null when the parameter is empty
        /// or names no account.
        /// </summary>
        public ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro)
        {
            var codigoReduzido = new ParametroDeSistemaRepository().ValorDeParametroAsInt(nomeDoParametro);
            // A linear scan over the cached accounts; if several share a reduced code, the first
            // one the dictionary yields is returned.
            return Pool.Values.FirstOrDefault(c => c.CodigoReduzido == codigoReduzido);
        }

        /// <summary>
        /// Every CONTA_CONTABIL_* parameter that names an existing account, keyed by the
        /// parameter's name.
        /// </summary>
        public Dictionary<string, ContaContabilBO> ListaContasParametrizadas()
        {
            // Only the names are read here. Each parameter's value is fetched again inside
            // ConsultaContaParametrizada, one read per name, while the account pool is loaded just
            // once for the whole loop.
            var parametros = Db.GetTable<ParametroDeSistemaEntity>().Where(p => p.Nome.StartsWith("CONTA_CONTABIL_")).Select(p => p.Nome).ToList();

            var contas = new Dictionary<string, ContaContabilBO>();
            foreach (var nome in parametros)
            {
                var conta = ConsultaContaParametrizada(nome);
                // Parameters whose value matches no account are left out, so the result can have
                // fewer entries than parametros.
                if (conta != null) contas[nome] = conta;
            }
            return contas;
        }

        /// <summary>
        /// In the order of the classification.
        /// </summary>
        public List<ContaContabilBO> ListaContas()
        {
            // A new list on each call, but it holds the same objects as the pool, so edits to them
            // show in later cached reads.
            return Pool.Values.OrderBy(c => c.Classificacao).ToList();
        }

        /// <summary>
        /// The deepest grade defined for the chart; 0 when none is.
        /// </summary>
        public int ConsultaMaiorGrau()
        {
            return new GrauDeContaContabilRepository().ConsultaMaiorGrau();
        }

        public int ConsultaMaiorCodigoReduzido()
        {
            // The cast to int? makes Max over an empty table give null instead of throwing, and ??
            // turns that into 0; codes 5 and 12 give 12.
            return Db.GetTable<ContaContabilEntity>().Select(c => (int?)c.CodigoReduzido).Max() ?? 0;
        }

        public void Salva(IEnumerable<ContaContabilBO> contas)
        {
            // Each account is matched or queued on its own, so a missing id throws after the
            // earlier accounts are already queued.
            foreach (var conta in contas) Salva(conta);
        }

        public void Salva(ContaContabilBO conta)
        {
            var table = Db.GetTable<ContaContabilEntity>();

            if (conta.Id == 0)
            {
                var entity = new ContaContabilEntity(); adapta(conta, entity);
                // Hooking the BO's EntityChanged to the entity's PropertyChanged lets the BO hear
                // of later changes to the queued row's properties.
                table.InsertOnSubmit(entity); entity.PropertyChanged += conta.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(c => c.Id == conta.Id);
                if (entity == null) throw new Exception("Conta contábil não encontrada!");
                adapta(conta, entity);
                entity.PropertyChanged += conta.EntityChanged;
            }
            // Cleared so the next cached read reloads the table instead of serving the old values.
            pool = null;
        }

        public void Exclui(int idConta)
        {
            var table = Db.GetTable<ContaContabilEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idConta);
            if (entity == null) throw new Exception("Conta contábil não encontrada!");

            // Only queued; the row leaves the table at the context's next SubmitChanges.
            table.DeleteOnSubmit(entity);
            pool = null;
        }

        /// <summary>
        /// Copies every field except Id from the BO onto the entity, for both new and existing
        /// rows.
        /// </summary>
        private void adapta(ContaContabilBO bo, ContaContabilEntity entity)
        {
            entity.CodigoReduzido = bo.CodigoReduzido;
            entity.Classificacao = bo.Classificacao;
            entity.ClassificacaoDestino = bo.ClassificacaoDestino;
            entity.Nome = bo.Nome;
            entity.Natureza = bo.Natureza;
            entity.Grau = bo.Grau;
            entity.SequenciaClassificacao = bo.SequenciaClassificacao;
            entity.IdContaMae = bo.IdContaMae;
            entity.Ativa = bo.Ativa;
            entity.GrupoDoDRE = bo.GrupoDoDRE;
            entity.GrupoDeOrcamentoAgricola = bo.GrupoDeOrcamentoAgricola;
            entity.TipoDeCustoVariavel = bo.TipoDeCustoVariavel;
            entity.IdContaIRPF = bo.IdContaIRPF;
            entity.IdContaDaDfc = bo.IdContaDaDfc;
            entity.IsEbitda = bo.IsEbitda;
            entity.Finalidade = bo.Finalidade;
            entity.NivelDeAcesso = bo.NivelDeAcesso;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
