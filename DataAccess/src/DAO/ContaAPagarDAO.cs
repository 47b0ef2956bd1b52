using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace DataAccess.DAO
{
    public class ContaAPagarDAO : GenericDAO<ContaAPagar>
    {
        /// <summary>
        /// Null when there is no such payable.
        /// </summary>
        public ContaAPagar Consulta(int idContaAPagar)
        {
            return WorkingUnit.GetDb().GetTable<ContaAPagar>().FirstOrDefault(c => c.Id == idContaAPagar);
        }

        public List<ContaAPagar> Lista(IEnumerable<int> idsContasAPagar)
        {
            var ids = idsContasAPagar.ToList();
            return WorkingUnit.GetDb().GetTable<ContaAPagar>().Where(c => ids.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// The payables raised by one origin record, by due date.
        /// </summary>
        public IEnumerable<ContaAPagar> Lista(string origem, int idOrigem)
        {
            return WorkingUnit.GetDb().GetTable<ContaAPagar>().Where(c => c.Origem == origem && c.IdOrigem == idOrigem).OrderBy(c => c.DataVencimento).ThenBy(c => c.Id);
        }

        /// <summary>
        /// The payables settled by the payments of one financial movement.
        /// </summary>
        public List<ContaAPagar> ListaContasPagas(int idMovimentacaoFinanceira)
        {
            var db = WorkingUnit.GetDb();
            var idsContas = db.GetTable<PagamentoDeTitulo>().Where(p => p.IdMovimentacaoFinanceira == idMovimentacaoFinanceira).Select(p => p.IdContaAPagar);
            return db.GetTable<ContaAPagar>().Where(c => idsContas.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// True when the financial movement paid more than one title at once.
        /// </summary>
        public bool IsPagamentoConsolidado(int idMovimentacaoFinanceira)
        {
            return WorkingUnit.GetDb().GetTable<PagamentoDeTitulo>().Count(p => p.IdMovimentacaoFinanceira == idMovimentacaoFinanceira) > 1;
        }

        /// <summary>
        /// False when another payable of the supplier already has this document number.
        /// </summary>
        public bool Unica(DataContext db, int idContaAPagar, int idFornecedor, string numeroDocumento)
        {
            return !db.GetTable<ContaAPagar>().Any(c => c.Id != idContaAPagar && c.IdFornecedor == idFornecedor && c.NumeroDocumento == numeroDocumento);
        }

        /// <summary>
        /// False when another payable of the supplier already has this document and instalment
        /// number.
        /// </summary>
        public bool Unica(DataContext db, int idContaAPagar, int idFornecedor, string numeroDocumento, string numeroParcela)
        {
            return !db.GetTable<ContaAPagar>().Any(c => c.Id != idContaAPagar && c.IdFornecedor == idFornecedor && c.NumeroDocumento == numeroDocumento && c.NumeroParcela == numeroParcela);
        }

        /// <summary>
        /// The supplier's payables whose principal is not yet wholly linked to supplier invoices,
        /// each with SaldoAIntegrar set to the part still free, by due date.
        /// </summary>
        public List<ContaAPagar> ListaContasAIntegrar(DataContext db, int idFornecedor)
        {
            var contas = (from conta in db.GetTable<ContaAPagar>()
                          where conta.IdFornecedor == idFornecedor
                          let valorIntegrado = db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>().Where(i => i.TipoDeIntegracao == "CONTA A PAGAR" && i.IdObjeto == conta.Id).Sum(i => (decimal?)i.Valor) ?? 0
                          where conta.ValorPrincipal > valorIntegrado
                          orderby conta.DataVencimento, conta.Id
                          select new { conta, valorIntegrado }).ToList();

            foreach (var item in contas) item.conta.SaldoAIntegrar = item.conta.ValorPrincipal - item.valorIntegrado;
            return contas.Select(item => item.conta).ToList();
        }

        public ContaAPagar Salva(ContaAPagar contaAPagar)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, contaAPagar);
            db.SubmitChanges();
            return contaAPagar;
        }
    }
}
