using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.IRPF;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The opening balances of a company's IRPF accounts. Saving queues the writes; the caller
    /// submits.
    /// </summary>
    public class SaldoInicialIRPFRepository : RepositoryBase
    {
        /// <summary>
        /// The company's balances laid out on the IRPF chart of accounts; the reference date is the
        /// one the balances were saved with (the start of the current year when none were).
        /// </summary>
        public SaldosIniciaisIRPFContainerDTO ListaSaldos(int idEmpresa)
        {
            var saldos = (from saldo in Db.GetTable<SaldoInicialIRPFEntity>()
                          where saldo.IdEmpresa == idEmpresa
                          select new SaldoIRPFDTO
                          {
                              IdEmpresa = saldo.IdEmpresa,
                              DataDeReferencia = saldo.DataDeReferencia,
                              IdConta = saldo.IdConta,
                              ValorDebito = saldo.ValorDebito,
                              ValorCredito = saldo.ValorCredito
                          }).ToList();
            var nomeDaEmpresa = Db.GetTable<EmpresaEntity>().Where(e => e.Id == idEmpresa).Select(e => e.Nome).FirstOrDefault();
            var dataDeReferencia = saldos.Any() ? saldos.Max(s => s.DataDeReferencia) : new DateTime(DateTime.Today.Year, 1, 1);
            // The accounts reach their subordinates through their repository.
            var repositorio = new DataAccess.Context.Repositorio();
            var contas = repositorio.ContasIRPF.ListaContas();
            repositorio.Associa(contas);
            return new SaldosIniciaisIRPFFactory().CriaContainer(idEmpresa, nomeDaEmpresa, dataDeReferencia, contas, saldos);
        }

        /// <summary>
        /// Replaces the company's balances by the container's accounts that hold a debit or a credit.
        /// </summary>
        public void SalvaSaldos(SaldosIniciaisIRPFContainerDTO container)
        {
            var table = Db.GetTable<SaldoInicialIRPFEntity>();
            table.DeleteAllOnSubmit(table.Where(s => s.IdEmpresa == container.IdEmpresa).ToList());
            foreach (var saldo in container.SaldosSemHierarquia.Where(s => (s.ValorDebito ?? 0) != 0 || (s.ValorCredito ?? 0) != 0))
                table.InsertOnSubmit(new SaldoInicialIRPFEntity
                {
                    IdEmpresa = container.IdEmpresa,
                    DataDeReferencia = container.DataDeReferencia,
                    IdConta = saldo.IdConta,
                    ValorDebito = saldo.ValorDebito,
                    ValorCredito = saldo.ValorCredito
                });
        }
    }
}
