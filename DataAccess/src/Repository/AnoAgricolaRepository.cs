/*
 * Reads and saves agricultural years, each a period from DataInicial to DataFinal. The lookups by
 * id and by date answer from a list loaded on first use and kept in this instance until LimpaCache
 * is called. ListaAnos and ConsultaAnoSemUsarCache query the database every time. When no stored
 * year holds a date, ConsultaOuCriaAno builds an unsaved year from the MES_INICIAL_DO_ANO_AGRICOLA
 * parameter. Saves and deletions are only queued on Db.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Agricultural years. The list is read once and kept until LimpaCache; the lookups by id and
    /// by date answer from it.
    /// </summary>
    public class AnoAgricolaRepository : RepositoryBase, IAnoAgricolaRepository
    {
        /// <summary>
        /// Null means not loaded yet. Years saved or deleted through this instance are not seen by
        /// the cached lookups until LimpaCache clears this field.
        /// </summary>
        private List<AnoAgricolaBO> cache;

        private IQueryable<AnoAgricolaBO> QueryAnos
        {
            get
            {
                return from ano in Db.GetTable<AnoAgricolaEntity>()
                       select new AnoAgricolaBO
                       {
                           Id = ano.Id,
                           TimeStamp = ano.TimeStamp,
                           AnoInicial = ano.AnoInicial,
                           AnoFinal = ano.AnoFinal,
                           AnoFormatado = ano.AnoFormatado,
                           Ativo = ano.Ativo,
                           DataInicial = ano.DataInicial,
                           DataFinal = ano.DataFinal
                       };
            }
        }

        private List<AnoAgricolaBO> Anos
        {
            // Ordered by DataInicial, so where periods overlap the year that starts earliest is
            // the one found.
            get { return cache ?? (cache = QueryAnos.OrderBy(a => a.DataInicial).ToList()); }
        }

        public void LimpaCache()
        {
            cache = null;
        }

        public List<AnoAgricolaBO> ListaAnos()
        {
            return QueryAnos.OrderBy(a => a.DataInicial).ToList();
        }

        /// <summary>
        /// Null when no year has this id.
        /// </summary>
        public AnoAgricolaBO ConsultaAno(int idAnoAgricola)
        {
            return Anos.FirstOrDefault(a => a.Id == idAnoAgricola);
        }

        /// <summary>
        /// The year whose period holds the date (time of day ignored); null when none does.
        /// </summary>
        public AnoAgricolaBO ConsultaAno(DateTime data)
        {
            // Both ends of the period are inclusive and the date is cut to midnight, so a time
            // late on the last day still matches.
            return Anos.FirstOrDefault(a => a.DataInicial <= data.Date && a.DataFinal >= data.Date);
        }

        public AnoAgricolaBO ConsultaAnoSemUsarCache(int idAnoAgricola)
        {
            return QueryAnos.FirstOrDefault(a => a.Id == idAnoAgricola);
        }

        public AnoAgricolaBO ConsultaAnoAtual()
        {
            return ConsultaAno(DateTime.Today);
        }

        /// <summary>
        /// The year of the date; when there is none, a new one (Id 0, not saved) that starts in the
        /// month of MES_INICIAL_DO_ANO_AGRICOLA, named "aaaa/aaaa" when it spans two calendar years.
        /// </summary>
        public AnoAgricolaBO ConsultaOuCriaAno(DateTime data)
        {
            var ano = ConsultaAno(data);
            if (ano != null) return ano;

            var mesInicial = new ParametroDeSistemaRepository().ValorDeParametroAsInt("MES_INICIAL_DO_ANO_AGRICOLA");
            // A parameter value outside 1 to 12 falls back to January.
            if (mesInicial < 1 || mesInicial > 12) mesInicial = 1;

            // A date before the start month belongs to the year that began in the previous
            // calendar year. With start month 7 and a date in March of year Y, the period runs
            // from 1 July of Y-1 to 30 June of Y and is named "Y-1/Y". With start month 1 it runs
            // from 1 January to 31 December of Y and is named "Y".
            var anoInicial = data.Month >= mesInicial ? data.Year : data.Year - 1;
            var dataInicial = new DateTime(anoInicial, mesInicial, 1);
            var dataFinal = dataInicial.AddYears(1).AddDays(-1);

            // Id stays 0, so passing this result to SalvaAno inserts it.
            return new AnoAgricolaBO
            {
                AnoInicial = anoInicial,
                AnoFinal = dataFinal.Year,
                AnoFormatado = dataFinal.Year == anoInicial ? anoInicial.ToString() : anoInicial + "/" + dataFinal.Year,
                Ativo = true,
                DataInicial = dataInicial,
                DataFinal = dataFinal
            };
        }

        public void SalvaAno(AnoAgricolaBO ano)
        {
            var table = Db.GetTable<AnoAgricolaEntity>();

            if (ano.Id == 0)
            {
                var entity = new AnoAgricolaEntity(); adapta(ano, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += ano.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(a => a.Id == ano.Id);
                if (entity == null) throw new Exception("Ano agrícola não encontrado!");
                adapta(ano, entity);
                entity.PropertyChanged += ano.EntityChanged;
            }
        }

        public void ExcluiAno(int idAnoAgricola)
        {
            var table = Db.GetTable<AnoAgricolaEntity>();
            var entity = table.FirstOrDefault(a => a.Id == idAnoAgricola);
            // Unlike the lookups, which return null, deleting an unknown id throws.
            if (entity == null) throw new Exception("Ano agrícola não encontrado!");

            table.DeleteOnSubmit(entity);
        }

        private void adapta(AnoAgricolaBO bo, AnoAgricolaEntity entity)
        {
            entity.AnoInicial = bo.AnoInicial;
            entity.AnoFinal = bo.AnoFinal;
            entity.AnoFormatado = bo.AnoFormatado;
            entity.Ativo = bo.Ativo;
            entity.DataInicial = bo.DataInicial;
            entity.DataFinal = bo.DataFinal;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
