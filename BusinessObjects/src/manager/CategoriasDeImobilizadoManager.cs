/*
 * Reads and writes CategoriaDeImobilizado rows through the data context returned by
 * WorkingUnit.GetDb(). Each public static method creates a new manager instance and forwards to a
 * private instance method. That method gets the context and runs a LINQ to SQL query or change,
 * calling SubmitChanges for writes.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using Domain.entity;

namespace BusinessObjects.manager
{
    public class CategoriasDeImobilizadoManager
    {
        public static IEnumerable<CategoriaDeImobilizado> GetCategorias()
        {
            return new CategoriasDeImobilizadoManager().getCategorias();
        }

        public static CategoriaDeImobilizado GetCategoria(int idCategoria)
        {
            return new CategoriasDeImobilizadoManager().getCategoria(idCategoria);
        }

        public static CategoriaDeImobilizado PostCategoria(CategoriaDeImobilizado categoria)
        {
            return new CategoriasDeImobilizadoManager().postCategoria(categoria);
        }

        public static void DeleteCategoria(CategoriaDeImobilizado categoria)
        {
            new CategoriasDeImobilizadoManager().deleteCategoria(categoria);
        }

        private IEnumerable<CategoriaDeImobilizado> getCategorias()
        {
            AppDataContext db = WorkingUnit.GetDb();

            // Sorted by Nome. ToList runs the query here, so callers get a materialized list
            // rather than a deferred query over the context.
            var categorias = db.GetTable<CategoriaDeImobilizado>().OrderBy(categoria => categoria.Nome);
           
            return categorias.ToList();
        }

        private CategoriaDeImobilizado getCategoria(int idCategoria)
        {
            AppDataContext db = WorkingUnit.GetDb();

            var query = (from categoria in db.GetTable<CategoriaDeImobilizado>().Cast<CategoriaDeImobilizado>()
                         where categoria.Id == idCategoria
                         select categoria);

            // Returns null when no row has the given Id.
            return query.FirstOrDefault();
        }

        private CategoriaDeImobilizado postCategoria(CategoriaDeImobilizado categoria)
        {
            AppDataContext db = WorkingUnit.GetDb();

            // Id 0 marks a new category, which is inserted. Any other Id is attached as modified,
            // so SubmitChanges issues an update for the existing row.
            if (categoria.Id == 0)
                db.GetTable<CategoriaDeImobilizado>().InsertOnSubmit(categoria);
            else
                db.GetTable<CategoriaDeImobilizado>().Attach(categoria, true);

            db.SubmitChanges();

            // The same instance that was passed in is returned; it is not re-read from the
            // database.
            return categoria;
        }

        private void deleteCategoria(CategoriaDeImobilizado categoria)
        {
            AppDataContext db = WorkingUnit.GetDb();

            // The passed entity is not tracked by this context, and DeleteOnSubmit rejects
            // untracked entities, so it is attached first.
            db.GetTable<CategoriaDeImobilizado>().Attach(categoria);
            db.GetTable<CategoriaDeImobilizado>().DeleteOnSubmit(categoria);

            db.SubmitChanges();
        }
    }
}
