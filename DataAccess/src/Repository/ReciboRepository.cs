/*
 * Reads and writes ReciboEntity rows. consultaOuInclui serves both save methods: for Id 0 it
 * queues a new row, otherwise it loads the stored one, and the caller then copies the fields and
 * version onto it. Salva subscribes the BO's EntityChanged to the entity, whereas SalvaRecibo
 * forwards only Id and TimeStamp back to the DTO. No method here submits.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Receipts, each issued for one origin record (Origem, IdOrigem).
    /// </summary>
    public class ReciboRepository : RepositoryBase, IReciboRepository
    {
        /// <summary>
        /// The origin's receipt; null when it has none.
        /// </summary>
        public ReciboBO ConsultaRecibo(string origem, int idOrigem)
        {
            // When several receipts share an origin, ordering by Id returns the lowest. For
            // example, Ids 12 and 8 for the same origin give 8.
            return (from r in Db.GetTable<ReciboEntity>()
                    where r.Origem == origem && r.IdOrigem == idOrigem
                    orderby r.Id
                    select new ReciboBO
                    {
                        Id = r.Id,
                        TimeStamp = r.TimeStamp,
                        DataDeEmissao = r.DataDeEmissao,
                        Valor = r.Valor,
                        Origem = r.Origem,
                        IdOrigem = r.IdOrigem,
                        Texto = r.Texto,
                        IdFornecedor = r.IdFornecedor
                    }).FirstOrDefault();
        }

        public void ExcluiRecibo(int idRecibo)
        {
            var table = Db.GetTable<ReciboEntity>();
            var entity = table.FirstOrDefault(r => r.Id == idRecibo);
            // A missing receipt throws before anything is queued.
            if (entity == null) throw new Exception("Recibo não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void IncluiRecibos(IEnumerable<ReciboBO> recibos)
        {
            // Each receipt goes through Salva, so one with a non-zero Id is updated rather than
            // added.
            foreach (var recibo in recibos) Salva(recibo);
        }

        public void Salva(ReciboBO recibo)
        {
            var entity = consultaOuInclui(recibo.Id);
            entity.DataDeEmissao = recibo.DataDeEmissao;
            entity.Valor = recibo.Valor;
            entity.Origem = recibo.Origem;
            entity.IdOrigem = recibo.IdOrigem;
            entity.Texto = recibo.Texto;
            entity.IdFornecedor = recibo.IdFornecedor;
            Copia(recibo.TimeStamp, entity.TimeStamp);
            // The BO subscribes after the fields are set, so these assignments do not reach it.
            entity.PropertyChanged += recibo.EntityChanged;
        }

        /// <summary>
        /// Saves the receipt as the DTO gives it; after the submit the DTO holds its Id and version.
        /// </summary>
        public void SalvaRecibo(ReciboDTO recibo)
        {
            var entity = consultaOuInclui(recibo.Id);
            entity.DataDeEmissao = recibo.DataDeEmissao;
            entity.Valor = recibo.Valor;
            entity.Origem = recibo.Origem;
            entity.IdOrigem = recibo.IdOrigem;
            entity.Texto = recibo.Texto;
            entity.IdFornecedor = recibo.IdFornecedor;
            Copia(recibo.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += (sender, e) =>
            {
                // The property names are compared as strings, so they must match the entity's
                // property names exactly. Changes to any other property are ignored.
                if (e.PropertyName == "Id") recibo.Id = entity.Id;
                else if (e.PropertyName == "TimeStamp") recibo.TimeStamp = entity.TimeStamp;
            };
        }

        private ReciboEntity consultaOuInclui(int idRecibo)
        {
            var table = Db.GetTable<ReciboEntity>();
            // Id 0 queues a new row and returns it at once. Its Id is known only after the submit.
            if (idRecibo == 0)
            {
                var novo = new ReciboEntity();
                table.InsertOnSubmit(novo);
                return novo;
            }
            var entity = table.FirstOrDefault(r => r.Id == idRecibo);
            if (entity == null) throw new Exception("Recibo não encontrado!");
            return entity;
        }
    }
}
