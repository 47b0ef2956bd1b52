using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Base of repositories and readers: gives the data context of the current working unit.
    /// </summary>
    public abstract class RepositoryBase
    {
        protected AppDataContext Db { get { return WorkingUnit.GetDb(); } }

        /// <summary>
        /// Customers and suppliers for lists and look-ups, with the names of their accounts; the
        /// tax id is the CNPJ of a company and the CPF of a person.
        /// </summary>
        protected IQueryable<ClienteFornecedorProxy> QueryClientesFornecedores
        {
            get
            {
                return from clienteFornecedor in Db.GetTable<ClienteFornecedorEntity>()
                       join contaCliente in Db.GetTable<ContaContabilEntity>() on clienteFornecedor.IdContaCliente equals contaCliente.Id into contasCliente
                       from contaCliente in contasCliente.DefaultIfEmpty()
                       join contaFornecedor in Db.GetTable<ContaContabilEntity>() on clienteFornecedor.IdContaFornecedor equals contaFornecedor.Id into contasFornecedor
                       from contaFornecedor in contasFornecedor.DefaultIfEmpty()
                       select new ClienteFornecedorProxy
                       {
                           Id = clienteFornecedor.Id,
                           TimeStamp = clienteFornecedor.TimeStamp,
                           Nome = clienteFornecedor.Nome,
                           NomeFantasia = clienteFornecedor.NomeFantasia,
                           CpfCnpj = clienteFornecedor.Juridica ? clienteFornecedor.Cnpj : clienteFornecedor.Cpf,
                           IdContaContabilCliente = clienteFornecedor.IdContaCliente,
                           IdContaContabilFornecedor = clienteFornecedor.IdContaFornecedor,
                           NomeContaContabilCliente = contaCliente.Nome,
                           NomeContaContabilFornecedor = contaFornecedor.Nome,
                           Telefone = clienteFornecedor.Telefone,
                           Email = clienteFornecedor.Email,
                           Situacao = clienteFornecedor.Ativo ? "Ativo" : "Inativo",
                           IsCliente = clienteFornecedor.IsCliente,
                           IsAtivo = clienteFornecedor.Ativo
                       };
            }
        }

        /// <summary>
        /// The key of a new row of a table whose key the database does not generate: one after the
        /// highest stored or already queued for insert in this unit of work.
        /// </summary>
        protected int ProximoId<T>() where T : BasicEntity
        {
            var naFila = Db.GetChangeSet().Inserts.OfType<T>().Select(e => e.Id).DefaultIfEmpty().Max();
            return System.Math.Max(Db.GetTable<T>().Max(e => (int?)e.Id) ?? 0, naFila) + 1;
        }

        /// <summary>
        /// Copies the version bytes of the BO into the entity's array, so the update is checked
        /// against the version the caller read; nothing happens when either side is null.
        /// </summary>
        protected static void Copia(byte[] source, byte[] destination)
        {
            if (source == null || destination == null)
                return;

            System.Buffer.BlockCopy(source, 0, destination, 0, System.Math.Min(source.Length, destination.Length));
        }
    }
}
