/*
 * Two ListaFretes overloads narrow the transport documents, one by settled state and one by an id
 * list, and pass the query to Lista. Lista keeps only documents whose origin is a supplier invoice
 * and inner-joins that invoice. It left-joins the company, supplier and carrier, then loads the
 * rows. A second query reads the storage places of those invoices' items. Their names are joined
 * into one text per freight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the freight of purchases: the transport documents that came with supplier invoices
    /// (origin "NotaFiscalDeFornecedor"), with the invoice, its company and supplier, the carrier
    /// and the storage places its items went to. A freight is settled once it has a closing date.
    /// </summary>
    public class FretesDeComprasReader : BasicReader
    {
        /// <summary>
        /// Compared with the document's Origem text; documents with any other origin never appear
        /// in the result.
        /// </summary>
        private const string OrigemNotaFiscalDeFornecedor = "NotaFiscalDeFornecedor";

        public FretesDeComprasDTO ListaFretes(bool incluirFretesALiquidar, bool incluirFretesLiquidados)
        {
            // The flags combine with OR: both true keeps every document, both false keeps none.
            var conhecimentos = Db.GetTable<ConhecimentoDeTransporteEntity>()
                .Where(c => (incluirFretesALiquidar && c.DataDeFechamento == null) || (incluirFretesLiquidados && c.DataDeFechamento != null));
            return Lista(conhecimentos);
        }

        public FretesDeComprasDTO ListaFretes(List<int> ids)
        {
            // A null id list becomes an empty one, which matches no document and yields an empty
            // result.
            var lista = (ids ?? new List<int>()).ToList();
            return Lista(Db.GetTable<ConhecimentoDeTransporteEntity>().Where(c => lista.Contains(c.Id)));
        }

        private FretesDeComprasDTO Lista(IQueryable<ConhecimentoDeTransporteEntity> conhecimentos)
        {
            // The invoice join is an inner join, so a document whose IdOrigem matches no purchase
            // invoice is dropped. Each row also carries the invoice id for the storage-place step.
            var fretes = (from conhecimento in conhecimentos
                          where conhecimento.Origem == OrigemNotaFiscalDeFornecedor
                          join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on conhecimento.IdOrigem equals nota.Id
                          join empresa in Db.GetTable<EmpresaEntity>() on conhecimento.IdEmpresa equals empresa.Id into empresas
                          from empresa in empresas.DefaultIfEmpty()
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on nota.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          join transportadora in Db.GetTable<ClienteFornecedorEntity>() on conhecimento.IdTransportadora equals transportadora.Id into transportadoras
                          from transportadora in transportadoras.DefaultIfEmpty()
                          orderby conhecimento.DataDeEntrada, conhecimento.Id
                          select new
                          {
                              // A missing document number or carrier id is shown as 0. The carrier
                              // document falls back to Cpf only when Cnpj is null; an empty Cnpj
                              // is kept as it is.
                              Item = new FretesDeComprasDTO.Item
                              {
                                  Id = conhecimento.Id,
                                  DataDeEntrada = conhecimento.DataDeEntrada,
                                  DataFechamento = conhecimento.DataDeFechamento,
                                  NumeroDoConhecimento = conhecimento.Numero ?? 0,
                                  NumeroNotaFiscal = nota.NumeroNotaFiscal,
                                  IdEmpresa = conhecimento.IdEmpresa,
                                  NomeDaEmpresa = empresa.Nome,
                                  NomeDoFornecedor = fornecedor.Nome,
                                  IdTransportadora = conhecimento.IdTransportadora ?? 0,
                                  NomeDaTransportadora = transportadora.Nome,
                                  CpfCnpjDaTransportadora = transportadora.Cnpj ?? transportadora.Cpf,
                                  NomeDoMotorista = conhecimento.NomeDoMotorista,
                                  PlacaDoVeiculo1 = conhecimento.PlacaDoVeiculo1,
                                  PesoLiquido = conhecimento.PesoLiquido,
                                  ValorPorTonelada = conhecimento.ValorPorTonelada,
                                  ValorTotalBruto = conhecimento.ValorTotalBruto,
                                  PesoBaseDesconto = conhecimento.PesoBaseDesconto,
                                  PrecoDesconto = conhecimento.PrecoDesconto,
                                  ValorDesconto = conhecimento.ValorDesconto,
                                  ValorTotalLiquido = conhecimento.ValorTotalLiquido,
                                  IdAutorizacaoDePagamento = conhecimento.IdAutorizacaoDePagamento,
                                  IdOrigem = conhecimento.IdOrigem
                              },
                              IdNota = nota.Id
                          }).ToList();

            // The storage places of each invoice's items, named once each in name order.
            var idsNotas = fretes.Select(f => f.IdNota).Distinct().ToList();
            // Distinct on invoice and place name means a place used by several items of one
            // invoice is counted once. The lookup returns an empty sequence for an invoice with no
            // items, so that freight gets an empty text.
            var locais = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                          where idsNotas.Contains(item.IdNota)
                          join local in Db.GetTable<LocalDeArmazenagemEntity>() on item.IdLocalDeArmazenagem equals local.Id
                          select new { item.IdNota, local.Nome }).Distinct().ToList().ToLookup(l => l.IdNota, l => l.Nome);

            // For example, places "Silo B" and "Armazém A" on one invoice give "Armazém A, Silo
            // B".
            foreach (var frete in fretes)
                frete.Item.NomesDosLocaisDeArmazenagem = string.Join(", ", locais[frete.IdNota].OrderBy(n => n));

            return new FretesDeComprasDTO { Itens = fretes.Select(f => f.Item).ToList() };
        }
    }
}
