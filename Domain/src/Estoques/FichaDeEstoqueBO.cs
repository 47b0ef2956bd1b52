/*
 * Keeps a stock ledger card for one storage location, stock item and optional lot: an opening
 * quantity and value plus a list of dated movement lines. CalculaSaldos and Recalcula sort the
 * lines and carry running quantity and value balances through them, from which each line's average
 * cost is derived. Recalcula also reprices outgoing lines from certain origins at the running
 * average cost, rejects negative balances unless the system parameter allows them, and returns
 * events for saved lines whose value changed. MovimentosDeEstoque then turns new or changed lines
 * into MovimentoDeEstoqueBO objects and subscribes each line to its movement, so an Id the
 * movement receives is copied back to the line. Location, item and lot objects are loaded lazily
 * from the repository and cached until their id changes.
 */
using Domain.ContabilidadeGerencial;
using Domain.Evento;
using Infra;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Domain.Estoques
{
	public class FichaDeEstoqueBO : BasicBO
	{
		private int idLocalDeArmazenagem;
		public int IdLocalDeArmazenagem
		{
			get { return idLocalDeArmazenagem; }
			set
			{
				// The equality guard keeps an unchanged id from raising notifications or dropping
				// the cached location.
				if (idLocalDeArmazenagem == value) return;
				idLocalDeArmazenagem = value;
				TriggerPropertyChanged(PropertyNames.LocalDeArmazenagem);
				TriggerPropertyChanged(PropertyNames.MovimentosDeEstoque);
				TriggerPropertyChanged(PropertyNames.IdLocalDeArmazenagem);
				// Clearing the cache makes the next read of LocalDeArmazenagem query the
				// repository again for the new id.
				localDeArmazenagem = null;
			}
		}

		/// <summary>
		/// Composite key of location, item and lot. Instances act as comparers taking two keys, so
		/// a Chave is passed to a dictionary or set as its comparer rather than relying on its own
		/// Equals.
		/// </summary>
		public class Chave : IEqualityComparer<Chave>
		{
			public int IdLocalDeArmazenagem { get; set; }
			public int IdItemDeEstoque { get; set; }
			public int? IdLote { get; set; }

			public Chave()
			{

			}

			public Chave(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote)
			{
				IdLocalDeArmazenagem = idLocalDeArmazenagem;
				IdItemDeEstoque = idItemDeEstoque;
				IdLote = idLote;
			}

			/// <summary>
			/// Two keys match when location and item agree and the lots are both absent or hold the
			/// same value. A key without a lot never equals a key with one. Passing a null key
			/// dereferences it and throws.
			/// </summary>
			public bool Equals(Chave x, Chave y)
				=> x.IdLocalDeArmazenagem == y.IdLocalDeArmazenagem && x.IdItemDeEstoque == y.IdItemDeEstoque &&
						(!x.IdLote.HasValue && !y.IdLote.HasValue || x.IdLote == y.IdLote);

			/// <summary>
			/// XOR of the ids, adding the lot's hash when there is one. Since an int hashes to
			/// itself, location 3 and item 5 give 3 ^ 5 = 6, and lot 1 gives 6 ^ 1 = 7.
			/// </summary>
			public int GetHashCode(Chave chave)
				=> !chave.IdLote.HasValue ? chave.IdLocalDeArmazenagem ^ chave.IdItemDeEstoque :
						chave.IdLocalDeArmazenagem ^ chave.IdItemDeEstoque ^ chave.IdLote.GetValueOrDefault().GetHashCode();
		}

		private int idItemDeEstoque;
		public int IdItemDeEstoque
		{
			get { return idItemDeEstoque; }
			set
			{
				if (idItemDeEstoque == value) return;
				idItemDeEstoque = value;
				TriggerPropertyChanged(PropertyNames.ItemDeEstoque);
				TriggerPropertyChanged(PropertyNames.MovimentosDeEstoque);
				TriggerPropertyChanged(PropertyNames.IdItemDeEstoque);
				// Dropping the cached item makes ItemDeEstoque reload for the new id.
				itemDeEstoque = null;
			}
		}

		private int? idLote;

		public int? IdLote
		{
			get { return idLote; }
			set
			{
				if (idLote == value) return;
				idLote = value;
				TriggerPropertyChanged(PropertyNames.Lote);
				TriggerPropertyChanged(PropertyNames.IdLote);
				// Dropping the cached lot makes Lote reload for the new id.
				lote = null;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string lockId;
		public string LockId
		{
			get { return lockId; }
			set
			{
				// Compared ordinally, so a change of letter case counts as a change.
				if (string.Equals(lockId, value, StringComparison.Ordinal)) return;
				lockId = value;
				TriggerPropertyChanged(PropertyNames.LockId);
			}
		}

		private LocalDeArmazenagemBO localDeArmazenagem;
		public LocalDeArmazenagemBO LocalDeArmazenagem
		{
			get
			{
				// Loaded once per id. The loaded object is given this card's repository, and a
				// missing location throws instead of returning null.
				if (localDeArmazenagem != null) return localDeArmazenagem;
				localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem);
				if (localDeArmazenagem == null) throw new Exception("Local de armazenagem não encontrado!");
				localDeArmazenagem.Repositorio = repositorio;
				return localDeArmazenagem;
			}
		}

		private ItemDeEstoqueBO itemDeEstoque;
		public ItemDeEstoqueBO ItemDeEstoque
		{
			get
			{
				// Same lazy pattern as LocalDeArmazenagem. The item name read here is used in the
				// insufficient-balance messages.
				if (itemDeEstoque != null) return itemDeEstoque;
				itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
				if (itemDeEstoque == null) throw new Exception("Item de estoque não encontrado!");
				itemDeEstoque.Repositorio = repositorio;
				return itemDeEstoque;
			}
		}

		private LoteDeEstoqueBO lote;
		public LoteDeEstoqueBO Lote
		{
			get
			{
				if (lote != null) return lote;
				// A card without a lot returns null instead of querying.
				if (!idLote.HasValue) return null;
				lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);
				// A lot that already carries a repository keeps it, and only a lot without one
				// receives this card's repository.
				lote.Repositorio = lote.Repositorio ?? repositorio;
				return lote;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime dataInicial;
		public DateTime DataInicial
		{
			get { return dataInicial; }
			set
			{
				if (DateTime.Equals(dataInicial, value)) return;
				dataInicial = value;
				TriggerPropertyChanged(PropertyNames.DataInicial);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal quantidadeInicial;
		public decimal QuantidadeInicial
		{
			get { return quantidadeInicial; }
			set
			{
				if (decimal.Equals(quantidadeInicial, value)) return;
				quantidadeInicial = value;
				// The opening quantity feeds both derived costs, so their listeners are told as
				// well.
				TriggerPropertyChanged(PropertyNames.CustoMedioInicial);
				TriggerPropertyChanged(PropertyNames.UltimoCustoMedioDiferenteDeZero);
				TriggerPropertyChanged(PropertyNames.QuantidadeInicial);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal valorInicial;
		public decimal ValorInicial
		{
			get { return valorInicial; }
			set
			{
				if (decimal.Equals(valorInicial, value)) return;
				valorInicial = value;
				TriggerPropertyChanged(PropertyNames.CustoMedioInicial);
				TriggerPropertyChanged(PropertyNames.UltimoCustoMedioDiferenteDeZero);
				TriggerPropertyChanged(PropertyNames.ValorInicial);
			}
		}

		/// <summary>
		/// Zero when there is no opening quantity, otherwise the opening value over the opening
		/// quantity rounded to four places. For example, 100 over 3 gives 33.3333.
		/// </summary>
		public decimal CustoMedioInicial => QuantidadeInicial == decimal.Zero ? decimal.Zero : Math.Round(ValorInicial / QuantidadeInicial, 4);

		private bool? isPermitirEstoqueNegativo;
		public bool IsPermitirEstoqueNegativo
		{
			get
			{
				// Read once from the ESTOQUE_NEGATIVO parameter and cached for the life of this
				// card, so later changes to the parameter are not seen.
				if (isPermitirEstoqueNegativo.HasValue) return isPermitirEstoqueNegativo.Value;
				isPermitirEstoqueNegativo = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("ESTOQUE_NEGATIVO");
				return isPermitirEstoqueNegativo.Value;
			}
		}

		public decimal UltimoCustoMedioDiferenteDeZero
		{
			get
			{
				// Fast path for the usual case where the last line still has a cost. Otherwise the
				// list is scanned from the end for the latest nonzero cost. If none is found, or
				// the list is empty, CustoMedioInicial is used, which may itself be zero.
				if (Itens.Any() && Itens.Last().CustoMedio != decimal.Zero) return Itens.Last().CustoMedio;
				var novaOrdemDeItens = Itens.ToList();
				novaOrdemDeItens.Reverse();
				foreach (var item in novaOrdemDeItens) if (item.CustoMedio != decimal.Zero) return item.CustoMedio;
				return CustoMedioInicial;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Item> itens;
		public List<Item> Itens
		{
			get { return itens; }
			set
			{
				// Only assigning a different list object raises notifications. Adding to or
				// removing from the current list raises nothing.
				if (Equals(itens, value)) return;
				itens = value;
				TriggerPropertyChanged(PropertyNames.UltimoCustoMedioDiferenteDeZero);
				TriggerPropertyChanged(PropertyNames.MovimentosDeEstoque);
				TriggerPropertyChanged(PropertyNames.Itens);
			}
		}

		/// <summary>
		/// Builds fresh movement objects on every read, each stamped with the current time. Fields
		/// the movement needs but the line does not drive, Multiplo and NumeroDeVolumes, are fixed
		/// at 1 whatever the line holds.
		/// </summary>
		public List<MovimentoDeEstoqueBO> MovimentosDeEstoque
		{
			get
			{
				var movimentosDeEstoque = new List<MovimentoDeEstoqueBO>();
				foreach (var item in Itens)
				{
					// Saved lines whose value still equals the original are skipped. New lines (Id
					// of zero or less) and saved lines whose value was changed, for example by
					// Recalcula, become movements.
					if(item.Id > 0 && item.ValorMovimento == item.ValorOriginalMovimento) continue;

					var movimentoDeEstoque = new MovimentoDeEstoqueBO
					{
						CustoMedio = item.CustoMedio,
						DataEHora = DateTime.Now,
						DataReferencia = item.DataReferencia,
						Historico = item.Historico,
						Id = item.Id,
						IdItem = IdItemDeEstoque,
						IdLocal = IdLocalDeArmazenagem,
						IdOrigem = item.IdOrigem,
						IdPesagem = item.IdPesagem,
						IdUnidadeDeMedida = item.IdUnidadeDeMedida,
						IdUnidadeDeVolume = item.IdUnidadeDeVolume,
						IdUsuario = item.IdUsuario,
						Multiplo = 1,
						Natureza = item.Natureza,
						NumeroDeVolumes = 1,
						NumeroDocumento = item.NumeroDocumento,
						IdLote = item.IdLote,
						Origem = item.Origem,
						Quantidade = item.QuantidadeMovimento,
						Valor = item.ValorMovimento,
						Repositorio = repositorio
					};

					// When the movement later raises a change for Id, the line copies it. This
					// ties a new line to the record created for it.
					movimentoDeEstoque.PropertyChanged += item.MovimentoChanged;

					movimentosDeEstoque.Add(movimentoDeEstoque);
				}
				return movimentosDeEstoque;
			}
		}

		/// <summary>
		/// Recomputes running balances from the lines' current movement values without repricing or
		/// validating. Any Natureza other than ENTRADA subtracts. Starting from 10 units worth 100,
		/// an ENTRADA of 5 worth 60 gives 15 and 160, and a following exit of 3 worth 30 gives 12
		/// and 130.
		/// </summary>
		public void CalculaSaldos()
		{
			var qtdDisponivel = QuantidadeInicial;
			var vlrDisponivel = ValorInicial;

			// Sorted by date, then Natureza, then Id, so unsaved lines with Id 0 come first within
			// a date and nature. Recalcula places them last instead.
			Itens = Itens.OrderBy(i => i.DataReferencia).ThenBy(i => i.Natureza).ThenBy(i => i.Id).ToList();

			foreach (var item in Itens)
			{
				item.QuantidadeSaldo = qtdDisponivel + (item.Natureza == "ENTRADA" ? item.QuantidadeMovimento : -item.QuantidadeMovimento);
				item.ValorSaldo = vlrDisponivel + (item.Natureza == "ENTRADA" ? item.ValorMovimento : -item.ValorMovimento);
				qtdDisponivel = item.QuantidadeSaldo;
				// Each line's balance becomes the starting point for the next.
				vlrDisponivel = item.ValorSaldo;
			}
		}

		public List<EventoBO> Recalcula()
		{
			var eventos = new List<EventoBO>();

			var qtdDisponivel = QuantidadeInicial;
			var vlrDisponivel = ValorInicial;
			var custoMedio = CustoMedioInicial;

			// Mapping Id 0 to int.MaxValue puts unsaved lines after saved ones sharing the same
			// date and nature.
			Itens = Itens.OrderBy(i => i.DataReferencia).ThenBy(i => i.Natureza).ThenBy(i => i.Id == 0 ? int.MaxValue : i.Id).ToList();

			// Exits from these origins take their value from the running average cost. Exits from
			// other origins keep the value they carry.
			var origensQueUsamOCustoMedio = new List<string> { "AplicacaoDeInsumos", "AbastecimentoDeCombustivel", "Apontamento de OS", "Item de Pedido de Venda", "Consumo de rações da pecuária", "ConsumoDeRacao" };

			foreach (var item in Itens)
			{
				item.QuantidadeSaldo = qtdDisponivel + (item.Natureza == "ENTRADA" ? item.QuantidadeMovimento : -item.QuantidadeMovimento);
				// With 10 units worth 100 on hand (cost 10.0000), an exit of 4 from
				// AplicacaoDeInsumos leaves 6 units and is valued at round(4 × 10, 2) = 40. When
				// the exit leaves zero units, it takes the whole remaining value, so the value
				// balance also reaches exactly zero instead of keeping a rounding remainder.
				item.ValorMovimento = item.Natureza == "ENTRADA" || !origensQueUsamOCustoMedio.Contains(item.Origem) ?
						item.ValorMovimento : item.QuantidadeSaldo == decimal.Zero ? vlrDisponivel : Math.Round(item.QuantidadeMovimento * custoMedio, 2);
				item.ValorSaldo = vlrDisponivel + (item.Natureza == "ENTRADA" ? item.ValorMovimento : -item.ValorMovimento);
				qtdDisponivel = item.QuantidadeSaldo;
				vlrDisponivel = item.ValorSaldo;
				// The cost after this line prices the next exit, so the sort order decides which
				// cost each exit gets.
				custoMedio = item.CustoMedio;

				// Stops at the first line driven below zero, naming the item, location and date.
				// Lines before it have already been reordered and rewritten when the exception is
				// raised.
				if (item.QuantidadeSaldo < decimal.Zero && !IsPermitirEstoqueNegativo) throw new Exception($"Quantidade insuficiente de {ItemDeEstoque.Nome} em {LocalDeArmazenagem.Nome} no dia {item.DataReferencia:dd/MM/yyyy}!");
				if (item.ValorSaldo < decimal.Zero && !IsPermitirEstoqueNegativo) throw new Exception($"Valor insuficiente de {ItemDeEstoque.Nome} em {LocalDeArmazenagem.Nome} no dia {item.DataReferencia:dd/MM/yyyy}!");

				// Events are raised only for saved lines. ValorOriginalMovimento is not updated
				// here, so a second call reports the same change again.
				if (item.Id > 0 && item.ValorMovimento != item.ValorOriginalMovimento)
				{
					var modelo = new ValorDeSaidaDeEstoqueAlterado
					{
						IdMovimento = item.Id,
						IdOrigem = item.IdOrigem,
						Origem = item.Origem,
						Quantidade = item.QuantidadeMovimento,
						NovoValor = item.ValorMovimento,
						ValorOriginal = item.ValorOriginalMovimento
					};

					// The session user is queried once for each changed line and recorded as the
					// event's author.
					var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

					// The event points at the movement by its Id, names the movement class as its
					// origin, and carries the old and new values serialized to JSON.
					var evento = new EventoBO
					{
						Classe = nameof(ValorDeSaidaDeEstoqueAlterado),
						Dados = JsonConvert.SerializeObject(modelo),
						DataEHoraDaCriacao = DateTime.Now,
						IdOrigem = item.Id,
						IdUsuario = usuario.Id,
						Origem = nameof(MovimentoDeEstoqueBO),
						Repositorio = Repositorio
					};
					eventos.Add(evento);
				}
			}

			return eventos;
		}

		/// <summary>
		/// Checks balances already on the lines, for example after CalculaSaldos, without
		/// recomputing them. Every negative quantity is reported before any negative value, and the
		/// first line in list order is named.
		/// </summary>
		public void ValidaSaldos()
		{
			if (IsPermitirEstoqueNegativo) return;

			var item = Itens.FirstOrDefault(i => i.QuantidadeSaldo < decimal.Zero);
			if (item != null) throw new Exception($"Quantidade insuficiente de {ItemDeEstoque.Nome} em {LocalDeArmazenagem.Nome} no dia {item.DataReferencia:dd/MM/yyyy}!");

			item = Itens.FirstOrDefault(i => i.ValorSaldo < decimal.Zero);
			if (item != null) throw new Exception($"Valor insuficiente de {ItemDeEstoque.Nome} em {LocalDeArmazenagem.Nome} no dia {item.DataReferencia:dd/MM/yyyy}!");
		}

		/// <summary>
		/// Null when no line has that origin and origin id. With duplicates, the first in list
		/// order wins.
		/// </summary>
		public Item RecuperaItem(string origem, int idOrigem) => Itens.FirstOrDefault(i => i.Origem == origem && i.IdOrigem == idOrigem);

		/// <summary>
		/// Removes only the first match and does nothing when there is none. Like other in-place
		/// list changes, this raises no notification.
		/// </summary>
		public void RemoveItem(string origem, int idOrigem)
		{
			var item = Itens.FirstOrDefault(i => i.Origem == origem && i.IdOrigem == idOrigem);
			if (item != null) Itens.Remove(item);
		}

		public void RemoveItem(Item item) => Itens.Remove(item);

		/// <summary>
		/// One movement line of the card: its own quantity and value, plus the running balances
		/// that CalculaSaldos or Recalcula write after it.
		/// </summary>
		public class Item : BasicBO
		{

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idLocalDeArmazenagem;
			public int IdLocalDeArmazenagem
			{
				get { return idLocalDeArmazenagem; }
				set
				{
					if (idLocalDeArmazenagem == value) return;
					idLocalDeArmazenagem = value;
					TriggerPropertyChanged(PropertyNames.IdLocalDeArmazenagem);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idItemDeEstoque;
			public int IdItemDeEstoque
			{
				get { return idItemDeEstoque; }
				set
				{
					if (idItemDeEstoque == value) return;
					idItemDeEstoque = value;
					TriggerPropertyChanged(PropertyNames.IdItemDeEstoque);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int? idLote;
			public int? IdLote
			{
				get { return idLote; }
				set
				{
					if (idLote == value) return;
					idLote = value;
					TriggerPropertyChanged(PropertyNames.IdLote);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idUsuario;
			public int IdUsuario
			{
				get { return idUsuario; }
				set
				{
					if (idUsuario == value) return;
					idUsuario = value;
					TriggerPropertyChanged(PropertyNames.IdUsuario);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string origem;
			public string Origem
			{
				get { return origem; }
				set
				{
					if (string.Equals(origem, value, StringComparison.Ordinal)) return;
					origem = value;
					// IsDevolucao depends on Origem, so its listeners are told too.
					TriggerPropertyChanged(PropertyNames.IsDevolucao);
					TriggerPropertyChanged(PropertyNames.Origem);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idOrigem;
			public int IdOrigem
			{
				get { return idOrigem; }
				set
				{
					if (idOrigem == value) return;
					idOrigem = value;
					TriggerPropertyChanged(PropertyNames.IdOrigem);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DateTime dataReferencia;
			public DateTime DataReferencia
			{
				get { return dataReferencia; }
				set
				{
					if (DateTime.Equals(dataReferencia, value)) return;
					dataReferencia = value;
					TriggerPropertyChanged(PropertyNames.DataReferencia);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DateTime dataEHora;
			public DateTime DataEHora
			{
				get { return dataEHora; }
				set
				{
					if (DateTime.Equals(dataEHora, value)) return;
					dataEHora = value;
					TriggerPropertyChanged(PropertyNames.DataEHora);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string natureza;
			public string Natureza
			{
				get { return natureza; }
				set
				{
					if (string.Equals(natureza, value, StringComparison.Ordinal)) return;
					natureza = value;
					// Natureza also feeds IsDevolucao.
					TriggerPropertyChanged(PropertyNames.IsDevolucao);
					TriggerPropertyChanged(PropertyNames.Natureza);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string historico;
			public string Historico
			{
				get { return historico; }
				set
				{
					if (string.Equals(historico, value, StringComparison.Ordinal)) return;
					historico = value;
					TriggerPropertyChanged(PropertyNames.Historico);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string numeroDocumento;
			public string NumeroDocumento
			{
				get { return numeroDocumento; }
				set
				{
					if (string.Equals(numeroDocumento, value, StringComparison.Ordinal)) return;
					numeroDocumento = value;
					TriggerPropertyChanged(PropertyNames.NumeroDocumento);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idUnidadeDeMedida;
			public int IdUnidadeDeMedida
			{
				get { return idUnidadeDeMedida; }
				set
				{
					if (idUnidadeDeMedida == value) return;
					idUnidadeDeMedida = value;
					TriggerPropertyChanged(PropertyNames.IdUnidadeDeMedida);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal multiplo;
			public decimal Multiplo
			{
				get { return multiplo; }
				set
				{
					if (decimal.Equals(multiplo, value)) return;
					multiplo = value;
					TriggerPropertyChanged(PropertyNames.Multiplo);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal numeroDeVolumes;
			public decimal NumeroDeVolumes
			{
				get { return numeroDeVolumes; }
				set
				{
					if (decimal.Equals(numeroDeVolumes, value)) return;
					numeroDeVolumes = value;
					TriggerPropertyChanged(PropertyNames.NumeroDeVolumes);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idUnidadeDeVolume;
			public int IdUnidadeDeVolume
			{
				get { return idUnidadeDeVolume; }
				set
				{
					if (idUnidadeDeVolume == value) return;
					idUnidadeDeVolume = value;
					TriggerPropertyChanged(PropertyNames.IdUnidadeDeVolume);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int? idPesagem;
			public int? IdPesagem
			{
				get { return idPesagem; }
				set
				{
					if (idPesagem == value) return;
					idPesagem = value;
					TriggerPropertyChanged(PropertyNames.IdPesagem);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal quantidadeMovimento;
			public decimal QuantidadeMovimento
			{
				get { return quantidadeMovimento; }
				set
				{
					if (decimal.Equals(quantidadeMovimento, value)) return;
					quantidadeMovimento = value;
					TriggerPropertyChanged(PropertyNames.QuantidadeMovimento);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal valorMovimento;
			public decimal ValorMovimento
			{
				get { return valorMovimento; }
				set
				{
					if (decimal.Equals(valorMovimento, value)) return;
					valorMovimento = value;
					TriggerPropertyChanged(PropertyNames.ValorMovimento);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal quantidadeSaldo;
			public decimal QuantidadeSaldo
			{
				get { return quantidadeSaldo; }
				set
				{
					if (decimal.Equals(quantidadeSaldo, value)) return;
					quantidadeSaldo = value;
					// The average cost is derived from both balances, so a change to either
					// announces CustoMedio.
					TriggerPropertyChanged(PropertyNames.CustoMedio);
					TriggerPropertyChanged(PropertyNames.QuantidadeSaldo);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal valorSaldo;
			public decimal ValorSaldo
			{
				get { return valorSaldo; }
				set
				{
					if (decimal.Equals(valorSaldo, value)) return;
					valorSaldo = value;
					TriggerPropertyChanged(PropertyNames.CustoMedio);
					TriggerPropertyChanged(PropertyNames.ValorSaldo);
				}
			}

			/// <summary>
			/// Value balance over quantity balance, rounded to four places, and zero when no
			/// quantity is left. For example, 60 over 6 gives 10.0000.
			/// </summary>
			public decimal CustoMedio => QuantidadeSaldo == decimal.Zero ? decimal.Zero : Math.Round(ValorSaldo / QuantidadeSaldo, 4);

			/// <summary>
			/// True only for an ENTRADA from RequisicaoDeMateriais, matched exactly and
			/// case-sensitively.
			/// </summary>
			public bool IsDevolucao => Origem == "RequisicaoDeMateriais" && Natureza == "ENTRADA";

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal valorOriginalMovimento;
			/// <summary>
			/// The value the line started with. MovimentosDeEstoque and Recalcula compare
			/// ValorMovimento against it to decide whether the line changed.
			/// </summary>
			public decimal ValorOriginalMovimento
			{
				get { return valorOriginalMovimento; }
				set
				{
					if (decimal.Equals(valorOriginalMovimento, value)) return;
					valorOriginalMovimento = value;
					TriggerPropertyChanged(PropertyNames.ValorOriginalMovimento);
				}
			}

			/// <summary>
			/// Handler subscribed by MovimentosDeEstoque. Only an Id change is copied, and all
			/// other movement changes are ignored.
			/// </summary>
			public void MovimentoChanged(object sender, PropertyChangedEventArgs e)
			{
				switch (e.PropertyName)
				{
					case "Id":
						Id = (sender as MovimentoDeEstoqueBO).Id;
						break;
				}
			}
		}
	}
}
