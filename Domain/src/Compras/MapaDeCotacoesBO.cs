/*
 * Holds a quotation map, made of suppliers, quotation lines and one price per supplier under each
 * line, and turns it into a purchase order for one chosen supplier. Atualiza rebuilds the
 * suppliers, lines and prices from a DTO, and GeraOrdemDeCompra reads them back. Prices are
 * matched to suppliers by list position, so each line's Precos must follow the order of
 * Fornecedores. Children added through the Adiciona methods take the map's repository and
 * subscribe to its PropertyChanged, so later changes to the map's Id or Repositorio reach them
 * through MapaChanged. The related requisition, unit and stock item are loaded lazily from the
 * repository and cached.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Financeiro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DataTransfer;

namespace Domain.Compras
{
	public class MapaDeCotacoesBO : BasicBO
	{
		private DateTime dataDeCriacao;
		private string titulo;
		private int? idRequisicao;
		/// <summary>
		/// Cache behind Requisicao; it stays null until the getter first loads it and is reset
		/// whenever IdRequisicao changes.
		/// </summary>
		private RequisicaoDeCompraBO requisicao;

		public DateTime DataDeCriacao
		{
			get => dataDeCriacao;
			// An equal value returns early, so PropertyChanged is raised only on a real change;
			// every setter in this file uses the same guard.
			set
			{
				if (dataDeCriacao == value)
					return;

				dataDeCriacao = value;

				NotifyPropertyChanged(nameof(DataDeCriacao));
			}
		}

		public string Titulo
		{
			get => titulo;
			set
			{
				if (titulo == value)
					return;

				titulo = value;

				NotifyPropertyChanged(nameof(Titulo));
			}
		}

		/// <summary>
		/// Order matters: a supplier's index here is the index of its price in each
		/// CotacaoBO.Precos. Adding through AdicionaFornecedor gives the supplier the repository
		/// and the change subscription.
		/// </summary>
		public List<FornecedorBO> Fornecedores { get; } = new List<FornecedorBO>();

		public int? IdRequisicao
		{
			get => idRequisicao;
			set
			{
				if (idRequisicao == value)
					return;

				// The cached requisition is cleared before the store, as PropertyChanged.Fody raises
				// the notices right after it; a listener reading Requisicao gets the new one.
				requisicao = null;
				idRequisicao = value;

				// Requisicao is announced as changed as well, because its value now depends on the
				// new id.
				NotifyPropertyChanged(nameof(Requisicao));
				NotifyPropertyChanged(nameof(IdRequisicao));
			}
		}

		public RequisicaoDeCompraBO Requisicao
		{
			// Loads on first read and then serves the cache. A null id yields null, while an id
			// the repository does not find throws. The loaded object gets this map's repository
			// only when it has none of its own.
			get
			{
				if (requisicao != null)
					return requisicao;

				if (idRequisicao == null)
					return null;

				requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(idRequisicao: idRequisicao.Value);

				if (requisicao == null)
					throw new Exception($"Requisição {idRequisicao} não encontrada!");

				requisicao.Repositorio = requisicao.Repositorio ?? repositorio;

				return requisicao;
			}
		}

		/// <summary>
		/// Each line holds one PrecoBO per supplier, in Fornecedores order.
		/// </summary>
		public List<CotacaoBO> Cotacoes { get; } = new List<CotacaoBO>();

		public void AdicionaFornecedor(FornecedorBO fornecedor)
		{
			Fornecedores.Add(fornecedor);

			fornecedor.Repositorio = repositorio;

			// The subscription lets MapaChanged copy this map's later Id and Repositorio changes
			// into the supplier; adding the same supplier twice lists it twice and subscribes it
			// twice.
			PropertyChanged += fornecedor.MapaChanged;
		}

		public void AdicionaFornecedores(IEnumerable<FornecedorBO> fornecedores)
		{
			foreach (FornecedorBO fornecedor in fornecedores)
			{
				AdicionaFornecedor(fornecedor);
			}
		}

		public void AdicionaCotacao(CotacaoBO cotacao)
		{
			Cotacoes.Add(cotacao);

			cotacao.Repositorio = repositorio;

			PropertyChanged += cotacao.MapaChanged;
		}

		public void AdicionaCotacoes(IEnumerable<CotacaoBO> cotacoes)
		{
			foreach (CotacaoBO cotacao in cotacoes)
			{
				AdicionaCotacao(cotacao);
			}
		}

		/// <summary>
		/// Replaces the map's state with the DTO's: scalar fields first, then suppliers and lines
		/// are cleared and rebuilt. Each new child's IdMapa is this map's current Id, which this
		/// method does not take from the DTO.
		/// </summary>
		public void Atualiza(MapaDeCotacoesDTO mapaDTO)
		{
			DataDeCriacao = mapaDTO.DataDeCriacao;
			// A DTO without a requisition sets IdRequisicao to null, which also drops any cached
			// Requisicao.
			IdRequisicao = mapaDTO.Requisicao?.Id;
			TimeStamp = mapaDTO.TimeStamp;
			Titulo = mapaDTO.Titulo;

			Fornecedores.Clear();

			foreach (MapaDeCotacoesDTO.FornecedorDTO fornecedorDTO in mapaDTO.Fornecedores)
			{
				var fornecedorBO = new MapaDeCotacoesBO.FornecedorBO
				{
					IdFornecedor = fornecedorDTO.IdFornecedor,
					IdMapa = Id,
					NomeDoContato = fornecedorDTO.NomeDoContato,
					Sequencia = fornecedorDTO.Sequencia,
				};

				AdicionaFornecedor(fornecedorBO);
			}

			Cotacoes.Clear();

			foreach (MapaDeCotacoesDTO.CotacaoDTO cotacaoDTO in mapaDTO.Cotacoes)
			{
				var cotacaoBO = new CotacaoBO
				{
					Discriminacao = cotacaoDTO.Discriminacao,
					Id = cotacaoDTO.Id,
					IdItemDeEstoque = cotacaoDTO.IdItemDeEstoque,
					IdItemDeRequisicao = cotacaoDTO.IdItemDeRequisicao,
					IdMapa = Id,
					IdUnidadeDeMedida = cotacaoDTO.IdUnidadeDeMedida,
					Quantidade = cotacaoDTO.Quantidade,
				};

				AdicionaCotacao(cotacaoBO);

				// Prices are added in the order of mapaDTO.Fornecedores, not the order of the
				// line's own DTO prices, so index i of Precos belongs to Fornecedores[i].
				foreach (MapaDeCotacoesDTO.FornecedorDTO fornecedorDTO in mapaDTO.Fornecedores)
				{
					// Sequencia is 1-based: the supplier with Sequencia 3 reads
					// cotacaoDTO.Precos[2].
					var precoDTO = cotacaoDTO.Precos[fornecedorDTO.Sequencia - 1];

					var precoBO = new MapaDeCotacoesBO.PrecoBO
					{
						IdCotacao = cotacaoDTO.Id,
						IdFornecedor = fornecedorDTO.IdFornecedor,
						ValorUnitario = precoDTO.ValorUnitario,
						Frete = precoDTO.Frete,
						Seguro = precoDTO.Seguro,
						OutrasDespesas = precoDTO.OutrasDespesas,
						Icms = precoDTO.Icms,
						Ipi = precoDTO.Ipi,
						Desconto = precoDTO.Desconto,
						Preco = precoDTO.Preco,
						Quantidade = precoDTO.Quantidade,
					};

					cotacaoBO.AdicionaPreco(precoBO);
				}
			}
		}

		/// <summary>
		/// Builds a purchase order DTO for one supplier from the lines that supplier priced. It
		/// throws when the supplier is not in the map, priced no line, has no registration, or when
		/// currency 1 is missing.
		/// </summary>
		public OrdemDeCompraDTO GeraOrdemDeCompra(int idFornecedor)
		{
			FornecedorBO fornecedor = Fornecedores.FirstOrDefault(f => f.IdFornecedor == idFornecedor);

			if (fornecedor == null)
				throw new Exception($"Fornecedor {idFornecedor} não encontrado!");

			// The supplier's position selects its price in every line, matching the order Atualiza
			// built.
			int posicaoDoFornecedorNoMapa = Fornecedores.IndexOf(fornecedor);

			if (posicaoDoFornecedorNoMapa < 0)
				throw new Exception($"Fornecedor {idFornecedor} não encontrado!");

			// A line counts only when this supplier gave both a positive price and a positive
			// quantity; for example, price 0 with quantity 5 is left out. Every line must hold a
			// price at this position for the indexing to succeed.
			IEnumerable<CotacaoBO> cotacoesComPrecos = Cotacoes.Where(c => c.Precos[posicaoDoFornecedorNoMapa].Preco > 0 && c.Precos[posicaoDoFornecedorNoMapa].Quantidade > 0);

			List<CotacaoBO> lstCotacoesComPrecos = cotacoesComPrecos.ToList();

			if (!lstCotacoesComPrecos.Any())
				throw new Exception("Nenhuma cotação com preço e quantidade foi informada para o fornecedor!");

			var cadastroDoFornecedor = repositorio.ClientesFornecedores.Consulta(fornecedor.IdFornecedor);

			if (cadastroDoFornecedor == null)
				throw new Exception("Cadastro do fornecedor não encontrado!");

			// As in the lazy getters, the loaded record keeps its own repository when it has one.
			cadastroDoFornecedor.Repositorio = cadastroDoFornecedor.Repositorio ?? repositorio;

			// The currency is looked up by the fixed id 1, and its id, name and symbol go into the
			// order.
			var reais = repositorio.Moedas.ConsultaMoeda(idMoeda: 1);

			if (reais == null)
				throw new Exception("Moeda não encontrada!");

			reais.Repositorio = reais.Repositorio ?? repositorio;

			// The order starts in the Gerada situation, dated today, with empty addresses and
			// lists. Empresa is filled only when the map has a requisition; its first read loads
			// Requisicao, and later reads use the cache.
			var ordemDeCompra = new OrdemDeCompraDTO
			{
				Titulo = Titulo,
				Empresa = Requisicao == null ? null : new OrdemDeCompraDTO.DadosDaEmpresa()
				{
					CnpjCpf = Requisicao.Empresa.CnpjCpf,
					Id = Requisicao.Empresa.Id,
					IsPessoaJuridica = Requisicao.Empresa.IsJuridica,
					RazaoSocial = Requisicao.Empresa.RazaoSocial,
				},
				Itens = new List<OrdemDeCompraDTO.Item>(),
				Data = DateTime.Today,
				EnderecoDeCobranca = new OrdemDeCompraDTO.Endereco(),
				EnderecoDeEntrega = new OrdemDeCompraDTO.Endereco(),
				EnderecoDeFaturamento = new OrdemDeCompraDTO.Endereco(),
				Fornecedor = new OrdemDeCompraDTO.DadosDoFornecedor()
				{
					Id = cadastroDoFornecedor.Id,
					Bairro = cadastroDoFornecedor.Bairro,
					Cep = cadastroDoFornecedor.Cep,
					Cnpj = cadastroDoFornecedor.Cnpj,
					Cpf = cadastroDoFornecedor.Cpf,
					Email = cadastroDoFornecedor.Email,
					Logradouro = cadastroDoFornecedor.Logradouro,
					Nome = cadastroDoFornecedor.Nome,
					NomeDoMunicipio = cadastroDoFornecedor.Municipio.Nome,
					SiglaDoEstado = cadastroDoFornecedor.Municipio.Estado.Sigla,
					Telefone = cadastroDoFornecedor.Telefone,
				},
				IdMapa = Id,
				IdMoeda = reais.Id,
				NomeDaMoeda = reais.Nome,
				Parcelas = new List<OrdemDeCompraDTO.Parcela>(),
				SimboloDaMoeda = reais.Simbolo,
				Situacao = OrdemDeCompraBO.Situacoes.Gerada,
				TipoDeOrdem = "Compra",
			};

			foreach (CotacaoBO cotacao in lstCotacoesComPrecos)
			{
				// This supplier's entry for the line, located by the same position used in the
				// filter.
				var preco = cotacao.Precos[posicaoDoFornecedorNoMapa];

				// The requisition item is looked up only when the map has a requisition and the
				// line names a requisition item; an id missing from Requisicao.Itens also gives
				// null.
				var itemDeRequisicao = Requisicao == null ||
									   cotacao.IdItemDeRequisicao == null ? null : Requisicao.Itens.FirstOrDefault(i => i.Id == cotacao.IdItemDeRequisicao);

				// Values come from the supplier's price. ValorBruto and ValorDaCompra are quantity
				// times price, so 4 units at 12.50 give 50.00, with Desconto fixed at 0.
				// Quantidade is the supplier's quantity, while the origin records the line's own
				// quantity. Destino falls back to "Consumo", and Origens stays empty without a
				// requisition item.
				var item = new OrdemDeCompraDTO.Item()
				{
					AbreviaturaDaUnidade = cotacao.UnidadeDeMedida.Abreviatura,
					Aplicacao = itemDeRequisicao?.Aplicacao,
					CodigoDeFrota = itemDeRequisicao?.ItemDeImobilizado?.CodigoDeFrota,
					Desconto = 0,
					DescricaoDeItemDeImobilizado = itemDeRequisicao?.ItemDeImobilizado?.Descricao,
					Destino = itemDeRequisicao?.Destino ?? "Consumo",
					Especificacao = cotacao.Discriminacao,
					IdItemDeEstoque = cotacao.IdItemDeEstoque,
					IdItemDeImobilizado = itemDeRequisicao?.IdItemDeImobilizado,
					IdUnidadeDeMedida = cotacao.IdUnidadeDeMedida,
					NomeDoItem = cotacao.Discriminacao,
					Origens = itemDeRequisicao == null ? new List<OrdemDeCompraDTO.OrigemDeItem>() :
						new List<OrdemDeCompraDTO.OrigemDeItem>()
						{
							new OrdemDeCompraDTO.OrigemDeItem()
							{
								// Requisicao is non-null here, because itemDeRequisicao is only
								// found when it is.
								IdItemDeRequisicao = itemDeRequisicao.Id,
								IdRequisicao = Requisicao.Id,
								Quantidade = cotacao.Quantidade,
								QuantidadeRequisitada = itemDeRequisicao.Quantidade
							}
						},
					PrecoUnitario = preco.Preco,
					Prioridade = itemDeRequisicao?.Prioridade,
					Quantidade = preco.Quantidade,
					Referencia = itemDeRequisicao?.Referencia,
					ReferenciaAlternativa = itemDeRequisicao?.ReferenciaAlternativa,
					ValorBruto = preco.Quantidade * preco.Preco,
					ValorDaCompra = preco.Quantidade * preco.Preco,
					ValorUnitarioMedio = preco.Preco,
				};

				ordemDeCompra.Itens.Add(item);

				// Total and both currency values add the same gross value; items of 50.00 and
				// 30.00 add 80.00 to each.
				ordemDeCompra.Total += item.ValorBruto;
				ordemDeCompra.ValorAtualEmMoedaCorrente += item.ValorBruto;
				ordemDeCompra.ValorLiquidoEmMoedaCorrente += item.ValorBruto;
			}

			// The whole net value becomes a single installment, number 1, due today.
			var parcela = new DataTransfer.DTO.OrdemDeCompraDTO.Parcela()
			{
				Valor = ordemDeCompra.ValorLiquidoEmMoedaCorrente,
				DataVencimento = DateTime.Today,
				NumeroParcela = 1
			};

			ordemDeCompra.Parcelas.Add(parcela);

			return ordemDeCompra;
		}

		/// <summary>
		/// One quotation line: what is bought, how much and in which unit, optionally the
		/// requisition item and stock item it refers to, and one price per supplier in Precos.
		/// </summary>
		public class CotacaoBO : BasicBO
		{
			private int idMapa;
			private int? idItemDeRequisicao;
			private int? idItemDeEstoque;
			private string discriminacao;
			private int idUnidadeDeMedida;
			private decimal quantidade;
			/// <summary>
			/// unidadeDeMedida and itemDeEstoque cache the lazy getters below and are reset when
			/// their ids change.
			/// </summary>
			private UnidadeDeMedidaBO unidadeDeMedida;
			private ItemDeEstoqueBO itemDeEstoque;

			public int IdMapa
			{
				get => idMapa;
				set
				{
					if (idMapa == value)
						return;

					idMapa = value;

					NotifyPropertyChanged(nameof(IdMapa));
				}
			}

			public int? IdItemDeRequisicao
			{
				get => idItemDeRequisicao;
				set
				{
					if (idItemDeRequisicao == value)
						return;

					idItemDeRequisicao = value;

					NotifyPropertyChanged(nameof(IdItemDeRequisicao));
				}
			}

			public int? IdItemDeEstoque
			{
				get => idItemDeEstoque;
				set
				{
					if (idItemDeEstoque == value)
						return;

					// Cleared before the store: PropertyChanged.Fody raises the notices right after it.
					itemDeEstoque = null;
					idItemDeEstoque = value;

					NotifyPropertyChanged(nameof(ItemDeEstoque));
					NotifyPropertyChanged(nameof(IdItemDeEstoque));
				}
			}

			public string Discriminacao
			{
				get => discriminacao;
				set
				{
					if (discriminacao == value)
						return;

					discriminacao = value;

					NotifyPropertyChanged(nameof(Discriminacao));
				}
			}

			public int IdUnidadeDeMedida
			{
				get => idUnidadeDeMedida;
				set
				{
					if (idUnidadeDeMedida == value)
						return;

					// Cleared before the store: PropertyChanged.Fody raises the notices right after it.
					unidadeDeMedida = null;
					idUnidadeDeMedida = value;

					NotifyPropertyChanged(nameof(UnidadeDeMedida));
					NotifyPropertyChanged(nameof(IdUnidadeDeMedida));
				}
			}

			public decimal Quantidade
			{
				get => quantidade;
				set
				{
					if (quantidade == value)
						return;

					quantidade = value;

					NotifyPropertyChanged(nameof(Quantidade));
				}
			}

			public UnidadeDeMedidaBO UnidadeDeMedida
			{
				// Loads and caches the unit on first read. Unlike ItemDeEstoque it has no null-id
				// case, so an id the repository does not find throws.
				get
				{
					if (unidadeDeMedida != null)
						return unidadeDeMedida;

					unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(idUnidadeDeMedida: idUnidadeDeMedida);

					if (unidadeDeMedida == null)
						throw new Exception($"Unidade de medida {idUnidadeDeMedida} não encontrada!");

					unidadeDeMedida.Repositorio = unidadeDeMedida.Repositorio ?? repositorio;

					return unidadeDeMedida;
				}
			}

			public ItemDeEstoqueBO ItemDeEstoque
			{
				// Returns null when the line has no stock item id; otherwise it loads, caches, and
				// throws if the id is not found.
				get
				{
					if (itemDeEstoque != null)
						return itemDeEstoque;

					if (idItemDeEstoque == null)
						return null;

					itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque: idItemDeEstoque.Value);

					if (itemDeEstoque == null)
						throw new Exception($"Item de estoque {idItemDeEstoque.Value} não encontrado!");

					itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;

					return itemDeEstoque;
				}
			}

			public List<PrecoBO> Precos { get; } = new List<PrecoBO>();

			/// <summary>
			/// The price takes this line's repository at the time it is added. It does not
			/// subscribe to later changes, unlike lines and suppliers on the map.
			/// </summary>
			public void AdicionaPreco(PrecoBO preco)
			{
				Precos.Add(preco);

				preco.Repositorio = repositorio;
			}

			public void AdicionaPrecos(IEnumerable<PrecoBO> precos)
			{
				foreach (PrecoBO preco in precos)
				{
					AdicionaPreco(preco);
				}
			}

			/// <summary>
			/// Handler attached by AdicionaCotacao: it copies the map's Id into IdMapa and the
			/// map's repository into this line, and ignores other property names. sender is read as
			/// the map.
			/// </summary>
			public void MapaChanged(Object sender, PropertyChangedEventArgs e)
			{
				switch (e.PropertyName)
				{
					case nameof(MapaDeCotacoesBO.Id):
						IdMapa = (sender as MapaDeCotacoesBO).Id;
						break;
					case nameof(MapaDeCotacoesBO.Repositorio):
						repositorio = (sender as MapaDeCotacoesBO).Repositorio;
						break;
				}
			}
		}

		/// <summary>
		/// One supplier's quoted values for one line; GeraOrdemDeCompra reads only Preco and
		/// Quantidade, and the other components are carried as entered.
		/// </summary>
		public class PrecoBO : BasicBO
		{
			private int idCotacao;
			private int idFornecedor;
			private decimal valorUnitario;
			private decimal frete;
			private decimal seguro;
			private decimal outrasDespesas;
			private decimal icms;
			private decimal ipi;
			private decimal desconto;
			private decimal preco;
			private decimal quantidade;

			public int IdCotacao
			{
				get => idCotacao;
				set
				{
					if (idCotacao == value)
						return;

					idCotacao = value;

					NotifyPropertyChanged(nameof(IdCotacao));
				}
			}

			public int IdFornecedor
			{
				get => idFornecedor;
				set
				{
					if (idFornecedor == value)
						return;

					idFornecedor = value;

					NotifyPropertyChanged(nameof(IdFornecedor));
				}
			}

			public decimal ValorUnitario
			{
				get => valorUnitario;
				set
				{
					if (valorUnitario == value)
						return;

					valorUnitario = value;

					NotifyPropertyChanged(nameof(ValorUnitario));
				}
			}

			public decimal Frete
			{
				get => frete;
				set
				{
					if (frete == value)
						return;

					frete = value;

					NotifyPropertyChanged(nameof(Frete));
				}
			}

			public decimal Seguro
			{
				get => seguro;
				set
				{
					if (seguro == value)
						return;

					seguro = value;

					NotifyPropertyChanged(nameof(Seguro));
				}
			}

			public decimal OutrasDespesas
			{
				get => outrasDespesas;
				set
				{
					if (outrasDespesas == value)
						return;

					outrasDespesas = value;

					NotifyPropertyChanged(nameof(OutrasDespesas));
				}
			}

			public decimal Icms
			{
				get => icms;
				set
				{
					if (icms == value)
						return;

					icms = value;

					NotifyPropertyChanged(nameof(Icms));
				}
			}

			public decimal Ipi
			{
				get => ipi;
				set
				{
					if (ipi == value)
						return;

					ipi = value;

					NotifyPropertyChanged(nameof(Ipi));
				}
			}

			public decimal Desconto
			{
				get => desconto;
				set
				{
					if (desconto == value)
						return;

					desconto = value;

					NotifyPropertyChanged(nameof(Desconto));
				}
			}

			public decimal Preco
			{
				get => preco;
				set
				{
					if (preco == value)
						return;

					preco = value;

					NotifyPropertyChanged(nameof(Preco));
				}
			}

			public decimal Quantidade
			{
				get => quantidade;
				set
				{
					if (quantidade == value)
						return;

					quantidade = value;

					NotifyPropertyChanged(nameof(Quantidade));
				}
			}

		}

		/// <summary>
		/// A supplier taking part in the map, with its contact name and its 1-based Sequencia,
		/// which Atualiza uses to pick its price from each DTO line.
		/// </summary>
		public class FornecedorBO : BasicBO
		{
			private int idMapa;
			private int idFornecedor;
			private int sequencia;
			private string nomeDoContato;

			public int IdMapa
			{
				get => idMapa;
				set
				{
					if (idMapa == value)
						return;

					idMapa = value;

					NotifyPropertyChanged(nameof(IdMapa));
				}
			}

			public int IdFornecedor
			{
				get => idFornecedor;
				set
				{
					if (idFornecedor == value)
						return;

					idFornecedor = value;

					NotifyPropertyChanged(nameof(IdFornecedor));
				}
			}

			public int Sequencia
			{
				get => sequencia;
				set
				{
					if (sequencia == value)
						return;

					sequencia = value;

					NotifyPropertyChanged(nameof(Sequencia));
				}
			}

			public string NomeDoContato
			{
				get => nomeDoContato;
				set
				{
					if (nomeDoContato == value)
						return;

					nomeDoContato = value;

					NotifyPropertyChanged(nameof(NomeDoContato));
				}
			}

			/// <summary>
			/// Same propagation as CotacaoBO.MapaChanged, keeping IdMapa and the repository in step
			/// with the owning map.
			/// </summary>
			public void MapaChanged(Object sender, PropertyChangedEventArgs e)
			{
				switch (e.PropertyName)
				{
					case nameof(MapaDeCotacoesBO.Id):
						IdMapa = (sender as MapaDeCotacoesBO).Id;
						break;
					case nameof(MapaDeCotacoesBO.Repositorio):
						repositorio = (sender as MapaDeCotacoesBO).Repositorio;
						break;
				}
			}
		}
	}
}
