/*
 * Holds what every reader shares: the data context Db from RepositoryBase and a cost-centre query
 * that readers can build on. The name lookups for report headers sit in the other part of this
 * partial class.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Base of the readers: the queries run on the data context of the current working unit.
    /// </summary>
    public abstract partial class BasicReader : RepositoryBase
    {
        /// <summary>
        /// Cost centres with the names of their business unit, company and unit of measure; a
        /// field's cost centre carries the Id of the field that points to it.
        /// </summary>
        protected IQueryable<CentroDeCustoDTO> QueryCentrosDeCustos
        {
            // Each access builds a new query. Nothing runs until the caller enumerates it, so any
            // filters or paging the caller adds become part of the same SQL.
            get
            {
                // The left joins keep a cost centre that has no business unit, company or unit of
                // measure, with null names in those fields.
                return from centro in Db.GetTable<CentroDeCustoEntity>()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on centro.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       join empresa in Db.GetTable<EmpresaEntity>() on centro.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join unidadeDeMedida in Db.GetTable<UnidadeDeMedidaEntity>() on centro.IdUnidadeDeMedida equals unidadeDeMedida.Id into unidadesDeMedida
                       from unidadeDeMedida in unidadesDeMedida.DefaultIfEmpty()
                       orderby centro.Nome
                       select new CentroDeCustoDTO
                       {
                           // IdLavoura comes from a subquery that takes the first field pointing
                           // to this centre, with no ordering. The cast to int? makes a centre
                           // with no field give null instead of 0.
                           Id = centro.Id,
                           Nome = centro.Nome,
                           IdUnidade = centro.IdUnidadeDeNegocio,
                           NomeDaUnidade = unidade.Nome,
                           Ativo = centro.Ativo,
                           Origem = centro.Origem,
                           IdOrigem = centro.IdOrigem,
                           Tipo = centro.Tipo,
                           IdEmpresa = centro.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           IdItemDeEstoque = centro.IdItemDeEstoque,
                           IdUnidadeDeMedida = centro.IdUnidadeDeMedida,
                           AbreviaturaDaUnidadeDeMedida = unidadeDeMedida.Abreviatura,
                           Periodo = centro.Periodo,
                           Capacidade = centro.Capacidade,
                           QuantidadeProduzida = centro.QuantidadeProduzida,
                           IdLavoura = Db.GetTable<Lavoura>().Where(lavoura => lavoura.IdCentroDeCusto == centro.Id).Select(lavoura => (int?)lavoura.Id).FirstOrDefault()
                       };
            }
        }
    }
}
