/*
 * Applies an edited purchase invoice (DTO) onto the business object, checks it, and turns its
 * items into inbound stock movements. Atualiza copies the header fields and rebuilds the item,
 * withholding and referenced-note collections. It reuses existing child objects whose key matches,
 * so state already loaded on them survives the edit. Valida reads these fields, the items and
 * repository data, and gathers every broken rule into one exception. GeraMovimentosDeEstoque
 * builds one movement per item that has a storage location, using the repository's parametrized
 * tax accounts.
 */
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
		/// <summary>
		/// Header fields are copied one-for-one first. Each child collection is then snapshotted by
		/// key, cleared and refilled in DTO order, so children missing from the DTO drop out.
		/// </summary>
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
			// Existing items must have distinct Ids. Otherwise ToDictionary throws before anything
			// has been removed or changed in the collections.
			var itensPorId = this.Itens.ToDictionary((NotaFiscalDeCompraBO.Item i) => i.Id);
			this.RemoveItens();
			foreach (NotaFiscalDeCompraDTO.Item item in notaDTO.Itens) {
				// An existing item with the same Id is reused, keeping its loaded references such
				// as ItemDeEstoque. Any other DTO item gets a fresh Item.
				NotaFiscalDeCompraBO.Item itemDaNota = itensPorId.ContainsKey(item.Id) ? itensPorId[item.Id] : new NotaFiscalDeCompraBO.Item();
				// The item is added before its fields are set. Retentions, by contrast, are added
				// only after their fields are filled.
				this.AdicionaItem(itemDaNota);
				itemDaNota.CfopEntrada = item.CfopEntrada;
				itemDaNota.CfopSaida = item.CfopSaida;
				itemDaNota.ClassificacaoContabil = item.ClassificacaoContabil?.Clona();
				itemDaNota.CodigoDeFrota = item.ItemDeImobilizado?.CodigoDeFrota;
				itemDaNota.CodigoDoProduto = item.CodigoDoProduto;
				itemDaNota.DataDaNotaFiscal = item.DataDaNotaFiscal;
				itemDaNota.DescricaoDeItemDeImobilizado = item.ItemDeImobilizado?.Descricao;
				itemDaNota.Destino = item.Destino;
				itemDaNota.Especialidade = item.ItemDeImobilizado?.Especialidade;
				itemDaNota.Especificacoes = item.Especificacoes;
				itemDaNota.GeraCreditoIcms = item.GeraCreditoIcms;
				itemDaNota.GeraCreditoIcmsSt = item.GeraCreditoIcmsSt;
				itemDaNota.GeraCreditoIpi = item.GeraCreditoIpi;
				itemDaNota.Id = item.Id;
				itemDaNota.IdClassificaoDeProduto = item.ClassificacaoDoProduto?.Id;
				itemDaNota.IdCliente = item.IdCliente;
				itemDaNota.IdItem = item.IdItem;
				itemDaNota.IdItemDeImobilizado = item.ItemDeImobilizado?.Id;
				itemDaNota.IdItemDeOrdemDeCompra = item.IdItemDeOrdemDeCompra;
				itemDaNota.IdLocalDeArmazenagem = item.IdLocalDeArmazenagem;
				itemDaNota.IdLocalDeArmazenagemDeOrigem = item.IdLocalDeArmazenagemDeOrigem;
				itemDaNota.IdMoedaDaOrdemDeCompra = item.IdMoedaDaOrdemDeCompra;
				itemDaNota.IdNota = item.IdNota;
				itemDaNota.IdOrdemDeCompra = item.IdOrdemDeCompra;
				itemDaNota.IdUnidade = item.IdUnidade;
				itemDaNota.IdUnidadeDeMedidaDaOrdemDeCompra = item.IdUnidadeDeMedidaDaOrdemDeCompra;
				// Items without a fixed-asset entry get a zero hour-meter reading rather than
				// null.
				itemDaNota.LeituraHorimetro = item.ItemDeImobilizado?.LeituraHorimetro ?? decimal.Zero;
				// A new month/year object is built so a null reference month stays null.
				itemDaNota.MesDeReferencia = ((item.MesDeReferencia == null) ? null : new NotaFiscalDeCompraBO.MesDeReferenciaBO {
					Mes = item.MesDeReferencia.Mes,
					Ano = item.MesDeReferencia.Ano
				});
				itemDaNota.NomeDoLocalDeArmazenagem = item.NomeDoLocalDeArmazenagem;
				itemDaNota.IdLote = item.Lote?.Id;
				itemDaNota.NumeroDoPedido = item.NumeroDoPedido;
				itemDaNota.NumeroESerieDaNotaFiscal = item.NumeroESerieDaNotaFiscal;
				itemDaNota.Quantidade = item.Quantidade;
				itemDaNota.QuantidadeDescontos = item.QuantidadeDescontos;
				itemDaNota.QuantidadeLiquida = item.QuantidadeLiquida;
				itemDaNota.TimeStamp = item.TimeStamp;
				itemDaNota.Valor = item.Valor;
				itemDaNota.ValorAcrescimosEDescontos = item.ValorAcrescimosEDescontos;
				itemDaNota.ValorDesconto = item.ValorDesconto;
				itemDaNota.ValorFinalLiquido = item.ValorFinalLiquido;
				itemDaNota.ValorFrete = item.ValorFrete;
				itemDaNota.ValorIcms = item.ValorIcms;
				itemDaNota.ValorIcmsSt = item.ValorIcmsSt;
				itemDaNota.ValorIpi = item.ValorIpi;
				itemDaNota.ValorLiquido = item.ValorLiquido;
				itemDaNota.ValorLiquidoEmMoedaEstrangeira = item.ValorLiquidoEmMoedaEstrangeira;
				itemDaNota.ValorNaoReembolsavel = item.ValorNaoReembolsavel;
				itemDaNota.ValorOutrasDespesas = item.ValorOutrasDespesas;
				itemDaNota.ValorRateioFrete = item.ValorRateioFrete;
				itemDaNota.ValorSeguro = item.ValorSeguro;
				itemDaNota.ValorUnitario = item.ValorUnitario;
				itemDaNota.ValorUnitarioMedioDaOrdemDeCompra = item.ValorUnitarioMedioDaOrdemDeCompra;
				itemDaNota.ValorPis = item.ValorPis;
				itemDaNota.ValorPisSt = item.ValorPisSt;
				itemDaNota.ValorCofins = item.ValorCofins;
				itemDaNota.ValorCofinsSt = item.ValorCofinsSt;
				itemDaNota.CstIcmsOrigem = item.CstIcmsOrigem;
				itemDaNota.CstIcmsDestino = item.CstIcmsDestino;
				itemDaNota.CstPis = item.CstPis;
				itemDaNota.CstCofins = item.CstCofins;
				itemDaNota.ValorBcIcms = item.ValorBcIcms;
				itemDaNota.ValorBcIcmsSt = item.ValorBcIcmsSt;
				itemDaNota.ValorBcPis = item.ValorBcPis;
				itemDaNota.ValorBcPisSt = item.ValorBcPisSt;
				itemDaNota.ValorBcCofins = item.ValorBcCofins;
				itemDaNota.ValorBcCofinsSt = item.ValorBcCofinsSt;
				itemDaNota.AliquotaIcms = item.AliquotaIcms;
				itemDaNota.AliquotaIcmsSt = item.AliquotaIcmsSt;
				itemDaNota.AliquotaPis = item.AliquotaPis;
				itemDaNota.AliquotaPisSt = item.AliquotaPisSt;
				itemDaNota.AliquotaCofins = item.AliquotaCofins;
				itemDaNota.AliquotaCofinsSt = item.AliquotaCofinsSt;
				// Product master data is touched only when the item has a stock item attached.
				if (itemDaNota.ItemDeEstoque != null) {
					// Here and below, a blank or whitespace DTO value keeps the stock item's
					// current value; only non-blank values overwrite it.
					itemDaNota.ItemDeEstoque.CodigoExcecaoIpi = (string.IsNullOrWhiteSpace(item.CodigoExcecaoIpiDoProduto) ? itemDaNota.ItemDeEstoque.CodigoExcecaoIpi : item.CodigoExcecaoIpiDoProduto);
					itemDaNota.ItemDeEstoque.CodigoNcm = (string.IsNullOrWhiteSpace(item.CodigoNcmDoProduto) ? itemDaNota.ItemDeEstoque.CodigoNcm : item.CodigoNcmDoProduto);
					// GTIN is only ever filled in, never replaced. It changes only when the stock
					// item's GTIN is blank and the DTO value is non-null and not "SEM GTIN" in any
					// letter case. For example, an existing blank GTIN with a DTO value of "sem
					// gtin" stays blank.
					itemDaNota.ItemDeEstoque.GTIN = ((!string.IsNullOrWhiteSpace(itemDaNota.ItemDeEstoque.GTIN) || item.GTINDoProduto == null || !(item.GTINDoProduto.ToUpper() != "SEM GTIN")) ? itemDaNota.ItemDeEstoque.GTIN : item.GTINDoProduto);
					itemDaNota.ItemDeEstoque.Cest = (string.IsNullOrWhiteSpace(item.Cest) ? itemDaNota.ItemDeEstoque.Cest : item.Cest);
					itemDaNota.ItemDeEstoque.OrigemMercadoria = (string.IsNullOrWhiteSpace(item.OrigemMercadoria) ? itemDaNota.ItemDeEstoque.OrigemMercadoria : item.OrigemMercadoria);
				}
			}
			// Withholdings are matched by tax name, not Id. Two existing withholdings with the
			// same tax name make ToDictionary throw.
			var retencoesPorImposto = this.Retencoes.Itens.ToDictionary((NotaFiscalDeCompraBO.Retencao r) => r.NomeDoImposto);
			this.RemoveRetencoes();
			// The withholding totals come straight from the DTO; they are not recomputed from the
			// individual entries.
			this.Retencoes.PercentagemTotal = notaDTO.Retencoes.PercentagemTotal;
			this.Retencoes.ValorDaBaseDeCalculo = notaDTO.Retencoes.ValorDaBaseDeCalculo;
			this.Retencoes.ValorTotal = notaDTO.Retencoes.ValorTotal;
			foreach (NotaFiscalDeCompraDTO.Retencao retencao in notaDTO.Retencoes.Itens) {
				// A withholding with a matching tax name is reused even when its Id differs,
				// because the Id is then overwritten from the DTO.
				NotaFiscalDeCompraBO.Retencao retencaoDaNota = retencoesPorImposto.ContainsKey(retencao.NomeDoImposto) ? retencoesPorImposto[retencao.NomeDoImposto] : new NotaFiscalDeCompraBO.Retencao();
				retencaoDaNota.Id = retencao.Id;
				retencaoDaNota.IdNota = retencao.IdNota;
				retencaoDaNota.NomeDoImposto = retencao.NomeDoImposto;
				retencaoDaNota.Percentagem = retencao.Percentagem;
				retencaoDaNota.TimeStamp = retencao.TimeStamp;
				retencaoDaNota.Valor = retencao.Valor;
				this.AdicionaRetencao(retencaoDaNota);
			}
			// Referenced notes follow the same Id-matched reuse pattern as items. Only the two
			// referenced-note Ids are copied onto them.
			var notasReferenciadasPorId = this.NotasReferenciadas.ToDictionary((NotaFiscalDeCompraBO.NotaReferenciada n) => n.Id);
			this.RemoveNotasReferenciadas();
			foreach (NotaFiscalDeCompraDTO.NotaReferenciada notaReferenciada in notaDTO.NotasReferenciadas) {
				NotaFiscalDeCompraBO.NotaReferenciada notaReferenciadaDaNota = notasReferenciadasPorId.ContainsKey(notaReferenciada.Id) ? notasReferenciadasPorId[notaReferenciada.Id] : new NotaFiscalDeCompraBO.NotaReferenciada();
				this.AdicionaNotaReferenciada(notaReferenciadaDaNota);
				notaReferenciadaDaNota.IdNotaDeFornecedorReferenciada = notaReferenciada.IdNotaDeFornecedorReferenciada;
				notaReferenciadaDaNota.IdNotaDeSaidaReferenciada = notaReferenciada.IdNotaDeSaidaReferenciada;
			}
		}


		/// <summary>
		/// Each failed rule appends a message, and a single Exception carrying all of them is
		/// thrown at the end. The method returns normally only when no rule fails.
		/// </summary>
		public void Valida() {
			var stringBuilder = new StringBuilder();
			// Emission and entry years must lie within 100 years either side of today's year.
			int year = DateTime.Today.Year - 100;
			int year2 = DateTime.Today.Year + 100;
			if (this.DataDeEmissao.Year < year || this.DataDeEmissao.Year > year2) {
				stringBuilder.AppendLine("Data de emissão inválida!");
			}
			if (this.DataDeEntrada.Year < year || this.DataDeEntrada.Year > year2) {
				stringBuilder.AppendLine("Data de entrada inválida!");
			}
			// The comparison is against midnight today. A date later today that carries a time
			// component therefore also counts as being in the future.
			if (this.DataDeEntrada > DateTime.Today) {
				stringBuilder.AppendLine("A data de entrada está no futuro!");
			}
			if (this.DataDeEmissao > DateTime.Today) {
				stringBuilder.AppendLine("A data de emissão está no futuro!");
			}
			// A due date equal to DateTime.MinValue is treated as not informed.
			bool isVencimentoInformado = this.DataDeVencimento.HasValue && this.DataDeVencimento.GetValueOrDefault() > DateTime.MinValue;
			// At most one due-date message is produced, and the emission check wins. Both checks
			// are skipped for entry types where IsIntervalaAVencer is true.
			if (isVencimentoInformado && this.DataDeVencimento < this.DataDeEmissao && !this.TipoDeEntrada.IsIntervalaAVencer()) {
				stringBuilder.AppendLine("Vencimento inferior à data de emissão!");
			} else if (isVencimentoInformado && this.DataDeVencimento < this.DataDeEntrada && !this.TipoDeEntrada.IsIntervalaAVencer()) {
				stringBuilder.AppendLine("Vencimento inferior à data de entrada!");
			}
			// A null, empty or whitespace-only series counts as missing, as does invoice number
			// zero.
			if (this.NumeroNotaFiscal == 0 || string.IsNullOrEmpty(this.SerieNotaFiscal) || this.SerieNotaFiscal.Trim().Length == 0) {
				stringBuilder.AppendLine("É necessário informar o número e série da nota fiscal!");
			}
			if (this.IdTipoDeEntrada == 0) {
				stringBuilder.AppendLine("Tipo de entrada não informado!");
			}
			if (this.IdFornecedor == 0) {
				stringBuilder.AppendLine("Fornecedor não informado!");
			}
			// A supplier document that converts to 0 with ToLong counts as having no CNPJ/CPF.
			if (this.TipoDeEntrada.RequerCnpjPreenchidoParaFornecedor() && this.Fornecedor.CnpjCpf.ToLong() == 0L) {
				stringBuilder.AppendLine("O fornecedor não possui CNPJ/CPF!");
			}
			if (!this.IdEmpresa.HasValue || this.IdEmpresa == 0) {
				stringBuilder.AppendLine("Destinatário não informado!");
			}
			if (this.IdAnoAgricola == 0) {
				// The wording depends on whether the agricultural vertical is active.
				stringBuilder.AppendLine(this.IsVerticalAgricola ? "Ano agrícola não informado!" : "Ano de competência não cadastrado!");
			}
			// A zero net value is allowed only for sales returns and for remittances or transfers.
			if (this.ValorLiquido == decimal.Zero && !this.IsDevolucaoDeVenda && !this.IsRemessaOuTransferencia) {
				stringBuilder.AppendLine("O valor total da nota não pode ser zero!");
			}
			if (this.TipoDeEntrada.RequerUnidadeDeNegocioParaFornecedor() && !this.IdUnidadeDeNegocio.HasValue) {
				stringBuilder.AppendLine("Unidade de negócio não informada!");
			}
			if (this.TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveis && (!this.IdNotaDeDebito.HasValue || this.IdNotaDeDebito == 0)) {
				stringBuilder.AppendLine("Número da nota de débito não informado!");
			}
			// Item validation throws instead of returning errors. Each non-empty line of its
			// message is recorded with the item's 1-based position, for example "Item 3: ...".
			for (int i = 0; i < this.Itens.Count; i++) {
				try {
					this.Itens[i].Valida(this);
				} catch (Exception ex) {
					string[] erros = ex.Message.Split(new char[] {
						'\n'
					}, StringSplitOptions.RemoveEmptyEntries);
					for (int j = 0; j < erros.Length; j++) {
						string erro = erros[j];
						stringBuilder.Append($"Item {i + 1}: {erro}");
					}
				}
			}
			// Distinct names of products that require weighing are joined with ", " into one
			// message when the invoice has no weighing.
			List<string> produtosComPesagemObrigatoria = (from i in this.Itens
				where i.ItemDeEstoque != null && i.ItemDeEstoque.PesagemObrigatoria
				select i.ItemDeEstoque.Nome).Distinct().ToList();
			if (produtosComPesagemObrigatoria.Any() && this.Pesagem == null) {
				var text = MyString.FromList(produtosComPesagemObrigatoria, ", ");
				stringBuilder.AppendLine("A pesagem de " + text + " é obrigatória!");
			}
			if (this.Itens.Any((NotaFiscalDeCompraBO.Item i) => i.IdOrdemDeCompra.HasValue) && !this.TipoDeEntrada.IsCompativelComOrdemDeCompra) {
				stringBuilder.AppendLine("O tipo de entrada informado não é compatível com ordens de compras!");
			}
			// This fires only when several conditions all hold. Order checking must be on and the
			// entry type must accept orders. At least one item must lack a purchase-order item, no
			// item may be linked to a non-standalone order item, and no "purchase without order"
			// situation may be set.
			if (this.IsValidarNotaContraOrdemDeCompra && this.TipoDeEntrada.IsCompativelComOrdemDeCompra && this.Itens.Any((NotaFiscalDeCompraBO.Item i) => !i.IdItemDeOrdemDeCompra.HasValue) && !this.Itens.Any((NotaFiscalDeCompraBO.Item i) => i.IdItemDeOrdemDeCompra.HasValue && !i.ItemDeOrdemDeCompra.EhItemAvulso) && !this.SituacaoDeCompraSemOrdem.HasValue) {
				stringBuilder.AppendLine("Ordem de compra não informada!");
			}
			// The distinct order Ids are loaded in a single repository call rather than one call
			// per item.
			List<int> idsOrdensDeCompra = (from i in this.Itens
				where i.IdOrdemDeCompra.HasValue
				select i.IdOrdemDeCompra.Value).Distinct().ToList();
			if (idsOrdensDeCompra.Any()) {
				List<OrdemDeCompraBO> ordensDeCompra = this.repositorio.OrdensDeCompras.ListaOrdens(idsOrdensDeCompra);
				this.repositorio.Associa(ordensDeCompra);
				foreach (OrdemDeCompraBO ordemDeCompraBO in ordensDeCompra) {
					// An order from a different supplier is accepted only in the agricultural
					// vertical, and only when both suppliers are legal entities sharing the same
					// CNPJ root.
					if (ordemDeCompraBO.IdFornecedor != this.IdFornecedor && !(this.IsVerticalAgricola && this.Fornecedor.Juridica && ordemDeCompraBO.Fornecedor.Juridica && this.Fornecedor.RaizDoCnpj == ordemDeCompraBO.Fornecedor.RaizDoCnpj)) {
						stringBuilder.AppendLine($"A ordem de compra {ordemDeCompraBO.Id} não é do fornecedor emitente da nota fiscal!");
					}
				}
			}
			// The hour/odometer check runs only in the agricultural vertical. It validates each
			// fixed-asset maintenance item against its asset's history.
			if (this.ManutencoesDeAtivoFixo.Any() && this.IsVerticalAgricola) {
				List<NotaFiscalDeCompraBO.Item> manutencoesDeAtivoFixo = this.ManutencoesDeAtivoFixo;
				List<int> ids = manutencoesDeAtivoFixo.Select((NotaFiscalDeCompraBO.Item m) => m.IdItemDeImobilizado.Value).Distinct().ToList();
				// Histories are keyed by asset item Id. Maintenance items whose asset has no
				// history are silently skipped below.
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
			// All collected messages go out together, one per line, in a single plain Exception.
			if (stringBuilder.Length > 0) {
				throw new Exception(stringBuilder.ToString());
			}
		}


		/// <summary>
		/// Items with a null or zero storage location are skipped. The returned list is only built
		/// here, not saved.
		/// </summary>
		public List<MovimentoDeEstoqueBO> GeraMovimentosDeEstoque(int idUsuario, bool isAdicionarFreteAoValorDoEstoque) {
			// If a recoverable-tax account is not parametrized, the matching tax is left in the
			// stock value instead of being deducted.
			ContaContabilBO contaIcmsARecuperar = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ICMS_A_RECUPERAR");
			ContaContabilBO contaIpiARecuperar = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_IPI_A_RECUPERAR");
			List<MovimentoDeEstoqueBO> movimentos = new List<MovimentoDeEstoqueBO>();
			foreach (NotaFiscalDeCompraBO.Item item in this.Itens) {
				var isSemLocalDeArmazenagem = !item.IdLocalDeArmazenagem.HasValue || item.IdLocalDeArmazenagem == 0;
				if (!isSemLocalDeArmazenagem) {
					var valorIcms = (item.GeraCreditoIcms && contaIcmsARecuperar != null) ? item.ValorIcms : decimal.Zero;
					// ICMS-ST credit depends on the ICMS account, not on a separate account.
					var valorIcmsSt = (item.GeraCreditoIcmsSt && contaIcmsARecuperar != null) ? item.ValorIcmsSt : decimal.Zero;
					var valorIpi = (item.GeraCreditoIpi && contaIpiARecuperar != null) ? item.ValorIpi : decimal.Zero;
					// A missing unit of measure aborts the whole generation, discarding any
					// movements already built.
					if (item.UnidadeDeMedida == null) {
						throw new Exception("Unidade de medida não encontrada!");
					}
					// Net quantity is preferred when positive; otherwise the gross quantity is
					// used as the number of volumes.
					var volumes = (item.QuantidadeLiquida > decimal.Zero) ? item.QuantidadeLiquida : item.Quantidade;
					// When the invoice unit differs from the stock unit, volumes are converted
					// with the unit's multiple. For example, 10 volumes with a multiple of 12 give
					// a quantity of 120.
					var multiplo = item.IdUnidade == item.ItemDeEstoque.IdUnidade ? decimal.One : item.UnidadeDeMedida.Multiplo;
					var quantidade = volumes * multiplo;
					// For example, take Valor 1000, adjustments -50, freight apportionment 30
					// (flag on), creditable ICMS 120 and IPI 0. The stock value is then 1000 - 50
					// + 30 - 120 = 860.
					var valor = item.Valor + item.ValorAcrescimosEDescontos + (isAdicionarFreteAoValorDoEstoque ? item.ValorRateioFrete : decimal.Zero) - valorIcms - valorIcmsSt - valorIpi;
					// Average cost is value divided by quantity, rounded to 4 places; for example,
					// 860 / 120 gives 7.1667. It is zero when the quantity is zero. The document
					// number is cut to 20 characters, and the history text says "RECEBIDO DE" only
					// for remittance or transfer entries.
					var movimentoDeEstoqueBO = new MovimentoDeEstoqueBO {
						IdItem = item.IdItem.Value,
						IdLocal = item.IdLocalDeArmazenagem.Value,
						IdUsuario = idUsuario,
						DataEHora = DateTime.Now,
						Natureza = "ENTRADA",
						NumeroDocumento = string.Format("NF {0}/{1}", this.NumeroNotaFiscal, this.SerieNotaFiscal).Truncate(20),
						DataReferencia = this.DataDeEntrada,
						Quantidade = quantidade,
						NumeroDeVolumes = volumes,
						IdLote = item.Lote?.Id,
						Valor = valor,
						CustoMedio = ((quantidade == decimal.Zero) ? decimal.Zero : decimal.Round(valor / quantidade, 4)),
						Historico = ((this.TipoDeEntrada == TipoDeEntradaVO.RemessaOuTransferencia) ? ("RECEBIDO DE " + this.Fornecedor.Nome.ToUpper()) : ("ADQUIRIDO DE " + this.Fornecedor.Nome.ToUpper())),
						Origem = "NotaFiscalDeFornecedor",
						IdOrigem = this.Id,
						IdUnidadeDeVolume = item.IdUnidade.Value,
						IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
						Multiplo = multiplo
					};

					movimentos.Add(movimentoDeEstoqueBO);
				}
			}
			return movimentos;
		}
	}
}
