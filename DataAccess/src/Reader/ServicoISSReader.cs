/*
 * Reads every service of the municipal service tax list with no filter, ordered by code, copying
 * its id, description and its CNAE, municipal and national codes into transfer objects in one
 * query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the services of the municipal service tax (ISS) list.
    /// </summary>
    public class ServicoISSReader : BasicReader
    {
        public List<ServicoISSDTO> ListaServicos()
        {
            return (from servico in Db.GetTable<ServicoISSEntity>()
                    orderby servico.Codigo
                    select new ServicoISSDTO
                    {
                        Id = servico.Id,
                        Codigo = servico.Codigo,
                        Descricao = servico.Descricao,
                        CodigoCnae = servico.CodigoCnae,
                        CodigoMunicipal = servico.CodigoMunicipal,
                        CodigoNacional = servico.CodigoNacional
                    }).ToList();
        }
    }
}
