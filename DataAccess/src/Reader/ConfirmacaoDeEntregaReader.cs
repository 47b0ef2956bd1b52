/*
 * Gathers a sales invoice and its delivery confirmation into one DTO. The DTO holds the header,
 * one item per invoice line with shipped and confirmed figures and their differences, the
 * classification readings and contract appropriations of the confirmed lines, and the confirmed
 * volumes. The queries run in a chain: the confirmation header gives the id used to join confirmed
 * lines, and the ids of confirmed lines then limit the readings and appropriations queries. The
 * results are attached to the items in memory. An unconfirmed invoice keeps Id 0 throughout, which
 * leaves readings, appropriations and volumes empty.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the delivery confirmation of a sales invoice: each item of the invoice beside what the
    /// buyer confirmed receiving of it. An invoice not yet confirmed comes with its items and no
    /// confirmed quantities (confirmation Id 0).
    /// </summary>
    public class ConfirmacaoDeEntregaReader : BasicReader
    {
        /// <summary>
        /// Returns null when no invoice has this id; otherwise always a DTO, even if nothing was
        /// confirmed.
        /// </summary>
        public ConfirmacaoDeEntregaDTO ConsultaConfirmacaoDaNota(int idNota)
        {
            var nota = Db.GetTable<NotaFiscalDeSaidaEntity>().FirstOrDefault(n => n.Id == idNota);
            if (nota == null)
                return null;
            // Only the first confirmation found for the invoice is used. If none is found, the
            // invoice counts as unconfirmed.
            var confirmacao = Db.GetTable<ConfirmacaoDeEntregaEntity>().FirstOrDefault(c => c.IdNota == idNota);

            // The delivery date falls back in three steps. It uses the confirmation's date, else
            // the invoice's own confirmation date, else its departure date. With no confirmation
            // and no invoice confirmation date, the departure date is shown.
            var dto = new ConfirmacaoDeEntregaDTO
            {
                Id = confirmacao?.Id ?? 0,
                TimeStamp = confirmacao?.TimeStamp,
                IdNota = nota.Id,
                IdEmpresa = nota.IdEmpresa,
                IdCliente = nota.IdCliente,
                IdAnoAgricola = nota.IdAnoAgricola ?? 0,
                DataDeEmissao = nota.DataDeEmissao,
                DataDaEntrega = confirmacao?.DataDaEntrega ?? nota.DataDaConfirmacaoDeEntrega ?? nota.DataDeSaida,
                NumeroNFSaida = nota.NumeroNotaFiscal,
                SerieNFSaida = nota.SerieNotaFiscal,
                NumeroNFEntrada = confirmacao?.NumeroNFEntrada,
                NumeroRomaneioEntrada = confirmacao?.NumeroRomaneioEntrada,
                NumeroTicketEntrada = confirmacao?.NumeroTicketEntrada,
                Observacoes = confirmacao?.Observacoes
            };

            // The confirmed-line table is filtered to this confirmation before the join. That
            // keeps lines of any other confirmation for the same invoice line from being matched.
            var idConfirmacao = dto.Id;
            // All four joins are left joins, so every line of the invoice appears, ordered by line
            // id. A line stays even when its stock item, unit, contract or confirmed row is
            // missing; those parts then come back null.
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItem equals itemDeEstoque.Id into itensDeEstoque
                         from itemDeEstoque in itensDeEstoque.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>() on item.IdContratoDeVendaDeGraos equals contrato.Id into contratos
                         from contrato in contratos.DefaultIfEmpty()
                         join confirmado in Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>().Where(c => c.IdConfirmacao == idConfirmacao) on item.Id equals confirmado.IdItemDeNota into confirmados
                         from confirmado in confirmados.DefaultIfEmpty()
                         where item.IdNota == idNota
                         orderby item.Id
                         select new { item, itemDeEstoque, Abreviatura = unidade.Abreviatura, contrato, confirmado }).ToList();

            // Each difference is confirmed minus shipped, for example 29850 confirmed against
            // 30000 shipped gives -150. When the line is unconfirmed, the difference is null
            // because nullable arithmetic with null gives null. The outgoing weighing reuses the
            // shipped quantity as both gross and net weight. Incoming weights fall back to 0.
            // Classification and appropriation lists start empty and are filled further down.
            dto.Itens = itens.Select(i => new ConfirmacaoDeEntregaDTO.Item
            {
                Id = i.confirmado?.Id ?? 0,
                IdConfirmacao = idConfirmacao,
                IdNota = idNota,
                IdItemDeNota = i.item.Id,
                IdContrato = i.item.IdContratoDeVendaDeGraos,
                NumeroDoContrato = i.contrato?.Numero,
                NumeroDoContratoDoCliente = i.contrato?.NumeroDoContratoDoCliente,
                QuantidadeSaida = i.item.Quantidade,
                ValorUnitarioSaida = i.item.ValorUnitario,
                ValorTotalSaida = i.item.ValorTotal,
                QuantidadeEntrada = i.confirmado?.Quantidade,
                ValorUnitarioEntrada = i.confirmado?.ValorUnitario,
                ValorTotalEntrada = i.confirmado?.ValorTotal,
                DiferencaQuantidade = i.confirmado?.Quantidade - i.item.Quantidade,
                DiferencaValorUnitario = i.confirmado?.ValorUnitario - i.item.ValorUnitario,
                DiferencaValorTotal = i.confirmado?.ValorTotal - i.item.ValorTotal,
                ItemDeEstoque = i.itemDeEstoque == null ? null : new ConfirmacaoDeEntregaDTO.ItemDeEstoque
                {
                    Id = i.itemDeEstoque.Id,
                    Nome = i.itemDeEstoque.Nome,
                    AbreviaturaDaUnidadeDeMedida = i.Abreviatura,
                    IdCultura = i.itemDeEstoque.IdCultura
                },
                PesagemDeSaida = new ConfirmacaoDeEntregaDTO.Pesagem
                {
                    IdNota = idNota,
                    IdItemDeNota = i.item.Id,
                    PesoBruto = i.item.Quantidade,
                    PesoLiquido = i.item.Quantidade
                },
                PesagemDeEntrada = new ConfirmacaoDeEntregaDTO.Pesagem
                {
                    IdNota = idNota,
                    IdItemDeNota = i.item.Id,
                    IdItemDeConfirmacaoDeEntrega = i.confirmado?.Id ?? 0,
                    PesoBruto = i.confirmado?.PesoBruto ?? 0,
                    Tara = i.confirmado?.Tara ?? 0,
                    PesoLiquido = i.confirmado?.PesoLiquido ?? 0
                },
                ClassificacaoDeEntrada = i.confirmado?.IdTabelaDeClassificacao == null ? null : new ConfirmacaoDeEntregaDTO.Classificacao
                {
                    IdTabela = i.confirmado.IdTabelaDeClassificacao.Value,
                    QuantidadeBase = i.confirmado.QuantidadeBaseClassificacao,
                    Itens = new List<ConfirmacaoDeEntregaDTO.ItemDeClassificacao>()
                },
                ApropriacoesPorContrato = new List<ConfirmacaoDeEntregaDTO.ApropriacaoPorContrato>()
            }).ToList();

            // Only lines with a confirmed row (Id other than 0) can have readings or
            // appropriations. For an unconfirmed invoice this list is empty.
            var idsConfirmados = dto.Itens.Where(i => i.Id != 0).Select(i => i.Id).ToList();
            // Left join to the classification variable. The order by variable sequence is kept in
            // each item's list, because the Where used below keeps the source order.
            var leituras = (from leitura in Db.GetTable<ItemDeClassificacaoDeConfirmacaoDeEntregaEntity>()
                            join variavel in Db.GetTable<VariavelDeClassificacaoDeGraosEntity>() on leitura.IdVariavel equals variavel.Id into variaveis
                            from variavel in variaveis.DefaultIfEmpty()
                            where idsConfirmados.Contains(leitura.IdItemDeConfirmacaoDeEntrega)
                            orderby variavel.Sequencia
                            select new { leitura, variavel.Sequencia, variavel.Nome }).ToList();
            // The inner join drops an appropriation whose contract is not found. The rest come in
            // appropriation id order.
            var apropriacoes = (from apropriacao in Db.GetTable<ApropriacaoDeConfirmacaoDeEntregaEntity>()
                                join contrato in Db.GetTable<ContratoDeVendaDeGraosEntity>() on apropriacao.IdContrato equals contrato.Id
                                where idsConfirmados.Contains(apropriacao.IdItemDeConfirmacaoDeEntrega)
                                orderby apropriacao.Id
                                select new { apropriacao, contrato.Numero, contrato.NumeroDoContratoDoCliente }).ToList();
            // Runs in memory: each confirmed line scans the full reading and appropriation lists
            // and keeps only its own rows.
            foreach (var item in dto.Itens.Where(i => i.Id != 0))
            {
                // Readings are attached only when the line has a classification table. Without
                // one, ClassificacaoDeEntrada stays null and any readings are not shown.
                if (item.ClassificacaoDeEntrada != null)
                    item.ClassificacaoDeEntrada.Itens = leituras.Where(l => l.leitura.IdItemDeConfirmacaoDeEntrega == item.Id).Select(l => new ConfirmacaoDeEntregaDTO.ItemDeClassificacao
                    {
                        Id = l.leitura.Id,
                        IdNota = idNota,
                        IdItemDeNota = item.IdItemDeNota,
                        IdItemDeConfirmacaoDeEntrega = item.Id,
                        Sequencia = l.Sequencia,
                        IdVariavel = l.leitura.IdVariavel,
                        NomeDaVariavel = l.Nome,
                        QuantidadeBase = l.leitura.QuantidadeBase,
                        Leitura = l.leitura.Leitura,
                        PercentagemDesconto = l.leitura.PercentagemDesconto,
                        QuantidadeDesconto = l.leitura.QuantidadeDesconto,
                        IsDescontoFixado = l.leitura.IsDescontoFixado
                    }).ToList();
                // Replaces the empty list set in the projection. Unconfirmed lines keep that empty
                // list.
                item.ApropriacoesPorContrato = apropriacoes.Where(a => a.apropriacao.IdItemDeConfirmacaoDeEntrega == item.Id).Select(a => new ConfirmacaoDeEntregaDTO.ApropriacaoPorContrato
                {
                    Id = a.apropriacao.Id,
                    IdNota = idNota,
                    IdItemDeNota = item.IdItemDeNota,
                    IdItemDeConfirmacaoDeEntrega = item.Id,
                    IdContrato = a.apropriacao.IdContrato,
                    NumeroDoContrato = a.Numero,
                    NumeroDoContratoDoCliente = a.NumeroDoContratoDoCliente,
                    Quantidade = a.apropriacao.Quantidade,
                    Percentagem = a.apropriacao.Percentagem
                }).ToList();
            }

            // The idConfirmacao != 0 test makes this return an empty list for an unconfirmed
            // invoice. ToList runs the query before the projection, so the mapping is done in
            // memory.
            dto.Volumes = Db.GetTable<VolumeDeConfirmacaoDeEntregaEntity>().Where(v => v.IdConfirmacao == idConfirmacao && idConfirmacao != 0).OrderBy(v => v.Id).ToList()
                .Select(v => new ConfirmacaoDeEntregaDTO.Volume
                {
                    Id = v.Id,
                    IdConfirmacao = v.IdConfirmacao,
                    IdNota = v.IdNota,
                    IdVolumeDeNota = v.IdVolumeDeNota,
                    QuantidadeEntrada = v.Quantidade,
                    PesoBrutoEntrada = v.PesoBruto,
                    PesoLiquidoEntrada = v.PesoLiquido
                }).ToList();
            return dto;
        }
    }
}
