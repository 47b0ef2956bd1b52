/*
 * Builds the sales report of a period from outgoing invoices through a fixed sequence of four
 * queries. The invoices of the period are loaded first, with their header names. Their ids then
 * drive one query for their items, with unit, contract and confirmed delivery, and one query for
 * the billing (fatura) lines that point at them. Each invoice is assembled in memory into one
 * report line, business unit names are filled in by a last query, and the report is normalized.
 */
using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Sales report of a period: one line per sales invoice issued in it, with what the buyer
    /// confirmed receiving, the invoice (fatura) that carries it and the names of its company,
    /// client, contract and unit, normalized for sending.
    /// </summary>
    public class RelatorioDeVendasReader : BasicReader
    {
        public RelatorioDeVendasDTO Consulta(DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The range is half-open: its end is midnight after dataFinal, so invoices issued at
            // any hour of the final day are included.
            var fim = dataFinal.Date.AddDays(1);
            // Company, client and operation nature are required joins, so an invoice lacking any
            // of them is not reported. The sales order and the delivery confirmation are optional,
            // and they leave the order number and the confirmation null when absent. Lines come in
            // issue date order, then by invoice number.
            var notas = (from nota in Db.GetTable<NotaFiscalDeSaidaEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                         join natureza in Db.GetTable<NaturezaDeOperacaoEntity>() on nota.IdNaturezaDeOperacao equals natureza.Id
                         join pedido in Db.GetTable<PedidoDeVendaEntity>() on nota.IdPedido equals pedido.Id into pedidos
                         from pedido in pedidos.DefaultIfEmpty()
                         join confirmacao in Db.GetTable<ConfirmacaoDeEntregaEntity>() on nota.Id equals confirmacao.IdNota into confirmacoes
                         from confirmacao in confirmacoes.DefaultIfEmpty()
                         where nota.DataDeEmissao >= inicio && nota.DataDeEmissao < fim
                         orderby nota.DataDeEmissao, nota.NumeroNotaFiscal
                         select new
                         {
                             nota,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoCliente = cliente.Nome,
                             cliente.Cnpj,
                             cliente.Cpf,
                             natureza.Descricao,
                             pedido.NumeroDoPedido,
                             confirmacao
                         }).ToList();

            // These ids restrict the item and billing queries to the invoices already loaded, so
            // each of those runs as one query rather than one per invoice.
            var ids = notas.Select(n => n.nota.Id).ToList();
            // Unit, contract and confirmed item are all optional joins. The business unit id is
            // cast to a nullable, so an item without a contract yields null rather than a default
            // id.
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>() on item.IdContratoDeVendaDeGraos equals contrato.Id into contratos
                         from contrato in contratos.DefaultIfEmpty()
                         join confirmado in Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>() on item.Id equals confirmado.IdItemDeNota into confirmados
                         from confirmado in confirmados.DefaultIfEmpty()
                         where ids.Contains(item.IdNota)
                         select new { item, unidade.Abreviatura, NumeroDoContrato = contrato.Numero, IdUnidadeDeNegocio = (int?)contrato.IdUnidadeDeNegocio, confirmado }).ToList();
            // A billing line counts only when its origin type is
            // VendasAFaturarReader.NotaFiscalDeSaida and its origin id is one of the loaded
            // invoices. The first match for an invoice supplies its IdFatura, or null when there
            // is none.
            var faturas = (from itemDeFatura in Db.GetTable<ItemDeFaturaEntity>()
                           where itemDeFatura.TipoDeOrigem == VendasAFaturarReader.NotaFiscalDeSaida && ids.Contains(itemDeFatura.IdOrigem)
                           select new { itemDeFatura.IdOrigem, itemDeFatura.IdFatura }).ToList();

            var relatorio = new RelatorioDeVendasDTO
            {
                Itens = notas.Select(n =>
                {
                    var itensDaNota = itens.Where(i => i.item.IdNota == n.nota.Id).ToList();
                    // The unit of measure comes from the invoice's first item. Contract, contract
                    // number and business unit come from the first item that has a contract. With
                    // no items, all of these stay null.
                    var primeiro = itensDaNota.FirstOrDefault();
                    var contrato = itensDaNota.FirstOrDefault(i => i.item.IdContratoDeVendaDeGraos.HasValue);
                    // The confirmed totals are null when no item of the invoice has a confirmed
                    // entry, which keeps an unconfirmed invoice apart from one confirmed as zero.
                    // A confirmed entry without a quantity or value adds 0.
                    var confirmados = itensDaNota.Where(i => i.confirmado != null).ToList();
                    return new RelatorioDeVendasDTO.Item
                    {
                        DataDeEmissao = n.nota.DataDeEmissao,
                        NumeroDaNotaFiscalDeSaida = n.nota.NumeroNotaFiscal,
                        NumeroDaNotaFiscalDeEntrada = n.confirmacao?.NumeroNFEntrada,
                        NumeroDoRomaneioDeEntrada = n.confirmacao?.NumeroRomaneioEntrada,
                        IdFatura = faturas.Where(f => f.IdOrigem == n.nota.Id).Select(f => (int?)f.IdFatura).FirstOrDefault(),
                        DataDeVencimento = n.nota.DataDeSaida,
                        QuantidadeSaida = itensDaNota.Sum(i => i.item.Quantidade),
                        QuantidadeConfirmada = confirmados.Any() ? confirmados.Sum(i => i.confirmado.Quantidade ?? 0) : null,
                        PesoLiquidoConfirmado = confirmados.Any() ? confirmados.Sum(i => i.confirmado.PesoLiquido) : null,
                        ValorTotalSaida = n.nota.ValorLiquido,
                        ValorTotalConfirmado = confirmados.Any() ? confirmados.Sum(i => i.confirmado.ValorTotal ?? 0) : null,
                        ValorDescontoNota = itensDaNota.Sum(i => i.item.ValorDesconto),
                        ValorAcrescimosSaida = n.nota.ValorAcrescimosEDescontos,
                        ValorDoFrete = itensDaNota.Sum(i => i.item.ValorFrete),
                        NaturezaDaOperacao = n.Descricao,
                        IdEmpresa = n.nota.IdEmpresa,
                        IdCliente = n.nota.IdCliente,
                        IdContrato = contrato?.item.IdContratoDeVendaDeGraos,
                        IdUnidadeDeNegocio = contrato?.IdUnidadeDeNegocio,
                        IdUnidadeDeMedida = primeiro?.item.IdUnidadeDeMedida,
                        NumeroDoPedido = n.NumeroDoPedido,
                        NomeDaEmpresa = n.NomeDaEmpresa,
                        NomeDoCliente = n.NomeDoCliente,
                        CnpjDoCliente = n.Cnpj,
                        CpfDoCliente = n.Cpf,
                        NumeroDoContrato = contrato?.NumeroDoContrato,
                        AbreviaturaDaUnidadeDeMedida = primeiro?.Abreviatura
                    };
                }).ToList()
            };
            // Business unit names are read in one query for the distinct unit ids in the report,
            // then copied onto every line that has a unit id.
            var idsUnidades = relatorio.Itens.Where(i => i.IdUnidadeDeNegocio.HasValue).Select(i => i.IdUnidadeDeNegocio.Value).Distinct().ToList();
            var unidadesDeNegocio = Db.GetTable<UnidadeDeNegocioEntity>().Where(u => idsUnidades.Contains(u.Id)).ToDictionary(u => u.Id, u => u.Nome);
            foreach (var item in relatorio.Itens.Where(i => i.IdUnidadeDeNegocio.HasValue))
                item.NomeDaUnidadeDeNegocio = unidadesDeNegocio[item.IdUnidadeDeNegocio.Value];
            relatorio.Normaliza();
            return relatorio;
        }
    }
}
