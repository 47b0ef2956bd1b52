/*
 * Builds invoice DTOs (FaturaDTO), either from outgoing fiscal notes or from debit notes. For
 * fiscal notes, validaNotasFiscais runs first in both paths. Without a contract, each note becomes
 * one item priced from its own net value. With a grain sales contract, the contract's price per kg
 * is converted through the unit's factor, and getQtdTotalDosItensDaNotaAFaturar decides the
 * quantity. The remainder is then pushed to the last item when the whole negotiated volume is
 * invoiced, and fazRateioDuplicatas splits installments by the contract's parcels. For debit
 * notes, the notes are loaded from the repository, each becomes one quantity-1 item, and a single
 * installment is due today.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.Servicos;

namespace Domain.Vendas
{
    public class FaturaFactory
    {
        private readonly IRepositorio repositorio;

        /// <summary>
        /// Reads the system parameter through the repository on every access. Only an exact match
        /// with "Agrícola" turns on the crop-year check in validaNotasFiscais.
        /// </summary>
        private bool IsVerticalAgricola =>
            repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL") == "Agrícola";

        public FaturaFactory(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Rejects the whole set if any note already carries an invoice id. Header fields come from
        /// the first note, which is consistent because validation forces one company and one
        /// client. An empty sequence passes both checks and then makes First throw.
        /// </summary>
        public FaturaDTO CriaFaturaDeNotasFiscaisDeSaida(IEnumerable<NotaFiscalDeSaidaBO> notas)
        {
            validaNotasFiscais(notas);

            if (!notas.All(n => n.IdsFaturas.Count == 0))
                throw new Exception("Operação não permitida para notas já faturadas!");

            var fatura = new FaturaDTO
                         {
                             TipoDeFatura = "Vendas",
                             IdEmpresa = notas.First().IdEmpresa,
                             NomeDaEmpresa = notas.First().Empresa.Nome,
                             DataDeEmissao = notas.Max(n => n.DataDeEmissao).Date,
                             IdAnoAgricola = notas.First().IdAnoAgricola,
                             IdCliente = notas.First().IdCliente,
                             NomeDoAnoAgricola = notas.First().AnoAgricola.AnoFormatado,
                             NomeDoCliente = notas.First().Cliente.Nome,

                             Descontos = new BindingList<FaturaDTO.Desconto>(),
                         };

            fatura.Itens = new BindingList<FaturaDTO.Item>();
            foreach (var nota in notas)
            {
                // Sums quantities across every item of the note, even when items have different
                // contracts.
                var qtdTotalDosItens = nota.Itens.Sum(i => i.Quantidade);
                var valorLiquido = nota.ValorLiquido;

                // Net value is spread over total quantity and rounded to 8 places, e.g. 1000.00
                // over 3 gives 333.33333333. A zero quantity keeps the whole net value as the
                // price, which avoids dividing by zero.
                var precoUnitario = qtdTotalDosItens == 0 ? valorLiquido : decimal.Round(valorLiquido / qtdTotalDosItens, 8); 

                var item = new FaturaDTO.Item
                           {
                               Especificacao = $"NOTA FISCAL {nota.NumeroNotaFiscal}/{nota.SerieNotaFiscal}",
                               IdOrigem = nota.Id,
                               TipoDeOrigem = "NF DE SAÍDA",
                               PrecoUnitario = precoUnitario,
                               Quantidade = qtdTotalDosItens,
                               UnidadeDeMedida = nota.Itens.First().UnidadeDeMedida.Abreviatura,
                               ValorBruto = valorLiquido,
                               ValorLiquido = nota.ValorLiquido,
                               ValorDaBaseDeCalculoDasRetencoes = nota.Itens
                                                                      .Where(i => !i.IsIsentoDeRetencoes)
                                                                      .Sum(i => i.ValorLiquido),

                               IdContrato = nota.Itens
                                                .Where(i => i.IdContratoDeVendaDeGraos.HasValue)
                                                .Select(i => i.IdContratoDeVendaDeGraos)
                                                .FirstOrDefault(),
                           };
                fatura.Itens.Add(item);
            }

            // All four totals equal the item sum because no discounts are applied at this point.
            fatura.ValorLiquidoDosItens = fatura.Itens.Sum(i => i.ValorLiquido);
            fatura.ValorTotalBruto = fatura.ValorLiquidoDosItens;
            fatura.ValorTotalLiquido = fatura.ValorLiquidoDosItens;
            fatura.BaseDeCalculoDosDescontos = fatura.ValorLiquidoDosItens;

            // One installment, due on the emission date, carries the full net total.
            fatura.Duplicatas = new BindingList<FaturaDTO.Duplicata>
                                {
                                    new FaturaDTO.Duplicata
                                    {
                                        DataVencimento = fatura.DataDeEmissao,
                                        DataVencimentoFormatada = fatura.DataDeEmissao.ToString("dd/MM/yy"),
                                        NumeroParcela = "1/1",
                                        Valor = fatura.ValorTotalLiquido,
                                    },
                                };

            fatura.QuantidadeTotal = fatura.Itens.Sum(i => i.Quantidade);

            return fatura;
        }

        /// <summary>
        /// The already-invoiced rule depends on the contract. With no contract, with origin
        /// weighing, or with notes that have no appropriations, any earlier invoice blocks the set.
        /// Otherwise a note is blocked only when an existing invoice item for it has exactly the
        /// quantity appropriated to this contract, so a partly invoiced note can be invoiced again.
        /// </summary>
        public FaturaDTO CriaFaturaDeNotasFiscaisDeSaida(IEnumerable<NotaFiscalDeSaidaBO> notas, int? idContrato)
        {
            validaNotasFiscais(notas);

            var primeiraNota = notas.First();
            // idContrato.Value throws InvalidOperationException when the argument is null.
            var contrato = repositorio.ContratosDeVendaDeGraos.Consulta(idContrato.Value);
            
            if (contrato == null || contrato.IsPesoEClassificacaoNaOrigem)
            {
                if (!notas.All(n => n.IdsFaturas.Count == 0))
                    throw new Exception("Operação não permitida para notas já faturadas!");
            }
            else
            {
                var apropriacoes = new List<ConfirmacaoDeEntregaBO.ApropriacaoPorContrato>();
                foreach (var nota in notas) apropriacoes.AddRange(nota.Apropriacoes);

                if (!apropriacoes.Any())
                {
                    if (!notas.All(n => n.IdsFaturas.Count == 0))
                        throw new Exception("Operação não permitida para notas já faturadas!");
                }
                else
                {
                    foreach (var nota in notas)
                    {
                        foreach (var item in nota.Itens)
                        {
                            // Items without a delivery confirmation yield null here and are
                            // skipped.
                            var apropriacao = item.ItemDeConfirmacaoDeEntrega?.ApropriacaoDoContrato(contrato.Id);

                            if (apropriacao == null) continue;

                            foreach (var faturaDaNota in nota.Faturas)
                            {
                                // Only the item of the earlier invoice that originated from this
                                // same note is compared.
                                var itemDaFatura = faturaDaNota.Itens.FirstOrDefault(i => i.IdOrigem == nota.Id);

                                if (itemDaFatura == null) continue;

                                var qtd = itemDaFatura.Quantidade;
                                if (qtd == apropriacao.Quantidade)
                                    throw new Exception("Operação não permitida para notas já faturadas!");
                            }
                        }
                    }
                }
            }

            // At least one note must relate to the contract. The others are still included, and
            // their quantities come from the helper.
            if (!notas.Any(n => n.IsRelacionadaAContratoDeVenda(idContrato.Value)))
                throw new Exception($"Nota não vinculada ao contrato {contrato.Numero}!");

            var fatura = new FaturaDTO
                         {
                             TipoDeFatura = "Vendas",
                             IdEmpresa = primeiraNota.IdEmpresa,
                             NomeDaEmpresa = primeiraNota.Empresa.Nome,
                             DataDeEmissao = notas.Max(n => n.DataDeEmissao).Date,
                             IdAnoAgricola = primeiraNota.IdAnoAgricola,
                             IdCliente = primeiraNota.IdCliente,
                             NomeDoAnoAgricola = primeiraNota.AnoAgricola.AnoFormatado,
                             NomeDoCliente = primeiraNota.Cliente.Nome,

                             Descontos = new BindingList<FaturaDTO.Desconto>()
                         };

            // A contract whose price is still to be fixed is rejected before any item is priced.
            if (contrato.IsPrecoAFixar)
                throw new Exception("O preço do contrato não foi fixado!");

            fatura.Itens = new BindingList<FaturaDTO.Item>();

            foreach (var nota in notas)
            {
                // Counts only the quantity that belongs to this contract; see
                // getQtdTotalDosItensDaNotaAFaturar.
                var qtdTotalDosItens = getQtdTotalDosItensDaNotaAFaturar(nota, contrato, idContrato);

                var unidadeDeMedida = nota.Itens.First().UnidadeDeMedida;
                // The factor is nullable, and null or zero is rejected because the contract price
                // is per kg.
                if (unidadeDeMedida.FatorDeConversaoParaKg == null ||
                    unidadeDeMedida.FatorDeConversaoParaKg == 0)
                    throw new Exception("A unidade de medida " + unidadeDeMedida.Abreviatura +
                                        " não contém o fator de conversão para Kg!");

                // For example, 0.5 per kg times a factor of 60 gives 30.00000000 per unit, and 100
                // units then give a value of 3000.00, rounded to 2 places.
                var precoUnitario = decimal.Round(contrato.PrecoPorKg * unidadeDeMedida.FatorDeConversaoParaKg.Value, 8);

                var valor = decimal.Round(qtdTotalDosItens * precoUnitario, 2);

                var item = new FaturaDTO.Item
                           {
                               Especificacao = $"NOTA FISCAL {nota.NumeroNotaFiscal}/{nota.SerieNotaFiscal}",
                               IdOrigem = nota.Id,
                               TipoDeOrigem = "NF DE SAÍDA",
                               PrecoUnitario = precoUnitario,
                               Quantidade = qtdTotalDosItens,
                               UnidadeDeMedida = unidadeDeMedida.Abreviatura,
                               ValorBruto = valor,
                               ValorLiquido = valor,
                               ValorDaBaseDeCalculoDasRetencoes = nota.Itens.First().IsIsentoDeRetencoes ? 0 : valor,
                               IdContrato = contrato.Id,
                           };
                fatura.Itens.Add(item);
            }

            fatura.ValorLiquidoDosItens = fatura.Itens.Sum(i => i.ValorLiquido);
            fatura.ValorTotalBruto = fatura.ValorLiquidoDosItens;
            fatura.ValorTotalLiquido = fatura.ValorLiquidoDosItens;
            fatura.BaseDeCalculoDosDescontos = fatura.ValorLiquidoDosItens;

            fatura.QuantidadeTotal = fatura.Itens.Sum(i => i.Quantidade);

            // When the invoice covers exactly the negotiated volume, the gap between the
            // contract's gross total and the sum of the rounded items is added to every total. For
            // example, 1000.00 against 999.98 adds 0.02.
            if (fatura.QuantidadeTotal == contrato.VolumeNegociado)
            {
                var diferenca = contrato.ValorTotalBruto - fatura.ValorTotalBruto;
                fatura.ValorLiquidoDosItens += diferenca;
                fatura.ValorTotalBruto += diferenca;
                fatura.ValorTotalLiquido += diferenca;
                fatura.BaseDeCalculoDosDescontos += diferenca;
                
                // Last throws if no item has a positive quantity. When it succeeds, the division
                // below never divides by zero.
                var itemPrincipal = fatura.Itens.Last(i => i.Quantidade > 0);

                itemPrincipal.ValorLiquido += diferenca;
                itemPrincipal.PrecoUnitario = decimal.Round(itemPrincipal.ValorBruto / itemPrincipal.Quantidade, 8);
            }

            fatura.Duplicatas = fazRateioDuplicatas(contrato, fatura);

            return fatura;
        }

        /// <summary>
        /// With no parcels there is a single installment for the full net total on the emission
        /// date. Otherwise each parcel gets the share quantity divided by the negotiated volume of
        /// the net total, due on the parcel's date and numbered i/count.
        /// </summary>
        private static BindingList<FaturaDTO.Duplicata> fazRateioDuplicatas(ContratoDeVendaDeGraosBO contrato, FaturaDTO fatura)
        {
            if (contrato.Parcelas == null || !contrato.Parcelas.Any())
                return new BindingList<FaturaDTO.Duplicata>()
                       {
                           new FaturaDTO.Duplicata
                           {
                               DataVencimento = fatura.DataDeEmissao,
                               DataVencimentoFormatada = fatura.DataDeEmissao.ToString("dd/MM/yy"),
                               NumeroParcela = "1/1",
                               Valor = fatura.ValorTotalLiquido,
                           },
                       };

            var duplicatas = new BindingList<FaturaDTO.Duplicata>();
            
            int i = 1;
            foreach (var p in contrato.Parcelas)
            {
                // The cast makes this a decimal division, so the share is not truncated. For
                // example, 300 out of 1000 gives 0.3.
                var percentual = (decimal)p.Quantidade / contrato.VolumeNegociado;

                var duplicata = new FaturaDTO.Duplicata
                                {
                                    DataVencimento = p.Data,
                                    DataVencimentoFormatada = p.Data.ToString("dd/MM/yy"),
                                    NumeroParcela = $"{i++}/{contrato.Parcelas.Count}",
                                    Valor = fatura.ValorTotalLiquido * percentual
                                };
                duplicatas.Add(duplicata);
            }

            // Whatever the shares leave over goes to the last installment, so the installments
            // always add up to the net total. For example, with parcels of 300 and 600 on a volume
            // of 1000 and a total of 2000, the shares are 600 and 1200, and the last installment
            // grows by 200 to 1400.
            var diferenca = fatura.ValorTotalLiquido - duplicatas.Sum(d => d.Valor);
            duplicatas.Last().Valor += diferenca;

            return duplicatas;
        }

        /// <summary>
        /// Returns how much of the note is invoiced under the given contract.
        /// </summary>
        private static decimal getQtdTotalDosItensDaNotaAFaturar(NotaFiscalDeSaidaBO nota, ContratoDeVendaDeGraosBO contrato, int? idContrato)
        {
            decimal qtdTotalDosItens;

            // With origin weighing, or a note that skips confirmation, only items tagged with this
            // contract id count. Items with no contract never equal a non-null id.
            if (contrato.IsPesoEClassificacaoNaOrigem || nota.DispensaConfirmacao)
            {
                qtdTotalDosItens = nota.Itens
                                       .Where(i => i.IdContratoDeVendaDeGraos == idContrato)
                                       .Sum(i => i.Quantidade);
            }
            else
            {
                qtdTotalDosItens = 0;
                foreach (var item in nota.Itens)
                {
                    var itemDeCDE = item.ItemDeConfirmacaoDeEntrega;
                    if (itemDeCDE == null)
                    {
                        // An item without a delivery confirmation counts in full.
                        qtdTotalDosItens += item.Quantidade;
                    }
                    else
                    {
                        var apropriacao = itemDeCDE.ApropriacaoDoContrato(idContrato);

                        // A confirmation appropriated only to other contracts adds zero. One with
                        // no appropriations at all adds its confirmed quantity, or the item's
                        // quantity when that is null.
                        if (apropriacao == null)
                            qtdTotalDosItens += itemDeCDE.ApropriacoesAContratos.Any()
                                                                                ? decimal.Zero
                                                                                : itemDeCDE.Quantidade ?? item.Quantidade;
                        else
                            qtdTotalDosItens += apropriacao.Quantidade;
                    }
                }
            }

            return qtdTotalDosItens;
        }

        /// <summary>
        /// The notes are loaded by id. A count different from the ids given means at least one id
        /// was not found, and the whole request fails.
        /// </summary>
        public FaturaDTO CriaFaturaDeNotasDeDebito(IEnumerable<int> idsNotas)
        {
            var notas = repositorio.NotasDeDebito.ListaNotas(idsNotas);

            if (notas.Count != idsNotas.Count())
                throw new Exception("Uma ou mais notas de débito não foram encontradas!");

            repositorio.Associa(notas);

            // The header uses today's date and the first note's company and client. The company
            // name here comes from the legal name (RazaoSocial).
            var fatura = new FaturaDTO
                         {
                             TipoDeFatura = "Servicos",
                             DataDeEmissao = DateTime.Today,
                             IdEmpresa = notas.First().IdEmpresa,
                             IdCliente = notas.First().IdCliente,
                             NomeDaEmpresa = notas.First().Empresa.RazaoSocial,
                             NomeDoCliente = notas.First().Cliente.Nome,

                             Itens = new BindingList<FaturaDTO.Item>(),
                             Descontos = new BindingList<FaturaDTO.Desconto>(),
                             Duplicatas = new BindingList<FaturaDTO.Duplicata>()
                         };

            var itens = new List<FaturaDTO.Item>();
            foreach (var nota in notas)
            {
                var especificacaoDoItem = $"Nota de Débito {nota.Id}";
                // Each debit note becomes one quantity-1 item priced at its total. The first
                // note's client name appears in every item's specification.
                var item = new FaturaDTO.Item
                           {
                               Especificacao = $"NOTA DE DÉBITO {especificacaoDoItem} - {notas.First().Cliente.Nome}",
                               IdOrigem = nota.Id,
                               PrecoUnitario = nota.ValorTotal,
                               Quantidade = 1,
                               TipoDeOrigem = "NOTA DE DÉBITO",
                               ValorBruto = nota.ValorTotal,
                               ValorLiquido = nota.ValorTotal,
                               ValorDaBaseDeCalculoDasRetencoes = nota.ValorTotal,
                           };

                itens.Add(item);
            }

            fatura.AdicionaItens(itens);

            // Gross and net totals are summed from fatura.Itens after AdicionaItens, not from the
            // local list.
            fatura.ValorTotalBruto = fatura.Itens.Sum(i => i.ValorBruto);
            fatura.ValorTotalLiquido = fatura.Itens.Sum(i => i.ValorLiquido);

            // A single installment, due today, covers the whole net total.
            var duplicata = new FaturaDTO.Duplicata
                            {
                                DataVencimento = DateTime.Today,
                                NumeroParcela = "1/1",
                                Valor = fatura.ValorTotalLiquido,
                            };
            fatura.Duplicatas.Add(duplicata);

            return fatura;
        }

        /// <summary>
        /// Throws on the first rule that fails, in this order: fiscal-note-invoice type, cancelled,
        /// rejected, more than one company, more than one client, and, in the agricultural
        /// vertical, more than one crop year. An empty sequence passes every check.
        /// </summary>
        private void validaNotasFiscais(IEnumerable<NotaFiscalDeSaidaBO> notas)
        {
            if (notas.Any(n => n.Tipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscalFatura))
                throw new Exception("Operação não permitida para notas fiscais-fatura!");

            if (notas.Any(n => n.SituacaoNFe == "Cancelada"))
                throw new Exception("Operação não permitida para notas canceladas!");

            if (notas.Any(n => n.SituacaoNFe == "Rejeitada"))
                throw new Exception("Operação não permitida para notas rejeitadas!");

            if (notas.Select(n => n.IdEmpresa).Distinct().Count() > 1)
                throw new Exception("Operação não permitida para notas de emitentes diferentes!");

            if (notas.Select(n => n.IdCliente).Distinct().Count() > 1)
                throw new Exception("Operação não permitida para notas de destinatários diferentes!");

            if (IsVerticalAgricola)
                if (notas.Select(n => n.IdAnoAgricola).Distinct().Count() > 1)
                    throw new Exception("Operação não permitida para notas de anos agrícola diferentes!");
        }
    }
}
