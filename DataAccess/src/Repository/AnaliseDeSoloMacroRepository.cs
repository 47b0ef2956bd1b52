/*
 * Reads, saves and deletes soil analyses of plots as AnaliseDeSoloMacroBO objects through the
 * inherited LINQ to SQL context Db. Reads use the Query projection. SalvaAnalise fills entities
 * through adapta, which also hands the timestamps to Copia. None of the writes submit, so inserts,
 * updates and deletes wait for the caller's SubmitChanges.
 */
using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Soil analyses (macronutrients) of the plots.
    /// </summary>
    public class AnaliseDeSoloMacroRepository : RepositoryBase, IAnaliseDeSoloMacroRepository
    {
        /// <summary>
        /// Projects every row into a BO; filters that callers add run in the database.
        /// </summary>
        private IQueryable<AnaliseDeSoloMacroBO> Query
        {
            get
            {
                return from e in Db.GetTable<AnaliseDeSoloMacroEntity>()
                       select new AnaliseDeSoloMacroBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdTalhao = e.IdTalhao,
                           DataDaAmostragem = e.DataDaAmostragem,
                           DataDoLaudo = e.DataDoLaudo,
                           IdLaboratorio = e.IdLaboratorio,
                           NumeroDaAmostra = e.NumeroDaAmostra,
                           Profundidade = e.Profundidade,
                           NumeroDoLaboratorio = e.NumeroDoLaboratorio,
                           PhCaCl2 = e.PhCaCl2,
                           PhSmp = e.PhSmp,
                           Hal = e.Hal,
                           Al = e.Al,
                           C = e.C,
                           N = e.N,
                           Mo = e.Mo,
                           PMehlich = e.PMehlich,
                           PResina = e.PResina,
                           K = e.K,
                           Ca = e.Ca,
                           Mg = e.Mg,
                           S = e.S,
                           Ctc = e.Ctc,
                           V = e.V
                       };
            }
        }

        /// <summary>
        /// Null when there is no such análise de solo.
        /// </summary>
        public AnaliseDeSoloMacroBO ConsultaAnalise(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void ExcluiAnalise(int id)
        {
            // A missing id throws. Otherwise the delete is queued and sent at the caller's
            // SubmitChanges.
            var table = Db.GetTable<AnaliseDeSoloMacroEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de análise de solo não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void SalvaAnalise(AnaliseDeSoloMacroBO bo)
        {
            var table = Db.GetTable<AnaliseDeSoloMacroEntity>();

            // Both branches fill the entity through adapta and hook the BO's EntityChanged. They
            // differ only in whether the entity is new and queued for insert or loaded from the
            // table. An unknown nonzero Id throws.
            if (bo.Id == 0)
            {
                var entity = new AnaliseDeSoloMacroEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de análise de solo não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every measured value and identifier except Id, then passes the timestamps to
        /// Copia for new and existing rows alike.
        /// </summary>
        private void adapta(AnaliseDeSoloMacroBO bo, AnaliseDeSoloMacroEntity entity)
        {
            entity.IdTalhao = bo.IdTalhao;
            entity.DataDaAmostragem = bo.DataDaAmostragem;
            entity.DataDoLaudo = bo.DataDoLaudo;
            entity.IdLaboratorio = bo.IdLaboratorio;
            entity.NumeroDaAmostra = bo.NumeroDaAmostra;
            entity.Profundidade = bo.Profundidade;
            entity.NumeroDoLaboratorio = bo.NumeroDoLaboratorio;
            entity.PhCaCl2 = bo.PhCaCl2;
            entity.PhSmp = bo.PhSmp;
            entity.Hal = bo.Hal;
            entity.Al = bo.Al;
            entity.C = bo.C;
            entity.N = bo.N;
            entity.Mo = bo.Mo;
            entity.PMehlich = bo.PMehlich;
            entity.PResina = bo.PResina;
            entity.K = bo.K;
            entity.Ca = bo.Ca;
            entity.Mg = bo.Mg;
            entity.S = bo.S;
            entity.Ctc = bo.Ctc;
            entity.V = bo.V;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
