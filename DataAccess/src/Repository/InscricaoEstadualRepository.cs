/*
 * Reads, saves and deletes state tax registrations, mapping every registration field between rows
 * and BOs, including the NFe, MDFe and CTe settings. Query holds the read mapping and adapta the
 * write mapping, so a field round-trips only if both list it. Salva inserts when Id is 0 and
 * otherwise updates the stored row. Exclui queues a delete, and every write waits for the caller
 * to submit.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// State tax registrations of the companies, with their invoice settings.
    /// </summary>
    public class InscricaoEstadualRepository : RepositoryBase, IInscricaoEstadualRepository
    {
        /// <summary>
        /// Composed, not executed, so each look-up below filters in the database and reads at most
        /// one row.
        /// </summary>
        private IQueryable<InscricaoEstadualBO> Query
        {
            get
            {
                return from e in Db.GetTable<InscricaoEstadualEntity>()
                       select new InscricaoEstadualBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Numero = e.Numero,
                           IdEmpresa = e.IdEmpresa,
                           Nome = e.Nome,
                           Ativa = e.Ativa,
                           IdEndereco = e.IdEndereco,
                           SerieNF = e.SerieNF,
                           IsNumeracaoAutomatica = e.IsNumeracaoAutomatica,
                           IsEmissaoDeNFeHabilitada = e.IsEmissaoDeNFeHabilitada,
                           AmbienteNFe = e.AmbienteNFe,
                           ModoNFe = e.ModoNFe,
                           ModoDeProcessamentoNFe = e.ModoDeProcessamentoNFe,
                           DataEHoraContingencia = e.DataEHoraContingencia,
                           PerfilEFD = e.PerfilEFD,
                           IdContabilista = e.IdContabilista,
                           PossuiDireitoCreditoIcms = e.PossuiDireitoCreditoIcms,
                           IndicadorAtividadeSped = e.IndicadorAtividadeSped,
                           SerieMDFe = e.SerieMDFe,
                           IsNumeracaoAutomaticaMDFe = e.IsNumeracaoAutomaticaMDFe,
                           AmbienteMDFe = e.AmbienteMDFe,
                           SerieCTe = e.SerieCTe,
                           IsNumeracaoAutomaticaCTe = e.IsNumeracaoAutomaticaCTe,
                           AmbienteCTe = e.AmbienteCTe,
                           ModoCTe = e.ModoCTe
                       };
            }
        }

        /// <summary>
        /// Null when there is no such inscrição estadual.
        /// </summary>
        public InscricaoEstadualBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public InscricaoEstadualBO Consulta(string numero)
        {
            // If several registrations share a number, FirstOrDefault returns one of them; with no
            // ordering, which one is not defined.
            return Query.FirstOrDefault(e => e.Numero == numero);
        }

        public void Salva(InscricaoEstadualBO bo)
        {
            var table = Db.GetTable<InscricaoEstadualEntity>();

            // Id 0 marks a new registration. Any other Id must match a stored row.
            if (bo.Id == 0)
            {
                var entity = new InscricaoEstadualEntity(); adapta(bo, entity);
                // The BO's EntityChanged is attached after queuing the insert, so it hears later
                // changes to the row.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // Throws before adapta runs, so nothing is changed or queued for a missing row.
                if (entity == null) throw new Exception("Registro de inscrição estadual não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void Exclui(int id)
        {
            var table = Db.GetTable<InscricaoEstadualEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // A missing id throws, and nothing is queued.
            if (entity == null) throw new Exception("Registro de inscrição estadual não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Id is not copied: the row's identity comes from the insert or from the look-up in Salva.
        /// </summary>
        private void adapta(InscricaoEstadualBO bo, InscricaoEstadualEntity entity)
        {
            entity.Numero = bo.Numero;
            entity.IdEmpresa = bo.IdEmpresa;
            entity.Nome = bo.Nome;
            entity.Ativa = bo.Ativa;
            entity.IdEndereco = bo.IdEndereco;
            entity.SerieNF = bo.SerieNF;
            entity.IsNumeracaoAutomatica = bo.IsNumeracaoAutomatica;
            entity.IsEmissaoDeNFeHabilitada = bo.IsEmissaoDeNFeHabilitada;
            entity.AmbienteNFe = bo.AmbienteNFe;
            entity.ModoNFe = bo.ModoNFe;
            entity.ModoDeProcessamentoNFe = bo.ModoDeProcessamentoNFe;
            entity.DataEHoraContingencia = bo.DataEHoraContingencia;
            entity.PerfilEFD = bo.PerfilEFD;
            entity.IdContabilista = bo.IdContabilista;
            entity.PossuiDireitoCreditoIcms = bo.PossuiDireitoCreditoIcms;
            entity.IndicadorAtividadeSped = bo.IndicadorAtividadeSped;
            entity.SerieMDFe = bo.SerieMDFe;
            entity.IsNumeracaoAutomaticaMDFe = bo.IsNumeracaoAutomaticaMDFe;
            entity.AmbienteMDFe = bo.AmbienteMDFe;
            entity.SerieCTe = bo.SerieCTe;
            entity.IsNumeracaoAutomaticaCTe = bo.IsNumeracaoAutomaticaCTe;
            entity.AmbienteCTe = bo.AmbienteCTe;
            entity.ModoCTe = bo.ModoCTe;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
