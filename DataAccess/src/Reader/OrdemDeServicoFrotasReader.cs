/*
 * Every lookup here builds a filtered query on fleet service orders and passes it to monta. Monta
 * loads each order with its customer and supplier. It then collects the purchase-invoice items
 * linked to the order's parts and services purchase-order items. Those items are grouped into one
 * note per invoice, ordered by entry date. Order values and invoice totals are shaped into parts,
 * services, total and loss entries by itens. The integration list reshapes monta's output and adds
 * supplier address data, read in a separate query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Constants.VO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class OrdemDeServicoFrotasReader : BasicReader
    {
        /// <summary>
        /// The order with the given uid (the one the supplier's attachment link carries); null when
        /// there is none.
        /// </summary>
        public OrdemDeServicoFrotasDTO ConsultaOrdem(string uidOrdemDeServico)
        {
            // Guid.Parse throws when the text is null or not a valid GUID.
            var uid = Guid.Parse(uidOrdemDeServico);
            return monta(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => o.Uid == uid)).FirstOrDefault();
        }

        /// <summary>
        /// The order with the given id; null when there is none.
        /// </summary>
        public OrdemDeServicoFrotasDTO ConsultaOrdem(int idOrdemDeServico)
        {
            return monta(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => o.Id == idOrdemDeServico)).FirstOrDefault();
        }

        /// <summary>
        /// The orders with the given ids, by number.
        /// </summary>
        public List<OrdemDeServicoFrotasDTO> ListaOrdens(List<int> idsOrdens)
        {
            // The result is sorted by OS number inside monta.
            return monta(Db.GetTable<OrdemDeServicoFrotasEntity>().Where(o => idsOrdens.Contains(o.Id)));
        }

        /// <summary>
        /// The orders of the customer with the given CNPJ that entered in the period, by number,
        /// with their supplier and the numbers and net total of the invoices entered against them
        /// (what the fleet system reads through the integration API).
        /// </summary>
        public List<DataTransfer.IntegracaoFrotas.OrdemDeServicoDTO> ListaOrdens(string cnpjDoCliente, PeriodoDTO periodo)
        {
            // The period covers whole days. The end bound is midnight after DataFinal and is
            // exclusive, so an order entered late on the final day is still included, whatever the
            // time of day in DataFinal.
            var inicio = periodo.DataInicial.Date;
            var fim = periodo.DataFinal.Date.AddDays(1);
            // The customer is matched by exact CNPJ through an Any subquery, so the order query
            // itself stays one query without an extra join.
            var ordens = Db.GetTable<OrdemDeServicoFrotasEntity>()
                .Where(o => o.DataDaEntrada >= inicio && o.DataDaEntrada < fim)
                .Where(o => Db.GetTable<ClienteFornecedorEntity>().Any(c => c.Id == o.IdCliente && c.Cnpj == cnpjDoCliente));

            var municipios = Db.GetTable<MunicipioEntity>();
            // The supplier is an inner join, so orders without a supplier have no entry in this
            // dictionary. The municipality is left-joined, so its name can be null.
            var fornecedores = (from ordem in ordens
                                join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id
                                join municipio in municipios on fornecedor.IdMunicipio equals municipio.Id into ms
                                from municipio in ms.DefaultIfEmpty()
                                select new { ordem.Id, fornecedor, NomeDoMunicipio = municipio.Nome }).ToList().ToDictionary(f => f.Id);

            // monta runs the order query again, this time with its own joins and the invoice data.
            return monta(ordens).Select(o =>
            {
                // When no supplier entry exists for the order, the address, municipality, e-mail
                // and phone fields stay null.
                var f = fornecedores.ContainsKey(o.DetalhesDaOrdem.Id) ? fornecedores[o.DetalhesDaOrdem.Id] : null;
                // Notes are ordered by entry date in monta. LastOrDefault therefore takes the
                // invoice number of the latest note with a parts or services value, or the default
                // when none has one.
                var notasDePecas = o.NotasDeComprasOuDespesas.Where(n => n.ValorBrutoPecas != null).ToList();
                var notasDeServicos = o.NotasDeComprasOuDespesas.Where(n => n.ValorBrutoServicos != null).ToList();
                return new DataTransfer.IntegracaoFrotas.OrdemDeServicoDTO
                {
                    IdOrdem = o.DetalhesDaOrdem.Id,
                    NumeroDaOS = o.DetalhesDaOrdem.Numero,
                    PlacaDoVeiculo = o.DetalhesDaOrdem.PlacaOuIdentificacao,
                    ValorPecas = o.ItensDaOrdem.Pecas.ValorLiquido ?? 0,
                    ValorServicos = o.ItensDaOrdem.Servicos.ValorLiquido ?? 0,
                    NumeroNFPecas = notasDePecas.Select(n => n.NumeroNotaFiscal).LastOrDefault(),
                    NumeroNFServicos = notasDeServicos.Select(n => n.NumeroNotaFiscal).LastOrDefault(),
                    ValorTotalLiquidoNFs = o.NotasDeComprasOuDespesas.Sum(n => n.ValorLiquido ?? 0),
                    IdFornecedor = o.DetalhesDoFornecedor.Id ?? 0,
                    CnpjFornecedor = o.DetalhesDoFornecedor.Cnpj,
                    NomeFornecedor = o.DetalhesDoFornecedor.Nome,
                    EnderecoFornecedor = f?.fornecedor.Logradouro,
                    BairroFornecedor = f?.fornecedor.Bairro,
                    MunicipioFornecedor = f?.NomeDoMunicipio,
                    EmailFornecedor = f?.fornecedor.Email,
                    TelefoneFornecedor = f?.fornecedor.Telefone
                };
            }).ToList();
        }

        /// <summary>
        /// Fills the orders with their customer and supplier, the values approved in the order and
        /// the purchase invoices already entered against its purchase-order items, with what those
        /// invoices add up to (ItensDasNotas).
        /// </summary>
        List<OrdemDeServicoFrotasDTO> monta(IQueryable<OrdemDeServicoFrotasEntity> ordens)
        {
            // The customer join is an inner join, so an order whose customer row is missing is not
            // returned. The supplier join is a left join, so a missing supplier leaves its fields
            // null.
            var linhas = (from ordem in ordens
                          join cliente in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCliente equals cliente.Id
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          orderby ordem.Numero
                          select new { ordem, cliente, fornecedor }).ToList();

            // Both purchase-order item Ids of every order are collected, nulls dropped and
            // duplicates removed, so one query fetches all related invoice items.
            var idsItens = linhas.SelectMany(l => new[] { l.ordem.IdItemDeOrdemDeCompraPecas, l.ordem.IdItemDeOrdemDeCompraServicos })
                .Where(i => i != null).Select(i => i.Value).Distinct().ToList();

            // Each row is one invoice item carrying its invoice's header data. An invoice with
            // several items linked to these orders yields several rows.
            var itensDeNotas = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                                join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                                where item.IdItemDeOrdemDeCompra != null && idsItens.Contains(item.IdItemDeOrdemDeCompra.Value)
                                select new
                                {
                                    nota.Id,
                                    nota.IdTipoDeEntrada,
                                    nota.DataDeEntrada,
                                    nota.NumeroNotaFiscal,
                                    nota.IdArquivoPdf,
                                    nota.IdArquivoXml,
                                    nota.IdArquivoRSE,
                                    IdItemDeOrdemDeCompra = item.IdItemDeOrdemDeCompra.Value,
                                    item.Valor,
                                    item.ValorLiquido
                                }).ToList();

            var retorno = new List<OrdemDeServicoFrotasDTO>();
            foreach (var linha in linhas)
            {
                var ordem = linha.ordem;
                // The invoice rows of this order are grouped by invoice, so one invoice with parts
                // and services items becomes a single note. For example, parts 300 and services
                // 200 give ValorBrutoPecas 300, ValorBrutoServicos 200 and ValorBruto 500. A kind
                // with no rows stays null rather than 0. An order with neither item Id matches no
                // rows and gets no notes.
                var notas = itensDeNotas
                    .Where(i => i.IdItemDeOrdemDeCompra == ordem.IdItemDeOrdemDeCompraPecas || i.IdItemDeOrdemDeCompra == ordem.IdItemDeOrdemDeCompraServicos)
                    .GroupBy(i => i.Id)
                    .Select(g =>
                    {
                        var pecas = g.Where(i => i.IdItemDeOrdemDeCompra == ordem.IdItemDeOrdemDeCompraPecas).ToList();
                        var servicos = g.Where(i => i.IdItemDeOrdemDeCompra == ordem.IdItemDeOrdemDeCompraServicos).ToList();
                        return new OrdemDeServicoFrotasDTO.Nota
                        {
                            IdNota = g.Key,
                            IdOrdem = ordem.Id,
                            IdTipoDeEntrada = g.First().IdTipoDeEntrada,
                            DataDeEntrada = g.First().DataDeEntrada,
                            NumeroNotaFiscal = g.First().NumeroNotaFiscal,
                            ValorBrutoPecas = pecas.Any() ? pecas.Sum(i => i.Valor) : null,
                            ValorLiquidoPecas = pecas.Any() ? pecas.Sum(i => i.ValorLiquido) : null,
                            ValorBrutoServicos = servicos.Any() ? servicos.Sum(i => i.Valor) : null,
                            ValorLiquidoServicos = servicos.Any() ? servicos.Sum(i => i.ValorLiquido) : null,
                            ValorBruto = g.Sum(i => i.Valor),
                            ValorLiquido = g.Sum(i => i.ValorLiquido),
                            IdArquivoPdf = g.First().IdArquivoPdf,
                            IdArquivoXml = g.First().IdArquivoXml,
                            IdArquivoRse = g.First().IdArquivoRSE
                        };
                    })
                    .OrderBy(n => n.DataDeEntrada)
                    .ToList();

                // The order's own values go into ItensDaOrdem. The invoice totals are added to
                // ItensDasNotas below.
                var dto = new OrdemDeServicoFrotasDTO
                {
                    DetalhesDaOrdem = new OrdemDeServicoFrotasDTO.DetalhesDaOrdemDTO
                    {
                        Id = ordem.Id,
                        Uid = ordem.Uid,
                        Numero = ordem.Numero,
                        Medicao = ordem.Medicao,
                        NumeroDoOrcamento = ordem.NumeroDoOrcamento,
                        DataDaEntrada = ordem.DataDaEntrada,
                        Situacao = ordem.Situacao,
                        PlacaOuIdentificacao = ordem.PlacaOuIdentificacao,
                        IdOrdemDeCompra = ordem.IdOrdemDeCompra ?? 0,
                        IdItemDeOrdemDeCompraPecas = ordem.IdItemDeOrdemDeCompraPecas,
                        IdItemDeOrdemDeCompraServicos = ordem.IdItemDeOrdemDeCompraServicos
                    },
                    DetalhesDoCliente = new OrdemDeServicoFrotasDTO.DetalhesDoClienteDTO
                    {
                        Id = linha.cliente.Id,
                        NomeFantasia = linha.cliente.NomeFantasia
                    },
                    DetalhesDoFornecedor = new OrdemDeServicoFrotasDTO.DetalhesDoFornecedorDTO
                    {
                        Id = linha.fornecedor?.Id,
                        Nome = linha.fornecedor?.Nome,
                        NomeFantasia = linha.fornecedor?.NomeFantasia,
                        Cnpj = linha.fornecedor?.Cnpj,
                        IsEmiteBoleto = ordem.IsFornecedorEmiteBoleto
                    },
                    ItensDaOrdem = itens(ordem.ValorBrutoPecas, ordem.ValorLiquidoPecas, ordem.ValorBrutoServicos, ordem.ValorLiquidoServicos,
                        ordem.ValorBrutoPrejuizoPecas, ordem.ValorLiquidoPrejuizoPecas, ordem.ValorBrutoPrejuizoServicos, ordem.ValorLiquidoPrejuizoServicos),
                    IsExigePdf = ordem.IsExigePdf,
                    IsExigeXml = ordem.IsExigeXml,
                    IsExigeRse = ordem.IsExigeRse,
                    IsExigeAutorizacaoDeServico = ordem.IsExigeAutorizacaoDeServico,
                    Notas = notas
                };

                // What the invoices entered so far add up to: purchases and reimbursable expenses
                // count as parts and services; non-reimbursable expenses count as losses.
                var compras = dto.NotasDeComprasOuDespesas;
                // Only notes of the non-reimbursable expense entry type count as losses.
                var prejuizos = notas.Where(n => n.IdTipoDeEntrada == TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas.Id).ToList();
                // Sum over decimal? skips nulls and gives 0 for an empty list, so every
                // ItensDasNotas value is a number, even when there are no notes.
                dto.ItensDasNotas = itens(compras.Sum(n => n.ValorBrutoPecas), compras.Sum(n => n.ValorLiquidoPecas),
                    compras.Sum(n => n.ValorBrutoServicos), compras.Sum(n => n.ValorLiquidoServicos),
                    prejuizos.Sum(n => n.ValorBrutoPecas), prejuizos.Sum(n => n.ValorLiquidoPecas),
                    prejuizos.Sum(n => n.ValorBrutoServicos), prejuizos.Sum(n => n.ValorLiquidoServicos));

                retorno.Add(dto);
            }

            return retorno;
        }

        /// <summary>
        /// The Total gross or net value is null only when both parts and services are null;
        /// otherwise a null side counts as 0. For example, parts 100 and services null give a total
        /// of 100. Loss values are passed through unchanged.
        /// </summary>
        static OrdemDeServicoFrotasDTO.ItensDTO itens(decimal? brutoPecas, decimal? liquidoPecas, decimal? brutoServicos, decimal? liquidoServicos,
            decimal? brutoPrejuizoPecas, decimal? liquidoPrejuizoPecas, decimal? brutoPrejuizoServicos, decimal? liquidoPrejuizoServicos)
        {
            return new OrdemDeServicoFrotasDTO.ItensDTO
            {
                Pecas = new OrdemDeServicoFrotasDTO.ItemDTO { ValorBruto = brutoPecas, ValorLiquido = liquidoPecas },
                Servicos = new OrdemDeServicoFrotasDTO.ItemDTO { ValorBruto = brutoServicos, ValorLiquido = liquidoServicos },
                Total = new OrdemDeServicoFrotasDTO.ItemDTO
                {
                    ValorBruto = brutoPecas == null && brutoServicos == null ? null : (brutoPecas ?? 0) + (brutoServicos ?? 0),
                    ValorLiquido = liquidoPecas == null && liquidoServicos == null ? null : (liquidoPecas ?? 0) + (liquidoServicos ?? 0)
                },
                PrejuizoPecas = new OrdemDeServicoFrotasDTO.ItemDTO { ValorBruto = brutoPrejuizoPecas, ValorLiquido = liquidoPrejuizoPecas },
                PrejuizoServicos = new OrdemDeServicoFrotasDTO.ItemDTO { ValorBruto = brutoPrejuizoServicos, ValorLiquido = liquidoPrejuizoServicos }
            };
        }
    }
}
