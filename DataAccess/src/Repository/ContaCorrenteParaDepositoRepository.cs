/*
 * Keeps, for each company, the bank accounts offered for deposits. Lista reads them in Id order as
 * DTOs, and Salva reconciles the stored rows with a given list, then writes the result at once
 * with its own SubmitChanges.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The bank accounts each company shows its customers for deposits.
    /// </summary>
    public class ContaCorrenteParaDepositoRepository : RepositoryBase
    {
        public List<ContaCorrenteParaDepositoDTO> Lista(int idEmpresa)
        {
            return Db.GetTable<ContaCorrenteParaDepositoEntity>()
                .Where(c => c.IdEmpresa == idEmpresa)
                .OrderBy(c => c.Id)
                .Select(c => new ContaCorrenteParaDepositoDTO { Id = c.Id, TimeStamp = c.TimeStamp, IdEmpresa = c.IdEmpresa, IdContaCorrente = c.IdContaCorrente })
                .ToList();
        }

        /// <summary>
        /// The accounts given become the company's whole list and are written at once.
        /// </summary>
        public void Salva(int idEmpresa, List<ContaCorrenteParaDepositoDTO> contas)
        {
            var table = Db.GetTable<ContaCorrenteParaDepositoEntity>();
            var existentes = table.Where(c => c.IdEmpresa == idEmpresa).ToList();
            var idsContas = contas.Select(c => c.IdContaCorrente).ToList();
            // Existing rows {1, 2} and a given list {2, 3, 3} delete 1, keep 2 and insert 3 once;
            // an empty list deletes all of the company's rows.
            table.DeleteAllOnSubmit(existentes.Where(e => !idsContas.Contains(e.IdContaCorrente)));
            var jaGravadas = existentes.Select(e => e.IdContaCorrente).ToList();
            // Only IdContaCorrente is read from the DTOs; their Id and TimeStamp are ignored.
            table.InsertAllOnSubmit(idsContas.Distinct().Where(id => !jaGravadas.Contains(id)).Select(id => new ContaCorrenteParaDepositoEntity { IdEmpresa = idEmpresa, IdContaCorrente = id }));
            Db.SubmitChanges();
        }
    }
}
