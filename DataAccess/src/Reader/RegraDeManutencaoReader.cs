/*
 * Reads one maintenance rule by id into a DTO, copying its stored columns as they are.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a maintenance rule of a fixed asset.
    /// </summary>
    public class RegraDeManutencaoReader : BasicReader
    {
        /// <summary>
        /// Queries the rule table alone, with no joins, so a rule is returned even without matching
        /// asset or maintenance type rows; FirstOrDefault gives null for an unknown id.
        /// </summary>
        public RegraDeManutencaoDTO Consulta(int idRegra)
        {
            return (from regra in Db.GetTable<RegraDeManutencaoEntity>()
                    where regra.Id == idRegra
                    select new RegraDeManutencaoDTO
                    {
                        Id = regra.Id,
                        TimeStamp = regra.TimeStamp,
                        IdItemDeImobilizado = regra.IdItemDeImobilizado,
                        IdTipoDeManutencao = regra.IdTipoDeManutencao,
                        TipoDeCiclo = regra.TipoDeCiclo,
                        Ciclo = regra.Ciclo,
                        HorasPrimeiraOcorrencia = regra.HorasPrimeiraOcorrencia,
                        KmPrimeiraOcorrencia = regra.KmPrimeiraOcorrencia,
                        DataPrimeiraOcorrencia = regra.DataPrimeiraOcorrencia,
                        IsAtiva = regra.IsAtiva,
                        Observacoes = regra.Observacoes
                    }).FirstOrDefault();
        }
    }
}
