/*
 * Defines the shared query of the stock-item reader, which maps each stock item row to its DTO
 * with the code and description of its municipal service. A left join keeps items without a
 * service; their code and description come back null. The query applies no filter and no order, so
 * each caller adds its own, as the non-agricultural product list does with active state, type and
 * name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class ItemDeEstoqueReader
    {
        /// <summary>
        /// Stock items with their own columns and the code and description of their municipal
        /// service (ISS); the child lists are loaded apart.
        /// </summary>
        private IQueryable<ItemDeEstoqueDTO> QueryItens
        {
            // The query is deferred: nothing runs until a caller enumerates it, so filters and
            // ordering added by callers go into the same database query.
            get
            {
                return from item in Db.GetTable<ItemDeEstoqueEntity>()
                       join servico in Db.GetTable<ServicoISSEntity>() on item.IdServicoISS equals servico.Id into servicos
                       from servico in servicos.DefaultIfEmpty()
                       select new ItemDeEstoqueDTO
                       {
                           // Only scalar columns and the two service fields are filled here; no
                           // child list is loaded by this query.
                           Id = item.Id,
                           TimeStamp = item.TimeStamp,
                           Nome = item.Nome,
                           Ativo = item.Ativo,
                           IdTipo = item.IdTipo,
                           IdGrupo = item.IdGrupo,
                           Codigo = item.Codigo,
                           IdUnidade = item.IdUnidade,
                           PrecoReferenciaDescontoFrete = item.PrecoReferenciaDescontoFrete,
                           IdCultura = item.IdCultura,
                           ExigeRequisicao = item.ExigeRequisicao,
                           EstoqueMinimo = item.EstoqueMinimo,
                           DeduzirDescontos = item.DeduzirDescontos,
                           ReferenciaAlternativa = item.ReferenciaAlternativa,
                           Aplicacao = item.Aplicacao,
                           GTIN = item.GTIN,
                           ControlarEstoquePorLote = item.ControlarEstoquePorLote,
                           PesagemHabilitada = item.PesagemHabilitada,
                           PesagemObrigatoria = item.PesagemObrigatoria,
                           CodigoNcm = item.CodigoNcm,
                           OrigemMercadoria = item.OrigemMercadoria,
                           IdUnidadeDeMedidaTributavel = item.IdUnidadeDeMedidaTributavel,
                           CodigoSped = item.CodigoSped,
                           CodigoExcecaoIpi = item.CodigoExcecaoIpi,
                           IdServicoISS = item.IdServicoISS,
                           CodigoServicoISS = servico.Codigo,
                           DescricaoServicoISS = servico.Descricao,
                           AliquotaIcms = item.AliquotaIcms,
                           Cest = item.Cest,
                           IdClasseDeIngrediente = item.IdClasseDeIngrediente,
                           CustoUnitarioEstimado = item.CustoUnitarioEstimado
                       };
            }
        }
    }
}
