/*
 * Builds one database query for accountants, each joined to its municipality for the
 * municipality's name and ordered by accountant name. The list method and the single lookup share
 * that query; only the lookup adds a filter before it runs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Accountants with the name of their municipality, by name.
    /// </summary>
    public class ContabilistaReader : BasicReader
    {
        /// <summary>
        /// The getter composes a new, not yet executed query on each access, so callers can add
        /// conditions that become part of the same database query.
        /// </summary>
        private IQueryable<ContabilistaDTO> QueryContabilistas
        {
            get
            {
                // The join with into and DefaultIfEmpty is a left join: an accountant whose
                // IdMunicipio matches no municipality is still listed, and its municipality name
                // comes out empty.
                return from contabilista in Db.GetTable<ContabilistaEntity>()
                       join municipio in Db.GetTable<MunicipioEntity>() on contabilista.IdMunicipio equals municipio.Id into municipios
                       from municipio in municipios.DefaultIfEmpty()
                       orderby contabilista.Nome
                       select new ContabilistaDTO
                       {
                           Id = contabilista.Id,
                           TimeStamp = contabilista.TimeStamp,
                           Nome = contabilista.Nome,
                           Cpf = contabilista.Cpf,
                           Crc = contabilista.Crc,
                           Cnpj = contabilista.Cnpj,
                           Cep = contabilista.Cep,
                           Logradouro = contabilista.Logradouro,
                           NumeroDoImovel = contabilista.NumeroDoImovel,
                           ComplementoDoEndereco = contabilista.ComplementoDoEndereco,
                           Bairro = contabilista.Bairro,
                           Telefone = contabilista.Telefone,
                           Fax = contabilista.Fax,
                           Email = contabilista.Email,
                           IdMunicipio = contabilista.IdMunicipio,
                           Ativo = contabilista.Ativo,
                           NomeDoMunicipio = municipio.Nome
                       };
            }
        }

        public List<ContabilistaDTO> ListaContabilistas()
        {
            // Runs the query and returns every accountant, active or not, in name order.
            return QueryContabilistas.ToList();
        }

        /// <summary>
        /// Null when there is no such accountant.
        /// </summary>
        public ContabilistaDTO ConsultaContabilista(int idContabilista)
        {
            // The Id condition is appended to the composed query, so only the matching row is
            // fetched.
            return QueryContabilistas.FirstOrDefault(c => c.Id == idContabilista);
        }
    }
}
