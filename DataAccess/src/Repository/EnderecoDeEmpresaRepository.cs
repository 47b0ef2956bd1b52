/*
 * Reads one company address by its Id and projects the stored row straight into the business
 * object that the domain interface returns.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System.Linq;

namespace DataAccess.Repository
{
    public class EnderecoDeEmpresaRepository : RepositoryBase, IEnderecoDeEmpresaRepository
    {
        /// <summary>
        /// Null when there is no such address.
        /// </summary>
        public EnderecoDeEmpresaBO ConsultaEndereco(int idEndereco)
        {
            // The filter and projection are composed first, and FirstOrDefault then runs them and
            // takes the first row with the Id. Every column read here, from the street fields
            // through the usage flags to the municipality Id, is copied unchanged.
            return Db.GetTable<EnderecoDeEmpresaEntity>()
                .Where(e => e.Id == idEndereco)
                .Select(e => new EnderecoDeEmpresaBO
                {
                    Id = e.Id,
                    TimeStamp = e.TimeStamp,
                    IdEmpresa = e.IdEmpresa,
                    Logradouro = e.Logradouro,
                    Numero = e.Numero,
                    Complemento = e.Complemento,
                    Bairro = e.Bairro,
                    Cep = e.Cep,
                    IsCorrespondencia = e.IsCorrespondencia,
                    IsEntrega = e.IsEntrega,
                    IsCobranca = e.IsCobranca,
                    IsFaturamento = e.IsFaturamento,
                    IsSede = e.IsSede,
                    InscricaoEstadual = e.InscricaoEstadual,
                    Roteiro = e.Roteiro,
                    IdMunicipio = e.IdMunicipio
                }).FirstOrDefault();
        }
    }
}
