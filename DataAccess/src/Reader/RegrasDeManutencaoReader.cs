/*
 * Reads the maintenance rules in one joined query, each row carrying the names of its fixed asset,
 * category, maintenance type and business unit, then wraps the rows in a DTO and calls its
 * Normaliza before returning it. The category and business unit ids are copied from the asset, not
 * from the rule.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the preventive maintenance rules of the fixed assets.
    /// </summary>
    public class RegrasDeManutencaoReader : BasicReader
    {
        /// <summary>
        /// The maintenance rules with the names of their asset, category, maintenance type and
        /// business unit, ordered by fleet code and maintenance type; normalized for transfer.
        /// </summary>
        public RegrasDeManutencaoDTO Consulta(FiltroDasRegrasDeManutencaoDTO filtro)
        {
            // The asset is an inner join, so a rule whose asset row is missing is left out;
            // category, maintenance type and business unit are left joins, so a missing row leaves
            // its name null instead of dropping the rule. The sort runs in the database on the
            // asset's fleet code, then the type's description.
            var itens = from regra in Db.GetTable<RegraDeManutencaoEntity>()
                        join item in Db.GetTable<ItemDeImobilizadoEntity>() on regra.IdItemDeImobilizado equals item.Id
                        join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id into categorias
                        from categoria in categorias.DefaultIfEmpty()
                        join tipo in Db.GetTable<TipoDeManutencaoEntity>() on regra.IdTipoDeManutencao equals tipo.Id into tipos
                        from tipo in tipos.DefaultIfEmpty()
                        join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                        from unidade in unidades.DefaultIfEmpty()
                        orderby item.CodigoDeFrota, tipo.Descricao
                        select new RegrasDeManutencaoDTO.Item
                        {
                            Id = regra.Id,
                            IdItemDeImobilizado = regra.IdItemDeImobilizado,
                            IdCategoriaDeImobilizado = item.IdCategoria,
                            IdTipoDeManutencao = regra.IdTipoDeManutencao,
                            TipoDeCiclo = regra.TipoDeCiclo,
                            Ciclo = regra.Ciclo,
                            HorasPrimeiraOcorrencia = regra.HorasPrimeiraOcorrencia,
                            KmPrimeiraOcorrencia = regra.KmPrimeiraOcorrencia,
                            DataPrimeiraOcorrencia = regra.DataPrimeiraOcorrencia,
                            IsAtiva = regra.IsAtiva,
                            IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
                            DescricaoDoItemDeImobilizado = item.Descricao,
                            CodigoDeFrota = item.CodigoDeFrota,
                            NomeDaCategoriaDeImobilizado = categoria.Nome,
                            DescricaoDoTipoDeManutencao = tipo.Descricao,
                            NomeDaUnidadeDeNegocio = unidade.Nome
                        };

            // ToList runs the query here, once.
            var dto = new RegrasDeManutencaoDTO { Itens = itens.ToList() };
            // Normaliza is called only after Itens holds every row, and the same DTO is returned.
            dto.Normaliza();
            return dto;
        }
    }
}
