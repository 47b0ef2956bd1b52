/*
 * One shared query joins each property to its state registration, its municipality and that
 * municipality's state, ordered by name. The list, filtered list and single-property reads all
 * start from it. The single read then adds the row's timestamp and two child lists, counterparties
 * and explorations, each joined to a company. A last method lists the distinct municipality ids
 * the properties use.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the rural properties with their state registration and municipality, one property
    /// with its counterparties and explorations, and the municipalities the properties lie in.
    /// </summary>
    public class ImovelRuralReader : BasicReader
    {
        /// <summary>
        /// Left joins keep a property whose registration, municipality or state is missing, with
        /// the joined fields null. The query is rebuilt on each get, so each caller composes its
        /// own filter onto a fresh query.
        /// </summary>
        private IQueryable<ImoveisRuraisDTO.Item> QueryItens
        {
            get
            {
                return from imovel in Db.GetTable<ImovelRuralEntity>()
                       join inscricao in Db.GetTable<InscricaoEstadualEntity>() on imovel.IdInscricaoEstadual equals inscricao.Id into inscricoes
                       from inscricao in inscricoes.DefaultIfEmpty()
                       join municipio in Db.GetTable<MunicipioEntity>() on imovel.IdMunicipio equals municipio.Id into municipios
                       from municipio in municipios.DefaultIfEmpty()
                       join estado in Db.GetTable<UnidadeDaFederacaoEntity>() on municipio.IdEstado equals estado.Id into estados
                       from estado in estados.DefaultIfEmpty()
                       orderby imovel.Nome
                       select new ImoveisRuraisDTO.Item
                       {
                           Id = imovel.Id,
                           Matricula = imovel.Matricula,
                           Nirf = imovel.Nirf,
                           Caepf = imovel.Caepf,
                           IdInscricaoEstadual = imovel.IdInscricaoEstadual,
                           NumeroDaInscricaoEstadual = inscricao.Numero,
                           IsImovelPrincipalDaInscricao = imovel.IsImovelPrincipalDaInscricao,
                           IsHabilitadoParaLancamentos = imovel.IsHabilitadoParaLancamentos,
                           Nome = imovel.Nome,
                           Endereco = imovel.Endereco,
                           Numero = imovel.Numero,
                           Complemento = imovel.Complemento,
                           Bairro = imovel.Bairro,
                           IdMunicipio = imovel.IdMunicipio,
                           Cep = imovel.Cep,
                           NomeDoMunicipio = municipio.Nome,
                           CodigoIbgeDoMunicipio = municipio.CodigoIBGE,
                           SiglaDoEstado = estado.Sigla
                       };
            }
        }

        public ImoveisRuraisDTO ListaImoveis(FiltroDeImoveisRuraisDTO filtro)
        {
            var itens = QueryItens;
            // A null filter or a cleared flag lists every property, while a set flag with null ids
            // gives an empty list.
            if (filtro != null && filtro.IsFiltrarMunicipios)
            {
                var idsMunicipios = (filtro.IdsMunicipios ?? new List<int>()).ToList();
                itens = itens.Where(i => idsMunicipios.Contains(i.IdMunicipio));
            }

            return new ImoveisRuraisDTO { Itens = itens.ToList() };
        }

        /// <summary>
        /// Properties enabled for postings that the company explores.
        /// </summary>
        public ImoveisRuraisDTO ListaImoveisHabilitadosParaLancamentos(int idEmpresa)
        {
            // This stays a query rather than a loaded list, so it is composed into the query
            // below.
            var idsImoveis = Db.GetTable<ExploracaoDeImovelRuralEntity>()
                .Where(e => e.IdEmpresa == idEmpresa)
                .Select(e => e.IdImovel);

            // A property the company explores more than once still appears once, since the
            // condition only tests membership. The exploration dates are not checked.
            var itens = QueryItens
                .Where(i => i.IsHabilitadoParaLancamentos && idsImoveis.Contains(i.Id))
                .ToList();

            return new ImoveisRuraisDTO { Itens = itens };
        }

        public ImovelRuralDTO ConsultaImovel(int idImovel)
        {
            // Reading through QueryItens gives the joined names; the result is null when no
            // property has this id.
            var item = QueryItens.FirstOrDefault(i => i.Id == idImovel);
            if (item == null)
                return null;

            // A second read of the same row fetches TimeStamp, which the projected item lacks.
            // First throws if the row is gone by this read.
            var imovel = Db.GetTable<ImovelRuralEntity>().First(i => i.Id == idImovel);

            var dto = new ImovelRuralDTO
            {
                Id = item.Id,
                TimeStamp = imovel.TimeStamp,
                Matricula = item.Matricula,
                Nirf = item.Nirf,
                Caepf = item.Caepf,
                IdInscricaoEstadual = item.IdInscricaoEstadual,
                NumeroDaInscricaoEstadual = item.NumeroDaInscricaoEstadual,
                IsImovelPrincipalDaInscricao = item.IsImovelPrincipalDaInscricao,
                IsHabilitadoParaLancamentos = item.IsHabilitadoParaLancamentos,
                Nome = item.Nome,
                Endereco = item.Endereco,
                Numero = item.Numero,
                Complemento = item.Complemento,
                Bairro = item.Bairro,
                IdMunicipio = item.IdMunicipio,
                Cep = item.Cep,
                NomeDoMunicipio = item.NomeDoMunicipio,
                CodigoIbgeDoMunicipio = item.CodigoIbgeDoMunicipio,
                SiglaDoEstado = item.SiglaDoEstado
            };

            // The company is a left join, so a counterparty without a matching company keeps its
            // own Nome, Cnpj and Cpf, with null company fields. Rows are ordered by id.
            dto.Contrapartes = (from contraparte in Db.GetTable<ContraparteDeImovelRuralEntity>()
                                join empresa in Db.GetTable<EmpresaEntity>() on contraparte.IdEmpresa equals empresa.Id into empresas
                                from empresa in empresas.DefaultIfEmpty()
                                where contraparte.IdImovel == idImovel
                                orderby contraparte.Id
                                select new ImovelRuralDTO.Contraparte
                                {
                                    Id = contraparte.Id,
                                    IdImovel = contraparte.IdImovel,
                                    CodigoDoTipo = contraparte.CodigoDoTipo,
                                    IdEmpresa = contraparte.IdEmpresa,
                                    NomeDaEmpresa = empresa.Nome,
                                    CnpjCpfDaEmpresa = empresa.CnpjCpf,
                                    Nome = contraparte.Nome,
                                    Natureza = contraparte.Natureza,
                                    Cnpj = contraparte.Cnpj,
                                    Cpf = contraparte.Cpf,
                                    PercentagemDeParticipacao = contraparte.PercentagemDeParticipacao
                                }).ToList();

            // The same left join applies to explorations, which are ordered by start date.
            dto.Exploracoes = (from exploracao in Db.GetTable<ExploracaoDeImovelRuralEntity>()
                               join empresa in Db.GetTable<EmpresaEntity>() on exploracao.IdEmpresa equals empresa.Id into empresas
                               from empresa in empresas.DefaultIfEmpty()
                               where exploracao.IdImovel == idImovel
                               orderby exploracao.DataInicial
                               select new ImovelRuralDTO.Exploracao
                               {
                                   Id = exploracao.Id,
                                   IdImovel = exploracao.IdImovel,
                                   IdEmpresa = exploracao.IdEmpresa,
                                   NomeDaEmpresa = empresa.Nome,
                                   DataInicial = exploracao.DataInicial,
                                   DataFinal = exploracao.DataFinal
                               }).ToList();

            return dto;
        }

        /// <summary>
        /// Ids come from every property, whatever its enabled flag. Distinct removes repeats, and
        /// no order is applied.
        /// </summary>
        public List<int> ListaIdsMunicipios()
        {
            return Db.GetTable<ImovelRuralEntity>().Select(i => i.IdMunicipio).Distinct().ToList();
        }
    }
}
