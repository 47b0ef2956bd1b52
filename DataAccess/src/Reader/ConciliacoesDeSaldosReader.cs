/*
 * Lists one checking account's balance reconciliations together with the account's details, newest
 * date first, and on equal dates the highest id first.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The balance reconciliations of a checking account, newest first.
    /// </summary>
    public class ConciliacoesDeSaldosReader : BasicReader
    {
        public ConciliacoesDeSaldoDTO ListaConciliacoesDaConta(int idContaCorrente)
        {
            // The inner join means a reconciliation whose account row is missing is not listed.
            // The account's fields repeat on every item.
            return new ConciliacoesDeSaldoDTO
            {
                Itens = (from conciliacao in Db.GetTable<ConciliacaoDeSaldoEntity>()
                         where conciliacao.IdContaCorrente == idContaCorrente
                         join conta in Db.GetTable<ContaCorrenteEntity>() on conciliacao.IdContaCorrente equals conta.Id
                         orderby conciliacao.Data descending, conciliacao.Id descending
                         select new ConciliacoesDeSaldoDTO.Item
                         {
                             Id = conciliacao.Id,
                             TimeStamp = conciliacao.TimeStamp,
                             IdContaCorrente = conciliacao.IdContaCorrente,
                             TipoDeConta = conta.TipoDeConta,
                             NomeDaContaCorrente = conta.Nome,
                             IdEmpresa = conta.IdEmpresa,
                             IdUnidadeDeNegocio = conta.IdUnidadeDeNegocio,
                             IdUsuario = conciliacao.IdUsuario,
                             Data = conciliacao.Data,
                             Saldo = conciliacao.Saldo
                         }).ToList()
            };
        }
    }
}
