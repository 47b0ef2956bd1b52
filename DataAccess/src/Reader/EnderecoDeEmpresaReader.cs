/*
 * Lists one company's addresses, ordered by id, each with the name and IBGE code of its
 * municipality.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class EnderecoDeEmpresaReader : BasicReader
    {
        /// <summary>
        /// The company's addresses with the name and IBGE code of their municipality.
        /// </summary>
        public List<EnderecoDeEmpresaDTO> ListaEnderecos(int idEmpresa)
        {
            // Left join, so an address whose IdMunicipio matches no municipality is still listed.
            // Its NomeDoMunicipio and CodigoIbgeDoMunicipio then come out null. The company filter
            // applies to the address rows, and the whole query runs as one.
            return (from endereco in Db.GetTable<EnderecoDeEmpresaEntity>()
                    join municipio in Db.GetTable<MunicipioEntity>() on endereco.IdMunicipio equals municipio.Id into municipios
                    from municipio in municipios.DefaultIfEmpty()
                    where endereco.IdEmpresa == idEmpresa
                    orderby endereco.Id
                    select new EnderecoDeEmpresaDTO
                    {
                        Id = endereco.Id,
                        TimeStamp = endereco.TimeStamp,
                        IdEmpresa = endereco.IdEmpresa,
                        Logradouro = endereco.Logradouro,
                        Numero = endereco.Numero,
                        Complemento = endereco.Complemento,
                        Bairro = endereco.Bairro,
                        Cep = endereco.Cep,
                        IdMunicipio = endereco.IdMunicipio,
                        NomeDoMunicipio = municipio.Nome,
                        CodigoIbgeDoMunicipio = municipio.CodigoIBGE
                    }).ToList();
        }
    }
}
