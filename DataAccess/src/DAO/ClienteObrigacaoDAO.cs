using DataAccess.Context;
using DataAccess.Entity;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ClienteObrigacaoDAO : GenericDAO<ClienteObrigacao>
    {
        public List<ClienteObrigacao> Lista()
        {
            return comNomes(WorkingUnit.GetDb().GetTable<ClienteObrigacao>().ToList());
        }

        public List<ClienteObrigacao> Lista(int idObrigacao)
        {
            return comNomes(WorkingUnit.GetDb().GetTable<ClienteObrigacao>().Where(c => c.IdObrigacao == idObrigacao).ToList());
        }

        /// <summary>
        /// The links with their clients' names, which the obligation's screen and the notices show.
        /// </summary>
        private static List<ClienteObrigacao> comNomes(List<ClienteObrigacao> lista)
        {
            var ids = lista.Select(c => c.IdCliente).Distinct().ToList();
            var nomes = WorkingUnit.GetDb().GetTable<ClienteFornecedorEntity>().Where(c => ids.Contains(c.Id)).ToDictionary(c => c.Id, c => c.Nome);
            foreach (var cliente in lista)
                cliente.NomeDoCliente = nomes.ContainsKey(cliente.IdCliente) ? nomes[cliente.IdCliente] : null;
            return lista;
        }

        /// <summary>
        /// The obligation's client links become exactly the given ones: each is tied to the
        /// obligation, and stored links absent from the list are deleted.
        /// </summary>
        public void Salva(IEnumerable<ClienteObrigacao> clientes, int idObrigacao)
        {
            var db = WorkingUnit.GetDb();
            var lista = clientes.ToList();
            var mantidos = lista.Where(c => c.Id != 0).Select(c => c.Id).ToList();
            var removidos = db.GetTable<ClienteObrigacao>().Where(c => c.IdObrigacao == idObrigacao && !mantidos.Contains(c.Id)).ToList();
            db.GetTable<ClienteObrigacao>().DeleteAllOnSubmit(removidos);

            foreach (var cliente in lista)
            {
                cliente.IdObrigacao = idObrigacao;
                Grava(db, cliente);
            }
            db.SubmitChanges();
        }
    }
}
