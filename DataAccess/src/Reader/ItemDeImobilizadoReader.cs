/*
 * Reads fixed-asset items with the names of their company, category, account, unit of measure,
 * business unit and state registration, and attaches the components to the main items. Each public
 * method filters one shared query and passes the result to comComponentes. comComponentes loads,
 * in a second query, every item whose IdItemPrincipal points to a main item of the result. It then
 * sets those items as that main item's Componentes. Items with an IdItemPrincipal are components,
 * and comComponentes does not fill their Componentes.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the fixed-asset items (ItemDeImobilizado) with the names of what they point to. A main item
    /// carries the list of its components; a component carries none (Componentes null).
    /// </summary>
    public class ItemDeImobilizadoReader : BasicReader
    {
        public List<ItemDeImobilizadoDTO> ListaItens(bool incluirAtivos, bool incluirInativos)
        {
            // Both flags false give an empty list, and both true give every item.
            return comComponentes(query.Where(i => (incluirAtivos && i.Ativo) || (incluirInativos && !i.Ativo)).ToList());
        }

        public List<ItemDeImobilizadoDTO> ListaItensQueConsomemCombustivel()
        {
            // When a main item and its component both qualify, the component appears on its own
            // and again under its main item.
            return comComponentes(query.Where(i => i.Ativo && i.ConsomeCombustivel).ToList());
        }

        /// <summary>
        /// The company's active items that no other item names as its main item.
        /// </summary>
        public List<ItemDeImobilizadoDTO> ListaItensQueNaoPossuemComponentes(int idEmpresa)
        {
            var itens = Db.GetTable<ItemDeImobilizadoEntity>();
            // The Any runs over the whole table, so an item is dropped when any item, of any
            // company and active or not, names it as its main item.
            return comComponentes(query.Where(i => i.IdEmpresa == idEmpresa && i.Ativo && !itens.Any(c => c.IdItemPrincipal == i.Id)).ToList());
        }

        public ItemDeImobilizadoDTO Consulta(int idItem)
        {
            // Null when the Id is unknown or the item's company row is missing, since that join is
            // inner.
            return comComponentes(query.Where(i => i.Id == idItem).ToList()).FirstOrDefault();
        }

        private List<ItemDeImobilizadoDTO> comComponentes(List<ItemDeImobilizadoDTO> itens)
        {
            // Only the main items of the list are collected; components in the list get no
            // children.
            var idsPrincipais = itens.Where(i => i.IdItemPrincipal == null).Select(i => i.Id).ToList();
            // The second query runs only when the list has a main item; a lookup of a single
            // component sends none.
            var componentes = idsPrincipais.Any()
                ? query.Where(c => c.IdItemPrincipal != null && idsPrincipais.Contains(c.IdItemPrincipal.Value)).ToList()
                : new List<ItemDeImobilizadoDTO>();
            // Components are matched without regard to Ativo, so inactive components are attached
            // too, in the query's order by description and code. A main item with no components
            // gets an empty list.
            foreach (var item in itens.Where(i => i.IdItemPrincipal == null))
                item.Componentes = componentes.Where(c => c.IdItemPrincipal == item.Id).ToList();
            return itens;
        }

        private IQueryable<ItemDeImobilizadoDTO> query
        {
            get
            {
                // The company join is inner, so an item with no matching company never appears.
                // All other joins are left joins that give null names when their row is missing.
                return from item in Db.GetTable<ItemDeImobilizadoEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on item.IdEmpresa equals empresa.Id
                       join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id into categorias
                       from categoria in categorias.DefaultIfEmpty()
                       join conta in Db.GetTable<ContaContabilEntity>() on item.IdContaContabil equals conta.Id into contas
                       from conta in contas.DefaultIfEmpty()
                       join unidadeDeMedida in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidadeDeMedida.Id into unidadesDeMedida
                       from unidadeDeMedida in unidadesDeMedida.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       join inscricao in Db.GetTable<InscricaoEstadualEntity>() on item.IdInscricaoEstadual equals inscricao.Id into inscricoes
                       from inscricao in inscricoes.DefaultIfEmpty()
                       orderby item.Descricao, item.Codigo
                       select new ItemDeImobilizadoDTO
                       {
                           // CaptionDaContaContabil joins the reduced code, classification and
                           // name with ' - '; for example, code 12, classification 1.2.3 and name
                           // Machines read '12 - 1.2.3 - Machines'.
                           Id = item.Id,
                           TimeStamp = item.TimeStamp,
                           IdItemPrincipal = item.IdItemPrincipal,
                           IdEmpresa = item.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           IdCategoria = item.IdCategoria,
                           NomeDaCategoria = categoria.Nome,
                           Codigo = item.Codigo,
                           CodigoDeFrota = item.CodigoDeFrota,
                           Descricao = item.Descricao,
                           Marca = item.Marca,
                           Modelo = item.Modelo,
                           NumeroDeSerie = item.NumeroDeSerie,
                           Chassi = item.Chassi,
                           AnoDeFabricacao = item.AnoDeFabricacao,
                           DataDeAquisicao = item.DataDeAquisicao,
                           DataDaReforma = item.DataDaReforma,
                           IdContaContabil = item.IdContaContabil,
                           CaptionDaContaContabil = conta.CodigoReduzido + " - " + conta.Classificacao + " - " + conta.Nome,
                           IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                           AbreviaturaDaUnidadeDeMedida = unidadeDeMedida.Abreviatura,
                           Quantidade = item.Quantidade,
                           Localizacao = item.Localizacao,
                           IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
                           NomeDaUnidadeDeNegocio = unidade.Nome,
                           IdFazenda = item.IdFazenda,
                           ValorDeAquisicao = item.ValorDeAquisicao,
                           ValorAtual = item.ValorAtual,
                           Ativo = item.Ativo,
                           Observacoes = item.Observacoes,
                           ConsomeCombustivel = item.ConsomeCombustivel,
                           UnidadeDeTrabalho = item.UnidadeDeTrabalho,
                           TipoDeUso = item.TipoDeUso,
                           Potencia = item.Potencia,
                           Capacidade = item.Capacidade,
                           Cor = item.Cor,
                           Placa = item.Placa,
                           Renavam = item.Renavam,
                           Adquirido = item.Adquirido,
                           CpfCnpj = item.CpfCnpj,
                           ValorDeMercado = item.ValorDeMercado,
                           FrequenciaDeDepreciacao = item.FrequenciaDeDepreciacao,
                           VidaUtil = item.VidaUtil,
                           TaxaDeValorResidual = item.TaxaDeValorResidual,
                           IdContaContabilDepreciacao = item.IdContaContabilDepreciacao,
                           IdCentroDeCustoDepreciacao = item.IdCentroDeCustoDepreciacao,
                           RelacaoDePosse = item.RelacaoDePosse,
                           NumeroParcelasCiap = item.NumeroParcelasCiap,
                           IdInscricaoEstadual = item.IdInscricaoEstadual,
                           NumeroInscricaoEstadual = inscricao.Numero,
                           Funcao = item.Funcao,
                           DescricaoDetalhada = item.DescricaoDetalhada,
                           IdItemDeNotaFiscalDeFornecedor = item.IdItemDeNotaFiscalDeFornecedor,
                           CodigoNuntec = item.CodigoNuntec,
                           TipoDeContratacao = item.TipoDeContratacao,
                           IdProprietario = item.IdProprietario,
                           DataDeEntrada = item.DataDeEntrada,
                           NumeroNotaFiscalDeEntrada = item.NumeroNotaFiscalDeEntrada,
                           SerieNotaFiscalDeEntrada = item.SerieNotaFiscalDeEntrada,
                           DataDeSaida = item.DataDeSaida,
                           NumeroNotaFiscalDeSaida = item.NumeroNotaFiscalDeSaida,
                           SerieNotaFiscalDeSaida = item.SerieNotaFiscalDeSaida
                       };
            }
        }
    }
}
