/*
 * Queues inserts, updates and deletes of breeding records tied to a weighing/vaccination, all on
 * the Db context from RepositoryBase for the caller to submit. Saving copies each BO's fields onto
 * a new or looked-up row and attaches the BO's EntityChanged handler to it.
 */
using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Breedings (coberturas) of the animals, recorded at a weighing/vaccination. Writes are
    /// queued for the caller's SubmitChanges.
    /// </summary>
    public class CoberturaRepository : RepositoryBase, ICoberturaRepository
    {
        public void ExcluiCoberturasDaPesagemVacinacao(int idPesagemVacinacao)
        {
            var coberturas = Db.GetTable<CoberturaEntity>();
            // All breedings with this IdPesagemVacinacao are queued for deletion. When there are
            // none, nothing happens and no error is raised.
            coberturas.DeleteAllOnSubmit(coberturas.Where(c => c.IdPesagemVacinacao == idPesagemVacinacao).ToList());
        }

        /// <summary> Adds the new breedings and updates the known ones. </summary>
        public void SalvaCoberturas(IEnumerable<CoberturaBO> coberturas)
        {
            var tabela = Db.GetTable<CoberturaEntity>();
            foreach (var cobertura in coberturas)
            {
                CoberturaEntity entity;
                // Id 0 gets a new row. A non-zero Id that has no row throws, which stops the loop
                // while breedings already handled in it stay queued.
                if (cobertura.Id == 0)
                {
                    entity = new CoberturaEntity();
                    tabela.InsertOnSubmit(entity);
                }
                else
                {
                    entity = tabela.FirstOrDefault(c => c.Id == cobertura.Id);
                    if (entity == null) throw new Exception("Cobertura não encontrada!");
                }
                entity.IdAnimal = cobertura.IdAnimal;
                entity.DataDaCobertura = cobertura.DataDaCobertura;
                entity.NomeDoTouro = cobertura.NomeDoTouro;
                entity.IdPesagemVacinacao = cobertura.IdPesagemVacinacao;
                Copia(cobertura.TimeStamp, entity.TimeStamp);
                // The handler is attached after the copy, so the BO only hears changes the row
                // raises later.
                entity.PropertyChanged += cobertura.EntityChanged;
            }
        }
    }
}
