/*
 * Reads one scheduled maintenance of a fixed asset by id and maps its planned and completed hour
 * meter, kilometre and date readings, field by field, into a DTO. It returns null when no row
 * matches.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a scheduled maintenance of a fixed asset.
    /// </summary>
    public class ManutencaoAgendadaReader : BasicReader
    {
        /// <summary>
        /// The projection runs in the query and FirstOrDefault yields null for an unknown id.
        /// </summary>
        public ManutencaoAgendadaDTO ConsultaManutencaoAgendada(int idManutencao)
        {
            return (from manutencao in Db.GetTable<ManutencaoAgendadaEntity>()
                    where manutencao.Id == idManutencao
                    select new ManutencaoAgendadaDTO
                    {
                        Id = manutencao.Id,
                        TimeStamp = manutencao.TimeStamp,
                        IdRegra = manutencao.IdRegra,
                        IdItemDeImobilizado = manutencao.IdItemDeImobilizado,
                        IdTipoDeManutencao = manutencao.IdTipoDeManutencao,
                        TipoDeCiclo = manutencao.TipoDeCiclo,
                        HorimetroPrevisto = manutencao.HorimetroPrevisto,
                        KmPrevisto = manutencao.KmPrevisto,
                        DataPrevista = manutencao.DataPrevista,
                        HorimetroRealizado = manutencao.HorimetroRealizado,
                        KmRealizado = manutencao.KmRealizado,
                        DataRealizada = manutencao.DataRealizada,
                        Observacoes = manutencao.Observacoes
                    }).FirstOrDefault();
        }
    }
}
