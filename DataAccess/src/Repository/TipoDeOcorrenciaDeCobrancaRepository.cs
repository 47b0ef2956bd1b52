/*
 * Lists the occurrence codes one bank uses. One database query filters the rows by bank code,
 * sorts them by occurrence code and projects them into DTOs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The occurrence codes each bank uses in its collection return files.
    /// </summary>
    public class TipoDeOcorrenciaDeCobrancaRepository : RepositoryBase
    {
        /// <summary>
        /// A bank code with no rows gives an empty list, not null.
        /// </summary>
        public List<TipoDeOcorrenciaDeCobrancaDTO> ListaTipos(string codigoDoBanco)
        {
            return Db.GetTable<TipoDeOcorrenciaDeCobrancaEntity>()
                .Where(t => t.CodigoDoBanco == codigoDoBanco)
                .OrderBy(t => t.CodigoDaOcorrencia)
                .Select(t => new TipoDeOcorrenciaDeCobrancaDTO
                {
                    Id = t.Id,
                    CodigoDoBanco = t.CodigoDoBanco,
                    CodigoDaOcorrencia = t.CodigoDaOcorrencia,
                    Descricao = t.Descricao,
                    Significado = t.Significado
                })
                .ToList();
        }
    }
}
