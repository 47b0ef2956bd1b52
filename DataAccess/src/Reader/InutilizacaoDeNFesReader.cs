/*
 * Reads voided NF-e number ranges with the name of their company and the number of their state
 * registration. One shared query, newest first by date and then by Id so entries on the same date
 * keep a fixed order, serves both the list and the lookup by Id. The XML the tax authority
 * returned is not part of that query and is read on its own. Both joins are inner, so a voiding
 * whose company or registration row is missing is left out of the list and the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the voided NF-e number ranges (inutilizações) with their company and state
    /// registration.
    /// </summary>
    public class InutilizacaoDeNFesReader : BasicReader
    {
        private IQueryable<InutilizacaoDeNFesDTO> QueryInutilizacoes
        {
            get
            {
                return from inutilizacao in Db.GetTable<InutilizacaoDeNFesEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on inutilizacao.IdEmpresa equals empresa.Id
                       join inscricao in Db.GetTable<InscricaoEstadualEntity>() on inutilizacao.IdInscricaoEstadual equals inscricao.Id
                       orderby inutilizacao.Data descending, inutilizacao.Id descending
                       select new InutilizacaoDeNFesDTO
                       {
                           Id = inutilizacao.Id,
                           TimeStamp = inutilizacao.TimeStamp,
                           Data = inutilizacao.Data,
                           IdInscricaoEstadual = inutilizacao.IdInscricaoEstadual,
                           IdEmpresa = inutilizacao.IdEmpresa,
                           CnpjCpf = inutilizacao.CnpjCpf,
                           ModeloNFe = inutilizacao.ModeloNFe,
                           SerieNFe = inutilizacao.SerieNFe,
                           NumeroInicialNFe = inutilizacao.NumeroInicialNFe,
                           NumeroFinalNFe = inutilizacao.NumeroFinalNFe,
                           Justificativa = inutilizacao.Justificativa,
                           Situacao = inutilizacao.Situacao,
                           NomeDaEmpresa = empresa.Nome,
                           NumeroDaInscricaoEstadual = inscricao.Numero
                       };
            }
        }

        /// <summary>
        /// Returns every voiding in the query's order, whatever its Situacao.
        /// </summary>
        public List<InutilizacaoDeNFesDTO> ListaInutilizacoes()
        {
            return QueryInutilizacoes.ToList();
        }

        public InutilizacaoDeNFesDTO ConsultaInutilizacao(int idInutilizacao)
        {
            // Null when the Id is unknown or its company or registration row is missing.
            return QueryInutilizacoes.FirstOrDefault(i => i.Id == idInutilizacao);
        }

        /// <summary>
        /// The XML the tax authority returned for the voiding; null when the id is unknown.
        /// </summary>
        public string ConsultaArquivoXml(int idInutilizacao)
        {
            // Reads the entity table directly, without the joins, so the XML is found even when
            // the company or registration row is missing. Only that column is selected.
            return Db.GetTable<InutilizacaoDeNFesEntity>().Where(i => i.Id == idInutilizacao).Select(i => i.ArquivoXml).FirstOrDefault();
        }
    }
}
