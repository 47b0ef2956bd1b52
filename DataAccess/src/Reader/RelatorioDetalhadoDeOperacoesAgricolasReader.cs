/*
 * Builds the detailed operations report of an agricultural year and season from four queries and
 * an in-memory assembly. The service orders are loaded first, with their descriptive names. Their
 * ids drive the queries for the fields attached to each order and for the records made on those
 * orders, and the field ids from both then feed one query for field details. Each order yields one
 * item per record, or a single item when it has none; all of an order's items share its fields and
 * names, and the collected items are normalized into the report.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The detailed report of the operations of an agricultural year and season: one item per
    /// record of a service order (an order without records gives one item with nothing done),
    /// with the order's fields and supplier (of its purchase order, when outsourced), and the
    /// record's operator, machine and implements. The result is normalized, ready to be sent.
    /// </summary>
    public class RelatorioDetalhadoDeOperacoesAgricolasReader : BasicReader
    {
        public RelatorioDetalhadoDeOperacoesAgricolasDTO Lista(int idAnoAgricola, string safra)
        {
            // The year and season filter sits before the joins, and every join is optional, so an
            // order missing its farm, crop, operation or purchase order is still listed with those
            // names empty. The supplier is reached only through the purchase order. Because of the
            // nullable cast, an order without a purchase order gets a null IdFornecedor. Orders
            // come sorted by number.
            var ordens = (from ordem in Db.GetTable<OrdemDeServicoEntity>()
                          where ordem.IdAnoAgricola == idAnoAgricola && ordem.Safra == safra
                          join ano in Db.GetTable<AnoAgricolaEntity>() on ordem.IdAnoAgricola equals ano.Id into anos
                          from ano in anos.DefaultIfEmpty()
                          join fazenda in Db.GetTable<Fazenda>() on ordem.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join cultura in Db.GetTable<CulturaEntity>() on ordem.IdCultura equals cultura.Id into culturas
                          from cultura in culturas.DefaultIfEmpty()
                          join operacao in Db.GetTable<OperacaoAgricolaEntity>() on ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                          from operacao in operacoes.DefaultIfEmpty()
                          join ordemDeCompra in Db.GetTable<OrdemDeCompraEntity>() on ordem.IdOrdemDeCompra equals ordemDeCompra.Id into ordensDeCompra
                          from ordemDeCompra in ordensDeCompra.DefaultIfEmpty()
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordemDeCompra.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          orderby ordem.Numero
                          select new
                          {
                              ordem,
                              NomeDoAnoAgricola = ano.AnoFormatado,
                              NomeDaFazenda = fazenda.Nome,
                              NomeDaCultura = cultura.Nome,
                              NomeDaOperacao = operacao.Nome,
                              IdFornecedor = (int?)ordemDeCompra.IdFornecedor,
                              NomeDoFornecedor = fornecedor.Nome
                          }).ToList();
            var ids = ordens.Select(o => o.ordem.Id).ToList();

            // The fields are sorted by Sequencia so that, once grouped into a lookup, each order's
            // fields keep that sequence.
            var lavourasDasOrdens = Db.GetTable<LavouraDeOrdemDeServicoEntity>().Where(l => ids.Contains(l.IdOrdemDeServico))
                .OrderBy(l => l.Sequencia).Select(l => new { l.IdOrdemDeServico, l.IdLavoura }).ToList();

            // The machine and both implements come from the same fixed-asset table, joined three
            // times under separate names. Each is optional, so a record without a machine or
            // implement keeps empty descriptions. Sorting by start time, then id, fixes the order
            // of an order's items.
            var apontamentos = (from apontamento in Db.GetTable<ApontamentoDeOrdemDeServicoEntity>()
                                where ids.Contains(apontamento.IdOrdemDeServico)
                                join operador in Db.GetTable<OperadorEntity>() on apontamento.IdOperador equals operador.Id into operadores
                                from operador in operadores.DefaultIfEmpty()
                                join maquina in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdMaquina equals maquina.Id into maquinas
                                from maquina in maquinas.DefaultIfEmpty()
                                join implemento1 in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdImplemento1 equals implemento1.Id into implementos1
                                from implemento1 in implementos1.DefaultIfEmpty()
                                join implemento2 in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdImplemento2 equals implemento2.Id into implementos2
                                from implemento2 in implementos2.DefaultIfEmpty()
                                orderby apontamento.DataEHoraInicio, apontamento.Id
                                select new
                                {
                                    apontamento,
                                    NomeDoOperador = operador.Nome,
                                    CodigoDeFrotaDaMaquina = maquina.CodigoDeFrota,
                                    DescricaoDaMaquina = maquina.Descricao,
                                    DescricaoDoImplemento1 = implemento1.Descricao,
                                    CodigoDeFrotaDoImplemento1 = implemento1.CodigoDeFrota,
                                    DescricaoDoImplemento2 = implemento2.Descricao,
                                    CodigoDeFrotaDoImplemento2 = implemento2.CodigoDeFrota
                                }).ToList();

            // Field ids come both from the orders' field lists and from the records that name a
            // field. Distinct lets one query load each field once.
            var idsLavouras = lavourasDasOrdens.Select(l => l.IdLavoura)
                .Concat(apontamentos.Where(a => a.apontamento.IdLavoura.HasValue).Select(a => a.apontamento.IdLavoura.Value)).Distinct().ToList();
            // The rows are materialized before the DTOs are built, so the nested Variedade object
            // is made in memory. It is created only when the field has a variety id, and the
            // dictionary is keyed by field id.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            where idsLavouras.Contains(lavoura.Id)
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                            from talhao in talhoes.DefaultIfEmpty()
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            select new { lavoura.Id, lavoura.IdTalhao, talhao.Codigo, talhao.Nome, lavoura.Area, lavoura.IdVariedade, NomeDaVariedade = variedade.Nome })
                           .ToList()
                           .Select(l => new RelatorioDetalhadoDeOperacoesAgricolasDTO.Lavoura
                           {
                               Id = l.Id,
                               IdTalhao = l.IdTalhao,
                               CodigoDoTalhao = l.Codigo,
                               NomeDoTalhao = l.Nome,
                               AreaDePlantio = l.Area,
                               IdVariedade = l.IdVariedade,
                               Variedade = l.IdVariedade.HasValue ? new RelatorioDetalhadoDeOperacoesAgricolasDTO.Variedade { Id = l.IdVariedade.Value, Nome = l.NomeDaVariedade } : null
                           }).ToDictionary(l => l.Id);

            // The lookups group records and order fields by order id while keeping their sorted
            // order. They give an empty sequence for an order with none, which the checks below
            // rely on.
            var apontamentosPorOrdem = apontamentos.ToLookup(a => a.apontamento.IdOrdemDeServico);
            var lavourasPorOrdem = lavourasDasOrdens.ToLookup(l => l.IdOrdemDeServico);
            var itens = new List<RelatorioDetalhadoDeOperacoesAgricolasDTO.Item>();
            foreach (var o in ordens)
            {
                // A field id with no loaded field is dropped. The resulting list is a single
                // object shared by every item of this order.
                var lavourasDaOrdem = lavourasPorOrdem[o.ordem.Id].Where(l => lavouras.ContainsKey(l.IdLavoura))
                    .Select(l => new RelatorioDetalhadoDeOperacoesAgricolasDTO.LavouraDeOrdem { IdOrdem = o.ordem.Id, IdLavoura = l.IdLavoura, Lavoura = lavouras[l.IdLavoura] }).ToList();
                // This is a local function, so each call returns a new item carrying only the
                // order's data. Each record then fills its own copy without touching the others.
                RelatorioDetalhadoDeOperacoesAgricolasDTO.Item novoItem() => new RelatorioDetalhadoDeOperacoesAgricolasDTO.Item
                {
                    IdAnoAgricola = o.ordem.IdAnoAgricola,
                    Safra = o.ordem.Safra,
                    IdCultura = o.ordem.IdCultura,
                    IdFazenda = o.ordem.IdFazenda,
                    IdOrdem = o.ordem.Id,
                    Situacao = o.ordem.Situacao,
                    IdOperacaoAgricola = o.ordem.IdOperacaoAgricola,
                    AreaOrdenada = o.ordem.AreaTotal,
                    LavourasDaOrdem = lavourasDaOrdem,
                    NomeDoAnoAgricola = o.NomeDoAnoAgricola,
                    NomeDaCultura = o.NomeDaCultura,
                    NomeDaFazenda = o.NomeDaFazenda,
                    NomeDaOperacao = o.NomeDaOperacao,
                    IdFornecedor = o.IdFornecedor,
                    NomeDoFornecedor = o.NomeDoFornecedor
                };

                // An order without records still appears once, with the record fields left at
                // their defaults.
                if (!apontamentosPorOrdem[o.ordem.Id].Any())
                {
                    itens.Add(novoItem());
                    continue;
                }
                // Each record of the order gives its own item, in start time order, then by id.
                foreach (var a in apontamentosPorOrdem[o.ordem.Id])
                {
                    var item = novoItem();
                    item.DataDaRealizacao = a.apontamento.DataEHoraInicio;
                    // A record without area or hours reports 0 for them. The other record values
                    // are copied as they are, nulls included.
                    item.AreaRealizada = a.apontamento.AreaRealizada ?? 0m;
                    item.HorasTrabalhadas = a.apontamento.HorasTrabalhadas ?? 0m;
                    item.IdOperador = a.apontamento.IdOperador;
                    item.NomeDoOperador = a.NomeDoOperador;
                    item.IdMaquina = a.apontamento.IdMaquina;
                    item.CodigoDeFrotaDaMaquina = a.CodigoDeFrotaDaMaquina;
                    item.DescricaoDaMaquina = a.DescricaoDaMaquina;
                    item.IdImplemento1 = a.apontamento.IdImplemento1;
                    item.DescricaoDoImplemento1 = a.DescricaoDoImplemento1;
                    item.CodigoDeFrotaDoImplemento1 = a.CodigoDeFrotaDoImplemento1;
                    item.IdImplemento2 = a.apontamento.IdImplemento2;
                    item.DescricaoDoImplemento2 = a.DescricaoDoImplemento2;
                    item.CodigoDeFrotaDoImplemento2 = a.CodigoDeFrotaDoImplemento2;
                    item.HorimetroInicial = a.apontamento.HorimetroInicial;
                    item.HorimetroFinal = a.apontamento.HorimetroFinal;
                    item.QuantidadeDeCombustivel = a.apontamento.QuantidadeDeCombustivel;
                    // The record's field is set only when the record names one that was loaded;
                    // otherwise both field properties stay empty.
                    if (a.apontamento.IdLavoura.HasValue && lavouras.ContainsKey(a.apontamento.IdLavoura.Value))
                    {
                        item.IdLavouraDoApontamento = a.apontamento.IdLavoura;
                        item.LavouraDoApontamento = lavouras[a.apontamento.IdLavoura.Value];
                    }
                    itens.Add(item);
                }
            }

            var relatorio = new RelatorioDetalhadoDeOperacoesAgricolasDTO { Itens = itens };
            relatorio.Normaliza();
            return relatorio;
        }
    }
}
