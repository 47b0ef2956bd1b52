/*
 * Builds the cash-flow filter list by joining each filter to its owning user, copying the user's
 * name onto the filter and attaching its items, and removes a filter by id. Lookup by name and
 * deletion go through the same data context from WorkingUnit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using Domain.entity;
using Infra.TypeExtension;

namespace BusinessObjects.manager
{
    public class FiltrosDeFluxoDeCaixaManager
    {
        public List<FiltroDeFluxoDeCaixaEntity> Lista()
        {
            var db = WorkingUnit.GetDb();

            var filtros = db.GetTable<FiltroDeFluxoDeCaixaEntity>();
            var usuarios = db.GetTable<DataAccess.Entity.UsuarioEntity>();
            // Inner join, so a filter whose IdUsuario matches no user is left out of the result.
            // ToList runs the join once, before the loop.
            var query = (from filtro in filtros
                         join usuario in usuarios on filtro.IdUsuario equals usuario.Id
                         select new { filtro, usuario }).ToList();

            // Deferred query: it is not run here but once per filter inside the loop.
            var itens = from item in db.GetTable<ItemDeFiltroDeFluxoDeCaixa>()
                        select item;

            var retorno = new List<FiltroDeFluxoDeCaixaEntity>();
            foreach (var row in query)
            {
                row.filtro.NomeDoUsuario = row.usuario.Nome;
                var item = row.filtro;
                // Items come back ordered by Classe, then IdObjeto, one item query per filter.
                item.Itens = itens.Where(i => i.IdFiltro == row.filtro.Id).OrderBy(i => i.Classe).ThenBy(i => i.IdObjeto).ToList();
                retorno.Add(row.filtro);
            }
            return retorno;
        }

        public FiltroDeFluxoDeCaixaEntity Consulta(string nome)
        {
            // Loads every filter and filters in memory. Returns null when no name matches, and
            // SingleOrDefault throws if two filters share the name.
            return Lista().Where(filtro => filtro.Nome == nome).SingleOrDefault();
        }

        public void Exclui(int idFiltro)
        {
            var db = WorkingUnit.GetDb();
            // Single throws if no filter has this id, so nothing is deleted in that case.
            var filtro = (from f in db.GetTable<FiltroDeFluxoDeCaixaEntity>().Cast<FiltroDeFluxoDeCaixaEntity>() where f.Id == idFiltro select f).Single();
            db.GetTable<FiltroDeFluxoDeCaixaEntity>().DeleteOnSubmit(filtro);
            db.SubmitChanges();
        }

    }
}
