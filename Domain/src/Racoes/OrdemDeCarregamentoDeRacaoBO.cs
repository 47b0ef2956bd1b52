/*
 * Models a feed loading order through its issue, shipment and delivery stages and turns a
 * delivered order into stock movements and accounting entries. Each setter stores a value and
 * raises a change notification only when the value really differs, and Granja and ItensEntregues
 * are loaded lazily through the shared repositorio and then cached. Delivery can only be
 * registered after shipment, and undoing goes the other way: the delivery first, then the
 * shipment. TransfereEstoque builds an exit/entry movement pair for each delivered stock item.
 * ContabilizaTransferenciaDeEstoque and ContabilizaReceita turn those movements into balanced
 * entries, and RefazLancamentoContabil rebuilds both entries from stored movements.
 */
using System.Linq;

namespace Domain.Racoes {
	/// <summary>
	/// Relies on the base class for repositorio, Id, TimeStamp, Changed and the PropertyChanged
	/// event that items subscribe to.
	/// </summary>
	public class OrdemDeCarregamentoDeRacaoBO : BasicBO {
		#region OrdemDeCarregamentoDeRacao
		private int idGranja;
		public int IdGranja {
			get => idGranja;
			set {
				if (idGranja == value) return;
				idGranja = value;
				// Granja is announced as changed and its cache is cleared, so the next read of
				// Granja loads the farm for the new id.
				Changed(nameof(Granja));
				Changed(nameof(IdGranja));
				granja = null;
			}
		}
		private System.DateTime dataDeEmissao;
		public System.DateTime DataDeEmissao {
			get => dataDeEmissao;
			set {
				if (System.DateTime.Equals(dataDeEmissao, value)) return;
				dataDeEmissao = value;
				Changed(nameof(DataDeEmissao));
			}
		}
		private int idUsuarioDeEmissao;
		public int IdUsuarioDeEmissao {
			get => idUsuarioDeEmissao;
			set {
				if (idUsuarioDeEmissao == value) return;
				idUsuarioDeEmissao = value;
				Changed(nameof(IdUsuarioDeEmissao));
			}
		}
		private System.DateTime? dataDeEmbarque;
		public System.DateTime? DataDeEmbarque {
			get => dataDeEmbarque;
			set {
				if (System.Nullable.Equals(dataDeEmbarque, value)) return;
				dataDeEmbarque = value;
				Changed(nameof(DataDeEmbarque));
			}
		}
		private int? idUsuarioDeEmbarque;
		public int? IdUsuarioDeEmbarque {
			get => idUsuarioDeEmbarque;
			set {
				if (System.Nullable.Equals(idUsuarioDeEmbarque, value)) return;
				idUsuarioDeEmbarque = value;
				Changed(nameof(IdUsuarioDeEmbarque));
			}
		}
		private System.DateTime? dataDeEntrega;
		public System.DateTime? DataDeEntrega {
			get => dataDeEntrega;
			set {
				if (System.Nullable.Equals(dataDeEntrega, value)) return;
				dataDeEntrega = value;
				Changed(nameof(DataDeEntrega));
			}
		}
		private int? idUsuarioDeEntrega;
		public int? IdUsuarioDeEntrega {
			get => idUsuarioDeEntrega;
			set {
				if (System.Nullable.Equals(idUsuarioDeEntrega, value)) return;
				idUsuarioDeEntrega = value;
				Changed(nameof(IdUsuarioDeEntrega));
			}
		}
		private string nomeDoMotorista;
		public string NomeDoMotorista {
			get => nomeDoMotorista;
			set {
				// Ordinal comparison, so a change in letter case alone counts as a change and
				// raises the notification.
				if (string.Equals(nomeDoMotorista, value, System.StringComparison.Ordinal)) return;
				nomeDoMotorista = value;
				Changed(nameof(NomeDoMotorista));
			}
		}
		private string placaDoVeiculo;
		public string PlacaDoVeiculo {
			get => placaDoVeiculo;
			set {
				if (string.Equals(placaDoVeiculo, value, System.StringComparison.Ordinal)) return;
				placaDoVeiculo = value;
				Changed(nameof(PlacaDoVeiculo));
			}
		}
		private int? idPesagem;
		public int? IdPesagem {
			get => idPesagem;
			set {
				if (System.Nullable.Equals(idPesagem, value)) return;
				idPesagem = value;
				Changed(nameof(IdPesagem));
			}
		}

		/// <summary>
		/// A null value means "not loaded yet"; the Granja getter fills it, and the IdGranja setter
		/// resets it.
		/// </summary>
		private GranjaBO granja;
		public GranjaBO Granja {
			get {
				if (granja != null) return granja;
				// Looked up by the current idGranja; a missing farm throws instead of caching
				// null, so later reads retry the lookup.
				granja = repositorio.Granjas.ConsultaGranja(idGranja);
				if (granja == null) throw new System.Exception("Granja não encontrada!");
				// A repository already set on the loaded farm is kept; only a missing one is
				// filled with this order's.
				granja.Repositorio = granja.Repositorio ?? repositorio;
				return granja;
			}
		}

		/// <summary>
		/// Built on the first read and then reused; items added to Itens afterwards do not refresh
		/// it.
		/// </summary>
		private System.Collections.Generic.List<ItemEntregue> racoesEntregues;
		public System.Collections.Generic.List<ItemEntregue> ItensEntregues {
			get {
				if (racoesEntregues != null) return racoesEntregues;
				// Groups the items by stock item and sums their quantities, e.g. items (stock 7,
				// 100 kg), (7, 50 kg), (9, 30 kg) give (7, 150) and (9, 30); an empty Itens gives
				// an empty list.
				var enti = from i in Itens
						   group i by i.IdItemDeEstoque into grupo
						   select new ItemEntregue { IdItemDeEstoque = grupo.Key, Quantidade = grupo.Sum(i => i.Quantidade) };
				racoesEntregues = enti.ToList();
				// The new entries pass through repositorio.Associa before being cached;
				// ItemEntregue.ItemDeEstoque later reads through each entry's repositorio.
				repositorio.Associa(racoesEntregues);
				return racoesEntregues;
			}
		}

		/// <summary>
		/// The reference is read-only, but the list contents are not; AdicionaItem and Atualiza add
		/// to it and clear it.
		/// </summary>
		public System.Collections.Generic.List<Item> Itens { get; } = new System.Collections.Generic.List<Item>();
		#endregion

		#region Itens
		/// <summary>
		/// Links the item to this order: it takes the current Id and repositorio and subscribes to
		/// PropertyChanged, so a later Id or repository change on the order reaches it. Duplicates
		/// are not checked, so adding the same item twice lists it twice and subscribes it twice.
		/// </summary>
		public void AdicionaItem(Item item) {
			Itens.Add(item);
			item.IdOrdem = Id;
			item.Repositorio = repositorio;
			PropertyChanged += item.OrdemChanged;
		}
		public void AdicionaItens(System.Collections.Generic.IEnumerable<Item> itens) {
			foreach (var item in itens) {
				AdicionaItem(item);
			}
		}
		#endregion

		/// <summary>
		/// Header fields go through the setters, so only real differences raise notifications, and
		/// a new IdGranja drops the cached farm.
		/// </summary>
		public void Atualiza(DataTransfer.DTO.OrdemDeCarregamentoDeRacaoDTO ordemDTO) {
			DataDeEmbarque = ordemDTO.DataDeEmbarque;
			DataDeEmissao = ordemDTO.DataDeEmissao;
			DataDeEntrega = ordemDTO.DataDeEntrega;
			IdGranja = ordemDTO.IdGranja;
			IdPesagem = ordemDTO.IdPesagem;
			IdUsuarioDeEmbarque = ordemDTO.IdUsuarioDeEmbarque;
			IdUsuarioDeEmissao = ordemDTO.IdUsuarioDeEmissao;
			IdUsuarioDeEntrega = ordemDTO.IdUsuarioDeEntrega;
			NomeDoMotorista = ordemDTO.NomeDoMotorista;
			PlacaDoVeiculo = ordemDTO.PlacaDoVeiculo;
			TimeStamp = ordemDTO.TimeStamp;
			
			// Existing items are indexed by Id before the list is cleared; ToDictionary throws if
			// two current items share an Id.
			var itens = Itens.ToDictionary(i => i.Id);
			Itens.Clear();
			foreach (var itemDTO in ordemDTO.Itens) {
				// An item whose Id is already present is reused with its own quantity, batch and
				// order-item values, and only its box and seal numbers are updated. An unknown Id
				// creates a new item from the DTO. Existing items that are missing from the DTO
				// are dropped from the list.
				var item = !itens.ContainsKey(itemDTO.Id) ? new Item {
					IdBatelada = itemDTO.IdBatelada,
					IdItemDePedido = itemDTO.IdItemDePedido,
					IdOrdem = itemDTO.IdOrdem,
					Quantidade = itemDTO.Quantidade
				} : itens[itemDTO.Id];
				item.NumeroDaCaixa = itemDTO.NumeroDaCaixa;
				item.NumeroDoLacre = itemDTO.NumeroDoLacre;
				// Re-adding sets IdOrdem to this order's Id, which overrides the IdOrdem copied
				// from the DTO for new items.
				AdicionaItem(item);
			}
		}

		/// <summary>
		/// Shipment can be registered only once. The registering user comes from the session, not
		/// from the DTO.
		/// </summary>
		public void RegistraEmbarque(DataTransfer.DTO.EmbarqueDeRacaoDTO embarque) {
			if (DataDeEmbarque.HasValue) throw new System.Exception("Embarque já registrado!");
			DataDeEmbarque = embarque.DataDeEmbarque;
			IdPesagem = embarque.IdPesagem;
			NomeDoMotorista = embarque.NomeDoMotorista;
			PlacaDoVeiculo = embarque.PlacaDoVeiculo;
			IdUsuarioDeEmbarque = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id;
		}

		public void RegistraEntrega(DataTransfer.DTO.EntregaDeRacaoDTO entrega) {
			if (DataDeEntrega.HasValue) throw new System.Exception("A entrega já foi registrada!");
			if (!DataDeEmbarque.HasValue) throw new System.Exception("Embarque ainda não registrado!");
			// Only calendar dates are compared, so a delivery at 08:00 on the same day as a
			// shipment at 18:00 is accepted.
			if (entrega.DataDeEntrega.Date < DataDeEmbarque.Value.Date) throw new System.Exception("Data de entrega inferior à data de embarque!");
			DataDeEntrega = entrega.DataDeEntrega;
			// As with shipment, the delivering user is the session user.
			IdUsuarioDeEntrega = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id;
		}

		/// <summary>
		/// Needs DataDeEntrega to be set, because DataDeEntrega.Value throws otherwise. The
		/// movements are built and returned to the caller here, not saved.
		/// </summary>
		public System.Collections.Generic.List<Estoques.MovimentoDeEstoqueBO> TransfereEstoque() {
			var movimentosDeEstoque = new System.Collections.Generic.List<Estoques.MovimentoDeEstoqueBO>();
			
			var idLocalDeArmazenagemRacoes = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_LOCAL_DE_ARMAZENAGEM");
			// A parameter value of 0 is treated as "not configured".
			if (idLocalDeArmazenagemRacoes == 0) throw new System.Exception("Local de armazenagem de rações e matérias primas não parametrizado!");
			var localRacoes = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagemRacoes);
			if (localRacoes == null) throw new System.Exception("Local de armazenagem de rações e matérias primas não encontrado!");
			localRacoes.Repositorio = repositorio;

			var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

			// For each stock item, an exit from the feed storage location is added, followed by an
			// entry into the farm's location. The resulting list alternates SAIDA, ENTRADA, which
			// the pairing in RefazLancamentoContabil depends on.
			foreach (var itemEntregue in ItensEntregues) {
				// The current balance provides the average cost; the balance up to the delivery
				// date decides whether this exit empties the period's stock.
				var saldoAcumuladoSaida = repositorio.SaldosDeEstoque.ConsultaSaldoAtual(localRacoes.Id, itemEntregue.IdItemDeEstoque, null);
				var saldoDoPeriodoSaida = repositorio.SaldosDeEstoque.ConsultaSaldo(localRacoes.Id, itemEntregue.IdItemDeEstoque, null, DataDeEntrega.Value);
				// When the delivered quantity equals the period balance quantity, the balance's
				// own value is used, so the exit zeroes it exactly. Otherwise the value is
				// quantity times average cost, rounded to 2 places with the default banker's
				// rounding. For example, 150 × 2.3456 = 351.84, but if the period balance is
				// exactly 150 kg worth 351.90, the value is 351.90.
				var movimentoDeEstoqueSaida = new Estoques.MovimentoDeEstoqueBO {
					IdItem = itemEntregue.IdItemDeEstoque,
					IdLocal = localRacoes.Id,
					IdUsuario = usuario.Id,
					DataEHora = System.DateTime.Now,
					Natureza = "SAIDA",
					NumeroDocumento = $"Ordem {Id}",
					DataReferencia = DataDeEntrega.Value,
					Quantidade = itemEntregue.Quantidade,
					Valor = itemEntregue.Quantidade == saldoDoPeriodoSaida.Quantidade ? saldoDoPeriodoSaida.Valor :
						System.Math.Round(itemEntregue.Quantidade * saldoAcumuladoSaida.CustoMedio, 2),
					CustoMedio = saldoAcumuladoSaida.CustoMedio,
					NumeroDeVolumes = 1M,
					Historico = $"Entrega de {itemEntregue.Quantidade} Kg de {itemEntregue.ItemDeEstoque.Nome} em {DataDeEntrega.Value:dd/MM/yyyy}",
					Origem = "OrdemDeCarregamentoDeRacao",
					IdOrigem = Id,
					IdUnidadeDeVolume = itemEntregue.ItemDeEstoque.IdUnidade,
					IdUnidadeDeMedida = itemEntregue.ItemDeEstoque.Unidade.IdUnidadeBasica ?? itemEntregue.ItemDeEstoque.IdUnidade,
					Multiplo = itemEntregue.ItemDeEstoque.Unidade.Multiplo,
					Repositorio = repositorio
				};
				// Only the exit is validated against the balances; the matching entry is added
				// without a check.
				repositorio.SaldosDeEstoque.Valida(movimentoDeEstoqueSaida);
				movimentosDeEstoque.Add(movimentoDeEstoqueSaida);

				// Granja.IdLocalDeArmazenagem.Value throws if the farm has no storage location.
				// Value and average cost are copied from the exit, so the transfer keeps its cost.
				var movimentoDeEstoqueEntrada = new Estoques.MovimentoDeEstoqueBO {
					IdItem = itemEntregue.IdItemDeEstoque,
					IdLocal = Granja.IdLocalDeArmazenagem.Value,
					IdUsuario = usuario.Id,
					DataEHora = System.DateTime.Now,
					Natureza = "ENTRADA",
					NumeroDocumento = $"Ordem {Id}",
					DataReferencia = DataDeEntrega.Value,
					Quantidade = itemEntregue.Quantidade,
					NumeroDeVolumes = 1M,
					CustoMedio = saldoAcumuladoSaida.CustoMedio,
					Valor = movimentoDeEstoqueSaida.Valor,
					Historico = $"Entrega de {itemEntregue.Quantidade} Kg de {itemEntregue.ItemDeEstoque.Nome} em {DataDeEntrega.Value:dd/MM/yyyy}",
					Origem = "OrdemDeCarregamentoDeRacao",
					IdOrigem = Id,
					IdUnidadeDeVolume = itemEntregue.ItemDeEstoque.IdUnidade,
					IdUnidadeDeMedida = itemEntregue.ItemDeEstoque.Unidade.IdUnidadeBasica ?? itemEntregue.ItemDeEstoque.IdUnidade,
					Multiplo = itemEntregue.ItemDeEstoque.Unidade.Multiplo,
					Repositorio = repositorio
				};
				movimentosDeEstoque.Add(movimentoDeEstoqueEntrada);
				
			}

			return movimentosDeEstoque;
		}

		/// <summary>
		/// Needs DataDeEntrega, a configured company, a registered year and the farm stock account;
		/// each missing one throws with its own message.
		/// </summary>
		public ContabilidadeGerencial.LancamentoContabilBO ContabilizaTransferenciaDeEstoque(System.Collections.Generic.List<Estoques.MovimentoDeEstoqueBO> movimentosDeEstoque) {
			var idEmpresa = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_EMPRESA");
			if (idEmpresa == 0) throw new System.Exception("Empresa responsável pela fábrica de rações não parametrizada!");
			var empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
			if (empresa == null) throw new System.Exception("Empresa responsável pela fábrica de rações não encontrada!");
			empresa.Repositorio = empresa.Repositorio ?? repositorio;
			
			var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(DataDeEntrega.Value);
			if (anoAgricola == null) throw new System.Exception("Ano não cadastrado!");
			anoAgricola.Repositorio = repositorio;

			var contaEstoqueGranja = repositorio.ContasContabeis.ConsultaContaParametrizada("RACOES_CONTA_ESTOQUE_GRANJA");
			if (contaEstoqueGranja == null) throw new System.Exception("Conta contábil de estoque de rações nas granjas não encontrada!");
			contaEstoqueGranja.Repositorio = repositorio;

			// Movements are split by the Natureza text, so only "SAIDA" and "ENTRADA" take part.
			var movimentosDeRacoesSaida = movimentosDeEstoque.Where(m => m.Natureza == "SAIDA").ToList();
			var movimentosDeRacoesEntrada = movimentosDeEstoque.Where(m => m.Natureza == "ENTRADA").ToList();

			// The history sums the raw item quantities, not the movements, and formats them with
			// "#,###.##", so 1234.5 shows as 1,234.5 with culture-dependent separators.
			var lancamento = new ContabilidadeGerencial.LancamentoContabilBO {
				IdEmpresa = empresa.Id,
				IdAnoAgricola = anoAgricola.Id,
				DataReferencia = DataDeEntrega.Value,
				Historico = $"Entrega de {Itens.Sum(i => i.Quantidade):#,###.##} Kg de rações e/ou concentrados a {Granja.Nome} cfme especificado na ordem de carregamento",
				Valor = movimentosDeRacoesSaida.Sum(m => m.Valor),
				NumeroDocumento = $"Ordem de carregamento {Id}",
				Origem = "OrdemDeCarregamentoDeRacao",
				IdOrigem = Id,
				Repositorio = repositorio
			};

			// Each exit credits the ledger account of its stock item's group.
			foreach (var movimento in movimentosDeRacoesSaida) {
				var lancamentoPartida = new ContabilidadeGerencial.LancamentoContabilBO.Partida {
					IdLancamento = lancamento.Id,
					IdContaContabil = movimento.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
					ValorCredito = movimento.Valor,
					Quantidade = movimento.Quantidade
				};
				lancamento.AdicionaPartida(lancamentoPartida);
			}

			// Each entry debits the single farm stock account. Because entry values are copies of
			// exit values, debits equal credits before Valida runs.
			foreach (var movimento in movimentosDeRacoesEntrada) {
				var lancamentoPartida = new ContabilidadeGerencial.LancamentoContabilBO.Partida {
					IdLancamento = lancamento.Id,
					IdContaContabil = contaEstoqueGranja.Id,
					ValorDebito = movimento.Valor,
					Quantidade = movimento.Quantidade
				};
				lancamento.AdicionaPartida(lancamentoPartida);
			}

			lancamento.Valida();
			return lancamento;
		}

		/// <summary>
		/// Records the factory's sale to the farm as one debit to cost of goods sold and one credit
		/// to revenue, both for the total exit value and tagged with the factory's business unit.
		/// </summary>
		public ContabilidadeGerencial.LancamentoContabilBO ContabilizaReceita(System.Collections.Generic.List<Estoques.MovimentoDeEstoqueBO> movimentosDeEstoque) {
			var idEmpresa = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_EMPRESA");
			if (idEmpresa == 0) throw new System.Exception("Empresa responsável pela fábrica de rações não parametrizada!");
			var empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
			if (empresa == null) throw new System.Exception("Empresa responsável pela fábrica de rações não encontrada!");
			empresa.Repositorio = empresa.Repositorio ?? repositorio;

			var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(DataDeEntrega.Value);
			if (anoAgricola == null) throw new System.Exception("Ano não cadastrado!");
			anoAgricola.Repositorio = repositorio;

			var contaReceita = repositorio.ContasContabeis.ConsultaContaParametrizada("RACOES_CONTA_RECEITA_FABRICA");
			if (contaReceita == null) throw new System.Exception("Conta contábil de receitas da fábrica de rações não encontrada!");

			var contaCMV = repositorio.ContasContabeis.ConsultaContaParametrizada("RACOES_CONTA_CMV_FABRICA");
			if (contaCMV == null) throw new System.Exception("Conta contábil de CMV da fábrica de rações não encontrada!");

			var idUnidadeDeNegocios = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_UNIDADE_DE_NEGOCIO_FABRICA");
			if (idUnidadeDeNegocios == 0) throw new System.Exception("Unidade de negócios da fábrica de rações não parametrizada!");
			var unidadeDeNegocios = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocios);
			if (unidadeDeNegocios == null) throw new System.Exception("Unidade de negócios da fábrica de rações não encontrada!");

			var movimentosDeRacoesSaida = movimentosDeEstoque.Where(m => m.Natureza == "SAIDA").ToList();
			// Only exits are summed, so each delivered kilogram is counted once, not twice.
			var valor = movimentosDeRacoesSaida.Sum(m => m.Valor);
			var quantidade = movimentosDeRacoesSaida.Sum(m => m.Quantidade);

			var lancamento = new ContabilidadeGerencial.LancamentoContabilBO {
				IdEmpresa = empresa.Id,
				IdAnoAgricola = anoAgricola.Id,
				DataReferencia = DataDeEntrega.Value,
				Historico = $"Receita ref. {quantidade:#,###.##} Kg de rações e/ou concentrados entregues a {Granja.Nome} cfme especificado na ordem de carregamento",
				Valor = valor,
				NumeroDocumento = $"Ordem de carregamento {Id}",
				Origem = "OrdemDeCarregamentoDeRacao",
				IdOrigem = Id,
				Repositorio = repositorio
			};

			var lancamentoPartidaCMV = new ContabilidadeGerencial.LancamentoContabilBO.Partida {
				IdContaContabil = contaCMV.Id,
				IdUnidadeDeNegocios = unidadeDeNegocios.Id,
				ValorDebito = valor,
				Quantidade = quantidade
			};
			lancamento.AdicionaPartida(lancamentoPartidaCMV);

			var lancamentoPartidaReceita = new ContabilidadeGerencial.LancamentoContabilBO.Partida {
				IdContaContabil = contaReceita.Id,
				IdUnidadeDeNegocios = unidadeDeNegocios.Id,
				ValorCredito = valor,
				Quantidade = quantidade
			};
			lancamento.AdicionaPartida(lancamentoPartidaReceita);

			lancamento.Valida();
			return lancamento;
		}

		/// <summary>
		/// Rebuilds the two entries for this order from its stored movements and appends them to
		/// the caller's list.
		/// </summary>
		public void RefazLancamentoContabil(System.Collections.Generic.List<Domain.ContabilidadeGerencial.LancamentoContabilBO> lancamentosContabeis) {
			var lancamentoAntigo = repositorio.LancamentosContabeis.Consulta("OrdemDeCarregamentoDeRacao", Id);
			if (lancamentoAntigo != null) {
				lancamentoAntigo.Repositorio = repositorio;
				// ValidaAnoAgricola runs before the delete, so a check that throws there stops the
				// redo before anything is removed.
				lancamentoAntigo.ValidaAnoAgricola();
				repositorio.LancamentosContabeis.Exclui("OrdemDeCarregamentoDeRacao", Id);
				// The deletion is committed at once, so it stays in place even if a later step of
				// the rebuild throws.
				repositorio.SubmitChanges();
			}

			var movimentosDeEstoque = repositorio.MovimentosDeEstoque.ListaMovimentos("OrdemDeCarregamentoDeRacao", Id);
			// With no stored movements, there is nothing to rebuild, so the method throws rather
			// than producing empty entries.
			if (!movimentosDeEstoque.Any()) throw new System.Exception($"Os movimentos de estoque referentes à ordem de carregamento número {Id} não foram encontrados para reprocessamento!");
			repositorio.Associa(movimentosDeEstoque);

			// Exits and entries are paired by position in ascending Id order, matching the
			// exit-then-entry order that TransfereEstoque produced. For example, exit ids 10 and
			// 12 pair with entry ids 11 and 13. Having fewer entries than exits throws an index
			// error.
			var movimentosDeRacoesSaida = movimentosDeEstoque.Where(m => m.Natureza == "SAIDA").OrderBy(m => m.Id).ToList();
			var movimentosDeRacoesEntrada = movimentosDeEstoque.Where(m => m.Natureza == "ENTRADA").OrderBy(m => m.Id).ToList();
			for (var i = 0; i < movimentosDeRacoesSaida.Count; i++) {
				movimentosDeRacoesEntrada[i].CustoMedio = movimentosDeRacoesSaida[i].CustoMedio;
				movimentosDeRacoesEntrada[i].Valor = movimentosDeRacoesSaida[i].Valor;
			}

			// The transfer entry is built first; both calls reload the company, year and accounts
			// independently.
			lancamentosContabeis.Add(ContabilizaTransferenciaDeEstoque(movimentosDeEstoque));
			lancamentosContabeis.Add(ContabilizaReceita(movimentosDeEstoque));
		}

		/// <summary>
		/// Requires a shipment and no delivery. The driver and plate are left as they were.
		/// </summary>
		public void DesfazEmbarque() {
			if (!DataDeEmbarque.HasValue) throw new System.Exception("Embarque ainda não registrado!");
			if (DataDeEntrega.HasValue) throw new System.Exception("Para desfazer o embarque, é necessário primeiro desfazer a entrega!");
			DataDeEmbarque = null;
			IdUsuarioDeEmbarque = null;
			IdPesagem = null;
		}

		/// <summary>
		/// Clears only the delivery fields. Stock movements and accounting entries are not reversed
		/// here.
		/// </summary>
		public void DesfazEntrega() {
			if (!DataDeEntrega.HasValue) throw new System.Exception("Entrega ainda não registrada!");
			DataDeEntrega = null;
			IdUsuarioDeEntrega = null;
		}

		public OrdemDeCarregamentoDeRacaoBO() {
		}

		#region Subclasses
		/// <summary>
		/// One loaded line of the order. IdOrdem and repositorio follow the owning order through
		/// OrdemChanged.
		/// </summary>
		public class Item : BasicBO {
			#region Itens
			private int idOrdem;
			public int IdOrdem {
				get => idOrdem;
				set {
					if (idOrdem == value) return;
					idOrdem = value;
					Changed(nameof(IdOrdem));
				}
			}
			private int idItemDePedido;
			public int IdItemDePedido {
				get => idItemDePedido;
				set {
					if (idItemDePedido == value) return;
					idItemDePedido = value;
					Changed(nameof(IdItemDePedido));
				}
			}
			private decimal quantidade;
			public decimal Quantidade {
				get => quantidade;
				set {
					if (decimal.Equals(quantidade, value)) return;
					quantidade = value;
					Changed(nameof(Quantidade));
				}
			}
			private int? idBatelada;
			public int? IdBatelada {
				get => idBatelada;
				set {
					if (System.Nullable.Equals(idBatelada, value)) return;
					idBatelada = value;
					Changed(nameof(IdBatelada));
				}
			}
			private int? numeroDaCaixa;
			public int? NumeroDaCaixa {
				get => numeroDaCaixa;
				set {
					if (System.Nullable.Equals(numeroDaCaixa, value)) return;
					numeroDaCaixa = value;
					Changed(nameof(NumeroDaCaixa));
				}
			}
			private string numeroDoLacre;
			public string NumeroDoLacre {
				get => numeroDoLacre;
				set {
					if (string.Equals(numeroDoLacre, value, System.StringComparison.Ordinal)) return;
					numeroDoLacre = value;
					Changed(nameof(NumeroDoLacre));
				}
			}
			private int idItemDeEstoque;
			public int IdItemDeEstoque {
				get => idItemDeEstoque;
				set {
					if (idItemDeEstoque == value) return;
					idItemDeEstoque = value;
					Changed(nameof(IdItemDeEstoque));
				}
			}
			/// <summary>
			/// Handles only "Id" and "Repositorio" and ignores other property names. The sender is
			/// cast with "as", so a sender that is not an order leads to a null dereference.
			/// </summary>
			public void OrdemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
				switch (e.PropertyName) {
					case "Id":
						IdOrdem = (sender as OrdemDeCarregamentoDeRacaoBO).Id;
						break;
					case "Repositorio":
						repositorio = (sender as OrdemDeCarregamentoDeRacaoBO).Repositorio;
						break;
				}
			}
			#endregion
		}

		/// <summary>
		/// A per-stock-item total built by ItensEntregues and used as the source of each stock
		/// movement pair.
		/// </summary>
		public class ItemEntregue : BasicBO {
			private Estoques.ItemDeEstoqueBO itemDeEstoque;

			private int idItemDeEstoque;
			public int IdItemDeEstoque {
				get => idItemDeEstoque;
				set {
					if (idItemDeEstoque == value) return;
					idItemDeEstoque = value;
					Changed(nameof(ItemDeEstoque));
					Changed(nameof(IdItemDeEstoque));
				}
			}

			private decimal quantidade;
			public decimal Quantidade {
				get => quantidade;
				set {
					if (decimal.Equals(quantidade, value)) return;
					quantidade = value;
					Changed(nameof(Quantidade));
				}
			}

			/// <summary>
			/// Loads the stock item on first use and throws if it is not found; later reads return
			/// the cached object.
			/// </summary>
			public Estoques.ItemDeEstoqueBO ItemDeEstoque {
				get {
					if (itemDeEstoque != null) return itemDeEstoque;
					itemDeEstoque = repositorio.ItensDeEstoque.Consulta(IdItemDeEstoque);
					if (itemDeEstoque == null) throw new System.Exception("Item de estoque não encontrado!");
					itemDeEstoque.Repositorio = repositorio;
					return itemDeEstoque;
				}
			}
		}
		#endregion
	}
}
