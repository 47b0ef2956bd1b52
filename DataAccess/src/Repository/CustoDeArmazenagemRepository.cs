/*
 * Stores storage costs per fortnight for a storage place and stock item. Query projects each cost
 * row and, through a correlated subquery, finds the stock movement of origin "Custo quebra
 * técnica" that points back to the cost. Both ListaCustos overloads sort by year, then month, then
 * fortnight number. ExcluiCustos and SalvaCustos only queue deletes, inserts and updates on the
 * cost table. IdMovimentoQuebraTecnica is read here but never written back.
 */
using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Storage costs by fortnight of an item in a storage place. The table keeps no link to the
    /// technical-loss stock movement: it is the movement the cost originated ("Custo quebra
    /// técnica", IdOrigem the cost). Saving queues the writes; the caller submits.
    /// </summary>
    public class CustoDeArmazenagemRepository : RepositoryBase, ICustoDeArmazenagemRepository
    {
        /// <summary>
        /// This must equal the Origem text stored on the movements. Any other text leaves
        /// IdMovimentoQuebraTecnica null.
        /// </summary>
        private const string origemQuebraTecnica = "Custo quebra técnica";

        private IQueryable<CustoDeArmazenagemBO> Query
        {
            get
            {
                // movimentos is a queryable table, so the subquery becomes part of the same SQL
                // statement rather than a separate query per cost.
                var movimentos = Db.GetTable<Domain.entity.MovimentoDeEstoque>();
                return from c in Db.GetTable<CustoDeArmazenagemEntity>()
                       select new CustoDeArmazenagemBO
                       {
                           Id = c.Id,
                           TimeStamp = c.TimeStamp,
                           IdLocalDeArmazenagem = c.IdLocalDeArmazenagem,
                           IdItemDeEstoque = c.IdItemDeEstoque,
                           Ano = c.Ano,
                           Mes = c.Mes,
                           NumeroDaQuinzena = c.Quinzena,
                           Entradas = c.Entradas,
                           Saidas = c.Saidas,
                           Estoque = c.Estoque,
                           BaseDeCalculo = c.BaseDeCalculo,
                           QuebraTecnica = c.QuebraTecnica,
                           CustoRecepcao = c.CustoRecepcao,
                           RetencaoRecepcao = c.RetencaoRecepcao,
                           CustoArmazenagem = c.CustoArmazenagem,
                           IdMovimentoQuebraTecnica = movimentos.Where(m => m.Origem == origemQuebraTecnica && m.IdOrigem == c.Id).Max(m => (int?)m.Id)
                       };
            }
        }

        public void ExcluiCustos(IEnumerable<int> idsCustos)
        {
            // The ids are read into a list once, so Contains can become a list comparison in SQL.
            var ids = idsCustos.ToList();
            var table = Db.GetTable<CustoDeArmazenagemEntity>();
            // The rows are loaded first because DeleteAllOnSubmit takes entities. Ids with no row
            // are silently skipped.
            table.DeleteAllOnSubmit(table.Where(c => ids.Contains(c.Id)).ToList());
        }

        public List<CustoDeArmazenagemBO> ListaCustos(IEnumerable<int> idsCustos)
        {
            var ids = idsCustos.ToList();
            // This sort yields chronological order: fortnight 2 of a month comes before fortnight
            // 1 of the next month.
            return Query.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Ano).ThenBy(c => c.Mes).ThenBy(c => c.NumeroDaQuinzena).ToList();
        }

        public List<CustoDeArmazenagemBO> ListaCustos(int idLocalDeArmazenagem, int idItemDeEstoque)
        {
            return Query.Where(c => c.IdLocalDeArmazenagem == idLocalDeArmazenagem && c.IdItemDeEstoque == idItemDeEstoque)
                .OrderBy(c => c.Ano).ThenBy(c => c.Mes).ThenBy(c => c.NumeroDaQuinzena).ToList();
        }

        public void SalvaCustos(IEnumerable<CustoDeArmazenagemBO> custos)
        {
            var table = Db.GetTable<CustoDeArmazenagemEntity>();
            foreach (var custo in custos)
            {
                CustoDeArmazenagemEntity entity;
                // Id 0 creates and queues a new row. Its fields are filled after it has been
                // queued.
                if (custo.Id == 0)
                {
                    entity = new CustoDeArmazenagemEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    entity = table.FirstOrDefault(c => c.Id == custo.Id);
                    // Throwing here leaves the costs handled earlier in the loop already queued or
                    // modified in the context.
                    if (entity == null) throw new Exception("Custo de armazenagem não encontrado!");
                }
                entity.IdLocalDeArmazenagem = custo.IdLocalDeArmazenagem;
                entity.IdItemDeEstoque = custo.IdItemDeEstoque;
                entity.Ano = custo.Ano;
                entity.Mes = custo.Mes;
                // The business object's NumeroDaQuinzena is stored in the column Quinzena.
                entity.Quinzena = custo.NumeroDaQuinzena;
                entity.Entradas = custo.Entradas;
                entity.Saidas = custo.Saidas;
                entity.Estoque = custo.Estoque;
                entity.BaseDeCalculo = custo.BaseDeCalculo;
                entity.QuebraTecnica = custo.QuebraTecnica;
                entity.CustoRecepcao = custo.CustoRecepcao;
                entity.RetencaoRecepcao = custo.RetencaoRecepcao;
                entity.CustoArmazenagem = custo.CustoArmazenagem;
                Copia(custo.TimeStamp, entity.TimeStamp);
                entity.PropertyChanged += custo.EntityChanged;
            }
        }
    }
}
