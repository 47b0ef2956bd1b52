using DataAccess.Context;
using DataTransfer.Proxy;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class FazendaDAO : GenericDAO<Fazenda>
    {
        /// <summary>
        /// Null when no farm has this id.
        /// </summary>
        public Fazenda Consulta(int idFazenda)
        {
            return WorkingUnit.GetDb().GetTable<Fazenda>().FirstOrDefault(f => f.Id == idFazenda);
        }

        public List<Fazenda> Lista()
        {
            return WorkingUnit.GetDb().GetTable<Fazenda>().OrderBy(f => f.Nome).ToList();
        }

        public List<Fazenda> Lista(int idEmpresa)
        {
            return WorkingUnit.GetDb().GetTable<Fazenda>().Where(f => f.IdEmpresa == idEmpresa).OrderBy(f => f.Nome).ToList();
        }

        /// <summary>
        /// Ativa is stored as 1 for active farms.
        /// </summary>
        public List<FazendaProxy> ListaFazendasAtivas()
        {
            return WorkingUnit.GetDb().GetTable<Fazenda>().Where(f => f.Ativa == 1).OrderBy(f => f.Nome).Select(f => new FazendaProxy { Id = f.Id, Nome = f.Nome }).ToList();
        }

        /// <summary>
        /// Inserts a new farm (Id 0) or writes the changes of an existing one, and submits.
        /// </summary>
        public Fazenda Salva(Fazenda fazenda)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, fazenda);
            db.SubmitChanges();
            return fazenda;
        }

        public void Exclui(int idFazenda)
        {
            var fazenda = Consulta(idFazenda);
            if (fazenda == null) throw new Exception("Fazenda não encontrada!");

            var db = WorkingUnit.GetDb();
            Remove(db, fazenda);
            db.SubmitChanges();
        }
    }
}
