/*
 * Maps the bank-account cash-movement table to MovimentacaoFinanceiraBO through the Query
 * projection. The readers add their own filters and ordering to it, so each read becomes a single
 * database query. The id look-ups try the pool first and query the database on a miss, so
 * movements dated before the pool's start day still resolve. AlteraVencimento submits on its own,
 * while deletes and updates of stored movements wait for the caller. Most lists sort by date and
 * then id, so rows with the same date keep a fixed order.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Cash movements of the bank accounts. Payments and receipts are saved by their own
    /// repositories. After CarregaPool the look-ups by id answer from memory. Saving queues a
    /// change for the caller's SubmitChanges and writes a new movement at once.
    /// </summary>
    public class MovimentacaoFinanceiraRepository : RepositoryBase, IMovimentacaoFinanceiraRepository
    {
        /// <summary>
        /// Situacao value that marks a reconciled movement; ListaMovimentacoesConciliadas filters
        /// on it.
        /// </summary>
        private const string Conciliada = "R";
        /// <summary>
        /// Origem text that marks the movement setting up a bank account's opening balance;
        /// ConsultaMovimentacaoDeSaldoInicial finds only rows whose Origem equals it.
        /// </summary>
        private const string OrigemDoSaldoInicial = "Saldo inicial";

        /// <summary>
        /// Null until CarregaPool runs, then keyed by movement Id. A later CarregaPool replaces it
        /// whole, and ExcluiMovimentacao takes ids out of it.
        /// </summary>
        private Dictionary<int, MovimentacaoFinanceiraBO> pool;

        /// <summary>
        /// A new projection is built on each read. Callers add Where and OrderBy, and LINQ to SQL
        /// turns the whole chain into one SQL query, so the filters run in the database. The BOs it
        /// yields are new objects, not the tracked entities, so changing them writes nothing until
        /// they go through SalvaMovimentacao.
        /// </summary>
        private IQueryable<MovimentacaoFinanceiraBO> Query
        {
            get
            {
                return from e in Db.GetTable<MovimentacaoFinanceiraEntity>()
                       select new MovimentacaoFinanceiraBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdContaCorrente = e.IdContaCorrente,
                           Data = e.Data,
                           DataVencimento = e.DataVencimento,
                           IdAnoAgricola = e.IdAnoAgricola,
                           NomeFavorecido = e.NomeFavorecido,
                           IdClienteFornecedor = e.IdClienteFornecedor,
                           Natureza = e.Natureza,
                           IdOperacao = e.IdOperacao,
                           NumeroDoDocumento = e.NumeroDoDocumento,
                           Valor = e.Valor,
                           Descricao = e.Descricao,
                           Situacao = e.Situacao,
                           IdConciliacaoDeSaldo = e.IdConciliacaoDeSaldo,
                           Origem = e.Origem,
                           IdEmpresa = e.IdEmpresa,
                           NumeroDoDocumentoBancario = e.NumeroDoDocumentoBancario,
                           IdContratoDeFinanciamento = e.IdContratoDeFinanciamento,
                           IdTransferencia = e.IdTransferencia,
                           CodigoDoTipoDeDocumento = e.CodigoDoTipoDeDocumento
                       };
            }
        }

        /// <summary>
        /// The movements dated from dataInicial on.
        /// </summary>
        public void CarregaPool(DateTime dataInicial)
        {
            // Runs one query and keeps every result; ToDictionary would throw if two rows shared
            // an Id.
            pool = Query.Where(m => m.Data >= dataInicial).ToDictionary(m => m.Id);
        }

        /// <summary>
        /// Null when there is no such movement.
        /// </summary>
        public MovimentacaoFinanceiraBO ConsultaMovimentacao(int idMovimentacaoFinanceira)
        {
            // Without a pool every call is a database query. A pool hit returns the object held
            // there, so every caller gets that same instance. A miss, such as a movement dated
            // before the pool's start day, falls through to the query.
            if (pool != null)
            {
                MovimentacaoFinanceiraBO encontrada;
                if (pool.TryGetValue(idMovimentacaoFinanceira, out encontrada)) return encontrada;
            }
            return Query.FirstOrDefault(m => m.Id == idMovimentacaoFinanceira);
        }

        /// <summary>
        /// The opening-balance movement of the bank account; null when its balance was never set
        /// up.
        /// </summary>
        public MovimentacaoFinanceiraBO ConsultaMovimentacaoDeSaldoInicial(int id)
        {
            // If several movements of the account carry this origin, the one with the lowest Id is
            // taken.
            return Query.Where(m => m.IdContaCorrente == id && m.Origem == OrigemDoSaldoInicial).OrderBy(m => m.Id).FirstOrDefault();
        }

        public void ExcluiMovimentacao(int idMovimentacaoFinanceira)
        {
            // Queues the deletion for the caller's SubmitChanges; an id with no row queues nothing
            // and does not throw. The pool entry goes at once, so a later ConsultaMovimentacao for
            // this id asks the database.
            var table = Db.GetTable<MovimentacaoFinanceiraEntity>();
            table.DeleteAllOnSubmit(table.Where(m => m.Id == idMovimentacaoFinanceira).ToList());
            if (pool != null) pool.Remove(idMovimentacaoFinanceira);
        }

        /// <summary>
        /// The money the financing contract brought into the bank accounts.
        /// </summary>
        public List<MovimentacaoFinanceiraBO> ListaLiberacoesDoFinanciamento(int idContrato)
        {
            // Only movements whose Natureza is exactly "ENTRADA" count, sorted by date and then
            // Id.
            return Query.Where(m => m.IdContratoDeFinanciamento == idContrato && m.Natureza == "ENTRADA").OrderBy(m => m.Data).ThenBy(m => m.Id).ToList();
        }

        public List<MovimentacaoFinanceiraBO> ListaMovimentacoesConciliadas(int idContaCorrente)
        {
            return Query.Where(m => m.IdContaCorrente == idContaCorrente && m.Situacao == Conciliada).OrderBy(m => m.Data).ThenBy(m => m.Id).ToList();
        }

        /// <summary>
        /// Every movement linked to the reconciliation, whatever its Situacao.
        /// </summary>
        public List<MovimentacaoFinanceiraBO> ListaMovimentacoesDaConciliacao(int idConciliacao)
        {
            return Query.Where(m => m.IdConciliacaoDeSaldo == idConciliacao).OrderBy(m => m.Data).ThenBy(m => m.Id).ToList();
        }

        /// <summary>
        /// The movements that paid the advances to suppliers.
        /// </summary>
        public List<MovimentacaoFinanceiraBO> ListaMovimentacoesDosAdiantamentosAFornecedores(IEnumerable<int> idsAdiantamentosFornecedorParaAtualizar)
        {
            // Materialized once, so the ids go to SQL as a parameter list; an empty sequence gives
            // an empty result.
            var ids = idsAdiantamentosFornecedorParaAtualizar.ToList();
            // Kept as a query, not loaded, so it becomes a subquery of the movements' query below
            // and both are read in one round trip. Advances with no movement are left out.
            var idsMovimentacoes = Db.GetTable<Adiantamento>().Where(a => ids.Contains(a.Id) && a.IdMovimentacaoFinanceira != null).Select(a => a.IdMovimentacaoFinanceira.Value);
            return Query.Where(m => idsMovimentacoes.Contains(m.Id)).ToList();
        }

        public List<MovimentacaoFinanceiraBO> ListaMovimentacoesIdentificadas(IEnumerable<int> idsMovimentacoes)
        {
            var ids = idsMovimentacoes.ToList();
            // The pool answers only when it holds every requested id; a single miss sends the
            // whole list to the database. Distinct matches the query path, where a repeated id
            // yields the movement once: ids 4, 4, 9 give two movements either way. The pool path
            // keeps the requested order, while the query path sets none. An empty list passes All
            // and returns an empty list.
            if (pool != null && ids.All(pool.ContainsKey)) return ids.Distinct().Select(id => pool[id]).ToList();
            return Query.Where(m => ids.Contains(m.Id)).ToList();
        }

        /// <summary>
        /// The supplier's payments of payables made through bank accounts: one line per movement.
        /// </summary>
        public List<SubstituicaoDeBaixasDTO.Pagamento> ListaPagamentosDeTitulos(int idFornecedor)
        {
            // Only a query, run inside the one below as a subquery; payments made without a
            // movement are dropped.
            var idsMovimentacoes = from pagamento in Db.GetTable<PagamentoDeTitulo>()
                                   join conta in Db.GetTable<ContaAPagar>() on pagamento.IdContaAPagar equals conta.Id
                                   where conta.IdFornecedor == idFornecedor && pagamento.IdMovimentacaoFinanceira != null
                                   select pagamento.IdMovimentacaoFinanceira.Value;

            // The movements are filtered by the id set instead of joined to the payments. This
            // keeps one row per movement even when one movement paid several of the supplier's
            // payables.
            return Db.GetTable<MovimentacaoFinanceiraEntity>()
                .Where(m => idsMovimentacoes.Contains(m.Id))
                .OrderBy(m => m.Data).ThenBy(m => m.Id)
                .Select(m => new SubstituicaoDeBaixasDTO.Pagamento
                {
                    Id = m.Id,
                    IdContaCorrente = m.IdContaCorrente,
                    Data = m.Data,
                    NumeroDoDocumento = m.NumeroDoDocumento,
                    Valor = m.Valor
                })
                .ToList();
        }

        /// <summary>
        /// Sets the due date of the movement and writes at once.
        /// </summary>
        public void AlteraVencimento(int idMovimentacaoFinanceira, DateTime dataDeVencimento)
        {
            var entity = Db.GetTable<MovimentacaoFinanceiraEntity>().FirstOrDefault(m => m.Id == idMovimentacaoFinanceira);
            // Works on the tracked entity, not a BO, and throws when the id has no row.
            if (entity == null) throw new Exception("Movimentação não encontrada!");
            entity.DataVencimento = dataDeVencimento;
            // Writes this change together with anything already queued in the same context.
            Db.SubmitChanges();
        }

        public void SalvaMovimentacao(MovimentacaoFinanceiraBO movimentacaoFinanceiraDeOrigem)
        {
            var movimentacao = movimentacaoFinanceiraDeOrigem;
            var table = Db.GetTable<MovimentacaoFinanceiraEntity>();
            MovimentacaoFinanceiraEntity entity;
            // Id 0 means a movement not yet stored.
            if (movimentacao.Id == 0)
            {
                entity = new MovimentacaoFinanceiraEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                // A stored movement must still be in the table; its TimeStamp goes to Copia with
                // the BO's before any field is changed.
                entity = table.FirstOrDefault(m => m.Id == movimentacao.Id);
                if (entity == null) throw new Exception("Movimentação não encontrada!");
                Copia(movimentacao.TimeStamp, entity.TimeStamp);
            }

            // Every column is overwritten from the BO, so a null in the BO clears the stored
            // value.
            entity.IdContaCorrente = movimentacao.IdContaCorrente;
            entity.Data = movimentacao.Data;
            entity.DataVencimento = movimentacao.DataVencimento;
            entity.IdAnoAgricola = movimentacao.IdAnoAgricola;
            entity.NomeFavorecido = movimentacao.NomeFavorecido;
            entity.IdClienteFornecedor = movimentacao.IdClienteFornecedor;
            entity.Natureza = movimentacao.Natureza;
            entity.IdOperacao = movimentacao.IdOperacao;
            entity.NumeroDoDocumento = movimentacao.NumeroDoDocumento;
            entity.Valor = movimentacao.Valor;
            entity.Descricao = movimentacao.Descricao;
            entity.Situacao = movimentacao.Situacao;
            entity.IdConciliacaoDeSaldo = movimentacao.IdConciliacaoDeSaldo;
            entity.Origem = movimentacao.Origem;
            entity.IdEmpresa = movimentacao.IdEmpresa;
            entity.NumeroDoDocumentoBancario = movimentacao.NumeroDoDocumentoBancario;
            entity.IdContratoDeFinanciamento = movimentacao.IdContratoDeFinanciamento;
            entity.IdTransferencia = movimentacao.IdTransferencia;
            entity.CodigoDoTipoDeDocumento = movimentacao.CodigoDoTipoDeDocumento;
            // Attached after the copies above, so those assignments reach no handler. Later
            // changes to the row, such as values filled in at SubmitChanges, go to the BO's
            // EntityChanged.
            entity.PropertyChanged += movimentacao.EntityChanged;
            // A new movement is written at once, in the caller's transaction: its id reaches the
            // payments, entries and transfer that the caller saves after it.
            if (movimentacao.Id == 0) Db.SubmitChanges();
        }

        public void SalvaMovimentacoes(IEnumerable<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            // Each new movement is submitted as the loop reaches it, while changes to stored ones
            // stay queued for the caller. An exception stops the loop after the earlier movements
            // were already handled.
            foreach (var movimentacao in movimentacoesFinanceiras) SalvaMovimentacao(movimentacao);
        }
    }
}
