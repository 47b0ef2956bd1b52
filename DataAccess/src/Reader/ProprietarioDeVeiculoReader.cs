/*
 * Reads vehicle owners through one shared projection, QueryProprietarios. The list method sorts
 * that projection by name, and each lookup filters it and takes the first match.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ProprietarioDeVeiculoReader : BasicReader
    {
        /// <summary>
        /// Sorting by name is done in the database.
        /// </summary>
        public List<ProprietarioDeVeiculoDTO> ListaProprietarios()
        {
            return QueryProprietarios.OrderBy(p => p.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such owner; the same holds for the lookups by name, CPF and CNPJ.
        /// </summary>
        public ProprietarioDeVeiculoDTO ConsultaProprietario(int idProprietario)
        {
            // The query has no ordering, so if several owners share an id, name, CPF or CNPJ,
            // which one comes back is not defined.
            return QueryProprietarios.FirstOrDefault(p => p.Id == idProprietario);
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioPeloNome(string nome)
        {
            // Matches the whole name with equality, not a partial match.
            return QueryProprietarios.FirstOrDefault(p => p.Nome == nome);
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioPeloCpf(string cpf)
        {
            return QueryProprietarios.FirstOrDefault(p => p.Cpf == cpf);
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioPeloCnpj(string cnpj)
        {
            return QueryProprietarios.FirstOrDefault(p => p.Cnpj == cnpj);
        }

        /// <summary>
        /// Owners with the abbreviation of their state.
        /// </summary>
        IQueryable<ProprietarioDeVeiculoDTO> QueryProprietarios
        {
            get
            {
                // The state is a left join, so owners with no state still appear, with
                // SiglaDaUnidadeDaFederacao null.
                return from proprietario in Db.GetTable<ProprietarioDeVeiculoEntity>()
                       join uf in Db.GetTable<UnidadeDaFederacaoEntity>() on proprietario.IdUnidadeDaFederacao equals uf.Id into ufs
                       from uf in ufs.DefaultIfEmpty()
                       select new ProprietarioDeVeiculoDTO
                       {
                           Id = proprietario.Id,
                           TimeStamp = proprietario.TimeStamp,
                           IdUnidadeDaFederacao = proprietario.IdUnidadeDaFederacao,
                           IdFornecedor = proprietario.IdFornecedor,
                           IsAtivo = proprietario.IsAtivo,
                           Natureza = proprietario.Natureza,
                           Cnpj = proprietario.Cnpj,
                           Cpf = proprietario.Cpf,
                           Rntrc = proprietario.Rntrc,
                           Nome = proprietario.Nome,
                           InscricaoEstadual = proprietario.InscricaoEstadual,
                           TipoDeProprietario = proprietario.TipoDeProprietario,
                           SiglaDaUnidadeDaFederacao = uf.Sigla
                       };
            }
        }
    }
}
