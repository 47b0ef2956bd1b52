/*
 * Keeps fixed-asset item movements through the data context and reads them through the private
 * QueryMovimentos projection. A movement is found by type and item plus either a reference date or
 * an agricultural year. Deletions and saves are only queued, so the caller's SubmitChanges writes
 * them.
 */
using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Movements of fixed-asset items (depreciation and others), each of one type for one item,
    /// for an agricultural year or for a reference date.
    /// </summary>
    public class MovimentoDeImobilizadoRepository : RepositoryBase, IMovimentoDeImobilizadoRepository
    {
        private IQueryable<MovimentoDeImobilizadoBO> QueryMovimentos
        {
            get
            {
                return from m in Db.GetTable<MovimentoDeImobilizadoEntity>()
                       select new MovimentoDeImobilizadoBO
                       {
                           Id = m.Id,
                           TimeStamp = m.TimeStamp,
                           IdItem = m.IdItem,
                           IdTipo = m.IdTipo,
                           IdUsuario = m.IdUsuario,
                           IdAnoAgricola = m.IdAnoAgricola,
                           DataDeReferencia = m.DataDeReferencia,
                           DataDoMovimento = m.DataDoMovimento,
                           Valor = m.Valor
                       };
            }
        }

        /// <summary>
        /// The item's movement of this type for the reference date; null when there is none.
        /// </summary>
        public MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, DateTime dataDeReferencia)
        {
            // The date is compared as a whole value, time of day included; among several matches
            // the lowest Id is returned.
            return QueryMovimentos.Where(m => m.IdTipo == idTipo && m.IdItem == idItemDeImobilizado && m.DataDeReferencia == dataDeReferencia).OrderBy(m => m.Id).FirstOrDefault();
        }

        /// <summary>
        /// The item's movement of this type for the agricultural year; null when there is none.
        /// </summary>
        public MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, int idAnoAgricola)
        {
            // Among several matches the lowest Id is returned.
            return QueryMovimentos.Where(m => m.IdTipo == idTipo && m.IdItem == idItemDeImobilizado && m.IdAnoAgricola == idAnoAgricola).OrderBy(m => m.Id).FirstOrDefault();
        }

        public void ExcluiMovimentos(IEnumerable<int> idsMovimentosAnteriores)
        {
            // Duplicates are removed before the IN list is built; ids without rows are skipped
            // without an error.
            var ids = idsMovimentosAnteriores.Distinct().ToList();
            var table = Db.GetTable<MovimentoDeImobilizadoEntity>();
            table.DeleteAllOnSubmit(table.Where(m => ids.Contains(m.Id)).ToList());
        }

        public void SalvaMovimentos(IEnumerable<MovimentoDeImobilizadoBO> movimentosNovos)
        {
            var table = Db.GetTable<MovimentoDeImobilizadoEntity>();
            foreach (var movimento in movimentosNovos)
            {
                MovimentoDeImobilizadoEntity entity;
                // Id 0 is a new movement, queued for insertion. Any other Id must exist, or the
                // method throws after the earlier movements of the sequence were already queued.
                if (movimento.Id == 0)
                {
                    entity = new MovimentoDeImobilizadoEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    entity = table.FirstOrDefault(m => m.Id == movimento.Id);
                    if (entity == null) throw new Exception("Movimento de imobilizado não encontrado!");
                }
                entity.IdItem = movimento.IdItem;
                entity.IdTipo = movimento.IdTipo;
                entity.IdUsuario = movimento.IdUsuario;
                entity.IdAnoAgricola = movimento.IdAnoAgricola;
                entity.DataDeReferencia = movimento.DataDeReferencia;
                entity.DataDoMovimento = movimento.DataDoMovimento;
                entity.Valor = movimento.Valor;
                // The TimeStamps go to Copia for new rows too. EntityChanged is attached last, so
                // the field copies above reach no handler.
                Copia(movimento.TimeStamp, entity.TimeStamp);
                entity.PropertyChanged += movimento.EntityChanged;
            }
        }
    }
}
