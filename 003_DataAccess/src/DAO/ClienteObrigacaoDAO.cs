using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ClienteObrigacaoDAO : GenericDAO<ClienteObrigacao>
    {
        public List<ClienteObrigacao> Lista()
        {
            return WorkingUnit.GetDb().GetTable<ClienteObrigacao>().ToList();
        }

        public List<ClienteObrigacao> Lista(int idObrigacao)
        {
            return WorkingUnit.GetDb().GetTable<ClienteObrigacao>().Where(c => c.IdObrigacao == idObrigacao).ToList();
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
