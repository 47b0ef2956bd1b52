/*
 * Models a sales order whose items lazily load ItemDeEstoque, LocalDeArmazenagem, Lote and Lavoura
 * from a shared repository and follow the order's Id and repository through its PropertyChanged
 * event. Atualiza rebuilds the order and its items from a DTO. BaixaEstoques posts one outgoing
 * movement for each item that has a storage location onto the matching stock ledger, recalculates
 * the ledgers and stores each resulting movement value on its item. ContabilizaBaixasDeEstoque
 * then turns those stored values into one accounting entry that credits stock group accounts and
 * debits CMV accounts, so it relies on BaixaEstoques having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Constants.Enums;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.PlanejamentoAgricola;

namespace Domain.Vendas
{
	public class PedidoDeVendaBO : BasicBO
	{
		/// <summary>
		/// One order line. Once AdicionaItem subscribes PedidoChanged to the owning order, its
		/// repositorio and IdPedido stay in step with that order.
		/// </summary>
		public class Item : BasicBO
		{
			private int idItemDeEstoque;
			private int? idLocalDeArmazenagem;
			private int? idLavoura;
			private int? idLote;
			private ItemDeEstoqueBO itemDeEstoque;
			private LocalDeArmazenagemBO localDeArmazenagem;
			private LoteDeEstoqueBO lote;
			private LavouraBO lavoura;
			private int idPedido;
			private decimal precoUnitario;
			private decimal quantidade;
			private decimal valor;
			private decimal valorDaBaixaDeEstoque;

			public int IdPedido { get => idPedido; set { if ( idPedido == value ) return; idPedido = value; OnPropertyChanged( JsonLabels.IdPedido ); } }
			/// <summary>
			/// Changing an id also raises the navigation property's notification and drops its
			/// cached object, so the next read reloads it from the repository. The three nullable
			/// ids below follow the same pattern.
			/// </summary>
			public int IdItemDeEstoque { get => idItemDeEstoque; set { if ( idItemDeEstoque == value ) return; idItemDeEstoque = value; OnPropertyChanged( JsonLabels.ItemDeEstoque ); OnPropertyChanged( JsonLabels.IdItemDeEstoque ); itemDeEstoque = null; } }
			public int? IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if ( idLocalDeArmazenagem == value ) return; idLocalDeArmazenagem = value; OnPropertyChanged( JsonLabels.LocalDeArmazenagem ); OnPropertyChanged( JsonLabels.IdLocalDeArmazenagem ); localDeArmazenagem = null; } }
			public int? IdLavoura { get => idLavoura; set { if ( idLavoura == value ) return; idLavoura = value; OnPropertyChanged( JsonLabels.Lavoura ); OnPropertyChanged( JsonLabels.IdLavoura ); lavoura = null; } }
			public int? IdLote { get => idLote; set { if ( idLote == value ) return; idLote = value; OnPropertyChanged( JsonLabels.Lote ); OnPropertyChanged( JsonLabels.IdLote ); lote = null; } }

			public decimal PrecoUnitario { get => precoUnitario; set { if ( precoUnitario == value ) return; precoUnitario = value; OnPropertyChanged( JsonLabels.PrecoUnitario ); } }
			public decimal Quantidade { get => quantidade; set { if ( quantidade == value ) return; quantidade = value; OnPropertyChanged( JsonLabels.Quantidade ); } }
			public decimal Valor { get => valor; set { if ( valor == value ) return; valor = value; OnPropertyChanged( JsonLabels.Valor ); } }
			/// <summary>
			/// Campo utilizado para apontar o custo do item no momento da BAIXA de seu estoque. Esta informação será utilizada posteriormente para a gravação contábil
			/// </summary>
			public decimal ValorDaBaixaDeEstoque { get => valorDaBaixaDeEstoque; set { if ( valorDaBaixaDeEstoque == value ) return; valorDaBaixaDeEstoque = value; OnPropertyChanged( JsonLabels.ValorDaBaixaDeEstoque ); } }

			/// <summary>
			/// Loads on first read and then caches. A missing record throws, and the loaded object
			/// takes this item's repository only when it has none of its own.
			/// </summary>
			public ItemDeEstoqueBO ItemDeEstoque
			{
				get
				{
					if ( itemDeEstoque != null ) return itemDeEstoque;
					itemDeEstoque = repositorio.ItensDeEstoque.Consulta( idItemDeEstoque );
					if ( itemDeEstoque == null ) throw new Exception( $"Item de estoque {idItemDeEstoque} não encontrado!" );
					itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
					return itemDeEstoque;
				}
			}
			public LocalDeArmazenagemBO LocalDeArmazenagem
			{
				get
				{
					if ( localDeArmazenagem != null ) return localDeArmazenagem;
					// A null id means no location, so null is returned without a repository call.
					if ( idLocalDeArmazenagem == null ) return null;
					localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal( idLocalDeArmazenagem.Value );
					if ( localDeArmazenagem == null ) throw new Exception( $"Local de armazenagem {idLocalDeArmazenagem} não encontrado!" );
					localDeArmazenagem.Repositorio = localDeArmazenagem.Repositorio ?? repositorio;
					return localDeArmazenagem;
				}
			}
			public LoteDeEstoqueBO Lote
			{
				get
				{
					if ( lote != null ) return lote;
					if ( idLote == null ) return null;
					lote = repositorio.LotesDeEstoque.ConsultaLote( idLote.Value );
					lote.Repositorio = lote.Repositorio ?? repositorio;
					return lote;
				}
			}
			public LavouraBO Lavoura
			{
				get
				{
					if ( lavoura != null ) return lavoura;
					if ( idLavoura == null ) return null;
					lavoura = repositorio.Lavouras.Consulta( idLavoura.Value );
					if ( lavoura == null ) throw new Exception( $"Lavoura {idLavoura} não encontrada!" );
					lavoura.Repositorio = lavoura.Repositorio ?? repositorio;
					return lavoura;
				}
			}

			/// <summary>
			/// Attached to the owning order's PropertyChanged by AdicionaItem. It reacts only to
			/// notifications named Id or Repositorio and ignores all others, and it expects sender
			/// to be a PedidoDeVendaBO.
			/// </summary>
			public void PedidoChanged( object sender, PropertyChangedEventArgs e )
			{
				switch ( e.PropertyName )
				{
					case nameof(Id):
						IdPedido = ( sender as PedidoDeVendaBO ).Id;
						break;
					case nameof(Repositorio):
						repositorio = ( sender as PedidoDeVendaBO ).Repositorio;
						break;
				}
			}
		}

		private int idEmpresa;
		private int idCliente;
		private DateTime dataDeEmissao;
		private string numeroDoPedido;

		/// <summary>
		/// Get-only list. AdicionaItem and RemoveItem keep the event subscriptions in step with it,
		/// so adding to the list directly leaves an item unsubscribed.
		/// </summary>
		public List<Item> Itens { get; } = new List<Item>();

		public int IdEmpresa { get => idEmpresa; set { if ( idEmpresa == value ) return; idEmpresa = value; OnPropertyChanged( JsonLabels.IdEmpresa ); } }
		public int IdCliente { get => idCliente; set { if ( idCliente == value ) return; idCliente = value; OnPropertyChanged( JsonLabels.IdCliente ); } }
		public DateTime DataDeEmissao { get => dataDeEmissao; set { if ( DateTime.Equals( dataDeEmissao, value ) ) return; dataDeEmissao = value; OnPropertyChanged( JsonLabels.DataDeEmissao ); } }
		public string NumeroDoPedido { get => numeroDoPedido; set { if ( string.Equals( numeroDoPedido, value, StringComparison.Ordinal ) ) return; numeroDoPedido = value; OnPropertyChanged( JsonLabels.NumeroDoPedido ); } }


		/// <summary>
		/// Recomputed on each read from the items' Valor, not from PrecoUnitario times Quantidade;
		/// an empty order gives 0.
		/// </summary>
		public decimal ValorTotal => Itens.Sum( i => i.Valor );

		public void AdicionaItem( Item item )
		{
			Itens.Add( item );
			// IdPedido and the repository are copied now because the handler subscribed below only
			// sees later changes.
			item.IdPedido = Id;
			item.Repositorio = repositorio;
			PropertyChanged += item.PedidoChanged;
		}

		public void AdicionaItens( IEnumerable<Item> itens )
		{
			foreach ( var item in itens )
			{
				AdicionaItem( item );
			}
		}

		public void RemoveItem( Item item )
		{
			try
			{
				Itens.Remove( item );
				// Detaching the handler stops a removed item from following later Id or
				// Repositorio changes of this order.
				PropertyChanged -= item.PedidoChanged;
			}
			catch ( Exception )
			{
			}
		}

		public void RemoveItens( IEnumerable<Item> itens )
		{
			foreach ( var item in itens )
			{
				RemoveItem( item );
			}
		}

		public void Atualiza( PedidoDeVendaDTO pedidoDTO )
		{
			DataDeEmissao = pedidoDTO.DataDeEmissao;
			IdCliente = pedidoDTO.InfoCliente.Id;
			IdEmpresa = pedidoDTO.InfoEmpresa.Id;
			NumeroDoPedido = pedidoDTO.NumeroDoPedido;
			TimeStamp = pedidoDTO.TimeStamp;
			// Removes through a ToList copy because RemoveItem alters Itens while it is being
			// enumerated. This also detaches every old handler before the new items are attached.
			RemoveItens( Itens.ToList() );
			foreach ( var itemDTO in pedidoDTO.Itens )
			{
				// The DTO's IdPedido is set here, but AdicionaItem then overwrites it with this
				// order's Id. A null InfoLavoura or InfoLocalDeArmazenagem leaves that id null.
				var item = new Item()
				{
					Id = itemDTO.Id,
					IdItemDeEstoque = itemDTO.InfoItemDeEstoque.Id,
					IdLavoura = itemDTO.InfoLavoura?.Id,
					IdLocalDeArmazenagem = itemDTO.InfoLocalDeArmazenagem?.Id,
					IdPedido = itemDTO.IdPedido,
					PrecoUnitario = itemDTO.PrecoUnitario,
					Quantidade = itemDTO.Quantidade,
					Valor = itemDTO.Valor
				};
				AdicionaItem( item );
			}
		}

		public List<EventoBO> BaixaEstoques( IEnumerable<FichaDeEstoqueBO> fichasDeEstoque )
		{
			var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
			// Keys each ledger by (location, stock item, lot), and ToDictionary throws if two
			// ledgers share a key. For example, an item with location 5, stock item 12 and no lot
			// needs a ledger keyed (5, 12, null).
			var fichaPorLocalEItemEmEstoque = fichasDeEstoque.ToDictionary( f => ( f.IdLocalDeArmazenagem, f.IdItemDeEstoque, f.IdLote ) );

			// Items without a storage location are skipped here and in the read-back loop below,
			// so they move no stock and get no ValorDaBaixaDeEstoque.
			foreach ( var itemDeEstoque in Itens.Where( i => i.IdLocalDeArmazenagem.HasValue ) )
			{
				var key = ( itemDeEstoque.IdLocalDeArmazenagem.Value, itemDeEstoque.IdItemDeEstoque, itemDeEstoque.IdLote );
				if ( !fichaPorLocalEItemEmEstoque.ContainsKey( key ) ) throw new Exception( $"Ficha de estoque do produto {itemDeEstoque.IdItemDeEstoque} no local {itemDeEstoque.IdLocalDeArmazenagem} não encontrada!" );
				var fichaDeEstoque = fichaPorLocalEItemEmEstoque[key];
				// Each movement records the item's Id as IdOrigem and "Item de Pedido de Venda" as
				// Origem, which the read-back loop uses to find it again. Both unit ids come from
				// the ledger's stock item.
				var movimentoDaFichaDeEstoque = new FichaDeEstoqueBO.Item
				{
					DataEHora = DateTime.Now,
					DataReferencia = DataDeEmissao,
					Historico = $"PEDIDO DE VENDA {NumeroDoPedido ?? Id.ToString()}",
					IdItemDeEstoque = itemDeEstoque.IdItemDeEstoque,
					IdOrigem = itemDeEstoque.Id,
					IdUnidadeDeMedida = fichaDeEstoque.ItemDeEstoque.IdUnidade,
					IdUnidadeDeVolume = fichaDeEstoque.ItemDeEstoque.IdUnidade,
					IdUsuario = usuario.Id,
					Multiplo = 1,
					Natureza = "SAIDA",
					NumeroDeVolumes = 1,
					NumeroDocumento = $"Pedido {NumeroDoPedido ?? Id.ToString()}",
					Origem = "Item de Pedido de Venda",
					QuantidadeMovimento = itemDeEstoque.Quantidade,
					Repositorio = repositorio
				};
				fichaDeEstoque.Itens.Add( movimentoDaFichaDeEstoque );
			}

			var erros = "";
			var eventos = new List<EventoBO>();
			// Every ledger in the dictionary is recalculated, including ones that no item touched.
			// Failures are collected so that all ledgers are tried before a single exception
			// carrying every message is thrown.
			foreach ( var fichaDeEstoque in fichaPorLocalEItemEmEstoque.Values )
			{
				try
				{
					var eventosDeRecalcula = fichaDeEstoque.Recalcula();
					if ( eventosDeRecalcula.Any() ) eventos.AddRange( eventosDeRecalcula );
				}
				catch ( Exception e )
				{
					erros += e.Message + Environment.NewLine;
				}
			}

			if ( erros != "" ) throw new Exception( erros );

			// After recalculation, each movement's ValorMovimento holds its value at the time of
			// the baixa. That value is copied onto the item for ContabilizaBaixasDeEstoque to
			// post.
			foreach ( var itemDeEstoque in Itens.Where( i => i.IdLocalDeArmazenagem.HasValue ) )
			{
				var key = ( itemDeEstoque.IdLocalDeArmazenagem.Value, itemDeEstoque.IdItemDeEstoque, itemDeEstoque.IdLote );
				var fichaDeEstoque = fichaPorLocalEItemEmEstoque[key];
				var movimentoDaFichaDeEstoque = fichaDeEstoque.Itens.FirstOrDefault( i => i.Origem == "Item de Pedido de Venda" && i.IdOrigem == itemDeEstoque.Id );
				if ( movimentoDaFichaDeEstoque == null ) throw new Exception( "Movimento de estoque não encontrado!" );
				itemDeEstoque.ValorDaBaixaDeEstoque = movimentoDaFichaDeEstoque.ValorMovimento;
			}

			// Returns only the events produced by the recalculations, which may be an empty list.
			return eventos;
		}

		public LancamentoContabilBO ContabilizaBaixasDeEstoque()
		{
			// Fallback debit account for items whose stock item has no IdCultura.
			var contaParametrizadaParaCMV = repositorio.ContasContabeis.ConsultaContaParametrizada( "CONTA_CONTABIL_CMV" );
			// The entry starts with Valor 0, and IdAnoAgricola is 0 when no agricultural year
			// matches DataDeEmissao. Valor is filled in after consolidation.
			var lancamentoContabilBO = new LancamentoContabilBO()
			{
				DataReferencia = DataDeEmissao,
				Historico = $"BAIXAS DE ESTOQUE CONFORME PEDIDO DE VENDA NÚMERO {Id}",
				IdAnoAgricola = repositorio.AnosAgricolas.ConsultaAno( DataDeEmissao )?.Id ?? 0,
				IdEmpresa = IdEmpresa,
				IdOrigem = Id,
				NumeroDocumento = $"Pedido de Venda {Id}",
				Origem = "Pedido de Venda",
				Repositorio = repositorio,
				Valor = 0
			};

			var itensDeEstoques = Itens.Where( i => i.IdLocalDeArmazenagem.HasValue );
			foreach ( var itemDeEstoque in itensDeEstoques )
			{
				// For each item, ValorDaBaixaDeEstoque is credited to the stock group's account
				// and debited by the same amount to a CMV account, so the entry stays balanced
				// item by item.
				var partidaCredito = new LancamentoContabilBO.Partida()
				{
					IdContaContabil = itemDeEstoque.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
					ValorCredito = itemDeEstoque.ValorDaBaixaDeEstoque
				};
				lancamentoContabilBO.AdicionaPartida( partidaCredito );

				// The debit needs the location's business unit, so a location without one aborts
				// the whole entry.
				if ( itemDeEstoque.LocalDeArmazenagem.IdUnidadeDeNegocio == null ) throw new Exception( $"Unidade de negócio de {itemDeEstoque.LocalDeArmazenagem.Nome} não definida!" );

				// The debit account is the parametrized account when the stock item has no
				// IdCultura. Otherwise it is the culture's IdContaCmv, which becomes 0 when that
				// value is null.
				var partidaDebito = new LancamentoContabilBO.Partida()
				{
					IdUnidadeDeNegocios = itemDeEstoque.LocalDeArmazenagem.IdUnidadeDeNegocio,
					IdContaContabil = itemDeEstoque.ItemDeEstoque.IdCultura == null ? contaParametrizadaParaCMV.Id : itemDeEstoque.ItemDeEstoque.Cultura.IdContaCmv.GetValueOrDefault(),
					Quantidade = itemDeEstoque.Quantidade,
					ValorDebito = itemDeEstoque.ValorDaBaixaDeEstoque
				};
				lancamentoContabilBO.AdicionaPartida( partidaDebito );
			}
			// Valor is summed after ConsolidaPartidas so it reflects the final debits; for
			// example, debits of 100 and 50 give 150. Valida runs last, on the complete entry.
			lancamentoContabilBO.ConsolidaPartidas();
			lancamentoContabilBO.Valor = lancamentoContabilBO.Debitos.Sum( d => d.ValorDebito.GetValueOrDefault() );
			lancamentoContabilBO.Valida();
			return lancamentoContabilBO;
		}
	}
}
