/*
 * Reads and saves companies as EmpresaBO with their addresses, and answers which companies the
 * session's user may access. Every method that returns EmpresaBO builds it through comEnderecos,
 * which runs the company query and then one query for the addresses of all companies returned.
 * ConsultaEmpresa keeps found companies in a per-instance dictionary. SalvaEmpresa and
 * ExcluiEmpresa queue their change for the caller's submit and drop the company from that
 * dictionary. Permissions come from the permission rows of the user that UsuarioRepository reports
 * for the session.
 */
using DataAccess.Context;
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Companies. The companies "permitted" are those the user of the session was given access to.
    /// Look-ups by id are kept for the life of this repository.
    /// </summary>
    public class EmpresaRepository : RepositoryBase, IEmpresaRepository
    {
        /// <summary>
        /// Holds only companies that were found, keyed by Id. Only ConsultaEmpresa fills it; the
        /// list methods build fresh instances.
        /// </summary>
        private readonly Dictionary<int, EmpresaBO> cache = new Dictionary<int, EmpresaBO>();

        private IQueryable<EmpresaBO> QueryEmpresas
        {
            get
            {
                return from empresa in Db.GetTable<EmpresaEntity>()
                       select new EmpresaBO
                       {
                           Id = empresa.Id,
                           TimeStamp = empresa.TimeStamp,
                           Nome = empresa.Nome,
                           Natureza = empresa.Natureza,
                           CnpjCpf = empresa.CnpjCpf,
                           CpfProdutorRural = empresa.CpfProdutorRural,
                           Ativa = empresa.Ativa,
                           RazaoSocial = empresa.RazaoSocial,
                           Logotipo = empresa.Logotipo,
                           SerieNFServicos = empresa.SerieNFServicos,
                           MunicipioNFSe = empresa.MunicipioNFSe,
                           OptanteSimplesNacional = empresa.OptanteSimplesNacional,
                           NaturezaTributacaoMunicipal = empresa.NaturezaTributacaoMunicipal,
                           IdRegimeTributacaoMunicipal = empresa.IdRegimeTributacaoMunicipal,
                           IncentivadorCultural = empresa.IncentivadorCultural,
                           NumeroCertificadoNFSe = empresa.NumeroCertificadoNFSe,
                           AtividadePrincipal = empresa.AtividadePrincipal,
                           Telefone = empresa.Telefone,
                           Email = empresa.Email,
                           NomeCertificadoNFe = empresa.NomeCertificadoNFe,
                           CodigoRegimeTributario = empresa.CodigoRegimeTributario,
                           ControlarComprasPorEmpenho = empresa.ControlarComprasPorEmpenho,
                           IdEmpresaPrincipal = empresa.IdEmpresaPrincipal,
                           UrlWebServiceNFSe = empresa.UrlWebServiceNFSe,
                           UrlWebServiceHomologacaoNFSe = empresa.UrlWebServiceHomologacaoNFSe,
                           IsAmbienteDeProducaoNFSe = empresa.IsAmbienteDeProducaoNFSe,
                           SenhaWebServiceNFSe = empresa.SenhaWebServiceNFSe,
                           IsPossuiIncentivoFiscalMunicipio = empresa.IsPossuiIncentivoFiscalMunicipio,
                           NumeroCertificadoCTe = empresa.NumeroCertificadoCTe,
                           Rntrc = empresa.Rntrc,
                           NumeroGGN = empresa.NumeroGGN
                       };
            }
        }

        /// <summary>
        /// Null when there is no such company.
        /// </summary>
        public EmpresaBO ConsultaEmpresa(int idEmpresa)
        {
            // A cached company is returned as the same instance each time, so changes a caller
            // makes to it are seen by later callers of this repository.
            if (cache.ContainsKey(idEmpresa)) return cache[idEmpresa];

            var empresa = ConsultaEmpresaSemUsarCache(idEmpresa);
            // A missing company is not cached, so each look-up of an unknown Id queries again and
            // returns null.
            if (empresa != null) cache[idEmpresa] = empresa;
            return empresa;
        }

        /// <summary>
        /// Queries every time and does not store the result.
        /// </summary>
        public EmpresaBO ConsultaEmpresaSemUsarCache(int idEmpresa)
        {
            return comEnderecos(QueryEmpresas.Where(e => e.Id == idEmpresa)).FirstOrDefault();
        }

        public List<EmpresaBO> ListaEmpresas()
        {
            return comEnderecos(QueryEmpresas.OrderBy(e => e.Nome));
        }

        /// <summary>
        /// The companies whose tax id, without its punctuation, is the one given.
        /// </summary>
        public List<EmpresaBO> ListaEmpresasPeloCnpjCpf(string cnpjCpfSemFormatacao)
        {
            // The stored tax id is stripped of dots, slashes and hyphens inside the query, so
            // 11.111.111/1111-11 is matched by 11111111111111. The argument itself is not
            // stripped, so it must be given without punctuation.
            return comEnderecos(QueryEmpresas.Where(e => e.CnpjCpf.Replace(".", "").Replace("/", "").Replace("-", "") == cnpjCpfSemFormatacao).OrderBy(e => e.Nome));
        }

        public List<EmpresaBO> ListaEmpresasPermitidas()
        {
            // With no user in the session the id list is empty, and so is the result.
            var ids = ListaIdsDasEmpresasPermitidas();
            return comEnderecos(QueryEmpresas.Where(e => ids.Contains(e.Id)).OrderBy(e => e.Nome));
        }

        /// <summary>
        /// The given companies that the user of the session may access.
        /// </summary>
        public List<EmpresaBO> ListaEmpresasPermitidas(IEnumerable<int> idsEmpresas)
        {
            // Intersect keeps only ids the user may access and drops duplicates; a requested
            // company without permission is left out silently.
            var ids = ListaIdsDasEmpresasPermitidas().Intersect(idsEmpresas).ToList();
            return comEnderecos(QueryEmpresas.Where(e => ids.Contains(e.Id)).OrderBy(e => e.Nome));
        }

        /// <summary>
        /// The ids of the companies the user of the session may access; none outside a session.
        /// </summary>
        public List<int> ListaIdsDasEmpresasPermitidas()
        {
            // A new UsuarioRepository is created on each call to find the session's user.
            var usuario = new UsuarioRepository().ConsultaUsuarioDaSessao();
            if (usuario == null) return new List<int>();
            // Distinct collapses several permission rows for the same company into one id.
            return Db.GetTable<PermissaoDeAcessoAEmpresaEntity>().Where(p => p.IdUsuario == usuario.Id).Select(p => p.IdEmpresa).Distinct().ToList();
        }

        /// <summary>
        /// The companies with their addresses.
        /// </summary>
        private List<EmpresaBO> comEnderecos(IQueryable<EmpresaBO> query)
        {
            // The companies are loaded first so their ids can limit the address query, so the
            // result costs two queries however many companies there are.
            var empresas = query.ToList();
            var ids = empresas.Select(e => e.Id).ToList();
            // Addresses are ordered by Id and grouped in memory; ToLookup keeps that order within
            // each company.
            var enderecos = (from e in Db.GetTable<EnderecoDeEmpresaEntity>()
                             where ids.Contains(e.IdEmpresa)
                             orderby e.Id
                             select new EmpresaBO.Endereco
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
                             }).ToList().ToLookup(e => e.IdEmpresa);
            // A company without addresses gets an empty sequence from the lookup, not null.
            foreach (var empresa in empresas) empresa.AdicionaEnderecos(enderecos[empresa.Id]);
            return empresas;
        }

        public void SalvaEmpresa(EmpresaBO empresa)
        {
            var table = Db.GetTable<EmpresaEntity>();

            if (empresa.Id == 0)
            {
                var entity = new EmpresaEntity(); adapta(empresa, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += empresa.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == empresa.Id);
                if (entity == null) throw new Exception("Empresa não encontrada!");
                adapta(empresa, entity);
                entity.PropertyChanged += empresa.EntityChanged;
            }
            // The cached copy is dropped at once, before the caller submits, so the next
            // ConsultaEmpresa reads the row again. For a new company the Id is still 0 here.
            cache.Remove(empresa.Id);
        }

        public void ExcluiEmpresa(int idEmpresa)
        {
            var table = Db.GetTable<EmpresaEntity>();
            var entity = table.FirstOrDefault(e => e.Id == idEmpresa);
            if (entity == null) throw new Exception("Empresa não encontrada!");
            // Only the company row is queued for deletion; its address rows are not touched here.
            // An unknown Id throws before the cache is changed.
            table.DeleteOnSubmit(entity);
            cache.Remove(idEmpresa);
        }

        /// <summary>
        /// Copies every field but Id onto the entity, for both insert and update. Addresses are not
        /// written here.
        /// </summary>
        private void adapta(EmpresaBO bo, EmpresaEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Natureza = bo.Natureza;
            entity.CnpjCpf = bo.CnpjCpf;
            entity.CpfProdutorRural = bo.CpfProdutorRural;
            entity.Ativa = bo.Ativa;
            entity.RazaoSocial = bo.RazaoSocial;
            entity.Logotipo = bo.Logotipo;
            entity.SerieNFServicos = bo.SerieNFServicos;
            entity.MunicipioNFSe = bo.MunicipioNFSe;
            entity.OptanteSimplesNacional = bo.OptanteSimplesNacional;
            entity.NaturezaTributacaoMunicipal = bo.NaturezaTributacaoMunicipal;
            entity.IdRegimeTributacaoMunicipal = bo.IdRegimeTributacaoMunicipal;
            entity.IncentivadorCultural = bo.IncentivadorCultural;
            entity.NumeroCertificadoNFSe = bo.NumeroCertificadoNFSe;
            entity.AtividadePrincipal = bo.AtividadePrincipal;
            entity.Telefone = bo.Telefone;
            entity.Email = bo.Email;
            entity.NomeCertificadoNFe = bo.NomeCertificadoNFe;
            entity.CodigoRegimeTributario = bo.CodigoRegimeTributario;
            entity.ControlarComprasPorEmpenho = bo.ControlarComprasPorEmpenho;
            entity.IdEmpresaPrincipal = bo.IdEmpresaPrincipal;
            entity.UrlWebServiceNFSe = bo.UrlWebServiceNFSe;
            entity.UrlWebServiceHomologacaoNFSe = bo.UrlWebServiceHomologacaoNFSe;
            entity.IsAmbienteDeProducaoNFSe = bo.IsAmbienteDeProducaoNFSe;
            entity.SenhaWebServiceNFSe = bo.SenhaWebServiceNFSe;
            entity.IsPossuiIncentivoFiscalMunicipio = bo.IsPossuiIncentivoFiscalMunicipio;
            entity.NumeroCertificadoCTe = bo.NumeroCertificadoCTe;
            entity.Rntrc = bo.Rntrc;
            entity.NumeroGGN = bo.NumeroGGN;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
