/*
 * Builds a full purchase-order DTO from one order row. The row is found either by Id or as the
 * company's latest order. Monta then loads the company, the supplier with its municipality and
 * state, the currency and the items, each in its own query. The order's totals are summed from the
 * items. Any related row that is missing leaves its part of the DTO null.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a purchase order with its company, supplier, currency and items.
    /// </summary>
    public class OrdemDeCompraReader : BasicReader
    {
        /// <summary>
        /// The purchase order with the given Id, or null when there is none.
        /// </summary>
        public OrdemDeCompraDTO ConsultaOrdem(int idOrdem)
        {
            // When no order has this Id, the method returns null without running the other
            // queries.
            var ordem = Db.GetTable<OrdemDeCompraEntity>().FirstOrDefault(o => o.Id == idOrdem);
            return ordem == null ? null : Monta(ordem);
        }

        /// <summary>
        /// The company's most recently drawn up purchase order (the highest Id on ties), or null.
        /// </summary>
        public OrdemDeCompraDTO ConsultaUltimaOrdem(int idEmpresa)
        {
            // Orders are sorted by elaboration date and then by Id, both descending, so the
            // highest Id wins among orders from the same date.
            var ordem = Db.GetTable<OrdemDeCompraEntity>()
                .Where(o => o.IdEmpresa == idEmpresa)
                .OrderByDescending(o => o.DataDeElaboracao)
                .ThenByDescending(o => o.Id)
                .FirstOrDefault();
            return ordem == null ? null : Monta(ordem);
        }

        /// <summary>
        /// Each related row is looked up separately. A missing company or supplier gives a null
        /// Empresa or Fornecedor, and a missing currency leaves the currency name and symbol null.
        /// </summary>
        private OrdemDeCompraDTO Monta(OrdemDeCompraEntity ordem)
        {
            var empresa = Db.GetTable<EmpresaEntity>().FirstOrDefault(e => e.Id == ordem.IdEmpresa);
            // The municipality and state are left-joined, so a supplier without them still loads,
            // with those fields null.
            var fornecedor = (from f in Db.GetTable<ClienteFornecedorEntity>()
                              where f.Id == ordem.IdFornecedor
                              join municipio in Db.GetTable<MunicipioEntity>() on f.IdMunicipio equals municipio.Id into municipios
                              from municipio in municipios.DefaultIfEmpty()
                              join estado in Db.GetTable<UnidadeDaFederacaoEntity>() on municipio.IdEstado equals estado.Id into estados
                              from estado in estados.DefaultIfEmpty()
                              select new OrdemDeCompraDTO.DadosDoFornecedor
                              {
                                  Id = f.Id,
                                  Nome = f.Nome,
                                  Logradouro = f.Logradouro,
                                  Bairro = f.Bairro,
                                  NomeDoMunicipio = municipio.Nome,
                                  SiglaDoEstado = estado.Sigla,
                                  Cep = f.Cep,
                                  Telefone = f.Telefone,
                                  Email = f.Email,
                                  Cpf = f.Cpf,
                                  Cnpj = f.Cnpj
                              }).FirstOrDefault();
            var moeda = Db.GetTable<MoedaEntity>().FirstOrDefault(m => m.Id == ordem.IdMoeda);

            // ValorBruto and ValorDaCompra are both quantity times price, with no discount
            // applied. Origens starts empty.
            var itens = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                         where item.IdOrdem == ordem.Id
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         orderby item.Id
                         select new OrdemDeCompraDTO.Item
                         {
                             Id = item.Id,
                             IdOrdem = item.IdOrdem,
                             NomeDoItem = item.Discriminacao,
                             IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                             AbreviaturaDaUnidade = unidade.Abreviatura,
                             Quantidade = item.Quantidade,
                             PrecoUnitario = item.PrecoUnitario,
                             ValorBruto = item.Quantidade * item.PrecoUnitario,
                             ValorDaCompra = item.Quantidade * item.PrecoUnitario,
                             Origens = new List<OrdemDeCompraDTO.OrigemDeItem>()
                         }).ToList();

            // The same item sum fills both ValorLiquidoEmMoedaCorrente and Total. An order without
            // items gives 0.
            var total = itens.Sum(item => item.ValorDaCompra);
            // IsPessoaJuridica counts only the digits of CnpjCpf and is true at exactly 14 of
            // them, so punctuation does not matter. An 11-digit value or a null gives false.
            // Parcelas starts empty.
            return new OrdemDeCompraDTO
            {
                IdOrdem = ordem.Id,
                Data = ordem.DataDeElaboracao,
                NumeroDoPedido = ordem.NumeroDoPedido,
                IdMoeda = ordem.IdMoeda,
                NomeDaMoeda = moeda == null ? null : moeda.Nome,
                SimboloDaMoeda = moeda == null ? null : moeda.Simbolo,
                ValorAtualEmMoedaCorrente = ordem.ValorAtualEmMoedaCorrente,
                ValorDaVariacaoCambial = ordem.ValorDaVariacaoCambial,
                ValorLiquidoEmMoedaCorrente = total,
                Total = total,
                Empresa = empresa == null ? null : new OrdemDeCompraDTO.DadosDaEmpresa
                {
                    Id = empresa.Id,
                    RazaoSocial = empresa.RazaoSocial,
                    IsPessoaJuridica = empresa.CnpjCpf != null && empresa.CnpjCpf.Count(char.IsDigit) == 14,
                    CnpjCpf = empresa.CnpjCpf
                },
                Fornecedor = fornecedor,
                Itens = itens,
                Parcelas = new List<OrdemDeCompraDTO.Parcela>()
            };
        }
    }
}
