/*
 * Loads and saves sensitivity grades together with their list of sensitivity entries. A grade is
 * read with its entries attached in Id order. Saving writes the grade first and then reconciles
 * its entries against the stored rows. Each save pass links BOs and entities through
 * PropertyChanged handlers, and all changes are only queued on Db.
 */
using System.Linq;
using Domain.interfaces;
using Domain.Racoes;
using System.Collections.Generic;
using DataAccess.Entity;
using System;

namespace DataAccess.Repository
{
    public class GradeDeSensibilidadeRepository : RepositoryBase, IGradeDeSensibilidadeRepository
    {
        /// <summary>
        /// Header fields only; sensitivity entries are loaded separately through
        /// QuerySensibilidades and attached by the Consulta methods.
        /// </summary>
        private IQueryable<GradeDeSensibilidadeBO> QueryGrades
        {
            get
            {
                var grades = Db.GetTable<GradeDeSensibilidadeEntity>();

                var consulta = from grade in grades select new GradeDeSensibilidadeBO()
                {
                    DataEHoraDeCriacao = grade.DataEHoraDeCriacao,
                    Id = grade.Id,
                    IsAtiva = grade.IsAtiva,
                    NomeDoUsuarioCriador = grade.NomeDoUsuarioCriador,
                    NumeroDaVersao = grade.NumeroDaVersao
                };

                return consulta;
            }
        }

        private IQueryable<GradeDeSensibilidadeBO.SensibilidadeBO> QuerySensibilidades
        {
            get
            {
                var sensibilidades = Db.GetTable<SensibilidadeRacaoEntity>();

                var consulta = from sensibilidade in sensibilidades select new GradeDeSensibilidadeBO.SensibilidadeBO()
                {
                    Id = sensibilidade.Id,
                    IdCategoriaAnterior = sensibilidade.IdCategoriaAnterior,
                    IdCategoriaSeguinte = sensibilidade.IdCategoriaSeguinte,
                    IdGrade = sensibilidade.IdGrade,
                    IsExigeLimpezaDeLinha = sensibilidade.IsExigeLimpezaDeLinha,
                    TimeStamp = sensibilidade.TimeStamp
                };

                return consulta;
            }
        }

        /// <summary>
        /// Returns null for an unknown Id; otherwise attaches the entries whose IdGrade matches,
        /// ordered by Id.
        /// </summary>
        public GradeDeSensibilidadeBO ConsultaGrade(int idGrade)
        {
            var grade = QueryGrades.FirstOrDefault(g => g.Id == idGrade);
            if(grade == null) return null;

            grade.AdicionaSensibilidades(QuerySensibilidades.Where(s => s.IdGrade == idGrade).OrderBy(s => s.Id));
            return grade;
        }

        /// <summary>
        /// "Last" means the highest Id, regardless of IsAtiva.
        /// </summary>
        public GradeDeSensibilidadeBO ConsultaUltimaGrade()
        {
            var grade = QueryGrades.OrderByDescending(g => g.Id).FirstOrDefault();
            if (grade == null) return null;

            grade.AdicionaSensibilidades(QuerySensibilidades.Where(s => s.IdGrade == grade.Id).OrderBy(s => s.Id));
            return grade;
        }

        /// <summary>
        /// The grade is handled before its entries, and new entries take grade.Id as it stands when
        /// salvaSensibilidades runs.
        /// </summary>
        public void SalvaGrade(GradeDeSensibilidadeBO grade)
        {
            salvaGrade(grade);
            salvaSensibilidades(grade);
        }

        /// <summary>
        /// Id 0 means a new grade to insert; any other Id must already exist or an exception is
        /// thrown.
        /// </summary>
        private void salvaGrade(GradeDeSensibilidadeBO grade)
        {
            var grades = Db.GetTable<GradeDeSensibilidadeEntity>();

            if(grade.Id == 0)
            {
                var novaGrade = new GradeDeSensibilidadeEntity();
                adapta(grade, novaGrade);
                grades.InsertOnSubmit(novaGrade);
                novaGrade.PropertyChanged += grade.EntityChanged;
            }
            else
            {
                var gradeConsultada = grades.Cast<GradeDeSensibilidadeEntity>().Where(g => g.Id == grade.Id).FirstOrDefault();
                if (gradeConsultada == null) throw new Exception("Grade de sensibilidade não encontrada!");
                adapta(grade, gradeConsultada);
                gradeConsultada.PropertyChanged += grade.EntityChanged;
            }
        }

        /// <summary>
        /// Reconciles against stored rows: each matched row is updated and removed from the
        /// dictionary, so whatever remains is deleted. Example: stored Ids 5, 6 and 7, and a BO
        /// list of 5, 7 and one entry with Id 0, gives updates to 5 and 7, one insert and a
        /// deletion of 6.
        /// </summary>
        private void salvaSensibilidades(GradeDeSensibilidadeBO grade)
        {
            var sensibilidades = Db.GetTable<SensibilidadeRacaoEntity>();
            var resultadoConsulta = sensibilidades.Where(s => s.IdGrade == grade.Id);
            var sensibilidadesGrade = resultadoConsulta.ToDictionary(p => p.Id);

            foreach(var sensibilidade in grade.Sensibilidades)
            {
                if(sensibilidade.Id == 0)
                {
                    sensibilidade.IdGrade = grade.Id;
                    var novaSensibilidade = new SensibilidadeRacaoEntity();
                    adapta(sensibilidade, novaSensibilidade);
                    novaSensibilidade.PropertyChanged += sensibilidade.EntityChanged;
                    // Entity changes flow to the BO and BO changes flow to the entity, so the link
                    // goes both ways.
                    sensibilidade.PropertyChanged += novaSensibilidade.BOChanged;
                    sensibilidades.InsertOnSubmit(novaSensibilidade);
                }
                else
                {
                    // An entry with a non-zero Id that isn't stored under this grade aborts the
                    // save with an exception.
                    if (!sensibilidadesGrade.ContainsKey(sensibilidade.Id)) throw new Exception($"Sensibilidade {sensibilidade.Id} não encontrada!");

                    var sensibilidadeRacao = sensibilidadesGrade[sensibilidade.Id];
                    adapta(sensibilidade, sensibilidadeRacao);
                    sensibilidadeRacao.PropertyChanged += sensibilidade.EntityChanged;
                    sensibilidade.PropertyChanged += sensibilidadeRacao.BOChanged;
                    sensibilidadesGrade.Remove(sensibilidade.Id);
                }
            }

            if(sensibilidadesGrade.Any()) sensibilidades.DeleteAllOnSubmit(sensibilidadesGrade.Values);
        }

        private void adapta(GradeDeSensibilidadeBO bo, GradeDeSensibilidadeEntity entity)
        {
            entity.DataEHoraDeCriacao = bo.DataEHoraDeCriacao;
            entity.IsAtiva = bo.IsAtiva;
            entity.NomeDoUsuarioCriador = bo.NomeDoUsuarioCriador;
            entity.NumeroDaVersao = bo.NumeroDaVersao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Copies the category pair, the line-cleaning flag and the timestamp. Id and IdGrade are
        /// not copied.
        /// </summary>
        private void adapta(GradeDeSensibilidadeBO.SensibilidadeBO bo, SensibilidadeRacaoEntity entity)
        {
            entity.IdCategoriaAnterior = bo.IdCategoriaAnterior;
            entity.IdCategoriaSeguinte = bo.IdCategoriaSeguinte;
            entity.IsExigeLimpezaDeLinha = bo.IsExigeLimpezaDeLinha;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
