/*
 * Reads and writes maintenances scheduled for fixed assets. Query maps each stored row to a
 * ManutencaoAgendadaBO and backs the look-up and both lists of pending maintenances. The save and
 * delete methods route single items and collections through salva and exclui, which queue changes
 * on the table without submitting them.
 */
using DataAccess.Entity;
using Domain.Frota;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Maintenances scheduled for the fixed assets; one is still to come until it is carried out (a date, hour meter or odometer reading is entered). Saving queues the writes for the caller's SubmitChanges.
    /// </summary>
    public class ManutencaoAgendadaRepository : RepositoryBase, IManutencaoAgendadaRepository
    {
        /// <summary>
        /// Because it stays IQueryable, the Where and OrderBy added by the callers become part of
        /// the query.
        /// </summary>
        private IQueryable<ManutencaoAgendadaBO> Query
        {
            get
            {
                return from e in Db.GetTable<ManutencaoAgendadaEntity>()
                       select new ManutencaoAgendadaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdRegra = e.IdRegra,
                           IdItemDeImobilizado = e.IdItemDeImobilizado,
                           IdTipoDeManutencao = e.IdTipoDeManutencao,
                           TipoDeCiclo = e.TipoDeCiclo,
                           HorimetroPrevisto = e.HorimetroPrevisto,
                           KmPrevisto = e.KmPrevisto,
                           DataPrevista = e.DataPrevista,
                           HorimetroRealizado = e.HorimetroRealizado,
                           KmRealizado = e.KmRealizado,
                           DataRealizada = e.DataRealizada,
                           Observacoes = e.Observacoes
                       };
            }
        }

        /// <summary>
        /// Null when there is no such maintenance.
        /// </summary>
        public ManutencaoAgendadaBO ConsultaManutencao(int idManutencaoAgendada)
        {
            return Query.FirstOrDefault(m => m.Id == idManutencaoAgendada);
        }

        /// <summary>
        /// The highest id given so far; 0 when there is none.
        /// </summary>
        public int ConsultaUltimoId()
        {
            // The cast to int? makes Max over an empty table return null instead of throwing, and
            // ?? turns that into 0.
            return Db.GetTable<ManutencaoAgendadaEntity>().Select(m => (int?)m.Id).Max() ?? 0;
        }

        public void ExcluiManutencoes(IEnumerable<int> idsManutencoes)
        {
            exclui(idsManutencoes);
        }

        /// <summary>
        /// The rule's maintenances not carried out yet.
        /// </summary>
        public List<ManutencaoAgendadaBO> ListaManutencoesFuturas(int idRegraDeManutencao)
        {
            // Pending means none of the three realised values is set, so filling any one of them
            // drops the maintenance from this list. Results are ordered by Id.
            return Query.Where(m => m.IdRegra == idRegraDeManutencao && m.DataRealizada == null && m.HorimetroRealizado == null && m.KmRealizado == null)
                .OrderBy(m => m.Id).ToList();
        }

        /// <summary>
        /// Every maintenance not carried out yet.
        /// </summary>
        public List<ManutencaoAgendadaBO> ListaManutencoesFuturas()
        {
            // Ordered by asset first, then by Id within each asset, so each asset's maintenances
            // come together.
            return Query.Where(m => m.DataRealizada == null && m.HorimetroRealizado == null && m.KmRealizado == null)
                .OrderBy(m => m.IdItemDeImobilizado).ThenBy(m => m.Id).ToList();
        }

        public void SalvaManutencao(ManutencaoAgendadaBO manutencaoAgendada)
        {
            salva(manutencaoAgendada);
        }

        public void SalvaManutencoes(IEnumerable<ManutencaoAgendadaBO> manutencoesAgendadas)
        {
            // Each item is looked up and queued on its own. If one throws, the ones before it stay
            // queued.
            foreach (var manutencao in manutencoesAgendadas) salva(manutencao);
        }

        private void salva(ManutencaoAgendadaBO bo)
        {
            var table = Db.GetTable<ManutencaoAgendadaEntity>();
            ManutencaoAgendadaEntity entity;
            // Id 0 queues an insert. Any other id must be stored, or the method throws.
            if (bo.Id == 0)
            {
                entity = new ManutencaoAgendadaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Manutenção agendada não encontrada!");
                // The timestamp goes through Copia only for a stored row; a new entity skips this
                // call.
                Copia(bo.TimeStamp, entity.TimeStamp);
            }

            entity.IdRegra = bo.IdRegra;
            entity.IdItemDeImobilizado = bo.IdItemDeImobilizado;
            entity.IdTipoDeManutencao = bo.IdTipoDeManutencao;
            entity.TipoDeCiclo = bo.TipoDeCiclo;
            entity.HorimetroPrevisto = bo.HorimetroPrevisto;
            entity.KmPrevisto = bo.KmPrevisto;
            entity.DataPrevista = bo.DataPrevista;
            entity.HorimetroRealizado = bo.HorimetroRealizado;
            entity.KmRealizado = bo.KmRealizado;
            entity.DataRealizada = bo.DataRealizada;
            entity.Observacoes = bo.Observacoes;
            // Subscribed after the fields are set, so these copies are not echoed back to the BO.
            entity.PropertyChanged += bo.EntityChanged;
        }

        private void exclui(IEnumerable<int> ids)
        {
            // The ids are read once into a list for the Contains test in the query. Ids with no
            // row are ignored, and an empty list deletes nothing.
            var lista = ids.ToList();
            var table = Db.GetTable<ManutencaoAgendadaEntity>();
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }
    }
}
