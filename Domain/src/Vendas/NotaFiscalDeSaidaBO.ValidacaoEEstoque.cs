/*
 * Validates an outgoing invoice and turns its stock-linked items into stock movements and
 * accounting entries. Valida gathers every problem into one exception. GeraSaidasDeEstoque and
 * GeraEntradasEmEstoque build one movement per item that has a storage location and store it on
 * item.MovimentoDeEstoque. ContabilizaSaidasDeEstoque and ContabilizaEntradasEmEstoque read that
 * property, so one of the Gera methods must run first. The two direct-shipment methods value
 * entries from each item's net value, split across its origin fields by percentage.
 * RegistraAverbacaoDeExportacao records a received NFe summary as an event on this invoice.
 */
namespace Domain.Vendas
{
    using Constants.VO;
    using DataTransfer.DTO;
    using Domain.ContabilidadeGerencial;
    using Domain.Estoques;
    using Domain.Financeiro;
    using Infra;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        #region Métodos

        /// <summary>
        /// Copies the summary's XML, protocol, receipt time and event type into a new event tied to
        /// this invoice's Id. The event name is always the export-registration name, whatever
        /// resumoNFe.TipoDeEvento holds. The event goes to AdicionaEvento and the same instance is
        /// returned to the caller.
        /// </summary>
        public Evento RegistraAverbacaoDeExportacao(ResumoNFeDTO resumoNFe)
        {
            var evento = new Evento
            {
                ArquivoXml = resumoNFe.ArquivoXml,
                CodigoSituacao = resumoNFe.CodigoManifestacao.ToString(),
                DataEHora = resumoNFe.DataDoRecebimento,
                IdNota = Id,
                NomeEvento = TipoDeEventoNFeVO.AverbacaoDeExportacao.Nome,
                NumeroProtocolo = resumoNFe.NumeroDoProtocolo,
                TipoDeEvento = resumoNFe.TipoDeEvento
            };

            AdicionaEvento(evento);

            return evento;
        }

        /// <summary>
        /// Every check appends to one StringBuilder instead of throwing. A single Exception listing
        /// all problems is raised at the end, and only if some message was written.
        /// </summary>
        public void Valida()
        {
            StringBuilder sb = new StringBuilder();

            // The VERTICAL parameter is read once and is used twice: it is passed to each item's
            // validation and it switches on the agricultural checks below.
            string vertical = repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL");

            // A number is required only when there is no inscription or it lacks automatic
            // numbering. "000" converts to 0 and is rejected. Text that is not numeric makes
            // Convert.ToInt64 throw FormatException, and that exception leaves the method at once
            // instead of being collected.
            if ((InscricaoEstadual == null || !InscricaoEstadual.IsNumeracaoAutomatica) && (string.IsNullOrEmpty(NumeroNotaFiscal) || Convert.ToInt64(NumeroNotaFiscal) == 0))
                sb.AppendLine("Número de nota inválido!");

            if (SerieNotaFiscal == null || SerieNotaFiscal.Trim().Length == 0)
                sb.AppendLine("Série inválida!");

            if (IdNaturezaDeOperacao == 0)
                sb.AppendLine("Natureza da operação não informada");

            // The limit is midnight at the start of tomorrow, so any time today passes and any
            // time from tomorrow on fails.
            if (DataDeEmissao >= DateTime.Today.AddDays(1))
                sb.AppendLine("Data de emissão está no futuro!");

            if (IdEmpresa == 0)
                sb.AppendLine("Emitente não informado!");

            if (IdCliente == 0)
                sb.AppendLine("Destinatário não informado!");

            // Each item's exception is caught and its message is stored under a 1-based position,
            // so one bad item does not stop the others from being checked.
            for (int i = 0; i < Itens.Count; i++)
            {
                var item = Itens[i];

                try
                {
                    item.Valida(vertical,this);
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"Item {i + 1} inválido:");
                    sb.AppendLine(ex.Message);
                }
            }

            // Parcels use the same catch-and-collect pattern as items, labelled "Parcela 1",
            // "Parcela 2" and so on.
            for (int i = 0; i < Duplicatas.Count; i++)
            {
                var duplicata = Duplicatas[i];

                try
                {
                    duplicata.Valida();
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"Parcela {i + 1} inválida:");
                    sb.AppendLine(ex.Message);
                }
            }

            // This is an exact, case-sensitive match against the parameter value. Any other
            // spelling skips both agricultural checks.
            if (vertical == "Agrícola")
            {
                if (!IdAnoAgricola.HasValue)
                    sb.AppendLine("Ano agrícola não informado!");

                if (!IdInscricaoEstadual.HasValue || IdInscricaoEstadual.Value == 0)
                    sb.AppendLine("Inscrição estadual não informada!");
            }

            // Only invoice-type notes are checked. The parcels must add up to net value plus
            // ValorIcms10; for example, a net value of 1000 with ValorIcms10 of 50 needs parcels
            // totalling 1050. A parcel total of zero is treated as having no parcels and passes.
            if (Tipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscalFatura && ValorTotalDasDuplicatas != ValorLiquido + ValorIcms10 && ValorTotalDasDuplicatas != 0)
                sb.AppendLine("Valor das parcelas difere do valor líquido da nota!");

            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }

        /// <summary>
        /// Balances for every location and item involved are fetched in one query before the loop.
        /// They are keyed by location, item and lot, so each withdrawal is costed against the
        /// balance of its own lot.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraSaidasDeEstoque()
        {
            List<MovimentoDeEstoqueBO> res = new List<MovimentoDeEstoqueBO>();

            List<int> idsItens = ItensComIndicacaoDeLocalDeArmazenagem.Select(i => i.IdItem.Value).Distinct().ToList();

            List<int> idsLocais = ItensComIndicacaoDeLocalDeArmazenagem.Select(i => i.IdLocalDeArmazenagem.Value).Distinct().ToList();

            Dictionary<SaldoDeEstoqueDTO.ChaveLocalItem, SaldoDeEstoqueDTO> saldos = repositorio.SaldosDeEstoque.ListaSaldosAtuais(idsLocais, idsItens);

            foreach (var item in ItensComIndicacaoDeLocalDeArmazenagem)
            {
                if (item.IdItem == null)
                    throw new Exception($"Item de estoque não informado para {item.Especificacoes}!");

                if (item.IdUnidadeDeMedida == null)
                    throw new Exception($"Unidade de medida não informada para {item.Especificacoes}!");

                // The item's unit is accepted if it is the stock item's own unit, or if its basic
                // unit is that unit. Any other unit throws before a movement is built.
                if (item.UnidadeDeMedida.Id != item.ItemDeEstoque.IdUnidade && (item.UnidadeDeMedida.IdUnidadeBasica == null || item.UnidadeDeMedida.IdUnidadeBasica != item.ItemDeEstoque.IdUnidade))
                    throw new Exception($"A unidade de medida {item.UnidadeDeMedida.Abreviatura} não é compatível com {item.ItemDeEstoque.Unidade.Abreviatura}!");

                // The multiple converts the invoice unit into the stock unit. For example, 10
                // volumes of a unit with Multiplo 60 give Quantidade 600.00, and NumeroDeVolumes
                // keeps the 10.
                var multiplo = item.IdUnidadeDeMedida == item.ItemDeEstoque.IdUnidade ? 1 : item.UnidadeDeMedida.Multiplo;

                MovimentoDeEstoqueBO movimento = new MovimentoDeEstoqueBO
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = DataDeSaida.Date,
                    Historico = $"NF {NumeroNotaFiscal}/{SerieNotaFiscal.Trim()} {NaturezaDeOperacao.Descricao.Trim()} A {Cliente.Nome.Trim()}",
                    IdItem = item.IdItem.Value,
                    IdLocal = item.IdLocalDeArmazenagem.Value,
                    IdOrigem = Id,
                    IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = item.IdUnidadeDeMedida.Value,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = multiplo,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = item.Quantidade,
                    NumeroDocumento = $"NF {NumeroNotaFiscal}",
                    IdLote = item.Lote?.Id,
                    Origem = "Nota Fiscal de Saída",
                    Quantidade = decimal.Round(item.Quantidade * multiplo, 2),
                    Repositorio = repositorio
                };

                // The lookup includes IdLote, so a lot with no balance row gives null even when
                // the item has stock without a lot.
                SaldoDeEstoqueDTO saldo = saldos.ContainsKey(new SaldoDeEstoqueDTO.ChaveLocalItem(item.IdLocalDeArmazenagem.Value, item.IdItem.Value, movimento.IdLote))
                    ? saldos[new SaldoDeEstoqueDTO.ChaveLocalItem(item.IdLocalDeArmazenagem.Value, item.IdItem.Value, movimento.IdLote)]
                    : null;

                // A return is valued at the invoice price (net value plus ICMS ST) rather than at
                // stock cost. The divisor is replaced by 1 when the quantity is zero; for example,
                // a value of 1200 over 600 gives CustoMedio 2.0000.
                if (Finalidade == FinalidadeDeNFeVO.Devolucao.Codigo)
                {
                    movimento.Valor = item.ValorLiquido + item.ValorIcmsSt;

                    movimento.CustoMedio = Math.Round(movimento.Valor / (movimento.Quantidade == 0 ? 1 : movimento.Quantidade), 4);
                }
                else if (saldo == null)
                {
                    movimento.CustoMedio = 0;

                    movimento.Valor = 0;
                }
                else
                {
                    // When the withdrawal takes the whole balance, the balance's full value is
                    // used so no rounding residue stays in stock. For example, with a balance of
                    // 600 units worth 1000.01, taking 600 gives Valor 1000.01 and CustoMedio
                    // 1.6667. Taking 300 instead gives 300 × 1.6667 = 500.01.
                    if (movimento.Quantidade == saldo.Quantidade && movimento.Quantidade != 0)
                    {
                        movimento.Valor = saldo.Valor;

                        movimento.CustoMedio = Math.Round(movimento.Valor / movimento.Quantidade, 4);
                    }
                    else
                    {
                        movimento.CustoMedio = saldo.CustoMedio;

                        movimento.Valor = decimal.Round((movimento.Quantidade * movimento.CustoMedio), 2);
                    }
                }

                // The contabilization methods read the movement from here. They fail on items
                // where this property was never set.
                item.MovimentoDeEstoque = movimento;

                res.Add(movimento);
            }

            return res;
        }

        /// <summary>
        /// Mirrors GeraSaidasDeEstoque but records ENTRADA movements. These are valued at the
        /// item's net value, not at an existing stock cost, so no balances are loaded.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraEntradasEmEstoque()
        {
            List<MovimentoDeEstoqueBO> res = new List<MovimentoDeEstoqueBO>();

            foreach (var item in ItensComIndicacaoDeLocalDeArmazenagem)
            {
                if (item.IdItem == null)
                    throw new Exception($"Item de estoque não informado para {item.Especificacoes}!");

                if (item.IdUnidadeDeMedida == null)
                    throw new Exception($"Unidade de medida não informada para {item.Especificacoes}!");

                if (item.UnidadeDeMedida.Id != item.ItemDeEstoque.IdUnidade && (item.UnidadeDeMedida.IdUnidadeBasica == null || item.UnidadeDeMedida.IdUnidadeBasica != item.ItemDeEstoque.IdUnidade))
                    throw new Exception($"A unidade de medida {item.UnidadeDeMedida.Abreviatura} não é compatível com {item.ItemDeEstoque.Unidade.Abreviatura}!");

                // The conversion is the same as for withdrawals: the same unit gives 1, and
                // otherwise the unit's Multiplo is used.
                var multiplo = item.IdUnidadeDeMedida == item.ItemDeEstoque.IdUnidade ? 1 : item.UnidadeDeMedida.Multiplo;

                var quantidadeBasica = decimal.Round(item.Quantidade * multiplo, 2);

                MovimentoDeEstoqueBO movimento = new MovimentoDeEstoqueBO
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = DataDeSaida.Date,
                    Historico = $"NF {NumeroNotaFiscal}/{SerieNotaFiscal.Trim()} {NaturezaDeOperacao.Descricao.Trim()} DE {Cliente.Nome.Trim()}",
                    IdItem = item.IdItem.Value,
                    IdLocal = item.IdLocalDeArmazenagem.Value,
                    IdOrigem = Id,
                    IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = item.IdUnidadeDeMedida.Value,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = multiplo,
                    Natureza = "ENTRADA",
                    NumeroDeVolumes = item.Quantidade,
                    NumeroDocumento = $"NF {NumeroNotaFiscal}",
                    IdLote = item.Lote?.Id,
                    Origem = "Nota Fiscal de Saída",
                    Quantidade = quantidadeBasica,
                    Valor = item.ValorLiquido,
                    CustoMedio = quantidadeBasica == 0 ? 0 : decimal.Round(item.ValorLiquido / quantidadeBasica, 4),
                    Repositorio = repositorio
                };

                item.MovimentoDeEstoque = movimento;

                res.Add(movimento);
            }

            return res;
        }

        /// <summary>
        /// Debits a cost-of-goods account for each located item and credits the stock group's
        /// account for each item that has a movement. Both use the values from GeraSaidasDeEstoque.
        /// IdAnoAgricola.Value throws if no agricultural year is set.
        /// </summary>
        public LancamentoContabilBO ContabilizaSaidasDeEstoque()
        {
            LancamentoContabilBO lc = new LancamentoContabilBO
            {
                DataReferencia = DataDeSaida.Date,
                Historico = $"NF {NumeroNotaFiscal}/{SerieNotaFiscal.Trim()} {NaturezaDeOperacao.Descricao.Trim()} A {Cliente.Nome.Trim()}",
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Baixa de Estoque NF Saída",
                Repositorio = repositorio
            };

            // Only items that already carry a movement are credited. This list is separate from
            // the located items that are debited.
            List<Item> itensO2 = Itens.Where(i => i.MovimentoDeEstoque != null).ToList();

            foreach (var item in ItensComIndicacaoDeLocalDeArmazenagem)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.ItemDeEstoque.Cultura?.ContaCmv == null ? ContaCmvGeral.Id : item.ItemDeEstoque.Cultura.ContaCmv.Id,
                    IdUnidadeDeNegocios = item.CodificacaoDoCredito != null && item.CodificacaoDoCredito.IdContaContabil != 0 ? item.CodificacaoDoCredito.IdUnidadeDeNegocio : item.LocalDeArmazenagem.IdUnidadeDeNegocio,
                    ValorDebito = item.MovimentoDeEstoque.Valor,
                };

                lc.AdicionaPartida(partida);
            }

            foreach (var item in itensO2)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    ValorCredito = item.MovimentoDeEstoque.Valor
                };

                lc.AdicionaPartida(partida);
            }

            // The entry's total is the sum of debits. This needs every debit partida to have
            // ValorDebito set.
            lc.Valor = lc.Debitos.Sum(d => d.ValorDebito.Value);

            lc.ConsolidaPartidas();

            lc.Valida();

            return lc;
        }

        /// <summary>
        /// The reverse of the withdrawal entry: it debits the stock group's account and credits the
        /// cost-of-goods account. Both sides loop over the same items with a movement, so each
        /// movement value appears once on each side.
        /// </summary>
        public LancamentoContabilBO ContabilizaEntradasEmEstoque()
        {
            LancamentoContabilBO lc = new LancamentoContabilBO
            {
                DataReferencia = DataDeSaida.Date,
                Historico = $"NF {NumeroNotaFiscal}/{SerieNotaFiscal.Trim()} {NaturezaDeOperacao.Descricao.Trim()} DE {Cliente.Nome.Trim()}",
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Baixa de Estoque NF Saída",
                Repositorio = repositorio
            };

            List<Item> itensO2 = Itens.Where(i => i.MovimentoDeEstoque != null).ToList();

            foreach (var item in itensO2)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    ValorDebito = item.MovimentoDeEstoque.Valor,
                };

                lc.AdicionaPartida(partida);
            }

            foreach (var item in itensO2)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.ItemDeEstoque.Cultura?.ContaCmv == null ? ContaCmvGeral.Id : item.ItemDeEstoque.Cultura.ContaCmv.Id,
                    IdUnidadeDeNegocios = item.CodificacaoDoDebito?.IdUnidadeDeNegocio,
                    ValorCredito = item.MovimentoDeEstoque.Valor,
                };

                lc.AdicionaPartida(partida);
            }

            lc.Valor = lc.Debitos.Sum(d => d.ValorDebito.Value);

            lc.ConsolidaPartidas();

            lc.Valida();

            return lc;
        }

        /// <summary>
        /// For items with origin fields, half of each item's net value is debited to cost of goods,
        /// and the full net value is credited across the fields' crops-in-formation accounts by
        /// percentage. For example, with a net value of 1000 and fields at 60% and 40%, the debit
        /// is 500.00 and the credits are 600.00 and 400.00. The debit total of 500.00 is then
        /// passed to AjustaCreditos.
        /// </summary>
        public LancamentoContabilBO ContabilizaEmbarqueDireto()
        {
            LancamentoContabilBO lc = new LancamentoContabilBO
            {
                DataReferencia = DataDeSaida.Date,
                Historico = $"NF {NumeroNotaFiscal}/{SerieNotaFiscal.Trim()} {NaturezaDeOperacao.Descricao.Trim()} A {Cliente.Nome.Trim()}",
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Embarque Direto NF Saída",
                Repositorio = repositorio
            };

            List<Item> itensComLavouraDeOrigem = Itens.Where(i => i.LavourasDeOrigem != null && i.LavourasDeOrigem.Any()).ToList();

            foreach (var item in itensComLavouraDeOrigem)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.ItemDeEstoque.Cultura?.ContaCmv == null ? ContaCmvGeral.Id : item.ItemDeEstoque.Cultura.ContaCmv.Id,
                    IdUnidadeDeNegocios = item.CodificacaoDoCredito != null && item.CodificacaoDoCredito.IdContaContabil != 0 ? item.CodificacaoDoCredito.IdUnidadeDeNegocio : item.LavourasDeOrigem.First().Lavoura.Fazenda.IdUnidadeDeNegocio,
                    ValorDebito = Math.Round(item.ValorLiquido * (decimal).5, 2),
                };

                lc.AdicionaPartida(partida);
            }

            foreach (var item in itensComLavouraDeOrigem)
            {
                foreach (var lavoura in item.LavourasDeOrigem)
                {
                    var partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lavoura.Lavoura.Cultura.ContaCulturasEmFormacao.Id,
                        ValorCredito = Math.Round(item.ValorLiquido * lavoura.Percentagem / 100, 2)
                    };

                    lc.AdicionaPartida(partida);
                }
            }

            lc.Valor = lc.Debitos.Sum(d => d.ValorDebito.Value);

            lc.AjustaCreditos(lc.Valor.Value);

            lc.ConsolidaPartidas();

            lc.Valida();

            return lc;
        }

        /// <summary>
        /// The reverse of ContabilizaEmbarqueDireto: it debits the crop accounts by percentage and
        /// credits half the net value to cost of goods. Here the credit total sets lc.Valor and is
        /// passed to AjustaDebitos.
        /// </summary>
        public LancamentoContabilBO ContabilizaDevolucaoDeEmbarqueDireto()
        {
            LancamentoContabilBO lc = new LancamentoContabilBO
            {
                DataReferencia = DataDeSaida.Date,
                Historico = $"NF {NumeroNotaFiscal}/{SerieNotaFiscal.Trim()} {NaturezaDeOperacao.Descricao.Trim()} A {Cliente.Nome.Trim()}",
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Embarque Direto NF Saída",
                Repositorio = repositorio
            };

            List<Item> itensComLavouraDeOrigem = Itens.Where(i => i.LavourasDeOrigem != null && i.LavourasDeOrigem.Any()).ToList();

            foreach (var item in itensComLavouraDeOrigem)
            {
                foreach (var lavoura in item.LavourasDeOrigem)
                {
                    var partida = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lavoura.Lavoura.Cultura.ContaCulturasEmFormacao.Id,
                        ValorDebito = Math.Round(item.ValorLiquido * lavoura.Percentagem / 100, 2),
                    };

                    lc.AdicionaPartida(partida);
                }
            }

            foreach (var item in itensComLavouraDeOrigem)
            {

                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.ItemDeEstoque.Cultura?.ContaCmv == null ? ContaCmvGeral.Id : item.ItemDeEstoque.Cultura.ContaCmv.Id,
                    IdUnidadeDeNegocios = item.CodificacaoDoCredito != null && item.CodificacaoDoCredito.IdContaContabil != 0 ? item.CodificacaoDoCredito.IdUnidadeDeNegocio : item.LavourasDeOrigem.First().Lavoura.Fazenda.IdUnidadeDeNegocio,
                    ValorCredito = Math.Round(item.ValorLiquido * (decimal).5, 2),
                };

                lc.AdicionaPartida(partida);
            }

            // Unlike the other methods, the total comes from the credits, which are the fixed
            // half-value side of this entry.
            lc.Valor = lc.Creditos.Sum(d => d.ValorCredito.Value);

            lc.AjustaDebitos(lc.Valor.Value);

            lc.ConsolidaPartidas();

            lc.Valida();

            return lc;
        }

        #endregion
    }
}
