/*
 * Answers every agricultural year lookup from one shared projection, QueryAnos. Each public method
 * adds its own filter and ordering to it before running it.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists are ordered by AnoInicial, then AnoFinal, both descending, so of two years starting
    /// together the one ending later comes first.
    /// </summary>
    public class AnoAgricolaReader : BasicReader
    {
        /// <summary>
        /// Every agricultural year, latest first.
        /// </summary>
        public List<AnoAgricolaDTO> ListaAnos()
        {
            return QueryAnos.OrderByDescending(a => a.AnoInicial).ThenByDescending(a => a.AnoFinal).ToList();
        }

        public List<AnoAgricolaDTO> ListaAnosAtivos()
        {
            // Keeps only years with Ativo set, in the same order as ListaAnos.
            return QueryAnos.Where(a => a.Ativo).OrderByDescending(a => a.AnoInicial).ThenByDescending(a => a.AnoFinal).ToList();
        }

        /// <summary>
        /// The years of the outgoing invoices that no bill (fatura) includes yet, latest first.
        /// </summary>
        public List<AnoAgricolaDTO> ListaAnosComVendasAFaturar()
        {
            // A year qualifies when at least one outgoing invoice of that year has no bill item
            // pointing to it. The match uses TipoDeOrigem equal to "NF DE SAÍDA" and IdOrigem
            // equal to the invoice Id. Both Any calls become subqueries of one SQL statement. The
            // literal must equal, character for character, the value stored on bill items.
            return QueryAnos.Where(a => Db.GetTable<NotaFiscalDeSaidaEntity>().Any(n => n.IdAnoAgricola == a.Id
                        && !Db.GetTable<ItemDeFaturaEntity>().Any(i => i.TipoDeOrigem == "NF DE SAÍDA" && i.IdOrigem == n.Id)))
                .OrderByDescending(a => a.AnoInicial).ThenByDescending(a => a.AnoFinal).ToList();
        }

        /// <summary>
        /// Null when there is no such year.
        /// </summary>
        public AnoAgricolaDTO Consulta(int idAnoAgricola)
        {
            return QueryAnos.FirstOrDefault(a => a.Id == idAnoAgricola);
        }

        /// <summary>
        /// Private and unexecuted; each access builds a new query that callers narrow before
        /// running.
        /// </summary>
        IQueryable<AnoAgricolaDTO> QueryAnos
        {
            get
            {
                return from ano in Db.GetTable<AnoAgricolaEntity>()
                       select new AnoAgricolaDTO
                       {
                           Id = ano.Id,
                           TimeStamp = ano.TimeStamp,
                           AnoInicial = ano.AnoInicial,
                           AnoFinal = ano.AnoFinal,
                           Ativo = ano.Ativo,
                           AnoFormatado = ano.AnoFormatado,
                           DataInicial = ano.DataInicial,
                           DataFinal = ano.DataFinal
                       };
            }
        }
    }
}
