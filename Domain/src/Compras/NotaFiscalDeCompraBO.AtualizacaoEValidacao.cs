namespace Domain.Compras {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;

	using Constants.VO;

	using DataTransfer.DTO;

	using Domain.ContabilidadeGerencial;
	using Domain.Estoques;
	using Domain.Financeiro;
	using Domain.Imobilizado;

	using Infra.TypeExtension;

	public partial class NotaFiscalDeCompraBO : BasicBO {
		public void Atualiza(NotaFiscalDeCompraDTO notaDTO) {
			this.ChaveDeAcesso = notaDTO.ChaveDeAcesso;
			this.ClassificacaoContabilDoDesconto = notaDTO.ClassificacaoContabilDoDesconto;
			this.ClassificacaoContabilDoCredito = notaDTO.ClassificacaoContabilDoCredito;
			this.CodigoDocumentoFiscalIcms = notaDTO.CodigoDocumentoFiscalIcms;
			this.DataDeEmissao = notaDTO.DataDeEmissao;
			this.DataDeEntrada = notaDTO.DataDeEntrada;
			this.DataDeVencimento = notaDTO.DataDeVencimento;
			this.Id = notaDTO.Id;
			this.IdAnoAgricola = notaDTO.IdAnoAgricola;
			this.IdArquivoPdf = notaDTO.IdArquivoPdf;
			this.IdArquivoRSE = notaDTO.IdArquivoRSE;
			this.IdArquivoXml = notaDTO.IdArquivoXml;
			this.IdEmpresa = notaDTO.IdEmpresa;
			this.IdFornecedor = notaDTO.IdFornecedor;
			this.IdInscricaoEstadual = notaDTO.IdInscricaoEstadual;
			this.IdNotaDeDebito = notaDTO.IdNotaDeDebito;
			this.IdPesagem = notaDTO.IdPesagem;
			this.IdRemetente = notaDTO.IdRemetente;
			this.IdTipoDeEntrada = notaDTO.IdTipoDeEntrada;
			this.IdUnidadeDeNegocio = notaDTO.IdUnidadeDeNegocio;
			this.ModalidadeFrete = notaDTO.ModalidadeFrete;
			this.NaturezaDaOperacao = notaDTO.NaturezaDaOperacao;
			this.NumeroNotaFiscal = notaDTO.NumeroNotaFiscal;
			this.Observacao = notaDTO.Observacao;
			this.InformacoesComplementares = notaDTO.InformacoesComplementares;
			this.SerieNotaFiscal = notaDTO.SerieNotaFiscal;
			this.SiglaDoEstadoDeOrigem = notaDTO.SiglaDoEstadoDeOrigem;
			this.SiglaDoEstadoDeDestino = notaDTO.SiglaDoEstadoDeDestino;
			this.SituacaoDeCompraSemOrdem = notaDTO.SituacaoDeCompraSemOrdem;
			this.Tag1 = notaDTO.Tag1;
			this.TimeStamp = notaDTO.TimeStamp;
			this.TipoDeOperacao = notaDTO.TipoDeOperacao;
			this.ValorDoDesconto = notaDTO.ValorDoDesconto;
			this.ValorImpostosARecuperar = notaDTO.ValorImpostosARecuperar;
			this.ValorLiquido = notaDTO.ValorLiquido;
			this.ValorTotalDasRetencoesPersistidas = notaDTO.ValorTotalDasRetencoesPersistidas;
			this.ValorTotalDosProdutos = notaDTO.ValorTotalDosProdutos;
			// Existing items are indexed by Id before the list is cleared, so a DTO item with a
			// matching Id reuses the same domain object and keeps its persisted state. Items with
			// a new Id get a fresh object. Duplicate Ids among the current items make ToDictionary
			// throw.
			var dictionary = this.Itens.ToDictionary((NotaFiscalDeCompraBO.Item i) => i.Id);
			// Clearing first means any item missing from the DTO is dropped from the invoice. The
			// DTO's order becomes the new item order.
			this.RemoveItens();
			foreach (NotaFiscalDeCompraDTO.Item item in notaDTO.Itens) {
				NotaFiscalDeCompraBO.Item item2 = dictionary.ContainsKey(item.Id) ? dictionary[item.Id] : new NotaFiscalDeCompraBO.Item();
				// The item is attached before its fields are set, so assignments that depend on
				// the parent see this invoice.
				this.AdicionaItem(item2);
				item2.CfopEntrada = item.CfopEntrada;
				item2.CfopSaida = item.CfopSaida;
				item2.ClassificacaoContabil = item.ClassificacaoContabil?.Clona();
				item2.CodigoDeFrota = item.ItemDeImobilizado?.CodigoDeFrota;
				item2.CodigoDoProduto = item.CodigoDoProduto;
				item2.DataDaNotaFiscal = item.DataDaNotaFiscal;
				item2.DescricaoDeItemDeImobilizado = item.ItemDeImobilizado?.Descricao;
				item2.Destino = item.Destino;
				item2.Especialidade = item.ItemDeImobilizado?.Especialidade;
				item2.Especificacoes = item.Especificacoes;
				item2.GeraCreditoIcms = item.GeraCreditoIcms;
				item2.GeraCreditoIcmsSt = item.GeraCreditoIcmsSt;
				item2.GeraCreditoIpi = item.GeraCreditoIpi;
				item2.Id = item.Id;
				item2.IdClassificaoDeProduto = item.ClassificacaoDoProduto?.Id;
				item2.IdCliente = item.IdCliente;
				item2.IdItem = item.IdItem;
				item2.IdItemDeImobilizado = item.ItemDeImobilizado?.Id;
				item2.IdItemDeOrdemDeCompra = item.IdItemDeOrdemDeCompra;
				item2.IdLocalDeArmazenagem = item.IdLocalDeArmazenagem;
				item2.IdLocalDeArmazenagemDeOrigem = item.IdLocalDeArmazenagemDeOrigem;
				item2.IdMoedaDaOrdemDeCompra = item.IdMoedaDaOrdemDeCompra;
				item2.IdNota = item.IdNota;
				item2.IdOrdemDeCompra = item.IdOrdemDeCompra;
				item2.IdUnidade = item.IdUnidade;
				item2.IdUnidadeDeMedidaDaOrdemDeCompra = item.IdUnidadeDeMedidaDaOrdemDeCompra;
				// If there is no fixed-asset item, the meter reading is zero rather than null.
				item2.LeituraHorimetro = item.ItemDeImobilizado?.LeituraHorimetro ?? decimal.Zero;
				item2.MesDeReferencia = ((item.MesDeReferencia == null) ? null : new NotaFiscalDeCompraBO.MesDeReferenciaBO {
					Mes = item.MesDeReferencia.Mes,
					Ano = item.MesDeReferencia.Ano
				});
				item2.NomeDoLocalDeArmazenagem = item.NomeDoLocalDeArmazenagem;
				item2.IdLote = item.Lote?.Id;
				item2.NumeroDoPedido = item.NumeroDoPedido;
				item2.NumeroESerieDaNotaFiscal = item.NumeroESerieDaNotaFiscal;
				item2.Quantidade = item.Quantidade;
				item2.QuantidadeDescontos = item.QuantidadeDescontos;
				item2.QuantidadeLiquida = item.QuantidadeLiquida;
				item2.TimeStamp = item.TimeStamp;
				item2.Valor = item.Valor;
				item2.ValorAcrescimosEDescontos = item.ValorAcrescimosEDescontos;
				item2.ValorDesconto = item.ValorDesconto;
				item2.ValorFinalLiquido = item.ValorFinalLiquido;
				item2.ValorFrete = item.ValorFrete;
				item2.ValorIcms = item.ValorIcms;
				item2.ValorIcmsSt = item.ValorIcmsSt;
				item2.ValorIpi = item.ValorIpi;
				item2.ValorLiquido = item.ValorLiquido;
				item2.ValorLiquidoEmMoedaEstrangeira = item.ValorLiquidoEmMoedaEstrangeira;
				item2.ValorNaoReembolsavel = item.ValorNaoReembolsavel;
				item2.ValorOutrasDespesas = item.ValorOutrasDespesas;
				item2.ValorRateioFrete = item.ValorRateioFrete;
				item2.ValorSeguro = item.ValorSeguro;
				item2.ValorUnitario = item.ValorUnitario;
				item2.ValorUnitarioMedioDaOrdemDeCompra = item.ValorUnitarioMedioDaOrdemDeCompra;
				item2.ValorPis = item.ValorPis;
				item2.ValorPisSt = item.ValorPisSt;
				item2.ValorCofins = item.ValorCofins;
				item2.ValorCofinsSt = item.ValorCofinsSt;
				item2.CstIcmsOrigem = item.CstIcmsOrigem;
				item2.CstIcmsDestino = item.CstIcmsDestino;
				item2.CstPis = item.CstPis;
				item2.CstCofins = item.CstCofins;
				item2.ValorBcIcms = item.ValorBcIcms;
				item2.ValorBcIcmsSt = item.ValorBcIcmsSt;
				item2.ValorBcPis = item.ValorBcPis;
				item2.ValorBcPisSt = item.ValorBcPisSt;
				item2.ValorBcCofins = item.ValorBcCofins;
				item2.ValorBcCofinsSt = item.ValorBcCofinsSt;
				item2.AliquotaIcms = item.AliquotaIcms;
				item2.AliquotaIcmsSt = item.AliquotaIcmsSt;
				item2.AliquotaPis = item.AliquotaPis;
				item2.AliquotaPisSt = item.AliquotaPisSt;
				item2.AliquotaCofins = item.AliquotaCofins;
				item2.AliquotaCofinsSt = item.AliquotaCofinsSt;
				// Product master data is only overwritten when the invoice brings a non-blank
				// value, so an empty field on the invoice never erases stored NCM, CEST, origin or
				// IPI exception codes.
				if (item2.ItemDeEstoque != null) {
					item2.ItemDeEstoque.CodigoExcecaoIpi = (string.IsNullOrWhiteSpace(item.CodigoExcecaoIpiDoProduto) ? item2.ItemDeEstoque.CodigoExcecaoIpi : item.CodigoExcecaoIpiDoProduto);
					item2.ItemDeEstoque.CodigoNcm = (string.IsNullOrWhiteSpace(item.CodigoNcmDoProduto) ? item2.ItemDeEstoque.CodigoNcm : item.CodigoNcmDoProduto);
					// GTIN is handled differently: it is filled only when the stock item has none
					// yet. A value of "SEM GTIN" (in any case) is never copied.
					item2.ItemDeEstoque.GTIN = ((!string.IsNullOrWhiteSpace(item2.ItemDeEstoque.GTIN) || item.GTINDoProduto == null || !(item.GTINDoProduto.ToUpper() != "SEM GTIN")) ? item2.ItemDeEstoque.GTIN : item.GTINDoProduto);
					item2.ItemDeEstoque.Cest = (string.IsNullOrWhiteSpace(item.Cest) ? item2.ItemDeEstoque.Cest : item.Cest);
					item2.ItemDeEstoque.OrigemMercadoria = (string.IsNullOrWhiteSpace(item.OrigemMercadoria) ? item2.ItemDeEstoque.OrigemMercadoria : item.OrigemMercadoria);
				}
			}
			// Withholdings are matched by tax name, not Id, so each tax name may appear only once
			// in the current list.
			var dictionary2 = this.Retencoes.Itens.ToDictionary((NotaFiscalDeCompraBO.Retencao r) => r.NomeDoImposto);
			this.RemoveRetencoes();
			this.Retencoes.PercentagemTotal = notaDTO.Retencoes.PercentagemTotal;
			this.Retencoes.ValorDaBaseDeCalculo = notaDTO.Retencoes.ValorDaBaseDeCalculo;
			this.Retencoes.ValorTotal = notaDTO.Retencoes.ValorTotal;
			foreach (NotaFiscalDeCompraDTO.Retencao retencao in notaDTO.Retencoes.Itens) {
				NotaFiscalDeCompraBO.Retencao retencao2 = dictionary2.ContainsKey(retencao.NomeDoImposto) ? dictionary2[retencao.NomeDoImposto] : new NotaFiscalDeCompraBO.Retencao();
				retencao2.Id = retencao.Id;
				retencao2.IdNota = retencao.IdNota;
				retencao2.NomeDoImposto = retencao.NomeDoImposto;
				retencao2.Percentagem = retencao.Percentagem;
				retencao2.TimeStamp = retencao.TimeStamp;
				retencao2.Valor = retencao.Valor;
				// Here the withholding is added after its fields are set, unlike items and
				// referenced invoices.
				this.AdicionaRetencao(retencao2);
			}
			// Referenced invoices are reused by Id the same way as items.
			var dictionary3 = this.NotasReferenciadas.ToDictionary((NotaFiscalDeCompraBO.NotaReferenciada n) => n.Id);
			this.RemoveNotasReferenciadas();
			foreach (NotaFiscalDeCompraDTO.NotaReferenciada notaReferenciada in notaDTO.NotasReferenciadas) {
				NotaFiscalDeCompraBO.NotaReferenciada notaReferenciada2 = dictionary3.ContainsKey(notaReferenciada.Id) ? dictionary3[notaReferenciada.Id] : new NotaFiscalDeCompraBO.NotaReferenciada();
				this.AdicionaNotaReferenciada(notaReferenciada2);
				notaReferenciada2.IdNotaDeFornecedorReferenciada = notaReferenciada.IdNotaDeFornecedorReferenciada;
				notaReferenciada2.IdNotaDeSaidaReferenciada = notaReferenciada.IdNotaDeSaidaReferenciada;
			}
		}


		/// <summary>
		/// Collects every problem into one message and throws a single exception at the end, so the
		/// user sees all errors at once. The method returns normally only if nothing was found.
		/// </summary>
		public void Valida() {
			var stringBuilder = new StringBuilder();
			// Dates more than 100 years from today either way are rejected. This catches default
			// or mistyped years before the comparisons further down.
			int year = DateTime.Today.Year - 100;
			int year2 = DateTime.Today.Year + 100;
			if (this.DataDeEmissao.Year < year || this.DataDeEmissao.Year > year2) {
				stringBuilder.AppendLine("Data de emissão inválida!");
			}
			if (this.DataDeEntrada.Year < year || this.DataDeEntrada.Year > year2) {
				stringBuilder.AppendLine("Data de entrada inválida!");
			}
			if (this.DataDeEntrada > DateTime.Today) {
				stringBuilder.AppendLine("A data de entrada está no futuro!");
			}
			if (this.DataDeEmissao > DateTime.Today) {
				stringBuilder.AppendLine("A data de emissão está no futuro!");
			}
			// A due date of null or DateTime.MinValue means "not informed" and skips both due-date
			// checks. Interval-based entry types may legitimately fall due before issue or entry.
			bool flag = this.DataDeVencimento.HasValue && this.DataDeVencimento.GetValueOrDefault() > DateTime.MinValue;
			if (flag && this.DataDeVencimento < this.DataDeEmissao && !this.TipoDeEntrada.IsIntervalaAVencer()) {
				stringBuilder.AppendLine("Vencimento inferior à data de emissão!");
			} else if (flag && this.DataDeVencimento < this.DataDeEntrada && !this.TipoDeEntrada.IsIntervalaAVencer()) {
				stringBuilder.AppendLine("Vencimento inferior à data de entrada!");
			}
			if (this.NumeroNotaFiscal == 0 || string.IsNullOrEmpty(this.SerieNotaFiscal) || this.SerieNotaFiscal.Trim().Length == 0) {
				stringBuilder.AppendLine("É necessário informar o número e série da nota fiscal!");
			}
			if (this.IdTipoDeEntrada == 0) {
				stringBuilder.AppendLine("Tipo de entrada não informado!");
			}
			if (this.IdFornecedor == 0) {
				stringBuilder.AppendLine("Fornecedor não informado!");
			}
			// This reads Fornecedor, so the supplier must be loaded whenever the entry type
			// requires a CNPJ/CPF.
			if (this.TipoDeEntrada.RequerCnpjPreenchidoParaFornecedor() && this.Fornecedor.CnpjCpf.ToLong() == 0L) {
				stringBuilder.AppendLine("O fornecedor não possui CNPJ/CPF!");
			}
			if (!this.IdEmpresa.HasValue || this.IdEmpresa == 0) {
				stringBuilder.AppendLine("Destinatário não informado!");
			}
			if (this.IdAnoAgricola == 0) {
				stringBuilder.AppendLine(this.IsVerticalAgricola ? "Ano agrícola não informado!" : "Ano de competência não cadastrado!");
			}
			// Sales returns and shipments/transfers may have a zero total.
			if (this.ValorLiquido == decimal.Zero && !this.IsDevolucaoDeVenda && !this.IsRemessaOuTransferencia) {
				stringBuilder.AppendLine("O valor total da nota não pode ser zero!");
			}
			if (this.TipoDeEntrada.RequerUnidadeDeNegocioParaFornecedor() && !this.IdUnidadeDeNegocio.HasValue) {
				stringBuilder.AppendLine("Unidade de negócio não informada!");
			}
			if (this.TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveis && (!this.IdNotaDeDebito.HasValue || this.IdNotaDeDebito == 0)) {
				stringBuilder.AppendLine("Número da nota de débito não informado!");
			}
			for (int i = 0; i < this.Itens.Count; i++) {
				try {
					this.Itens[i].Valida(this);
				} catch (Exception ex) {
					// An item's exception may list several errors separated by newlines. Each one
					// is prefixed with the 1-based item position, e.g. "Item 3: ...".
					string[] array = ex.Message.Split(new char[] {
						'\n'
					}, StringSplitOptions.RemoveEmptyEntries);
					for (int j = 0; j < array.Length; j++) {
						string str = array[j];
						// Append rather than AppendLine works because each piece is split off the
						// item's own newline-separated message.
						stringBuilder.Append($"Item {i + 1}: {str}");
					}
				}
			}
			List<string> list = (from i in this.Itens
				where i.ItemDeEstoque != null && i.ItemDeEstoque.PesagemObrigatoria
				select i.ItemDeEstoque.Nome).Distinct().ToList();
			// Any item whose stock item requires weighing makes a weighing mandatory for the whole
			// invoice. Product names are listed once each.
			if (list.Any() && this.Pesagem == null) {
				var text = MyString.FromList(list, ", ");
				stringBuilder.AppendLine("A pesagem de " + text + " é obrigatória!");
			}
			if (this.Itens.Any((NotaFiscalDeCompraBO.Item i) => i.IdOrdemDeCompra.HasValue) && !this.TipoDeEntrada.IsCompativelComOrdemDeCompra) {
				stringBuilder.AppendLine("O tipo de entrada informado não é compatível com ordens de compras!");
			}
			// The purchase order is demanded only when some item lacks an order line, no item is
			// linked to a non-standalone order line, and no no-order purchase status was given.
			if (this.IsValidarNotaContraOrdemDeCompra && this.TipoDeEntrada.IsCompativelComOrdemDeCompra && this.Itens.Any((NotaFiscalDeCompraBO.Item i) => !i.IdItemDeOrdemDeCompra.HasValue) && !this.Itens.Any((NotaFiscalDeCompraBO.Item i) => i.IdItemDeOrdemDeCompra.HasValue && !i.ItemDeOrdemDeCompra.EhItemAvulso) && !this.SituacaoDeCompraSemOrdem.HasValue) {
				stringBuilder.AppendLine("Ordem de compra não informada!");
			}
			List<int> list2 = (from i in this.Itens
				where i.IdOrdemDeCompra.HasValue
				select i.IdOrdemDeCompra.Value).Distinct().ToList();
			if (list2.Any()) {
				List<OrdemDeCompraBO> list3 = this.repositorio.OrdensDeCompras.ListaOrdens(list2);
				this.repositorio.Associa(list3);
				foreach (OrdemDeCompraBO ordemDeCompraBO in list3) {
					// In the agricultural vertical, an order from a different supplier is accepted
					// when both are legal entities sharing the same CNPJ root, for example another
					// branch of the same company.
					if (ordemDeCompraBO.IdFornecedor != this.IdFornecedor && !(this.IsVerticalAgricola && this.Fornecedor.Juridica && ordemDeCompraBO.Fornecedor.Juridica && this.Fornecedor.RaizDoCnpj == ordemDeCompraBO.Fornecedor.RaizDoCnpj)) {
						stringBuilder.AppendLine($"A ordem de compra {ordemDeCompraBO.Id} não é do fornecedor emitente da nota fiscal!");
					}
				}
			}
			if (this.ManutencoesDeAtivoFixo.Any() && this.IsVerticalAgricola) {
				List<NotaFiscalDeCompraBO.Item> manutencoesDeAtivoFixo = this.ManutencoesDeAtivoFixo;
				// The fixed-asset maintenance items are assumed to carry an IdItemDeImobilizado;
				// .Value throws otherwise.
				List<int> ids = manutencoesDeAtivoFixo.Select((NotaFiscalDeCompraBO.Item m) => m.IdItemDeImobilizado.Value).Distinct().ToList();
				// Histories are keyed by asset item Id, so two histories for the same asset would
				// make ToDictionary throw. Assets with no history are not validated.
				Dictionary<int, HistoricoDeHorimetroOdometroBO> historicos = this.repositorio.HistoricosDeHorimetrosOdometros.ListaHistoricos(ids).ToDictionary((HistoricoDeHorimetroOdometroBO h) => h.Item.Id);
				foreach (NotaFiscalDeCompraBO.Item item in manutencoesDeAtivoFixo) {
					if (historicos.ContainsKey(item.IdItemDeImobilizado.Value)) {
						HistoricoDeHorimetroOdometroBO historicoDeHorimetroOdometroBO = historicos[item.IdItemDeImobilizado.Value];
						try {
							historicoDeHorimetroOdometroBO.Valida(this.DataDeEntrada, item.LeituraHorimetro);
						} catch (Exception ex2) {
							stringBuilder.AppendLine(ex2.Message);
						}
					}
				}
			}
			if (stringBuilder.Length > 0) {
				throw new Exception(stringBuilder.ToString());
			}
		}


		/// <summary>
		/// Builds one ENTRY movement per item that has a storage location. Items without a
		/// location, or with location 0, produce no movement.
		/// </summary>
		public List<MovimentoDeEstoqueBO> GeraMovimentosDeEstoque(int idUsuario, bool isAdicionarFreteAoValorDoEstoque) {
			ContaContabilBO contaContabilBO = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ICMS_A_RECUPERAR");
			ContaContabilBO contaContabilBO2 = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_IPI_A_RECUPERAR");
			List<MovimentoDeEstoqueBO> list = new List<MovimentoDeEstoqueBO>();
			foreach (NotaFiscalDeCompraBO.Item item in this.Itens) {
				var flag = !item.IdLocalDeArmazenagem.HasValue || item.IdLocalDeArmazenagem == 0;
				if (!flag) {
					// Recoverable taxes are removed from stock cost only when the item generates
					// the credit and the matching recoverable account is configured. ICMS-ST is
					// gated on the ICMS account.
					var d = (item.GeraCreditoIcms && contaContabilBO != null) ? item.ValorIcms : decimal.Zero;
					var d2 = (item.GeraCreditoIcmsSt && contaContabilBO != null) ? item.ValorIcmsSt : decimal.Zero;
					var d3 = (item.GeraCreditoIpi && contaContabilBO2 != null) ? item.ValorIpi : decimal.Zero;
					if (item.UnidadeDeMedida == null) {
						throw new Exception("Unidade de medida não encontrada!");
					}
					// Net quantity is preferred. The gross quantity is used only when the net
					// quantity is zero or negative.
					var d4 = (item.QuantidadeLiquida > decimal.Zero) ? item.QuantidadeLiquida : item.Quantidade;
					// Converts the invoice unit to the stock unit. For example, 10 boxes with a
					// multiple of 12 gives 120 stock units. When the units already match, the
					// factor is 1.
					var d5 = item.IdUnidade == item.ItemDeEstoque.IdUnidade ? decimal.One : item.UnidadeDeMedida.Multiplo;
					var d6 = d4 * d5;
					// For example, a value of 1000, with additions of 50, freight of 30 (when
					// enabled), ICMS of 120 and IPI of 0, gives a cost of 960.
					var d7 = item.Valor + item.ValorAcrescimosEDescontos + (isAdicionarFreteAoValorDoEstoque ? item.ValorRateioFrete : decimal.Zero) - d - d2 - d3;
					// Average cost is value per stock unit rounded to 4 places, and zero when the
					// quantity is zero, to avoid dividing by zero. The document number is cut to
					// 20 characters.
					var movimentoDeEstoqueBO = new MovimentoDeEstoqueBO {
						IdItem = item.IdItem.Value,
						IdLocal = item.IdLocalDeArmazenagem.Value,
						IdUsuario = idUsuario,
						DataEHora = DateTime.Now,
						Natureza = "ENTRADA",
						NumeroDocumento = string.Format("NF {0}/{1}", this.NumeroNotaFiscal, this.SerieNotaFiscal).Truncate(20),
						DataReferencia = this.DataDeEntrada,
						Quantidade = d6,
						NumeroDeVolumes = d4,
						IdLote = item.Lote?.Id,
						Valor = d7,
						CustoMedio = ((d6 == decimal.Zero) ? decimal.Zero : decimal.Round(d7 / d6, 4)),
						Historico = ((this.TipoDeEntrada == TipoDeEntradaVO.RemessaOuTransferencia) ? ("RECEBIDO DE " + this.Fornecedor.Nome.ToUpper()) : ("ADQUIRIDO DE " + this.Fornecedor.Nome.ToUpper())),
						Origem = "NotaFiscalDeFornecedor",
						IdOrigem = this.Id,
						IdUnidadeDeVolume = item.IdUnidade.Value,
						IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
						Multiplo = d5
					};

					list.Add(movimentoDeEstoqueBO);
				}
			}
			return list;
		}
	}
}
