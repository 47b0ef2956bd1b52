/*
 * Builds double-entry journal entries (LancamentoContabilBO) from many kinds of record: payables
 * and receivables, advance billing, cost apportionments, service orders, feed consumption, stock
 * moves, shipments and freight, exchange variation still to be realized, interest provision
 * write-offs, and input application forms. Each method fills a header with a date, history text,
 * company, crop year, origin label and origin id. Except for the two template copies, it then adds
 * its debit and credit lines one at a time through AdicionaPartida. The class keeps no fields, so
 * calls share no state and can come in any order. Nothing here saves the entries; callers only get
 * new objects back. Many steps read a nullable .Value or look up a required account and throw when
 * it is missing, so one bad input aborts the whole call.
 */
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.entity;
using Domain.Financeiro;
using Infra;
using Infra.Service;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// Turns payables, receivables, billing, apportionments, service orders, stock moves, shipments
    /// and interest write-offs into journal entries. Each one adds its debit and credit lines
    /// through AdicionaPartida.
    /// </summary>
    public class LancamentoContabilFactory
    {
        /// <summary>
        /// Copies a template entry for a payable. Atualiza loads the template's fields onto a fresh
        /// LancamentoContabilBO, and then the date, origin id, amount and due-date text are
        /// overwritten with the title's data. Any field the template sets that this method does not
        /// touch stays as Atualiza left it.
        /// </summary>
        public LancamentoContabilBO Cria(LancamentoContabilDTO modelo, ContaAPagarBO contaAPagar)
        {
            var retorno = new LancamentoContabilBO();
            retorno.Atualiza(modelo);
            // Clearing TimeStamp makes the copy of the template a new record rather than an update
            // of the template.
            retorno.TimeStamp = null;
            // Any due-date text already in the template is removed before the new one is added, so
            // repeated use never stacks two due dates.
            retorno.Historico = new HistoricoContabilParser().RemoveVencimento(retorno.Historico) + $" VENCIMENTO {contaAPagar.DataVencimento:dd/MM/yyyy}";
            // DataEmissao.Value throws when the title has no issue date.
            retorno.DataReferencia = contaAPagar.DataEmissao.Value;
            // IdOrigem points the new entry at the payable's Id, so it is tied to this title and
            // not to the record the template came from.
            retorno.IdOrigem = contaAPagar.Id;
            // Only the header Valor takes the principal. This method changes no line amounts, so
            // any lines the entry already holds keep their values.
            retorno.Valor = contaAPagar.ValorPrincipal;
            return retorno;
        }

        /// <summary>
        /// Receivable twin of the payable copy above. It runs the same steps in the same order,
        /// using the receivable's due date, issue date, Id and principal.
        /// </summary>
        public LancamentoContabilBO Cria(LancamentoContabilDTO modelo, Domain.entity.ContaAReceber contaAReceber)
        {
            var retorno = new LancamentoContabilBO();
            retorno.Atualiza(modelo);
            retorno.TimeStamp = null;
            retorno.Historico = new HistoricoContabilParser().RemoveVencimento(retorno.Historico) + $" VENCIMENTO {contaAReceber.DataVencimento:dd/MM/yyyy}";
            // As on the payable side, DataEmissao.Value throws when the receivable has no issue
            // date, so IdOrigem and Valor are never reached.
            retorno.DataReferencia = contaAReceber.DataEmissao.Value;
            retorno.IdOrigem = contaAReceber.Id;
            retorno.Valor = contaAReceber.ValorPrincipal;
            return retorno;
        }

        /// <summary>
        /// Offsets advance billing of services against a billable item. It debits idContaDebito for
        /// the customer (IdSacado) and credits the item's revenue account under its business unit,
        /// both for the same amount and both dated today.
        /// </summary>
        public LancamentoContabilBO Cria(FaturavelDTO faturavel, int idAnoAgricola, int idContaDebito)
        {
            // Valor is the smaller of the item total and the remaining advance balance, so the
            // offset never exceeds either. For example, a total of 1000 with 600 still advanced
            // gives 600, and a total of 400 with the same 600 advanced gives 400.
            var retorno = new LancamentoContabilBO()
            {
                DataReferencia = DateTime.Today,
                Historico = "COMPENSAÇÃO DE FATURAMENTO ANTECIPADO DE SERVIÇOS",
                IdAnoAgricola = idAnoAgricola,
                IdEmpresa = faturavel.IdEmpresa,
                IdOrigem = faturavel.Id,
                Origem = "Compensação Fat. Antecipado",
                Valor = faturavel.ValorTotal > faturavel.SaldoFaturamentoAntecipado ?
                    faturavel.SaldoFaturamentoAntecipado : faturavel.ValorTotal,
            };
            // The debit carries the customer id but no business unit. The credit carries the
            // business unit but no customer, so each tag sits only on its own side.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = idContaDebito,
                ValorDebito = retorno.Valor,
                IdClienteFornecedor = faturavel.IdSacado,
            };
            retorno.AdicionaPartida(partidaDebito);
            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = faturavel.IdContaDeReceita,
                IdUnidadeDeNegocios = faturavel.IdUnidadeDeNegocio,
                ValorCredito = retorno.Valor,
            };
            retorno.AdicionaPartida(partidaCredito);
            // Both lines use retorno.Valor, so the entry balances whichever side of the minimum
            // was taken.
            return retorno;
        }

        /// <summary>
        /// Apportions a value held on one account among service contracts. It adds one credit line
        /// on the origin account under the rateio's cost centre and business unit, then one debit
        /// per nonzero contract on that same account, tagged with the contract and the contract's
        /// business unit.
        /// </summary>
        public LancamentoContabilBO Cria(RateioPorContratoDTO rateio)
        {
            // SpecifyKind only relabels the date as UTC and does not shift its clock value, so a
            // reference date at midnight stays at midnight. IdOrigem is 0, so the entry carries no
            // source id.
            var retorno = new LancamentoContabilBO()
            {
                DataReferencia = DateTime.SpecifyKind(rateio.DataDeReferencia, DateTimeKind.Utc),
                Historico = "Rateio",
                IdAnoAgricola = rateio.IdAnoAgricola,
                IdEmpresa = rateio.IdEmpresa,
                IdOrigem = 0,
                Origem = "Rateio",
                Valor = rateio.ValorARatear,
            };
            // The origin credit is the full ValorARatear, taken as given. The contract values
            // below are not scaled to match it.
            var partidaDaOrigem = new LancamentoContabilBO.Partida
            {
                IdCentroDeCustos = rateio.IdCentroDeCustos,
                IdUnidadeDeNegocios = rateio.IdUnidadeDeNegocio,
                IdContaContabil = rateio.ContaDeOrigem.Id,
                ValorCredito = rateio.ValorARatear
            };
            retorno.AdicionaPartida(partidaDaOrigem);
            // Contracts with a zero value get no line. The debits are not rounded or adjusted
            // here, so they have to add up to ValorARatear for the entry to balance.
            var contratos = rateio.Contratos.Where(c => c.Valor != 0).AsEnumerable();
            foreach (var contrato in contratos)
            {
                // Every destination debits the same account that the origin credits, so the entry
                // moves the amount between business units and contracts, not between accounts. For
                // example, 900 credited on unit A against contracts of 300 and 600 on units B and
                // C leaves the account's own total unchanged.
                var partidaDeDestino = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = rateio.ContaDeOrigem.Id,
                    IdUnidadeDeNegocios = contrato.IdUnidadeDeNegocio,
                    IdVinculo = contrato.IdContrato,
                    TipoDeVinculo = "Contrato de serviços",
                    ValorDebito = contrato.Valor,
                };
                retorno.AdicionaPartida(partidaDeDestino);
            }
            // When every contract is zero, the entry holds only the origin credit line.
            return retorno;
        }

        /// <summary>
        /// Apportions one origin of a RateioDTO across its destinations by percentage. The origin
        /// account is credited the whole ValorARatear, each destination is debited its share on the
        /// same account, and a final adjustment makes the debits meet the credit.
        /// </summary>
        public LancamentoContabilBO Cria(RateioDTO rateio, RateioDTO.Origem origem)
        {
            // Unlike the contract overload, the reference date is used as it is, with no
            // SpecifyKind.
            var retorno = new LancamentoContabilBO()
            {
                DataReferencia = rateio.DataDeReferencia,
                Historico = "Rateio",
                IdAnoAgricola = rateio.IdAnoAgricola,
                IdEmpresa = rateio.IdEmpresa,
                IdOrigem = 0,
                Origem = "Rateio",
                Valor = origem.ValorARatear,
            };
            var partidaDaOrigem = new LancamentoContabilBO.Partida
            {
                IdCentroDeCustos = rateio.IdCentroDeCustos,
                IdUnidadeDeNegocios = rateio.IdUnidadeDeNegocio,
                IdContaContabil = origem.IdContaContabil,
                ValorCredito = origem.ValorARatear
            };
            retorno.AdicionaPartida(partidaDaOrigem);
            // Destinations are not filtered, so a destination at 0% still gets a line with a debit
            // of 0.
            foreach (var destino in rateio.Destinos)
            {
                // A TipoDeDestino of 1 means IdDestino is a cost centre. Any other value sends
                // IdDestino to IdVinculo as a service contract, with no cost centre. For the
                // share, 1000 at 25% gives Math.Round(1000 * 0.25, 2) = 250.00.
                var partidaDeDestino = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = origem.IdContaContabil,
                    IdCentroDeCustos = destino.TipoDeDestino != 1 ? default(int?) : destino.IdDestino,
                    IdUnidadeDeNegocios = destino.IdUnidadeDeNegocio,
                    IdVinculo = destino.TipoDeDestino != 1 ? destino.IdDestino : default(int?),
                    TipoDeVinculo = destino.TipoDeDestino == 1 ? null : "Contrato de serviços",
                    ValorDebito = Math.Round(origem.ValorARatear * (destino.Percentagem / 100), 2),
                };
                retorno.AdicionaPartida(partidaDeDestino);
            }
            // Sum skips null ValorDebito, so the origin's credit line adds nothing here. Each
            // destination is rounded on its own, so the total can drift. For example, 100.00 split
            // 33.333% three ways gives 33.33 each, a total of 99.99, and the last line gets the
            // extra 0.01.
            var somaDosDebitos = retorno.Partidas.Sum(p => p.ValorDebito);
            // The percentages are not checked to total 100, and whatever the debits miss is moved
            // onto the last line. For example, splitting 1000 with percentages that total 90
            // leaves 100, and that 100 lands on the last line too.
            var ajuste = origem.ValorARatear - somaDosDebitos;
            // The rounding leftover goes to the last line added, so the debits add up exactly to
            // ValorARatear.
            if (ajuste != 0)
                retorno.Partidas.Last().ValorDebito += ajuste;
            return retorno;
        }

        /// <summary>
        /// Books a service order. It adds one debit per field on idContaDebito, under the field's
        /// cost centre and business unit and priced by that field's area, then one credit on the
        /// supplier's account for the order's total.
        /// </summary>
        public LancamentoContabilBO Cria(OrdemDeServicoBO ordem, int idContaDebito)
        {
            // The company comes from the first field, so First() throws on an order with no
            // fields. ValorPorHa.Value throws when no price per hectare is set. Valor is the price
            // per hectare times the total area, rounded to cents: 50.00/ha over 120.5 ha gives
            // 6025.00.
            var retorno = new LancamentoContabilBO
            {
                DataReferencia = ordem.DataDeEmissao,
                Historico = $"SERVIÇOS DE {ordem.Operacao.Nome} - {ordem.Cultura.Nome} SAFRA {ordem.AnoAgricola.AnoFormatado} {ordem.Safra}",
                IdAnoAgricola = ordem.IdAnoAgricola,
                IdEmpresa = ordem.Lavouras.First().Lavoura.IdEmpresa,
                IdOrigem = ordem.Id,
                NumeroDocumento = $"OS {ordem.Id}",
                Origem = "Ordem de serviço",
                Valor = Math.Round(ordem.ValorPorHa.Value * ordem.AreaTotal, 2)
            };
            foreach (var lavoura in ordem.Lavouras)
            {
                // Each field's debit is its own area times the same price. For example, 40.25 ha
                // at 50.00/ha gives 2012.50.
                var debito = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = lavoura.Lavoura.IdCentroDeCusto,
                    IdContaContabil = idContaDebito,
                    IdUnidadeDeNegocios = lavoura.Lavoura.CentroDeCusto.IdUnidade,
                    ValorDebito = Math.Round(ordem.ValorPorHa.Value * lavoura.Area, 2),
                };
                retorno.AdicionaPartida(debito);
            }
            // Called before the supplier credit is added, so only the per-field debits are passed
            // in. Each field's debit is rounded on its own, which can miss the rounded total. For
            // example, 3 fields of 1 ha at 33.335/ha give 33.34 each, 100.02 in total, against a
            // rounded total of 100.01.
            retorno.AjustaDebitos(retorno.Partidas.ToList(), retorno.Valor.Value);
            // IdContaFornecedor.Value throws when the supplier has no account.
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = ordem.OrdemDeCompra.Fornecedor.IdContaFornecedor.Value,
                IdClienteFornecedor = ordem.OrdemDeCompra.IdFornecedor,
                ValorCredito = retorno.Valor
            };
            // This credit is the rounded total, the same figure that the per-field debits were
            // passed to AjustaDebitos against. It is tagged with IdFornecedor but has no cost
            // centre or business unit.
            retorno.AdicionaPartida(credito);
            return retorno;
        }

        /// <summary>
        /// Books daily feed consumption. It debits the stock group's cost or expense account under
        /// the consuming cost centre and that centre's business unit, and credits the stock group's
        /// own account, both for the stock movement's value.
        /// </summary>
        public LancamentoContabilBO Cria(ConsumoDeRacaoDTO consumo, Domain.Estoques.MovimentoDeEstoqueBO movimentoDeEstoque, CentroDeCustoBO centroDeCusto)
        {
            // Checked before anything is built, so a stock group without a cost account fails with
            // its name in the message.
            if (!movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                throw new Exception($"Conta de custo não definida para o grupo de estoque {movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.Nome}!");
            // The company comes from the stock movement's storage location. NumeroDocumento
            // formats the consumption id with "###0", which gives plain digits with no separators,
            // so 1234 becomes "1234" and 0 becomes "0".
            var retorno = new LancamentoContabilBO
            {
                IdOrigem = consumo.Id,
                Origem = "ConsumoDiarioDeRacao",
                DataReferencia = consumo.DataDeReferencia,
                Historico = $"CONSUMO DE {consumo.NomeDoItemDeEstoque} EM {consumo.NomeDoCentroDeCusto} NESTA DATA",
                IdAnoAgricola = consumo.IdAnoAgricola,
                IdEmpresa = movimentoDeEstoque.LocalDeArmazenagem.IdEmpresa,
                NumeroDocumento = consumo.Id.ToString("###0"),
                Valor = movimentoDeEstoque.Valor
            };
            // IdCustoDespesa.Value cannot throw here because of the check at the top of the
            // method.
            var debito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                IdCentroDeCustos = consumo.IdCentroDeCusto,
                IdUnidadeDeNegocios = centroDeCusto.IdUnidade,
                ValorDebito = movimentoDeEstoque.Valor
            };
            retorno.AdicionaPartida(debito);
            // The credit carries only the stock group account, with no cost centre or business
            // unit.
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = movimentoDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorCredito = movimentoDeEstoque.Valor
            };
            retorno.AdicionaPartida(credito);
            return retorno;
        }

        /// <summary>
        /// Rebuilds an entry from a stock movement entity. Each stored line is copied, keeping its
        /// Id, IdLancamento and TimeStamp, and its Natureza decides which amount column holds
        /// Valor. One contra line is then added for the whole movement.
        /// </summary>
        public LancamentoContabilBO Cria(Domain.entity.MovimentoDeEstoque movimentoDeEstoque, IEnumerable<CentroDeCustoBO> centrosDeCustos)
        {
            // ToDictionary throws on duplicate cost centre ids.
            var dict = centrosDeCustos.ToDictionary(c => c.Id);
            // DataReferencia.Value throws when the movement has no reference date.
            var retorno = new LancamentoContabilBO
            {
                IdEmpresa = movimentoDeEstoque.IdEmpresa,
                IdAnoAgricola = movimentoDeEstoque.IdAnoAgricola,
                Valor = movimentoDeEstoque.Valor,
                NumeroDocumento = movimentoDeEstoque.NumeroDocumento,
                Origem = "MovimentoDeEstoque",
                IdOrigem = movimentoDeEstoque.Id,
                DataReferencia = movimentoDeEstoque.DataReferencia.Value,
                Historico = movimentoDeEstoque.Historico,
            };
            foreach (var p in movimentoDeEstoque.Partidas)
            {
                // A line whose Natureza is neither "CREDITO" nor "DEBITO" is copied with both
                // amounts null. The business unit is looked up in the cost centre dictionary. A
                // line with no cost centre, or with one not found in centrosDeCustos, gets no
                // business unit instead of failing.
                var partida = new LancamentoContabilBO.Partida
                {
                    Historico = p.Historico,
                    Id = p.Id,
                    IdCentroDeCustos = p.IdCentroDeCusto,
                    IdClienteFornecedor = p.IdClienteFornecedor,
                    IdContaContabil = p.IdContaContabil,
                    IdLancamento = p.IdLancamento,
                    IdUnidadeDeNegocios = p.IdCentroDeCusto.HasValue && dict.ContainsKey(p.IdCentroDeCusto.Value) ? dict[p.IdCentroDeCusto.Value].IdUnidade : default(int?),
                    IdVinculo = p.IdVinculo,
                    IsPrevisao = p.IsPrevisao,
                    Quantidade = p.Quantidade,
                    TimeStamp = p.TimeStamp,
                    TipoDeVinculo = p.TipoDeVinculo,
                    ValorCredito = p.Natureza == "CREDITO" ? p.Valor : default(decimal?),
                    ValorDebito = p.Natureza == "DEBITO" ? p.Valor : default(decimal?),
                };
                retorno.AdicionaPartida(partida);
            }
            // ENTRADA debits the contra account and SAIDA credits it, balancing the stock lines.
            // Any other Natureza leaves both amounts null.
            var contraPartida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = movimentoDeEstoque.IdContaContabilContraPartida.Value,
                IdClienteFornecedor = 0,
                ValorDebito = movimentoDeEstoque.Natureza == "ENTRADA" ? movimentoDeEstoque.Valor : default(decimal?),
                ValorCredito = movimentoDeEstoque.Natureza == "SAIDA" ? movimentoDeEstoque.Valor : default(decimal?),
            };
            // IdContaContabilContraPartida.Value throws when the movement has no contra account.
            // The contra line sets IdClienteFornecedor to 0 explicitly rather than leaving it
            // null.
            retorno.AdicionaPartida(contraPartida);
            return retorno;
        }

        /// <summary>
        /// Books harvested product entering stock from a shipment. The date is the departure date
        /// with its time cut off, the company is the lavoura's, and Valor is the stock entry's
        /// value. IdContaCulturasEmFormacao.Value throws when the crop has no crop-in-formation
        /// account.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, MovimentoDeEstoqueDTO entrada, GrupoDeEstoqueBO grupo, Lavoura lavoura, CulturaBO cultura)
        {
            var retorno = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = entrada.Historico,
                NumeroDocumento = $"ORIGEM: NF {romaneio.NumeroNotaFiscalOrigem}, DESTINO: NF {romaneio.NumeroNotaFiscalDestino}",
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = lavoura.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = entrada.Valor,
            };
            // A harvested input moves from the crop-in-formation account to the stock group
            // account for the same amount.
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = cultura.IdContaCulturasEmFormacao.Value,
                ValorCredito = entrada.Valor,
            };
            retorno.AdicionaPartida(credito);
            // The debit sits on the stock group's account with no cost centre or business unit,
            // for exactly the credited amount.
            var debito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupo.IdContaContabil,
                ValorDebito = entrada.Valor,
            };
            retorno.AdicionaPartida(debito);
            return retorno;
        }

        /// <summary>
        /// Books a shipment whose stock stays on one account. The stock group account is credited
        /// and debited the same amount, and IsTransferenciaDeSaldo flags the entry as a balance
        /// transfer. The company comes from the storage location.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, MovimentoDeEstoqueDTO saida, GrupoDeEstoqueBO grupoDeEstoque, LocalDeArmazenagemBO localDeArmazenagem)
        {
            var retorno = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = saida.Historico,
                NumeroDocumento = $"ORIGEM: NF {romaneio.NumeroNotaFiscalOrigem}, DESTINO: NF {romaneio.NumeroNotaFiscalDestino}",
                IsTransferenciaDeSaldo = true,
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = localDeArmazenagem.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = saida.Valor,
            };

            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupoDeEstoque.IdContaContabil,
                ValorCredito = saida.Valor,
            };
            retorno.AdicionaPartida(credito);

            // Both lines are on one account and neither has a cost centre or unit, so this entry
            // leaves that account's balance where it was.
            var debito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupoDeEstoque.IdContaContabil,
                ValorDebito = saida.Valor
            };
            retorno.AdicionaPartida(debito);
            return retorno;
        }

        /// <summary>
        /// Books stock leaving storage as a sale cost: the stock group account is credited and the
        /// crop's cost of goods sold account is debited, for the stock exit's value.
        /// IdContaCmv.Value throws when the crop has no such account. This overload differs from
        /// the one above only by the extra cultura parameter, so the arguments the caller passes
        /// decide which booking runs.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, MovimentoDeEstoqueDTO saida, GrupoDeEstoqueBO grupoDeEstoque, LocalDeArmazenagemBO localDeArmazenagem, CulturaBO cultura)
        {
            var retorno = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = saida.Historico,
                NumeroDocumento = $"ORIGEM: NF {romaneio.NumeroNotaFiscalOrigem}, DESTINO: NF {romaneio.NumeroNotaFiscalDestino}",
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = localDeArmazenagem.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = saida.Valor
            };
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = grupoDeEstoque.IdContaContabil,
                ValorCredito = saida.Valor,
            };
            retorno.AdicionaPartida(credito);
            // The shipped stock leaves the group account and is charged to the crop's cost of
            // goods sold account, tagged with the storage location's business unit.
            var debito = new LancamentoContabilBO.Partida
            {
                IdUnidadeDeNegocios = localDeArmazenagem.IdUnidadeDeNegocio,
                IdContaContabil = cultura.IdContaCmv.Value,
                ValorDebito = saida.Valor,
            };
            retorno.AdicionaPartida(debito);
            return retorno;
        }

        /// <summary>
        /// Books a shipment priced from its weight rather than from a stock movement. The
        /// crop-in-formation account is credited, and the crop's cost of goods sold account is
        /// debited under the lavoura's business unit.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, ItemDeEstoqueBO itemDeEstoque, Lavoura lavoura, CulturaBO cultura)
        {
            decimal peso = default(decimal);
            // Destination weights are used once a final destination weight is positive. Otherwise
            // the origin weights are used. DeduzirDescontos picks the final weight, after
            // discounts, instead of the plain net weight.
            peso = romaneio.PesoLiquidoFinalDestino > 0 ?
                Math.Round(itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalDestino : romaneio.PesoLiquidoDestino) :
                Math.Round(itemDeEstoque.DeduzirDescontos ? romaneio.PesoLiquidoFinalOrigem : romaneio.PesoLiquidoOrigem);
            // Math.Round with no digit count rounds the weight to whole kilograms, with halves
            // going to the even number, so 1234.5 becomes 1234 and 1235.5 becomes 1236. Valor is
            // that weight times PrecoDePauta, rounded to cents: 30000 kg at 0.85 gives 25500.00.
            // The history text quotes PesoLiquidoFinalOrigem whichever weight was chosen, and the
            // text passes through Truncate(150).
            var retorno = new LancamentoContabilBO
            {
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = $"EMBARQUE DE {romaneio.PesoLiquidoFinalOrigem} Kg DE {romaneio.NomeDoItemDeEstoque} DE {romaneio.CaptionDoLocalDeOrigem} PARA {romaneio.NomeDoCliente} {romaneio.NomeDoLocalDeDestino} (CUSTO R$ {romaneio.PrecoDePauta}/Kg)"
                    .Truncate(150),
                NumeroDocumento = $"ORIGEM: NF {romaneio.NumeroNotaFiscalOrigem}, DESTINO: NF {romaneio.NumeroNotaFiscalDestino}",
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = lavoura.IdEmpresa,
                IdOrigem = romaneio.Id,
                Origem = "Romaneio",
                Valor = Math.Round(peso * romaneio.PrecoDePauta, 2)
            };
            // Both lines use retorno.Valor, the rounded amount, so they balance.
            // IdContaCulturasEmFormacao.Value and IdContaCmv.Value each throw when the crop lacks
            // that account.
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = cultura.IdContaCulturasEmFormacao.Value,
                ValorCredito = retorno.Valor,
            };
            retorno.AdicionaPartida(credito);
            var debito = new LancamentoContabilBO.Partida
            {
                IdUnidadeDeNegocios = lavoura.IdUnidadeDeNegocio,
                IdContaContabil = cultura.IdContaCmv.Value,
                ValorDebito = retorno.Valor
            };
            retorno.AdicionaPartida(debito);
            return retorno;
        }

        /// <summary>
        /// Books a grain freight bill. The carrier's supplier account is credited the net freight,
        /// tagged with the carrier id, and the debits are copied from the shipment's prepared
        /// freight lines.
        /// </summary>
        public LancamentoContabilBO Cria(Romaneio romaneio, LocalDeArmazenagemBO localDeArmazenagem, ClienteFornecedorBO transportadora)
        {
            // With no storage location, the company falls back to IdProdutor.Value, which throws
            // when the shipment has no producer either.
            var retorno = new LancamentoContabilBO
            {
                IdOrigem = romaneio.Id,
                Origem = "FreteDeGraos",
                DataReferencia = romaneio.DataDaSaida.Date,
                Historico = $"CTRC {romaneio.NumeroDoConhecimento} DE {romaneio.NomeDaTransportadora}",
                IdAnoAgricola = romaneio.IdAnoAgricola,
                IdEmpresa = localDeArmazenagem != null ? localDeArmazenagem.IdEmpresa : romaneio.IdProdutor.Value,
                NumeroDocumento = romaneio.NumeroDoConhecimento,
                Valor = romaneio.ValorLiquidoFrete,
            };
            // IdTransportadora.Value and the carrier's IdContaFornecedor.Value both throw when
            // they are unset.
            var credito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = romaneio.IdTransportadora.Value,
                IdContaContabil = transportadora.IdContaFornecedor.Value,
                ValorCredito = romaneio.ValorLiquidoFrete,
            };
            retorno.AdicionaPartida(credito);
            // The freight debits come already split from DebitosDoFrete. Nothing here checks that
            // they add up to ValorLiquidoFrete.
            foreach (var partida in romaneio.DebitosDoFrete)
            {
                // Only the cost centre, account, business unit and debit amount are copied from
                // each prepared line. Any other field on it is dropped.
                var debito = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = partida.IdCentroDeCustos,
                    IdContaContabil = partida.IdContaContabil,
                    IdUnidadeDeNegocios = partida.IdUnidadeDeNegocios,
                    ValorDebito = partida.ValorDebito,
                };
                retorno.AdicionaPartida(debito);
            }

            // An empty DebitosDoFrete leaves only the credit line.
            return retorno;
        }

        /// <summary>
        /// Posts the part of a payable's exchange variation that is still to be realized. It adds
        /// one line on the variation expense or revenue account and mirrors it on the supplier
        /// account found among the title's original entry lines.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeVariacaoCambialARealizar(ContaAPagar contaAPagar, Dictionary<string, ContaContabilBO> contasContabeis)
        {
            // This is the variation not yet paid. For example, 1200 booked minus 500 paid gives
            // 700, which is posted as a debit to expense and a credit to the supplier account.
            var diferenca = contaAPagar.ValorDaVariacaoCambial - contaAPagar.ValorDaVariacaoCambialPaga;
            ContaContabilBO duvidosaDeRecebimento = null;
            // A positive difference goes to the expense account. Zero or a negative difference
            // goes to the revenue account. The line amounts below always use the absolute value.
            if (diferenca > 0)
            {
                // The required accounts come from contasContabeis under fixed keys. A missing key
                // throws with a message naming the account, before any original line is searched.
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                    throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");
                duvidosaDeRecebimento = contasContabeis["CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            else
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                    throw new Exception("Conta contábil de receitas de variação cambial a realizar não encontrada!");
                duvidosaDeRecebimento = contasContabeis["CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            // Looks first for the credit line that equals the principal exactly. Only if there is
            // none does it fall back to the largest credit.
            var partidaCredito = contaAPagar.LancamentoContabil.Partidas.Where(p => p.ValorCredito == contaAPagar.ValorPrincipal).FirstOrDefault();
            if (partidaCredito == null)
            {
                // Max throws on an empty sequence, so an original entry with no credit lines fails
                // here, before the null check below.
                var maiorCredito = contaAPagar.LancamentoContabil.Partidas
                    .Where(p => p.ValorCredito.HasValue)
                    .Select(p => p.ValorCredito.Value)
                    .Max();
                // If several credits tie for the largest value, the first one in Partidas is used.
                partidaCredito = contaAPagar.LancamentoContabil.Partidas.Where(p => p.ValorCredito == maiorCredito).FirstOrDefault();
            }
            if (partidaCredito == null)
                throw new Exception("Crédito do valor principal não encontrado!");
            // Valor is the absolute difference. A booked variation of 300 with 500 already paid
            // gives -200, so Valor is 200, the revenue account is credited 200 and the supplier
            // account is debited 200.
            var lancamentoContabil = new LancamentoContabilBO
            {
                DataReferencia = DateTime.Today,
                Historico = $"VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A PAGAR A {contaAPagar.NomeDoFornecedor} {contaAPagar.NumeroDocumento}",
                IdAnoAgricola = contaAPagar.IdAnoAgricola,
                IdEmpresa = contaAPagar.IdEmpresa,
                IdOrigem = contaAPagar.Id,
                NumeroDocumento = contaAPagar.NumeroDocumento,
                Origem = "Variação cambial de conta a pagar",
                Valor = diferenca > 0 ? diferenca : -diferenca
            };
            // Only one of ValorCredito and ValorDebito is ever set, depending on the sign. If the
            // difference is exactly zero, both stay null and Valor is 0.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = duvidosaDeRecebimento.Id,
                ValorCredito = diferenca < 0 ? -diferenca : default(decimal?),
                ValorDebito = diferenca > 0 ? diferenca : default(decimal?)
            };
            lancamentoContabil.AdicionaPartida(partidaDebito);
            // Mirrors the line above on the supplier's account taken from the original entry, so
            // debits and credits balance.
            var partidaCredito2 = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAPagar.IdFornecedor,
                IdContaContabil = partidaCredito.IdContaContabil,
                ValorCredito = diferenca > 0 ? diferenca : default(decimal?),
                ValorDebito = diferenca < 0 ? -diferenca : default(decimal?),
            };
            // The supplier line copies only the account from the original credit line. Cost centre
            // and business unit are not carried over.
            lancamentoContabil.AdicionaPartida(partidaCredito2);
            return lancamentoContabil;
        }

        /// <summary>
        /// Receivable counterpart. It posts ValorDaVariacaoCambialAReceber as a whole, with no paid
        /// part subtracted, against the revenue or expense account and the customer's account taken
        /// from the original entry.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeVariacaoCambialARealizar(ContaAReceber contaAReceber, Dictionary<string, ContaContabilBO> contasContabeis)
        {
            // Zero takes the expense branch. In that case both amount columns of each line stay
            // null and Valor is 0.
            ContaContabilBO duvidosaDeRecebimento;
            // On a receivable the sign is the other way round from payables. A positive amount is
            // revenue, and zero or negative is expense.
            if (contaAReceber.ValorDaVariacaoCambialAReceber > 0)
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                    throw new Exception("Conta contábil de receita de variação cambial a realizar não encontrada!");
                duvidosaDeRecebimento = contasContabeis["CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            else
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                    throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");
                duvidosaDeRecebimento = contasContabeis["CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }

            // Only an exact match with the principal is accepted; there is no largest-debit
            // fallback.
            var partidaDoValorPrincipal = contaAReceber.LancamentoContabil.Partidas.Where(p => p.ValorDebito == contaAReceber.ValorPrincipal).FirstOrDefault();
            if (partidaDoValorPrincipal == null)
                throw new Exception("Débito do valor principal não encontrado!");
            // A negative example: -150 gives a Valor of 150, debits the expense account 150 and
            // credits the customer account 150, lowering the receivable.
            var lancamentoContabil = new LancamentoContabilBO
            {
                DataReferencia = DateTime.Today,
                Historico = $"VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A RECEBER DE {contaAReceber.NomeDoCliente} {contaAReceber.NumeroDocumento}",
                IdAnoAgricola = contaAReceber.IdAnoAgricola,
                IdEmpresa = contaAReceber.IdEmpresa,
                IdOrigem = contaAReceber.Id,
                NumeroDocumento = contaAReceber.NumeroDocumento,
                Origem = "Variação cambial de conta a receber",
                Valor = contaAReceber.ValorDaVariacaoCambialAReceber > 0 ?
                    contaAReceber.ValorDaVariacaoCambialAReceber : -contaAReceber.ValorDaVariacaoCambialAReceber
            };
            // A positive variation credits the revenue account and debits the customer's
            // receivable account below, raising the receivable.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = duvidosaDeRecebimento.Id,
                ValorCredito = contaAReceber.ValorDaVariacaoCambialAReceber > 0 ?
                    contaAReceber.ValorDaVariacaoCambialAReceber : default(decimal?),
                ValorDebito = contaAReceber.ValorDaVariacaoCambialAReceber < 0 ?
                    -contaAReceber.ValorDaVariacaoCambialAReceber : default(decimal?)
            };
            lancamentoContabil.AdicionaPartida(partidaDebito);
            // The customer line reuses the account of the original debit that matched the
            // principal, and is tagged with IdCliente.
            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAReceber.IdCliente,
                IdContaContabil = partidaDoValorPrincipal.IdContaContabil,
                ValorCredito = contaAReceber.ValorDaVariacaoCambialAReceber < 0 ?
                    -contaAReceber.ValorDaVariacaoCambialAReceber : default(decimal?),
                ValorDebito = contaAReceber.ValorDaVariacaoCambialAReceber > 0 ?
                    contaAReceber.ValorDaVariacaoCambialAReceber : default(decimal?)
            };
            lancamentoContabil.AdicionaPartida(partidaCredito);
            return lancamentoContabil;
        }

        /// <summary>
        /// Payable overload for a recurring-payables DTO. It uses the same account choice and line
        /// layout as the first payable overload, but the original lines come from lancamentoDTO and
        /// the title is a ContaAPagarBO.
        /// </summary>
        public LancamentoContabilBO CriaLancamentoDeVariacaoCambialARealizar(LancamentoDeContasAPagarRecorrentesDTO lancamentoDTO, ContaAPagarBO contaAPagar, Dictionary<string, ContaContabilBO> contasContabeis)
        {
            // Takes the whole ValorDaVariacaoCambial with nothing paid subtracted, and reads the
            // original lines from the DTO rather than from contaAPagar.
            var diferenca = contaAPagar.ValorDaVariacaoCambial;
            ContaContabilBO duvidosaDeRecebimento = null;
            if (diferenca > 0)
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                    throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");
                duvidosaDeRecebimento = contasContabeis["CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            else
            {
                if (!contasContabeis.ContainsKey("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"))
                    throw new Exception("Conta contábil de receitas de variação cambial a realizar não encontrada!");
                duvidosaDeRecebimento = contasContabeis["CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL"];
            }
            // Same rule as the other payable overload: an exact principal match first, then the
            // largest credit. Max throws if there are no credits.
            var partidaCredito = lancamentoDTO.LancamentoContabil.Partidas.Where(p => p.ValorCredito == contaAPagar.ValorPrincipal).FirstOrDefault();
            if (partidaCredito == null)
            {
                var maiorCredito = lancamentoDTO.LancamentoContabil.Partidas
                   .Where(p => p.ValorCredito.HasValue)
                   .Select(p => p.ValorCredito.Value)
                   .Max();
                partidaCredito = lancamentoDTO.LancamentoContabil.Partidas.Where(p => p.ValorCredito == maiorCredito).FirstOrDefault();
            }
            if (partidaCredito == null)
                throw new Exception("Crédito do valor principal não encontrado!");
            // The history text reads Fornecedor.Nome, so this line throws when the title's
            // Fornecedor is null.
            var lancamentoContabil = new LancamentoContabilBO
            {
                DataReferencia = DateTime.Today,
                Historico = $"VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A PAGAR A {contaAPagar.Fornecedor.Nome} {contaAPagar.NumeroDocumento}",
                IdAnoAgricola = contaAPagar.IdAnoAgricola,
                IdEmpresa = contaAPagar.IdEmpresa,
                IdOrigem = contaAPagar.Id,
                NumeroDocumento = contaAPagar.NumeroDocumento,
                Origem = "Variação cambial de conta a pagar",
                Valor = diferenca > 0 ? diferenca : -diferenca
            };
            // For example, a variation of 1200 gives a debit of 1200 on the expense account and a
            // credit of 1200 on the supplier account, however much of it has already been paid.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = duvidosaDeRecebimento.Id,
                ValorCredito = diferenca < 0 ? -diferenca : default(decimal?),
                ValorDebito = diferenca > 0 ? diferenca : default(decimal?)
            };
            lancamentoContabil.AdicionaPartida(partidaDebito);
            var partidaCredito2 = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAPagar.IdFornecedor,
                IdContaContabil = partidaCredito.IdContaContabil,
                ValorCredito = diferenca > 0 ? diferenca : default(decimal?),
                ValorDebito = diferenca < 0 ? -diferenca : default(decimal?),
            };
            lancamentoContabil.AdicionaPartida(partidaCredito2);
            return lancamentoContabil;
        }

        /// <summary>
        /// Writes off part of one interest provision. Each credit line of the provision is reversed
        /// as a debit in proportion to the write-off, and the provision's first debit account is
        /// credited the full write-off amount. IdOrigem is the payable title's id.
        /// </summary>
        public LancamentoContabilBO CriaBaixaDeProvisaoDeJuros(CompensacaoDeContasAPagarDTO.Baixa baixa, LancamentoContabilBO provisaoABaixar, DateTime dataDaBaixa, int idEmpresa)
        {
            var retorno = new LancamentoContabilBO
            {
                DataReferencia = dataDaBaixa,
                Historico = $"BAIXA DE JUROS PROVISIONADOS TÍTULO {baixa.IdContaAPagar} DE {baixa.NomeDoFornecedor}",
                IdAnoAgricola = baixa.IdAnoAgricola,
                IdEmpresa = idEmpresa,
                IdOrigem = baixa.IdContaAPagar,
                NumeroDocumento = baixa.NumeroDocumento,
                Origem = "BaixaDeProvisaoDeJuros",
                Valor = baixa.ValorBaixaProvisaoJuros,
            };
            // Each debit copies the cost centre, unit, quantity and account from its credit line.
            // A null IdClienteFornecedor becomes 0.
            foreach (var partida in provisaoABaixar.Partidas)
            {
                // Lines without a credit are the provision's own debit side. They are handled
                // through contaDebito below.
                if (!partida.ValorCredito.HasValue)
                    continue;
                // Each share is the line's credit divided by the provision total, times the
                // write-off, rounded to cents. A 1000 provision with credits of 600 and 400 and a
                // write-off of 250 gives debits of 150.00 and 100.00. Rounding is not adjusted, so
                // three credits of 100 on a 300 provision with a write-off of 100 give 33.33 each,
                // 99.99 in total, against a credit of 100.00. Valor.Value throws when null, and a
                // Valor of 0 throws DivideByZeroException.
                var debito = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = partida.IdCentroDeCustos,
                    IdClienteFornecedor = partida.IdClienteFornecedor.HasValue ? partida.IdClienteFornecedor.Value : 0,
                    IdContaContabil = partida.IdContaContabil,
                    IdUnidadeDeNegocios = partida.IdUnidadeDeNegocios,
                    Quantidade = partida.Quantidade,
                    ValorDebito = Math.Round((partida.ValorCredito.Value / provisaoABaixar.Valor.Value) * baixa.ValorBaixaProvisaoJuros, 2),
                };
                retorno.AdicionaPartida(debito);
            }
            // The provision's first debit line gives the account to credit back. The full
            // write-off amount goes onto that single credit line.
            var contaDebito = provisaoABaixar.Partidas.Where(partida => partida.ValorDebito.HasValue).FirstOrDefault();
            if (contaDebito == null)
                throw new Exception($"O débito contábil da provisão de juros do título {baixa.IdContaAPagar} não foi encontrado!");
            // The credit line carries only the account and the amount, with no cost centre, unit
            // or supplier.
            var credito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaDebito.IdContaContabil,
                ValorCredito = baixa.ValorBaixaProvisaoJuros,
            };
            retorno.AdicionaPartida(credito);
            return retorno;
        }

        /// <summary>
        /// Books an input application form. For each company, the stock accounts used are credited,
        /// and each application is debited to its cost account under its cost centre and business
        /// unit, together with its quantity.
        /// </summary>
        public List<LancamentoContabilBO> Cria(FichaDeAplicacaoDeInsumosDTO ficha)
        {
            // Keyed by company, so the form yields one entry per company. Values gives no defined
            // order for the returned list.
            var retorno = new Dictionary<int, LancamentoContabilBO>();
            LancamentoContabilBO lancamentoContabil;
            LancamentoContabilBO.Partida partida;
            foreach (var aplicacao in ficha.Aplicacoes)
            {
                // A company's first application creates its entry with Valor 0. Later applications
                // for the same company reuse that entry.
                if (retorno.ContainsKey(aplicacao.IdEmpresa))
                    lancamentoContabil = retorno[aplicacao.IdEmpresa];
                else
                {
                    lancamentoContabil = new LancamentoContabilBO
                    {
                        DataReferencia = DateTime.SpecifyKind(ficha.DataDaAplicacao, DateTimeKind.Utc),
                        Historico = $"APLICAÇÃO DE INSUMOS EM LAVOURAS CONFORME FICHA DE APLICAÇÃO NÚMERO {ficha.Id}",
                        IdAnoAgricola = ficha.IdAnoAgricola,
                        IdEmpresa = aplicacao.IdEmpresa,
                        IdOrigem = ficha.Id,
                        NumeroDocumento = $"Ficha {ficha.Id}",
                        Origem = "FichaDeAplicacaoDeInsumos",
                        Valor = 0,
                    };
                    retorno.Add(aplicacao.IdEmpresa, lancamentoContabil);
                }
                // Applications from the same stock account share one credit line, and their
                // amounts add up on it. Each application still gets its own debit line.
                partida = lancamentoContabil.Partidas.FirstOrDefault(p => p.IdContaContabil == aplicacao.IdContaContabilEstoque && p.ValorCredito.HasValue);
                if (partida == null)
                {
                    // Starts at 0 rather than null. Adding to a null decimal? would keep it null.
                    partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = aplicacao.IdContaContabilEstoque,
                        ValorCredito = 0
                    };
                    lancamentoContabil.AdicionaPartida(partida);
                }
                partida.ValorCredito = partida.ValorCredito + aplicacao.Valor;
                // Valor starts at 0 and grows by every application, so it matches the total of the
                // credit lines.
                lancamentoContabil.Valor = lancamentoContabil.Valor + aplicacao.Valor;
                // The check comes after the credit has already been added to. The throw discards
                // the whole call, so nothing partial is returned.
                if (!aplicacao.IdContaContabilCusto.HasValue)
                    throw new Exception("Para realizar esta operação é necessário definir a conta de custos no cadastro do grupo de estoque");
                // A debit is built for each application even when an earlier application already
                // used the same cost account and cost centre, so debits are never merged.
                partida = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = aplicacao.IdCentroDeCusto,
                    IdUnidadeDeNegocios = aplicacao.IdUnidadeDeNegocio,
                    IdContaContabil = aplicacao.IdContaContabilCusto.Value,
                    Quantidade = aplicacao.QuantidadeTotal,
                    ValorDebito = aplicacao.Valor,
                };
                lancamentoContabil.AdicionaPartida(partida);
            }
            // Each entry holds one credit per stock account and one debit per application. An
            // empty Aplicacoes returns an empty list.
            var lista = retorno.Values.ToList();
            return lista;
        }

        /// <summary>
        /// Writes off interest provisions for the titles paid in one financial movement. It builds
        /// one entry per payment with a nonzero write-off, using the same proportional split as
        /// CriaBaixaDeProvisaoDeJuros.
        /// </summary>
        public List<LancamentoContabilBO> CriaBaixasDeProvisoesDeJuros(MovimentacaoFinanceiraBO movimentacaoFinanceira,
            IEnumerable<ContaAPagar> titulosPagos, IEnumerable<LancamentoContabilDTO> provisoes, int idAnoAgricola)
        {
            var retorno = new List<LancamentoContabilBO>();
            // ToDictionary throws if two titles share an Id.
            var titulosPagosDict = titulosPagos.ToDictionary(t => t.Id);
            // Payments are walked in order, so the returned list follows PagamentosDeTitulos with
            // the skipped payments left out.
            foreach (var pagamentoDeTitulo in movimentacaoFinanceira.PagamentosDeTitulos)
            {
                // A payment with no interest write-off produces no entry.
                if (pagamentoDeTitulo.ValorBaixaProvisaoJuros == 0)
                    continue;
                if (!titulosPagosDict.ContainsKey(pagamentoDeTitulo.IdContaAPagar))
                    throw new Exception($"Título {pagamentoDeTitulo.IdContaAPagar} não encontrado!");
                var titulo = titulosPagosDict[pagamentoDeTitulo.IdContaAPagar];
                // A financing title needs a provision with matching IdOrigem. Any other title
                // takes the ProvisaoDeJuros provision whose IdOrigem is the title's Id.
                var provisao = titulo.Origem == "Financiamento" ?
                    provisoes.FirstOrDefault(p => p.Origem == "Financiamento - Provisão Juros" && p.IdOrigem == titulo.IdOrigem) :
                    provisoes.FirstOrDefault(p => p.Origem == "ProvisaoDeJuros" && p.IdOrigem == titulo.Id);
                if (provisao == null)
                    throw new Exception($"Provisão contábil dos juros do título {titulo.Id} não encontrada!");
                // Unlike the single write-off, IdOrigem here is the financial movement's Id and
                // NumeroDocumento is the title id as text. The date is the movement's date.
                var lancamento = new LancamentoContabilBO
                {
                    DataReferencia = movimentacaoFinanceira.Data,
                    Historico = $"BAIXA DE JUROS PROVISIONADOS TÍTULO {titulo.Id} DE {titulo.NomeDoFornecedor}",
                    IdAnoAgricola = idAnoAgricola,
                    IdEmpresa = titulo.IdEmpresa,
                    IdOrigem = movimentacaoFinanceira.Id,
                    NumeroDocumento = titulo.Id.ToString(),
                    Origem = "BaixaDeProvisaoDeJuros",
                    Valor = pagamentoDeTitulo.ValorBaixaProvisaoJuros,
                };
                // The entry is added to the list before its lines. A throw later on discards the
                // whole list.
                retorno.Add(lancamento);
                foreach (var provisaoPartida in provisao.Partidas)
                {
                    if (!provisaoPartida.ValorCredito.HasValue)
                        continue;
                    // The share rule is the same as above: a 900 provision with one credit of 900
                    // and a write-off of 300 gives a debit of 300.00. provisao.Valor.Value throws
                    // when null, and a Valor of 0 throws DivideByZeroException.
                    var debito = new LancamentoContabilBO.Partida
                    {
                        IdCentroDeCustos = provisaoPartida.IdCentroDeCustos,
                        IdClienteFornecedor = provisaoPartida.IdClienteFornecedor.HasValue ? provisaoPartida.IdClienteFornecedor.Value : 0,
                        IdContaContabil = provisaoPartida.IdContaContabil,
                        IdUnidadeDeNegocios = provisaoPartida.IdUnidadeDeNegocios,
                        Quantidade = provisaoPartida.Quantidade,
                        ValorDebito = Math.Round((provisaoPartida.ValorCredito.Value / provisao.Valor.Value) * pagamentoDeTitulo.ValorBaixaProvisaoJuros, 2),
                    };
                    lancamento.AdicionaPartida(debito);
                }
                // The first line with a debit supplies the account to credit back. A provision
                // without one aborts the whole batch.
                var contaDebito = provisao.Partidas.Where(partida => partida.ValorDebito.HasValue).FirstOrDefault();
                if (contaDebito == null)
                    throw new Exception($"O débito contábil da provisão de juros do título {titulo.Id} não foi encontrado!");
                var credito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = contaDebito.IdContaContabil,
                    ValorCredito = pagamentoDeTitulo.ValorBaixaProvisaoJuros,
                };
                lancamento.AdicionaPartida(credito);
            }
            // A movement whose payments all have a zero write-off returns an empty list.
            return retorno;
        }
    }
}
