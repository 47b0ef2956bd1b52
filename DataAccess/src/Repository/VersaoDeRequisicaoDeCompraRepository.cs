/*
 * Keeps the numbered versions of each purchase requisition: it reads a requisition's highest
 * version number, and queues the insert or update of a version on the shared Db context for the
 * caller to submit.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Versions of purchase requisitions, numbered from 1 for each requisition.
    /// </summary>
    public class VersaoDeRequisicaoDeCompraRepository : RepositoryBase, IVersaoDeRequisicaoDeCompraRepository
    {
        /// <summary>
        /// The requisition's highest version number; 0 when it has none.
        /// </summary>
        public int ConsultaNumeroDaUltimaVersao(int id)
        {
            // Casting to int? lets Max return null instead of throwing when the requisition has no
            // versions, and ?? turns that into 0; e.g. versions 1, 2 and 3 give 3, so the next one
            // would be 4.
            return Db.GetTable<VersaoDeRequisicaoDeCompraEntity>().Where(v => v.IdRequisicao == id).Select(v => (int?)v.NumeroDaVersao).Max() ?? 0;
        }

        public void SalvaVersao(VersaoDeRequisicaoDeCompraBO versao)
        {
            var table = Db.GetTable<VersaoDeRequisicaoDeCompraEntity>();
            VersaoDeRequisicaoDeCompraEntity entity;

            // An Id of 0 queues a new row; any other Id must match an existing row or the method
            // throws.
            if (versao.Id == 0)
            {
                entity = new VersaoDeRequisicaoDeCompraEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(v => v.Id == versao.Id);
                if (entity == null) throw new Exception("Versão da requisição não encontrada!");
            }
            // The fields are set after InsertOnSubmit; the context still tracks the entity, so
            // these values are the ones written on submit.
            entity.IdRequisicao = versao.IdRequisicao;
            entity.NumeroDaVersao = versao.NumeroDaVersao;
            Copia(versao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += versao.EntityChanged;
        }
    }
}
