/*
 * Reads and writes payments of payables through Db. Reads start from one query that joins each
 * payment to its payable and, optionally, to the advance whose write-off produced it. The two
 * CarregaPool methods copy chosen payments into a dictionary by Id; until one of them runs the
 * pool is null and every look-up goes to the database. Saves and deletes are queued on Db for the
 * caller's SubmitChanges, except AlteraDataDePagamento, which submits itself.
 */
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
    /// Payments of payables, with the due date, document and supplier of the payable paid. A
    /// payment made by offsetting an advance is the one a write-off row of the advance points to
    /// (OrigemDaBaixa "Pagamento de Título"). After a CarregaPool the look-ups by id answer from
    /// memory. Saving queues the writes for the caller's SubmitChanges.
    /// </summary>
    public class PagamentoDeTituloRepository : RepositoryBase, IPagamentoDeTituloRepository, IPagamentoDeTituloParaExportacaoRepository
    {
        /// <summary>
        /// The OrigemDaBaixa value that marks an advance's write-off row as made by a payment; the
        /// query joins only advance rows with this value.
        /// </summary>
        private const string BaixaPorPagamentoDeTitulo = "Pagamento de Título";

        /// <summary>
        /// Payments by Id, filled by adicionaAoPool and pruned by ExcluiPagamentos; null until the
        /// first load.
        /// </summary>
        private Dictionary<int, PagamentoDeTituloBO> pool;

        private IQueryable<PagamentoDeTituloBO> Query
        {
            get
            {
                // The join to ContaAPagar is an inner join, so a payment whose payable is missing
                // never comes out. The advance join is a left join: with no matching advance,
                // IdAdiantamento is null. A payment that two matching advance rows point to comes
                // out once per row.
                return from e in Db.GetTable<PagamentoDeTitulo>()
                       join conta in Db.GetTable<ContaAPagar>() on e.IdContaAPagar equals conta.Id
                       join baixa in Db.GetTable<Adiantamento>().Where(a => a.OrigemDaBaixa == BaixaPorPagamentoDeTitulo) on e.Id equals baixa.IdOrigemDaBaixa into baixas
                       from baixa in baixas.DefaultIfEmpty()
                       select new PagamentoDeTituloBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdContaAPagar = e.IdContaAPagar,
                           DataPagamento = e.DataPagamento,
                           DataVencimento = conta.DataVencimento,
                           IdContaCorrente = e.IdContaCorrente,
                           FormaPagamento = e.FormaPagamento,
                           NumeroDocumento = conta.NumeroDocumento,
                           NumeroCheque = e.NumeroCheque,
                           NumeroComprovante = e.NumeroComprovante,
                           NumeroParcela = conta.NumeroParcela,
                           IdMovimentacaoFinanceira = e.IdMovimentacaoFinanceira,
                           IdAdiantamento = baixa.Id,
                           IdFornecedor = conta.IdFornecedor,
                           ValorPrincipalEmMoedaEstrangeira = e.ValorPrincipalEmMoedaEstrangeira,
                           ValorDosJurosEmMoedaEstrangeira = e.ValorDosJurosEmMoedaEstrangeira,
                           TaxaDeCambio = e.TaxaDeCambio,
                           ValorPrincipal = e.ValorPrincipal,
                           ValorDosJuros = e.ValorDosJuros,
                           ValorDaMulta = e.ValorDaMulta,
                           ValorDeOutrosAcrescimos = e.ValorDeOutrosAcrescimos,
                           ValorDaVariacaoCambial = e.ValorDaVariacaoCambial,
                           ValorDosDescontos = e.ValorDosDescontos,
                           ValorPago = e.ValorPago,
                           ValorBaixaProvisaoJuros = e.ValorBaixaProvisaoJuros,
                           IdNotificacao = e.IdNotificacao,
                           IdContratoDeFinanciamento = conta.IdContratoDeFinanciamento
                       };
            }
        }

        /// <summary>
        /// Adds to the pool the payments made by offsetting advances from dataInicial on.
        /// </summary>
        public void CarregaPoolPorAdiantamentoCompensado(DateTime dataInicial)
        {
            // The whole result is loaded and kept in memory. Loading again, or calling the other
            // Carrega method, adds to the pool, and a payment already there is replaced by the new
            // copy.
            adicionaAoPool(Query.Where(p => p.IdAdiantamento != null && p.DataPagamento >= dataInicial).ToList());
        }

        /// <summary>
        /// Adds to the pool the payments made through financial movements from dataInicial on.
        /// </summary>
        public void CarregaPoolPorMovimentacaoFinanceira(DateTime dataInicial)
        {
            adicionaAoPool(Query.Where(p => p.IdMovimentacaoFinanceira != null && p.DataPagamento >= dataInicial).ToList());
        }

        /// <summary>
        /// The payment with this id; null when there is none.
        /// </summary>
        public PagamentoDeTituloBO ConsultaPagamento(int idMovimentacao)
        {
            // A pool hit returns the pooled instance itself. A miss, or no pool yet, falls back to
            // a query on the payment Id, which gives null when there is no such row.
            if (pool != null)
            {
                PagamentoDeTituloBO encontrado;
                if (pool.TryGetValue(idMovimentacao, out encontrado)) return encontrado;
            }
            return Query.FirstOrDefault(p => p.Id == idMovimentacao);
        }

        public void ExcluiPagamento(int idOrigemDaBaixa)
        {
            ExcluiPagamentos(new[] { idOrigemDaBaixa });
        }

        public void ExcluiPagamentos(IEnumerable<int> idsPagamentos)
        {
            var ids = idsPagamentos.ToList();
            var table = Db.GetTable<PagamentoDeTitulo>();
            // The rows are loaded first because DeleteAllOnSubmit takes entities; ids with no row
            // are skipped. They leave the pool at once, though the rows go only on SubmitChanges.
            table.DeleteAllOnSubmit(table.Where(p => ids.Contains(p.Id)).ToList());
            if (pool != null) foreach (var id in ids) pool.Remove(id);
        }

        /// <summary>
        /// The payments the write-off of the advance made.
        /// </summary>
        public List<PagamentoDeTituloBO> ListaCompensacoesDoAdiantamento(int id)
        {
            if (pool != null)
            {
                var doPool = pool.Values.Where(p => p.IdAdiantamento == id).ToList();
                // Any pooled match is taken as the full answer, in the pool's enumeration order.
                // Only when the pool has none is the database queried, sorted by Id.
                if (doPool.Any()) return doPool;
            }
            return Query.Where(p => p.IdAdiantamento == id).OrderBy(p => p.Id).ToList();
        }

        public List<PagamentoDeTituloBO> ListaPagamentosDaMovimentacao(int idMovimentacaoFinanceira)
        {
            if (pool != null)
            {
                var doPool = pool.Values.Where(p => p.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).ToList();
                // Same rule as the advance look-up: pooled matches win, and the database is asked
                // only when the pool has none.
                if (doPool.Any()) return doPool;
            }
            return Query.Where(p => p.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).OrderBy(p => p.Id).ToList();
        }

        public List<PagamentoDeTituloBO> ListaPagamentosDoTitulo(int id)
        {
            // Never uses the pool; earliest payment first, with Id breaking ties on the same date.
            return Query.Where(p => p.IdContaAPagar == id).OrderBy(p => p.DataPagamento).ThenBy(p => p.Id).ToList();
        }

        /// <summary>
        /// The payments of the business unit's payables made within the period.
        /// </summary>
        public List<PagamentoDeTituloParaExportacaoBO> ListaPagamentos(int idUnidadeDeNegocio, BasicPeriodoDTO periodo)
        {
            // Builds its own join instead of Query, so the advance link and the foreign-currency
            // values are not read. Both period bounds are inclusive.
            return (from e in Db.GetTable<PagamentoDeTitulo>()
                    join conta in Db.GetTable<ContaAPagar>() on e.IdContaAPagar equals conta.Id
                    where conta.IdUnidadeDeNegocio == idUnidadeDeNegocio && e.DataPagamento >= periodo.DataInicial && e.DataPagamento <= periodo.DataFinal
                    select new PagamentoDeTituloParaExportacaoBO
                    {
                        Id = e.Id,
                        TimeStamp = e.TimeStamp,
                        IdContaAPagar = e.IdContaAPagar,
                        DataPagamento = e.DataPagamento,
                        IdContaCorrente = e.IdContaCorrente,
                        FormaPagamento = e.FormaPagamento,
                        NumeroCheque = e.NumeroCheque,
                        NumeroComprovante = e.NumeroComprovante,
                        IdMovimentacaoFinanceira = e.IdMovimentacaoFinanceira,
                        ValorPrincipal = e.ValorPrincipal,
                        ValorDosJuros = e.ValorDosJuros,
                        ValorDaMulta = e.ValorDaMulta,
                        ValorDeOutrosAcrescimos = e.ValorDeOutrosAcrescimos,
                        ValorDaVariacaoCambial = e.ValorDaVariacaoCambial,
                        ValorDosDescontos = e.ValorDosDescontos,
                        ValorPago = e.ValorPago,
                        ValorBaixaProvisaoJuros = e.ValorBaixaProvisaoJuros,
                        IdNotificacao = e.IdNotificacao
                    }).ToList();
        }

        public void SalvaPagamento(PagamentoDeTituloBO pagamento)
        {
            var table = Db.GetTable<PagamentoDeTitulo>();
            PagamentoDeTitulo entity;
            // Id 0 inserts a new row; any other Id must already exist or the method throws.
            if (pagamento.Id == 0)
            {
                entity = new PagamentoDeTitulo();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == pagamento.Id);
                if (entity == null) throw new Exception("Pagamento não encontrado!");
                // Copia gets the two timestamps only for an existing row, before any field is
                // overwritten.
                Copia(pagamento.TimeStamp, entity.TimeStamp);
            }

            // Only the payment's own columns are written. Due date, document, instalment, supplier
            // and financing contract belong to the payable, and IdAdiantamento lives on the
            // advance's write-off row.
            entity.IdContaAPagar = pagamento.IdContaAPagar;
            entity.DataPagamento = pagamento.DataPagamento;
            entity.IdContaCorrente = pagamento.IdContaCorrente;
            entity.FormaPagamento = pagamento.FormaPagamento;
            entity.NumeroCheque = pagamento.NumeroCheque;
            entity.NumeroComprovante = pagamento.NumeroComprovante;
            entity.IdMovimentacaoFinanceira = pagamento.IdMovimentacaoFinanceira;
            entity.ValorPrincipal = pagamento.ValorPrincipal;
            entity.ValorDosJuros = pagamento.ValorDosJuros;
            entity.ValorDaMulta = pagamento.ValorDaMulta;
            entity.ValorDeOutrosAcrescimos = pagamento.ValorDeOutrosAcrescimos;
            entity.ValorDaVariacaoCambial = pagamento.ValorDaVariacaoCambial;
            entity.ValorDosDescontos = pagamento.ValorDosDescontos;
            entity.ValorPago = pagamento.ValorPago;
            entity.ValorBaixaProvisaoJuros = pagamento.ValorBaixaProvisaoJuros;
            entity.IdNotificacao = pagamento.IdNotificacao;
            entity.ValorPrincipalEmMoedaEstrangeira = pagamento.ValorPrincipalEmMoedaEstrangeira;
            entity.ValorDosJurosEmMoedaEstrangeira = pagamento.ValorDosJurosEmMoedaEstrangeira;
            entity.TaxaDeCambio = pagamento.TaxaDeCambio;
            // As in the origin repository, the object is hooked to the entity's change events
            // through EntityChanged.
            entity.PropertyChanged += pagamento.EntityChanged;
        }

        public void SalvaPagamentos(IEnumerable<PagamentoDeTituloBO> pagamentosDeTitulos)
        {
            // Saved one at a time, with one query per existing payment; if one throws, the ones
            // before it stay queued.
            foreach (var pagamento in pagamentosDeTitulos) SalvaPagamento(pagamento);
        }

        /// <summary>
        /// Moves the payments of the financial movement to the new date and writes at once.
        /// </summary>
        public void AlteraDataDePagamento(int idMovimentacaoFinanceira, DateTime data)
        {
            foreach (var entity in Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).ToList())
                entity.DataPagamento = data;
            // SubmitChanges sends every change queued on Db, not just these new dates; a movement
            // with no payments still submits.
            Db.SubmitChanges();
        }

        private void adicionaAoPool(IEnumerable<PagamentoDeTituloBO> pagamentos)
        {
            if (pool == null) pool = new Dictionary<int, PagamentoDeTituloBO>();
            // Indexing instead of Add lets a repeated Id overwrite rather than throw.
            foreach (var pagamento in pagamentos) pool[pagamento.Id] = pagamento;
        }
    }
}
