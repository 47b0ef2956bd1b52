/*
 * Holds a payroll sheet's earnings, deductions and taxes, and turns them into balanced ledger
 * lines and payable commitments. CalculaItens rebuilds Itens from Proventos, Descontos, the
 * net-pay event and Tributos, merging amounts by account and side. CalculaCompromissos then groups
 * those lines by configured account into Compromissos. In both methods, objects from the previous
 * run are reused when their account reappears. CalculaItens reads ValorTotalLiquido, so
 * CalculaValorLiquido must run first, and CalculaCompromissos reads Itens, so it runs after
 * CalculaItens. The collections must be assigned before any calculation runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Constants;

namespace DataTransfer.DTO
{
	public class FolhaDePagamentoDTO : DTOBase
	{
		/// <summary>
		/// Items present before the current CalculaItens run. Any that are reused are moved back
		/// into Itens, and those still here afterwards are lines that no source backs any more.
		/// </summary>
		private readonly List<Item> itensExcluidos = new List<Item>();

		private DateTime dataDeLancamento;

		#region Properties
		public int Id { get; set; }

		public byte[] TimeStamp { get; set; }

		public int IdEmpresa { get; set; }

		public int IdCentroDeCusto { get; set; }

		public int? IdUnidadeDeNegocio { get; set; }

		public int IdAnoAgricola { get; set; }

		public string Categoria { get; set; }

		public DateTime DataDeReferencia { get; set; }

		public string Historico { get; set; }

		public string NomeDoAnoAgricola { get; set; }

		public string NomeDoCentroDeCusto { get; set; }

		public bool ContemProventos { get; set; }

		public decimal ValorTotalLiquido { get; set; }

		public string MatriculaCEI { get; set; }

		public string NomeDoFuncionario { get; set; }

		public DateTime DataDeLancamento
		{
			get
			{
				return this.dataDeLancamento;
			}
			set
			{
				// DateTime.Equals compares ticks only, so the same clock time with a different
				// Kind is ignored and no notification is raised.
				if (DateTime.Equals(this.dataDeLancamento, value))
				{
					return;
				}
				// The Kind is relabelled, not converted: a local 10:00 is stored as 10:00 UTC.
				this.dataDeLancamento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				this.NotificarMudancaDePropriedade(nameof(DataDeLancamento));
			}
		}

		public int? IdFuncionario { get; set; }

		public int? IdImovel { get; set; }

		public string DescricaoDoImovel { get; set; }

		public BindingList<Provento> Proventos { get; set; }

		public BindingList<Desconto> Descontos { get; set; }

		public BindingList<Tributo> Tributos { get; set; }

		public BindingList<Item> Itens { get; set; }

		public BindingList<Compromisso> Compromissos { get; set; }

		public List<int> IdsContasContabeis
		{
			get
			{
				// Builds a new list on each read and keeps duplicates, so an account with both a
				// debit and a credit line appears twice.
				return this.Itens == null
					? new List<int>() : this.Itens.Where(i => i.IdContaContabil > 0).Select(i => i.IdContaContabil).ToList();
			}
		}

		public decimal ValorTotalDosProventos { get; set; }

		public decimal ValorTotalDosDescontos { get; set; }

		public decimal ValorTotalDosDebitos { get; set; }

		public decimal ValorTotalDosCreditos { get; set; }

		public decimal ValorTotalDosCompromissos { get; set; }

		/// <summary>
		/// Kept out of data-contract serialization.
		/// </summary>
		[IgnoreDataMember]
		public EmpresaDTO Empresa { get; set; }

		#endregion

		#region Metodos
		/// <summary>
		/// Returns without touching Compromissos when parametros is null. eventos is read only when
		/// IdFuncionario is set.
		/// </summary>
		public void CalculaCompromissos(IEnumerable<ParametroDeFolhaDePagamentoDTO> parametros, EventosDeFolhaDePagamentoDTO eventos)
		{
			if (parametros == null)
			{
				return;
			}
			// Earlier commitments are set aside so their objects, with Id, TimeStamp,
			// IdContaAPagar and Vencimento, survive when their account still occurs.
			var compromissosExcluidos = new List<Compromisso>();
			compromissosExcluidos.AddRange(this.Compromissos);
			this.Compromissos.Clear();
			// Unlike CalculaItens, this does not filter by Categoria, so net-pay events of every
			// category are considered.
			var eventosLiquidoAPagarFuncionario = this.IdFuncionario == null
				? new List<EventosDeFolhaDePagamentoDTO.Evento>()
				: eventos.Eventos
					.Where(e => e.Tipo == "Líquido a pagar")
					.ToList();
			// Throws ArgumentException if two parameters share an IdContaContabil.
			var parametrosCC = parametros.ToDictionary(p => p.IdContaContabil);
			foreach (var item in this.Itens)
			{
				if (!parametrosCC.ContainsKey(item.IdContaContabil))
				{
					continue;
                }
				var parametro = parametrosCC[item.IdContaContabil];
				// Several items on the same account, such as a debit and a credit line, accumulate
				// into one commitment.
				var compromisso = this.Compromissos
					.FirstOrDefault(c => c.IdContaContabil == parametro.IdContaContabil);
				if (compromisso == null)
				{
					compromisso = compromissosExcluidos
						.FirstOrDefault(c => c.IdContaContabil == parametro.IdContaContabil);
					if (compromisso == null)
					{
						compromisso = new Compromisso();
						compromisso.IdContaContabil = parametro.IdContaContabil;
						compromisso.CodigoReduzido = parametro.CodigoReduzidoDaContaContabil;
						compromisso.NomeDaContaContabil = parametro.NomeDaContaContabil;
						compromisso.IdFornecedor = parametro.IdFornecedor;
						this.Compromissos.Add(compromisso);
					}
					else
					{
						// Reset before accumulating so the reused commitment does not keep its old
						// amount; the supplier is refreshed from the parameter.
						compromisso.Valor = 0;
						compromisso.IdFornecedor = parametro.IdFornecedor;
						compromissosExcluidos.Remove(compromisso);
						this.Compromissos.Add(compromisso);
					}
				}
				// Credits add and debits subtract: a credit of 500 and a debit of 200 on one
				// account give 300. Any Natureza other than "CREDITO" takes the debit side, and
				// .Value throws if that side is null.
				compromisso.Valor += item.Natureza == "CREDITO" ? item.ValorCredito.Value : -item.ValorDebito.Value;
				if (this.IdFuncionario == null)
				{
					continue;
				}
				// When the commitment's account is the net-pay credit account of an event, the
				// supplier is replaced by the employee id.
				var eventoLiquidoAPagar = eventosLiquidoAPagarFuncionario
					.FirstOrDefault(e => e.IdContaCreditoLiquidoAPagar == compromisso.IdContaContabil);
				if (eventoLiquidoAPagar == null)
				{
					continue;
				}
				compromisso.IdFornecedor = this.IdFuncionario.Value;
			}
			this.CalculaTotalDosCompromissos();
		}

		public void CalculaTotalDosProventos()
		{
			// An empty list sums to 0.
			this.ValorTotalDosProventos = this.Proventos.Select(p => p.Valor).Sum();
		}

		public void CalculaTotalDosDescontos()
		{
			this.ValorTotalDosDescontos = this.Descontos.Select(p => p.Valor).Sum();
		}

		public void CalculaTotalDosItens()
		{
			// Null sides are skipped, so an item built by NovoItem counts in only one of the two
			// totals.
			this.ValorTotalDosDebitos = this.Itens
				.Where(i => i.ValorDebito != null)
				.Select(i => i.ValorDebito.Value)
				.Sum();
			this.ValorTotalDosCreditos = this.Itens
				.Where(i => i.ValorCredito != null)
				.Select(i => i.ValorCredito.Value)
				.Sum();
		}

		public void CalculaTotalDosCompromissos()
		{
			this.ValorTotalDosCompromissos = this.Compromissos.Select(p => p.Valor).Sum();
		}

		public void CalculaValorLiquido()
		{
			// Goes negative when deductions exceed earnings, and CalculaItens then posts a
			// negative credit.
			this.ValorTotalLiquido =
				this.Proventos.Sum(p => p.Valor) -
				this.Descontos.Sum(d => d.Valor);
		}

		/// <summary>
		/// Posting order is earnings as debits, deductions as credits, net pay as a credit, then
		/// each tax as a debit and a credit. Lines are keyed by account and Natureza, so amounts
		/// for the same key merge.
		/// </summary>
		public void CalculaItens(EventosDeFolhaDePagamentoDTO eventos)
		{
			this.itensExcluidos.Clear();
			this.itensExcluidos.AddRange(this.Itens);
			this.Itens.Clear();
			// Accounts with id 0 or less are skipped. Two earnings of 100 and 50 on account 7
			// yield one debit line of 150.
			foreach (var provento in this.Proventos.Where(p => p.IdContaContabil > 0))
			{
				var item = this.Itens
					.Where(i => i.Natureza == "DEBITO" && i.IdContaContabil == provento.IdContaContabil)
					.FirstOrDefault();
				if (item == null)
				{
					item = this.itensExcluidos
						.Where(i => i.Natureza == "DEBITO" && i.IdContaContabil == provento.IdContaContabil)
						.FirstOrDefault();
					if (item == null)
					{
						item = FolhaDePagamentoDTO.NovoItem
							("DEBITO", provento.CodigoReduzidoDaContaContabil, provento.IdContaContabil, provento.NomeDaContaContabil);
						this.Itens.Add(item);
					}
					else
					{
						// Zeroing does not change Natureza, because the setter updates it only for
						// nonzero values; the += below then sets Natureza and Valor.
						item.ValorDebito = 0;
						this.itensExcluidos.Remove(item);
						this.Itens.Add(item);
					}
				}
				// If ValorDebito were null, the nullable sum would stay null.
				item.ValorDebito += provento.Valor;
			}
			foreach (var desconto in this.Descontos.Where(d => d.IdContaContabil > 0))
			{
				var item = this.Itens
					.Where(i => i.Natureza == "CREDITO" && i.IdContaContabil == desconto.IdContaContabil)
					.FirstOrDefault();
				if (item == null)
				{
					item = this.itensExcluidos
						.Where(i => i.Natureza == "CREDITO" && i.IdContaContabil == desconto.IdContaContabil)
						.FirstOrDefault();
					if (item == null)
					{
						item = FolhaDePagamentoDTO.NovoItem
							("CREDITO", desconto.CodigoReduzidoDaContaContabil, desconto.IdContaContabil, desconto.NomeDaContaContabil);
						this.Itens.Add(item);
					}
					else
					{
						item.ValorCredito = 0;
						this.itensExcluidos.Remove(item);
						this.Itens.Add(item);
					}
				}
				// A deduction and a tax credit on the same account merge into this line.
				item.ValorCredito += desconto.Valor;
			}
			// A zero net pay, or a Categoria with no net-pay event, creates no net-pay line. The
			// event picked is the first "Líquido a pagar" event whose Categoria matches this sheet.
			var evento = this.ValorTotalLiquido == 0 ? null : eventos.Eventos
				.FirstOrDefault(e =>
					e.Tipo == "Líquido a pagar" &&
					e.Categoria == this.Categoria);
			// The event's IdContaCreditoLiquidoAPagar must be set, because .Value is read when a
			// new line is created.
			if (evento != null)
			{
				var item = this.Itens
					.FirstOrDefault(i => i.Natureza == "CREDITO" &&
						i.IdContaContabil == evento.IdContaCreditoLiquidoAPagar);
				if (item == null)
				{
					item = this.itensExcluidos
						.FirstOrDefault(i => i.Natureza == "CREDITO" &&
							i.IdContaContabil == evento.IdContaCreditoLiquidoAPagar);
					if (item == null)
					{
						// Code and name come from eventos.Contas. A missing account gives code 0
						// and a null name, so the label reads "0 - ".
						var conta = eventos.Contas
							.FirstOrDefault(c => c.Id == evento.IdContaCreditoLiquidoAPagar);
						item = FolhaDePagamentoDTO.NovoItem(
							"CREDITO",
							conta?.CodigoReduzido ?? 0,
							evento.IdContaCreditoLiquidoAPagar.Value,
							conta?.Nome);
						this.Itens.Add(item);
					}
					else
					{
						item.ValorCredito = 0;
						this.itensExcluidos.Remove(item);
						this.Itens.Add(item);
					}
				}
				// Net pay merges with any deduction credit already on the same account.
				item.ValorCredito += this.ValorTotalLiquido;
			}
			// Zero-value taxes are skipped. Each remaining tax posts the same amount on both
			// sides, so the pair balances.
			foreach (var tributo in this.Tributos.Where(t => t.Valor != 0))
			{
				var item = this.Itens
					.Where(i => i.Natureza == "DEBITO" && i.IdContaContabil == tributo.IdContaDebito)
					.FirstOrDefault();
				if (item == null)
				{
					item = this.itensExcluidos
						.Where(i => i.Natureza == "DEBITO" && i.IdContaContabil == tributo.IdContaDebito)
						.FirstOrDefault();
					if (item == null)
					{
						item = FolhaDePagamentoDTO.NovoItem
							("DEBITO", tributo.CodigoReduzidoDaContaDebito, tributo.IdContaDebito, tributo.NomeDaContaDebito);
						this.Itens.Add(item);
					}
					else
					{
						item.ValorDebito = 0;
						this.itensExcluidos.Remove(item);
						this.Itens.Add(item);
					}
				}
				item.ValorDebito += tributo.Valor;
			}
			// Second pass for the credit side, run after all debits so debit and credit lines on
			// one account stay separate.
			foreach (var tributo in this.Tributos.Where(t => t.Valor != 0))
			{
				var item = this.Itens
					.Where(i => i.Natureza == "CREDITO" && i.IdContaContabil == tributo.IdContaCredito)
					.FirstOrDefault();
				if (item == null)
				{
					item = this.itensExcluidos
						.Where(i => i.Natureza == "CREDITO" && i.IdContaContabil == tributo.IdContaCredito)
						.FirstOrDefault();
					if (item == null)
					{
						item = FolhaDePagamentoDTO.NovoItem
							("CREDITO", tributo.CodigoReduzidoDaContaCredito, tributo.IdContaCredito, tributo.NomeDaContaCredito);
						this.Itens.Add(item);
					}
					else
					{
						item.ValorCredito = 0;
						this.itensExcluidos.Remove(item);
						this.Itens.Add(item);
					}
				}
				item.ValorCredito += tributo.Valor;
			}
		}
		#endregion Metodos

		#region Classes de suporte
		public class Provento : DTOBase
		{
			#region Properties
			public int Id { get; set; }
			public byte[] TimeStamp { get; set; }
			public int IdFolha { get; set; }
			public int IdEvento { get; set; }
			public decimal Valor { get; set; }
			public string Codigo { get; set; }
			public string Nome { get; set; }
			public int IdContaContabil { get; set; }
			public int CodigoReduzidoDaContaContabil { get; set; }
			public string NomeDaContaContabil { get; set; }
			#endregion Properties
		}
		public class Desconto : DTOBase
		{
			#region Properties
			public int Id { get; set; }
			public byte[] TimeStamp { get; set; }
			public int IdFolha { get; set; }
			public int IdEvento { get; set; }
			public decimal Valor { get; set; }
			public string Codigo { get; set; }
			public string Nome { get; set; }
			public int IdContaContabil { get; set; }
			public int CodigoReduzidoDaContaContabil { get; set; }
			public string NomeDaContaContabil { get; set; }
			#endregion Properties
		}
		public class Tributo : DTOBase
		{
			#region Properties
			public int Id { get; set; }
			public byte[] TimeStamp { get; set; }
			public int IdFolha { get; set; }
			public int IdEvento { get; set; }
			public decimal Valor { get; set; }
			public string Codigo { get; set; }
			public string Nome { get; set; }
			public int IdContaDebito { get; set; }
			public int CodigoReduzidoDaContaDebito { get; set; }
			public string NomeDaContaDebito { get; set; }
			public int IdContaCredito { get; set; }
			public int CodigoReduzidoDaContaCredito { get; set; }
			public string NomeDaContaCredito { get; set; }
			#endregion Properties
		}
		/// <summary>
		/// One ledger line. Valor and Natureza follow the last nonzero side that was set.
		/// </summary>
		public class Item : DTOBase
		{
			#region Properties
			public int Id { get; set; }
			public byte[] TimeStamp { get; set; }
			public int IdFolha { get; set; }
			public int IdContaContabil { get; set; }
			public string Natureza { get; set; }
			public decimal Valor { get; set; }
			public int CodigoReduzido { get; set; }
			public string NomeDaContaContabil { get; set; }
			/// <summary>
			/// Setting 0 or null stores the value but leaves Natureza and Valor as they were.
			/// Setting 80 makes the line a "DEBITO" of 80.
			/// </summary>
			private decimal? valorDebito;
			public decimal? ValorDebito
			{
				get
				{
					return this.valorDebito;
				}
				set
				{
					if (this.valorDebito == value)
					{
						return;
					}
					this.valorDebito = value;
					this.NotificarMudancaDePropriedade(nameof(ValorDebito));
					if (valorDebito != null && valorDebito.Value != 0)
					{
						this.Natureza = "DEBITO";
						this.Valor = valorDebito.Value;
					}
				}
			}
			private decimal? valorCredito;
			/// <summary>
			/// Mirrors ValorDebito: a nonzero value switches the line to "CREDITO" and copies the
			/// amount into Valor.
			/// </summary>
			public decimal? ValorCredito
			{
				get
				{
					return this.valorCredito;
				}
				set
				{
					if (this.valorCredito == value)
					{
						return;
					}
					this.valorCredito = value;
					this.NotificarMudancaDePropriedade(nameof(ValorCredito));
					if (valorCredito != null && valorCredito.Value != 0)
					{
						this.Natureza = "CREDITO";
						this.Valor = valorCredito.Value;
					}
				}
			}
			#endregion Properties
		}
		/// <summary>
		/// One payable per configured account, and CalculaCompromissos accumulates its Valor from
		/// every matching item.
		/// </summary>
		public class Compromisso : DTOBase
		{
			#region Properties
			public int Id { get; set; }
			public byte[] TimeStamp { get; set; }
			public int IdFolha { get; set; }
			public int IdContaContabil { get; set; }
			public int IdFornecedor { get; set; }
			public int? IdContaAPagar { get; set; }
			public DateTime? Vencimento { get; set; }
			public decimal Valor { get; set; }
			public int CodigoReduzido { get; set; }
			public string NomeDaContaContabil { get; set; }
			#endregion Properties
		}
		/// <summary>
		/// The label reads "123 - Name". The side matching natureza starts at 0 and the other stays
		/// null, so the += in CalculaItens starts from zero and CalculaTotalDosItens counts the
		/// line once.
		/// </summary>
		private static Item NovoItem(string natureza, int codigoReduzidoDaContaContabil, int idContaContabil, string nomeDaContaContabil)
		{
			return new Item()
			{
				CodigoReduzido = codigoReduzidoDaContaContabil,
				IdContaContabil = idContaContabil,
				Natureza = natureza,
				NomeDaContaContabil = $"{codigoReduzidoDaContaContabil} - {nomeDaContaContabil}",
				ValorDebito = natureza == "DEBITO" ? 0 : null,
				ValorCredito = natureza != "DEBITO" ? 0 : null,
			};
		}
		#endregion Classes de suporte
	}
}
