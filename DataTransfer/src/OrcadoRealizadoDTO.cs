/*
 * Holds a budget-versus-actual report: a header, a list of month columns and a list of rows, and
 * computes the derived figures in place on those rows. Every property setter returns early on an
 * equal value and otherwise stores it and calls NotifyPropertyChanged with its PropertyNames
 * entry. Calcula is the entry point: it totals each account row over the visible columns, sums
 * detail rows into their heading rows, derives result lines from headings found by fixed
 * description text, then fills differences and percentages for every row. RemoveVerbasZeradas
 * reads the totals that Calcula writes, so it belongs after Calcula. Calcula needs both Colunas
 * and Verbas set, and RemoveVerbasZeradas needs Verbas.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Colunas and Verbas start out null because their fields have no initializer. The setters
	/// store the list reference they are given, and Calcula and RemoveVerbasZeradas then change
	/// that same list and its rows in place, so any other holder of the reference sees those
	/// changes.
	/// </summary>
	public class OrcadoRealizadoDTO : DTOBase
	{
		#region [ MEMBROS ]

		/// <summary>
		/// The static String.Equals used here compares ordinally and treats two nulls as equal.
		/// Assigning null over null, or the same text with the same case, therefore neither stores
		/// nor notifies.
		/// </summary>
		public string NumeroVersaoETitulo
		{
			get { return numeroVersaoETitulo; }
			set
			{
				// The change notification is raised only when the value actually changes. Every
				// setter in this file follows the same rule.
				if (String.Equals(numeroVersaoETitulo, value) == true)
					return;

				numeroVersaoETitulo = value;

				this.NotifyPropertyChanged(PropertyNames.NumeroVersaoETitulo);
			}
		}
		/// <summary>
		/// Every write in this file goes through the properties and never through the backing
		/// fields, so each change passes the equality check and the notification call.
		/// </summary>
		private string numeroVersaoETitulo;

		/// <summary>
		/// DateTime.Equals compares only the tick count. Assigning the same instant with a
		/// different Kind counts as no change, so Kind is not updated and no notification is sent.
		/// Nothing in this file relates DataInicial to DataFinal or to the Mes and Ano of the
		/// columns.
		/// </summary>
		public DateTime DataInicial
		{
			get { return dataInicial; }
			set
			{
				if (DateTime.Equals(dataInicial, value) == true)
					return;

				dataInicial = value;

				this.NotifyPropertyChanged(PropertyNames.DataInicial);
			}
		}
		private DateTime dataInicial;

		public DateTime DataFinal
		{
			get { return dataFinal; }
			set
			{
				if (DateTime.Equals(dataFinal, value) == true)
					return;

				dataFinal = value;

				this.NotifyPropertyChanged(PropertyNames.DataFinal);
			}
		}
		private DateTime dataFinal;

		public string Abrangencia
		{
			get { return abrangencia; }
			set
			{
				if (String.Equals(abrangencia, value) == true)
					return;

				abrangencia = value;

				this.NotifyPropertyChanged(PropertyNames.Abrangencia);
			}
		}
		private string abrangencia;

		/// <summary>
		/// Each of these name properties is a single string, and nothing in this file splits or
		/// parses it.
		/// </summary>
		public string NomesDasEmpresas
		{
			get { return nomesDasEmpresas; }
			set
			{
				if (String.Equals(nomesDasEmpresas, value) == true)
					return;

				nomesDasEmpresas = value;

				this.NotifyPropertyChanged(PropertyNames.NomesDasEmpresas);
			}
		}
		private string nomesDasEmpresas;

		public string NomesDasUnidadesDeNegocio
		{
			get { return nomesDasUnidadesDeNegocio; }
			set
			{
				if (String.Equals(nomesDasUnidadesDeNegocio, value) == true)
					return;

				nomesDasUnidadesDeNegocio = value;

				this.NotifyPropertyChanged(PropertyNames.NomesDasUnidadesDeNegocio);
			}
		}
		private string nomesDasUnidadesDeNegocio;

		public string NomesDosCentrosDeCustos
		{
			get { return nomesDosCentrosDeCustos; }
			set
			{
				if (String.Equals(nomesDosCentrosDeCustos, value) == true)
					return;

				nomesDosCentrosDeCustos = value;

				this.NotifyPropertyChanged(PropertyNames.NomesDosCentrosDeCustos);
			}
		}
		private string nomesDosCentrosDeCustos;

		/// <summary>
		/// Object.Equals falls back to reference equality for List. Assigning a new list with
		/// identical items still notifies. Adding or removing columns in the current list, or
		/// toggling a column's Visivel, raises nothing through this property.
		/// </summary>
		public List<Coluna> Colunas
		{
			get { return colunas; }
			set
			{
				if (Object.Equals(colunas, value) == true)
					return;

				colunas = value;

				this.NotifyPropertyChanged(PropertyNames.Colunas);
			}
		}
		private List<Coluna> colunas;

		/// <summary>
		/// Calcula's results do not depend on row order, because headings are found by description
		/// and detail rows by Grupo. The order only decides the order in which rows are visited.
		/// </summary>
		public List<Verba> Verbas
		{
			get { return verbas; }
			set
			{
				if (Object.Equals(verbas, value) == true)
					return;

				verbas = value;

				this.NotifyPropertyChanged(PropertyNames.Verbas);
			}
		}
		private List<Verba> verbas;

		#endregion

		#region [ SUBCLASSES ]
		/// <summary>
		/// Columns are matched to the twelve month fields by their position in Colunas, not by Mes
		/// or Ano.
		/// </summary>
		public class Coluna
		{
			/// <summary>
			/// Coluna and Subcoluna use plain auto-properties, so unlike the DTOBase members their
			/// changes raise no notification.
			/// </summary>
			public int Mes { get; set; }
			public int Ano { get; set; }
			/// <summary>
			/// This defaults to true, so a column created without setting Visivel counts in both
			/// totals. Setting it to false drops that month from ValorOrcadoTotal and
			/// ValorRealizadoTotal on the next Calcula. The monthly differences and percentages for
			/// that month are still filled.
			/// </summary>
			public bool Visivel { get; set; } = true;
			public List<Subcoluna> Subcolunas { get; set; }
		}

		public class Subcoluna
		{
			public string Cabecalho { get; set; }
		}

		/// <summary>
		/// This is one report row: an account, a heading, or a derived line. Heading and derived
		/// rows have a null Grupo, while detail rows name their heading's description in Grupo.
		/// </summary>
		public class Verba : DTOBase
		{
			#region [ MEMBROS ]

			/// <summary>
			/// Grupo must match a heading's DescricaoDaConta exactly, with the same case and
			/// accents, because Calcula groups rows with default ordinal string keys. An empty
			/// string is still a non-null Grupo, so it makes the row a detail row.
			/// </summary>
			public string Grupo
			{
				get { return grupo; }
				set
				{
					if (String.Equals(grupo, value) == true)
						return;

					grupo = value;

					this.NotifyPropertyChanged(PropertyNames.Grupo);
				}
			}
			private string grupo;

			/// <summary>
			/// Calcula totals any nonzero IdConta directly, negative values included.
			/// RemoveVerbasZeradas only considers positive values. Zero marks a heading or result
			/// line, whose totals Calcula sets only for the fixed descriptions it knows.
			/// </summary>
			public int IdConta
			{
				get { return idConta; }
				set
				{
					if (idConta == value)
						return;

					idConta = value;

					this.NotifyPropertyChanged(PropertyNames.IdConta);
				}
			}
			private int idConta;

			public bool IsContaAtiva
			{
				get { return isContaAtiva; }
				set
				{
					if (isContaAtiva == value)
						return;

					isContaAtiva = value;

					this.NotifyPropertyChanged(PropertyNames.IsContaAtiva);
				}
			}
			private bool isContaAtiva;

			/// <summary>
			/// For rows with a null Grupo this is the dictionary key in Calcula. It must be
			/// non-null and unique among those rows, since ToDictionary throws on a null key or a
			/// repeated key. The fixed headings are then matched against it by exact text.
			/// </summary>
			public string DescricaoDaConta
			{
				get { return descricaoDaConta; }
				set
				{
					if (String.Equals(descricaoDaConta, value) == true)
						return;

					descricaoDaConta = value;

					this.NotifyPropertyChanged(PropertyNames.DescricaoDaConta);
				}
			}
			private string descricaoDaConta;

			/// <summary>
			/// ValorOrcado01 to 12 pair by number with Colunas positions 0 to 11. For account rows
			/// they are inputs. For summed headings Calcula overwrites them with the sums of the
			/// detail rows. For derived result lines Calcula leaves them untouched.
			/// </summary>
			public decimal ValorOrcado01
			{
				get { return valorOrcado01; }
				set
				{
					// Decimal.Equals compares numeric value, so 1.0 and 1.00 count as equal. A
					// change of scale alone neither stores the new value nor notifies.
					if (Decimal.Equals(valorOrcado01, value) == true)
						return;

					valorOrcado01 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado01);
				}
			}
			private decimal valorOrcado01;

			public decimal ValorOrcado02
			{
				get { return valorOrcado02; }
				set
				{
					if (Decimal.Equals(valorOrcado02, value) == true)
						return;

					valorOrcado02 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado02);
				}
			}
			private decimal valorOrcado02;

			public decimal ValorOrcado03
			{
				get { return valorOrcado03; }
				set
				{
					if (Decimal.Equals(valorOrcado03, value) == true)
						return;

					valorOrcado03 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado03);
				}
			}
			private decimal valorOrcado03;

			public decimal ValorOrcado04
			{
				get { return valorOrcado04; }
				set
				{
					if (Decimal.Equals(valorOrcado04, value) == true)
						return;

					valorOrcado04 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado04);
				}
			}
			private decimal valorOrcado04;

			public decimal ValorOrcado05
			{
				get { return valorOrcado05; }
				set
				{
					if (Decimal.Equals(valorOrcado05, value) == true)
						return;

					valorOrcado05 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado05);
				}
			}
			private decimal valorOrcado05;

			public decimal ValorOrcado06
			{
				get { return valorOrcado06; }
				set
				{
					if (Decimal.Equals(valorOrcado06, value) == true)
						return;

					valorOrcado06 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado06);
				}
			}
			private decimal valorOrcado06;

			public decimal ValorOrcado07
			{
				get { return valorOrcado07; }
				set
				{
					if (Decimal.Equals(valorOrcado07, value) == true)
						return;

					valorOrcado07 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado07);
				}
			}
			private decimal valorOrcado07;

			public decimal ValorOrcado08
			{
				get { return valorOrcado08; }
				set
				{
					if (Decimal.Equals(valorOrcado08, value) == true)
						return;

					valorOrcado08 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado08);
				}
			}
			private decimal valorOrcado08;

			public decimal ValorOrcado09
			{
				get { return valorOrcado09; }
				set
				{
					if (Decimal.Equals(valorOrcado09, value) == true)
						return;

					valorOrcado09 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado09);
				}
			}
			private decimal valorOrcado09;

			public decimal ValorOrcado10
			{
				get { return valorOrcado10; }
				set
				{
					if (Decimal.Equals(valorOrcado10, value) == true)
						return;

					valorOrcado10 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado10);
				}
			}
			private decimal valorOrcado10;

			public decimal ValorOrcado11
			{
				get { return valorOrcado11; }
				set
				{
					if (Decimal.Equals(valorOrcado11, value) == true)
						return;

					valorOrcado11 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado11);
				}
			}
			private decimal valorOrcado11;

			public decimal ValorOrcado12
			{
				get { return valorOrcado12; }
				set
				{
					if (Decimal.Equals(valorOrcado12, value) == true)
						return;

					valorOrcado12 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcado12);
				}
			}
			private decimal valorOrcado12;

			/// <summary>
			/// This holds the sum of the visible months only, written by calculaTotalOrcadoDaVerba.
			/// For a row with IdConta 0 whose description is not one of the fixed headings, Calcula
			/// never writes it, so it keeps whatever value it was given.
			/// </summary>
			public decimal ValorOrcadoTotal
			{
				get { return valorOrcadoTotal; }
				set
				{
					if (Decimal.Equals(valorOrcadoTotal, value) == true)
						return;

					valorOrcadoTotal = value;

					this.NotifyPropertyChanged(PropertyNames.ValorOrcadoTotal);
				}
			}
			private decimal valorOrcadoTotal;

			/// <summary>
			/// For result lines such as RECEITA LÍQUIDA, these actual months are overwritten on
			/// each Calcula from other rows whenever all the rows that feed them are present.
			/// Values a caller sets on those rows therefore do not survive the call.
			/// </summary>
			public decimal ValorRealizado01
			{
				get { return valorRealizado01; }
				set
				{
					if (Decimal.Equals(valorRealizado01, value) == true)
						return;

					valorRealizado01 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado01);
				}
			}
			private decimal valorRealizado01;

			public decimal ValorRealizado02
			{
				get { return valorRealizado02; }
				set
				{
					if (Decimal.Equals(valorRealizado02, value) == true)
						return;

					valorRealizado02 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado02);
				}
			}
			private decimal valorRealizado02;

			public decimal ValorRealizado03
			{
				get { return valorRealizado03; }
				set
				{
					if (Decimal.Equals(valorRealizado03, value) == true)
						return;

					valorRealizado03 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado03);
				}
			}
			private decimal valorRealizado03;

			public decimal ValorRealizado04
			{
				get { return valorRealizado04; }
				set
				{
					if (Decimal.Equals(valorRealizado04, value) == true)
						return;

					valorRealizado04 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado04);
				}
			}
			private decimal valorRealizado04;

			public decimal ValorRealizado05
			{
				get { return valorRealizado05; }
				set
				{
					if (Decimal.Equals(valorRealizado05, value) == true)
						return;

					valorRealizado05 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado05);
				}
			}
			private decimal valorRealizado05;

			public decimal ValorRealizado06
			{
				get { return valorRealizado06; }
				set
				{
					if (Decimal.Equals(valorRealizado06, value) == true)
						return;

					valorRealizado06 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado06);
				}
			}
			private decimal valorRealizado06;

			public decimal ValorRealizado07
			{
				get { return valorRealizado07; }
				set
				{
					if (Decimal.Equals(valorRealizado07, value) == true)
						return;

					valorRealizado07 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado07);
				}
			}
			private decimal valorRealizado07;

			public decimal ValorRealizado08
			{
				get { return valorRealizado08; }
				set
				{
					if (Decimal.Equals(valorRealizado08, value) == true)
						return;

					valorRealizado08 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado08);
				}
			}
			private decimal valorRealizado08;

			public decimal ValorRealizado09
			{
				get { return valorRealizado09; }
				set
				{
					if (Decimal.Equals(valorRealizado09, value) == true)
						return;

					valorRealizado09 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado09);
				}
			}
			private decimal valorRealizado09;

			public decimal ValorRealizado10
			{
				get { return valorRealizado10; }
				set
				{
					if (Decimal.Equals(valorRealizado10, value) == true)
						return;

					valorRealizado10 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado10);
				}
			}
			private decimal valorRealizado10;

			public decimal ValorRealizado11
			{
				get { return valorRealizado11; }
				set
				{
					if (Decimal.Equals(valorRealizado11, value) == true)
						return;

					valorRealizado11 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado11);
				}
			}
			private decimal valorRealizado11;

			public decimal ValorRealizado12
			{
				get { return valorRealizado12; }
				set
				{
					if (Decimal.Equals(valorRealizado12, value) == true)
						return;

					valorRealizado12 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizado12);
				}
			}
			private decimal valorRealizado12;

			/// <summary>
			/// This follows the same visible-month rule as ValorOrcadoTotal. RemoveVerbasZeradas
			/// drops an account row only when this total and the budget total are both zero.
			/// </summary>
			public decimal ValorRealizadoTotal
			{
				get { return valorRealizadoTotal; }
				set
				{
					if (Decimal.Equals(valorRealizadoTotal, value) == true)
						return;

					valorRealizadoTotal = value;

					this.NotifyPropertyChanged(PropertyNames.ValorRealizadoTotal);
				}
			}
			private decimal valorRealizadoTotal;

			/// <summary>
			/// The sign depends on the row. Positive means actual above budget for the revenue and
			/// result rows named in Calcula and their detail rows. For every other row, positive
			/// means actual below budget.
			/// </summary>
			public decimal ValorDiferenca01
			{
				get { return valorDiferenca01; }
				set
				{
					if (Decimal.Equals(valorDiferenca01, value) == true)
						return;

					valorDiferenca01 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca01);
				}
			}
			private decimal valorDiferenca01;

			public decimal ValorDiferenca02
			{
				get { return valorDiferenca02; }
				set
				{
					if (Decimal.Equals(valorDiferenca02, value) == true)
						return;

					valorDiferenca02 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca02);
				}
			}
			private decimal valorDiferenca02;

			public decimal ValorDiferenca03
			{
				get { return valorDiferenca03; }
				set
				{
					if (Decimal.Equals(valorDiferenca03, value) == true)
						return;

					valorDiferenca03 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca03);
				}
			}
			private decimal valorDiferenca03;

			public decimal ValorDiferenca04
			{
				get { return valorDiferenca04; }
				set
				{
					if (Decimal.Equals(valorDiferenca04, value) == true)
						return;

					valorDiferenca04 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca04);
				}
			}
			private decimal valorDiferenca04;

			public decimal ValorDiferenca05
			{
				get { return valorDiferenca05; }
				set
				{
					if (Decimal.Equals(valorDiferenca05, value) == true)
						return;

					valorDiferenca05 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca05);
				}
			}
			private decimal valorDiferenca05;

			public decimal ValorDiferenca06
			{
				get { return valorDiferenca06; }
				set
				{
					if (Decimal.Equals(valorDiferenca06, value) == true)
						return;

					valorDiferenca06 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca06);
				}
			}
			private decimal valorDiferenca06;

			public decimal ValorDiferenca07
			{
				get { return valorDiferenca07; }
				set
				{
					if (Decimal.Equals(valorDiferenca07, value) == true)
						return;

					valorDiferenca07 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca07);
				}
			}
			private decimal valorDiferenca07;

			public decimal ValorDiferenca08
			{
				get { return valorDiferenca08; }
				set
				{
					if (Decimal.Equals(valorDiferenca08, value) == true)
						return;

					valorDiferenca08 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca08);
				}
			}
			private decimal valorDiferenca08;

			public decimal ValorDiferenca09
			{
				get { return valorDiferenca09; }
				set
				{
					if (Decimal.Equals(valorDiferenca09, value) == true)
						return;

					valorDiferenca09 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca09);
				}
			}
			private decimal valorDiferenca09;

			public decimal ValorDiferenca10
			{
				get { return valorDiferenca10; }
				set
				{
					if (Decimal.Equals(valorDiferenca10, value) == true)
						return;

					valorDiferenca10 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca10);
				}
			}
			private decimal valorDiferenca10;

			public decimal ValorDiferenca11
			{
				get { return valorDiferenca11; }
				set
				{
					if (Decimal.Equals(valorDiferenca11, value) == true)
						return;

					valorDiferenca11 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca11);
				}
			}
			private decimal valorDiferenca11;

			public decimal ValorDiferenca12
			{
				get { return valorDiferenca12; }
				set
				{
					if (Decimal.Equals(valorDiferenca12, value) == true)
						return;

					valorDiferenca12 = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferenca12);
				}
			}
			private decimal valorDiferenca12;

			/// <summary>
			/// This is taken from the two totals, so it covers only the visible months. The twelve
			/// monthly differences are filled for every month, whether its column is visible or
			/// not.
			/// </summary>
			public decimal ValorDiferencaTotal
			{
				get { return valorDiferencaTotal; }
				set
				{
					if (Decimal.Equals(valorDiferencaTotal, value) == true)
						return;

					valorDiferencaTotal = value;

					this.NotifyPropertyChanged(PropertyNames.ValorDiferencaTotal);
				}
			}
			private decimal valorDiferencaTotal;

			/// <summary>
			/// This is the month's actual as a percentage of its budget, rounded to two places. It
			/// is 0 or 100 when that month's budget is zero, as worked out in the last loop of
			/// Calcula.
			/// </summary>
			public decimal PercentagemRealizada01
			{
				get { return percentagemRealizada01; }
				set
				{
					if (Decimal.Equals(percentagemRealizada01, value) == true)
						return;

					percentagemRealizada01 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada01);
				}
			}
			private decimal percentagemRealizada01;

			public decimal PercentagemRealizada02
			{
				get { return percentagemRealizada02; }
				set
				{
					if (Decimal.Equals(percentagemRealizada02, value) == true)
						return;

					percentagemRealizada02 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada02);
				}
			}
			private decimal percentagemRealizada02;

			public decimal PercentagemRealizada03
			{
				get { return percentagemRealizada03; }
				set
				{
					if (Decimal.Equals(percentagemRealizada03, value) == true)
						return;

					percentagemRealizada03 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada03);
				}
			}
			private decimal percentagemRealizada03;

			public decimal PercentagemRealizada04
			{
				get { return percentagemRealizada04; }
				set
				{
					if (Decimal.Equals(percentagemRealizada04, value) == true)
						return;

					percentagemRealizada04 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada04);
				}
			}
			private decimal percentagemRealizada04;

			public decimal PercentagemRealizada05
			{
				get { return percentagemRealizada05; }
				set
				{
					if (Decimal.Equals(percentagemRealizada05, value) == true)
						return;

					percentagemRealizada05 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada05);
				}
			}
			private decimal percentagemRealizada05;

			public decimal PercentagemRealizada06
			{
				get { return percentagemRealizada06; }
				set
				{
					if (Decimal.Equals(percentagemRealizada06, value) == true)
						return;

					percentagemRealizada06 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada06);
				}
			}
			private decimal percentagemRealizada06;

			public decimal PercentagemRealizada07
			{
				get { return percentagemRealizada07; }
				set
				{
					if (Decimal.Equals(percentagemRealizada07, value) == true)
						return;

					percentagemRealizada07 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada07);
				}
			}
			private decimal percentagemRealizada07;

			public decimal PercentagemRealizada08
			{
				get { return percentagemRealizada08; }
				set
				{
					if (Decimal.Equals(percentagemRealizada08, value) == true)
						return;

					percentagemRealizada08 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada08);
				}
			}
			private decimal percentagemRealizada08;

			public decimal PercentagemRealizada09
			{
				get { return percentagemRealizada09; }
				set
				{
					if (Decimal.Equals(percentagemRealizada09, value) == true)
						return;

					percentagemRealizada09 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada09);
				}
			}
			private decimal percentagemRealizada09;

			public decimal PercentagemRealizada10
			{
				get { return percentagemRealizada10; }
				set
				{
					if (Decimal.Equals(percentagemRealizada10, value) == true)
						return;

					percentagemRealizada10 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada10);
				}
			}
			private decimal percentagemRealizada10;

			public decimal PercentagemRealizada11
			{
				get { return percentagemRealizada11; }
				set
				{
					if (Decimal.Equals(percentagemRealizada11, value) == true)
						return;

					percentagemRealizada11 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada11);
				}
			}
			private decimal percentagemRealizada11;

			public decimal PercentagemRealizada12
			{
				get { return percentagemRealizada12; }
				set
				{
					if (Decimal.Equals(percentagemRealizada12, value) == true)
						return;

					percentagemRealizada12 = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizada12);
				}
			}
			private decimal percentagemRealizada12;

			/// <summary>
			/// This uses the visible-month totals, so it is not the average of the monthly
			/// percentages. For example, budgets of 100 and 300 with actuals of 50 and 300 give
			/// monthly values of 50.00 and 100.00, but a total of 350 over 400, which is 87.50.
			/// </summary>
			public decimal PercentagemRealizadaTotal
			{
				get { return percentagemRealizadaTotal; }
				set
				{
					if (Decimal.Equals(percentagemRealizadaTotal, value) == true)
						return;

					percentagemRealizadaTotal = value;

					this.NotifyPropertyChanged(PropertyNames.PercentagemRealizadaTotal);
				}
			}
			private decimal percentagemRealizadaTotal;

			#endregion
		}

		#endregion //[SUBCLASSES]

		#region [ MÉTODOS ]

		/// <summary>
		/// Rows are dropped using their totals, so this gives the intended result only after
		/// Calcula has set ValorOrcadoTotal and ValorRealizadoTotal.
		/// </summary>
		public void RemoveVerbasZeradas()
		{
			// Only rows with a positive IdConta are candidates, so heading and result rows stay
			// even when zero. The matches are collected with ToList first, because removing from
			// Verbas while enumerating the Where query would throw.
			List<Verba> verbasAApagar = this.Verbas.Where(v => v.IdConta > 0 && v.ValorOrcadoTotal == 0 && v.ValorRealizadoTotal == 0).ToList();

			// Because the totals count only visible months, a row can be removed while it still
			// holds nonzero hidden months or months that cancel out. For example, a budget of 100
			// in month 01 and -100 in month 02, with zero actuals, makes both totals 0, so the row
			// goes. Heading sums already written by Calcula keep those amounts until Calcula runs
			// again.
			foreach (Verba verba in verbasAApagar)
			{
				// List.Remove drops the first element that Equals the row and shifts later rows
				// down. The list keeps its order, minus the removed rows.
				this.Verbas.Remove(verba);
			}
		}

		/// <summary>
		/// This method fills, in order, the account totals, the heading sums, the derived result
		/// lines, the differences, and the percentages. Each later step reads values written by an
		/// earlier one. Verbas and Colunas must not be null.
		/// </summary>
		public void Calcula()
		{
			// Only the difference and percentage loops at the end read these account totals. The
			// heading sums below read monthly values, not totals. A row with a nonzero IdConta and
			// a null Grupo is totalled here, and it is totalled again below if its description is
			// one of the fixed headings.
			foreach (Verba verba in Verbas)
			{
				// Rows with IdConta 0 are headings or result lines. Their totals are computed
				// after their months are summed or derived further down.
				if (verba.IdConta != 0)//verba
				{
					// calculaTotalOrcadoDaVerba reads Colunas.Count. A null Colunas therefore
					// throws NullReferenceException here on the first account row, before any
					// heading is touched.
					calculaTotalOrcadoDaVerba(verba);
					calculaTotalRealizadoDaVerba(verba);
				}
			}

			// Only rows with a null Grupo go into this dictionary, keyed by DescricaoDaConta. Two
			// such rows with the same description make ToDictionary throw ArgumentException, so
			// each heading and result line must appear only once.
			Dictionary<string, Verba> verbasEGrupos = Verbas.Where(d => d.Grupo == null).ToDictionary(d => d.DescricaoDaConta);
			// Detail rows are grouped by the Grupo text, which must match the DescricaoDaConta of
			// their heading row. Indexing an ILookup with a key it lacks returns an empty
			// sequence, so a heading with no detail rows sums to zero instead of failing.
			ILookup<string, Verba> gruposEVerbas = Verbas.Where(d => d.Grupo != null).ToLookup(d => d.Grupo);

			//RECEITA BRUTA
			if (verbasEGrupos.ContainsKey("RECEITA BRUTA") == true)
			{
				// The heading's own monthly values are replaced, not added to. For example, detail
				// rows with a month 01 budget of 400 and 600 set the heading's ValorOrcado01 to
				// 1000, whatever the heading row carried in.
				Verba receitaBruta = verbasEGrupos["RECEITA BRUTA"];
				// The monthly group sums must be written before the total is taken, because the
				// total reads those monthly values. The same order holds for each heading below.
				calculaTotalOrcadoDoGrupo(receitaBruta, gruposEVerbas[receitaBruta.DescricaoDaConta]);
				// The total reads the sums just written. It therefore reflects visible columns
				// only, even though each monthly sum includes every detail row.
				calculaTotalOrcadoDaVerba(receitaBruta);
				calculaTotalRealizadoDoGrupo(receitaBruta, gruposEVerbas[receitaBruta.DescricaoDaConta]);
				calculaTotalRealizadoDaVerba(receitaBruta);
			}

			//DEDUÇÕES DA RECEITA BRUTA
			if (verbasEGrupos.ContainsKey("DEDUÇÕES DA RECEITA BRUTA") == true)
			{
				// RECEITA LÍQUIDA subtracts this row. A positive deduction lowers net revenue, and
				// a negative deduction raises it.
				Verba deducoesDaReceitaBruta = verbasEGrupos["DEDUÇÕES DA RECEITA BRUTA"];
				calculaTotalOrcadoDoGrupo(deducoesDaReceitaBruta, gruposEVerbas[deducoesDaReceitaBruta.DescricaoDaConta]);
				calculaTotalOrcadoDaVerba(deducoesDaReceitaBruta);
				calculaTotalRealizadoDoGrupo(deducoesDaReceitaBruta, gruposEVerbas[deducoesDaReceitaBruta.DescricaoDaConta]);
				calculaTotalRealizadoDaVerba(deducoesDaReceitaBruta);
			}

			//RECEITA LÍQUIDA
			if (verbasEGrupos.ContainsKey("RECEITA BRUTA") == true &&
				verbasEGrupos.ContainsKey("DEDUÇÕES DA RECEITA BRUTA") == true &&
				verbasEGrupos.ContainsKey("RECEITA LÍQUIDA") == true)
			{
				// The condition guarantees all three rows exist. The gross revenue and deduction
				// rows were summed just above, because their own blocks ran under the same keys.
				// For example, a gross actual of 1000 with deductions of 150 in a month gives 850
				// for that month.
				Verba receitaBruta = verbasEGrupos["RECEITA BRUTA"];
				Verba deducoesDaReceitaBruta = verbasEGrupos["DEDUÇÕES DA RECEITA BRUTA"];
				Verba receitaLiquida = verbasEGrupos["RECEITA LÍQUIDA"];
				// Only the actual months are derived for this result line. Its monthly budget
				// values are left as they were, and the totals below are rebuilt from whatever
				// those values hold.
				receitaLiquida.ValorRealizado01 = receitaBruta.ValorRealizado01 - deducoesDaReceitaBruta.ValorRealizado01;
				receitaLiquida.ValorRealizado02 = receitaBruta.ValorRealizado02 - deducoesDaReceitaBruta.ValorRealizado02;
				receitaLiquida.ValorRealizado03 = receitaBruta.ValorRealizado03 - deducoesDaReceitaBruta.ValorRealizado03;
				receitaLiquida.ValorRealizado04 = receitaBruta.ValorRealizado04 - deducoesDaReceitaBruta.ValorRealizado04;
				receitaLiquida.ValorRealizado05 = receitaBruta.ValorRealizado05 - deducoesDaReceitaBruta.ValorRealizado05;
				receitaLiquida.ValorRealizado06 = receitaBruta.ValorRealizado06 - deducoesDaReceitaBruta.ValorRealizado06;
				receitaLiquida.ValorRealizado07 = receitaBruta.ValorRealizado07 - deducoesDaReceitaBruta.ValorRealizado07;
				receitaLiquida.ValorRealizado08 = receitaBruta.ValorRealizado08 - deducoesDaReceitaBruta.ValorRealizado08;
				receitaLiquida.ValorRealizado09 = receitaBruta.ValorRealizado09 - deducoesDaReceitaBruta.ValorRealizado09;
				receitaLiquida.ValorRealizado10 = receitaBruta.ValorRealizado10 - deducoesDaReceitaBruta.ValorRealizado10;
				receitaLiquida.ValorRealizado11 = receitaBruta.ValorRealizado11 - deducoesDaReceitaBruta.ValorRealizado11;
				receitaLiquida.ValorRealizado12 = receitaBruta.ValorRealizado12 - deducoesDaReceitaBruta.ValorRealizado12;
				calculaTotalOrcadoDaVerba(receitaLiquida);
				calculaTotalRealizadoDaVerba(receitaLiquida);
			}

			//CUSTOS
			Verba custos = null;
			// custos stays null when there is no CUSTOS heading. Each later block that reads it
			// also tests the CUSTOS key, so it is non-null wherever it is used.
			if (verbasEGrupos.ContainsKey("CUSTOS") == true)
			{
				custos = verbasEGrupos["CUSTOS"];
				calculaTotalOrcadoDoGrupo(custos, gruposEVerbas[custos.DescricaoDaConta]);
				calculaTotalOrcadoDaVerba(custos);
				// The cost heading's monthly actuals must be summed here before LUCRO BRUTO and
				// TOTAL DOS CUSTOS E DESPESAS read them below.
				calculaTotalRealizadoDoGrupo(custos, gruposEVerbas[custos.DescricaoDaConta]);
				calculaTotalRealizadoDaVerba(custos);
			}

			//LUCRO BRUTO
			if (verbasEGrupos.ContainsKey("RECEITA LÍQUIDA") == true &&
				verbasEGrupos.ContainsKey("CUSTOS") == true &&
				verbasEGrupos.ContainsKey("LUCRO BRUTO") == true)
			{
				// The RECEITA LÍQUIDA block above runs only if gross revenue and deductions are
				// both present. If it did not run, receitaLiquida's actual months are whatever the
				// row held on entry, and LUCRO BRUTO is derived from those values.
				Verba receitaLiquida = verbasEGrupos["RECEITA LÍQUIDA"];
				Verba lucroBruto = verbasEGrupos["LUCRO BRUTO"];
				// For example, a net revenue of 850 minus costs of 500 in a month gives 350.
				lucroBruto.ValorRealizado01 = receitaLiquida.ValorRealizado01 - custos.ValorRealizado01;
				lucroBruto.ValorRealizado02 = receitaLiquida.ValorRealizado02 - custos.ValorRealizado02;
				lucroBruto.ValorRealizado03 = receitaLiquida.ValorRealizado03 - custos.ValorRealizado03;
				lucroBruto.ValorRealizado04 = receitaLiquida.ValorRealizado04 - custos.ValorRealizado04;
				lucroBruto.ValorRealizado05 = receitaLiquida.ValorRealizado05 - custos.ValorRealizado05;
				lucroBruto.ValorRealizado06 = receitaLiquida.ValorRealizado06 - custos.ValorRealizado06;
				lucroBruto.ValorRealizado07 = receitaLiquida.ValorRealizado07 - custos.ValorRealizado07;
				lucroBruto.ValorRealizado08 = receitaLiquida.ValorRealizado08 - custos.ValorRealizado08;
				lucroBruto.ValorRealizado09 = receitaLiquida.ValorRealizado09 - custos.ValorRealizado09;
				lucroBruto.ValorRealizado10 = receitaLiquida.ValorRealizado10 - custos.ValorRealizado10;
				lucroBruto.ValorRealizado11 = receitaLiquida.ValorRealizado11 - custos.ValorRealizado11;
				lucroBruto.ValorRealizado12 = receitaLiquida.ValorRealizado12 - custos.ValorRealizado12;
				calculaTotalOrcadoDaVerba(lucroBruto);
				calculaTotalRealizadoDaVerba(lucroBruto);
			}

			//DESPESAS
			Verba despesas = null;
			// Like custos, despesas is non-null only where the DESPESAS key has been tested. It
			// must be summed before the two blocks below read its monthly actuals.
			if (verbasEGrupos.ContainsKey("DESPESAS") == true)
			{
				despesas = verbasEGrupos["DESPESAS"];
				calculaTotalOrcadoDoGrupo(despesas, gruposEVerbas[despesas.DescricaoDaConta]);
				calculaTotalOrcadoDaVerba(despesas);
				calculaTotalRealizadoDoGrupo(despesas, gruposEVerbas[despesas.DescricaoDaConta]);
				calculaTotalRealizadoDaVerba(despesas);
			}

			//TOTAL DOS CUSTOS E DESPESAS
			if (verbasEGrupos.ContainsKey("CUSTOS") == true &&
				verbasEGrupos.ContainsKey("DESPESAS") == true &&
				verbasEGrupos.ContainsKey("TOTAL DOS CUSTOS E DESPESAS") == true)
			{
				// This line adds costs and expenses rather than subtracting them. For example, 500
				// plus 200 gives 700. This line does not feed RESULTADO OPERACIONAL, which
				// subtracts DESPESAS alone from LUCRO BRUTO.
				Verba totalDosCustosEDespesas = verbasEGrupos["TOTAL DOS CUSTOS E DESPESAS"];
				totalDosCustosEDespesas.ValorRealizado01 = custos.ValorRealizado01 + despesas.ValorRealizado01;
				totalDosCustosEDespesas.ValorRealizado02 = custos.ValorRealizado02 + despesas.ValorRealizado02;
				totalDosCustosEDespesas.ValorRealizado03 = custos.ValorRealizado03 + despesas.ValorRealizado03;
				totalDosCustosEDespesas.ValorRealizado04 = custos.ValorRealizado04 + despesas.ValorRealizado04;
				totalDosCustosEDespesas.ValorRealizado05 = custos.ValorRealizado05 + despesas.ValorRealizado05;
				totalDosCustosEDespesas.ValorRealizado06 = custos.ValorRealizado06 + despesas.ValorRealizado06;
				totalDosCustosEDespesas.ValorRealizado07 = custos.ValorRealizado07 + despesas.ValorRealizado07;
				totalDosCustosEDespesas.ValorRealizado08 = custos.ValorRealizado08 + despesas.ValorRealizado08;
				totalDosCustosEDespesas.ValorRealizado09 = custos.ValorRealizado09 + despesas.ValorRealizado09;
				totalDosCustosEDespesas.ValorRealizado10 = custos.ValorRealizado10 + despesas.ValorRealizado10;
				totalDosCustosEDespesas.ValorRealizado11 = custos.ValorRealizado11 + despesas.ValorRealizado11;
				totalDosCustosEDespesas.ValorRealizado12 = custos.ValorRealizado12 + despesas.ValorRealizado12;
				calculaTotalOrcadoDaVerba(totalDosCustosEDespesas);
				calculaTotalRealizadoDaVerba(totalDosCustosEDespesas);
			}

			//RESULTADO OPERACIONAL
			if (verbasEGrupos.ContainsKey("LUCRO BRUTO") == true &&
				verbasEGrupos.ContainsKey("DESPESAS") == true &&
				verbasEGrupos.ContainsKey("RESULTADO OPERACIONAL") == true)
			{
				// If the LUCRO BRUTO block did not run because RECEITA LÍQUIDA or CUSTOS is
				// absent, lucroBruto keeps its entry values and is used as it stands. For example,
				// 350 minus 200 gives 150.
				Verba resultadoOperacional = verbasEGrupos["RESULTADO OPERACIONAL"];
				Verba lucroBruto = verbasEGrupos["LUCRO BRUTO"];
				resultadoOperacional.ValorRealizado01 = lucroBruto.ValorRealizado01 - despesas.ValorRealizado01;
				resultadoOperacional.ValorRealizado02 = lucroBruto.ValorRealizado02 - despesas.ValorRealizado02;
				resultadoOperacional.ValorRealizado03 = lucroBruto.ValorRealizado03 - despesas.ValorRealizado03;
				resultadoOperacional.ValorRealizado04 = lucroBruto.ValorRealizado04 - despesas.ValorRealizado04;
				resultadoOperacional.ValorRealizado05 = lucroBruto.ValorRealizado05 - despesas.ValorRealizado05;
				resultadoOperacional.ValorRealizado06 = lucroBruto.ValorRealizado06 - despesas.ValorRealizado06;
				resultadoOperacional.ValorRealizado07 = lucroBruto.ValorRealizado07 - despesas.ValorRealizado07;
				resultadoOperacional.ValorRealizado08 = lucroBruto.ValorRealizado08 - despesas.ValorRealizado08;
				resultadoOperacional.ValorRealizado09 = lucroBruto.ValorRealizado09 - despesas.ValorRealizado09;
				resultadoOperacional.ValorRealizado10 = lucroBruto.ValorRealizado10 - despesas.ValorRealizado10;
				resultadoOperacional.ValorRealizado11 = lucroBruto.ValorRealizado11 - despesas.ValorRealizado11;
				resultadoOperacional.ValorRealizado12 = lucroBruto.ValorRealizado12 - despesas.ValorRealizado12;
				calculaTotalOrcadoDaVerba(resultadoOperacional);
				calculaTotalRealizadoDaVerba(resultadoOperacional);
			}

			//RECEITAS NÃO OPERACIONAIS
			if (verbasEGrupos.ContainsKey("RECEITAS NÃO OPERACIONAIS") == true)
			{
				// This heading is summed from its detail rows like the others, and it enters
				// RESULTADO with a plus sign.
				Verba receitasNaoOperacionais = verbasEGrupos["RECEITAS NÃO OPERACIONAIS"];
				calculaTotalOrcadoDoGrupo(receitasNaoOperacionais, gruposEVerbas[receitasNaoOperacionais.DescricaoDaConta]);
				calculaTotalOrcadoDaVerba(receitasNaoOperacionais);
				calculaTotalRealizadoDoGrupo(receitasNaoOperacionais, gruposEVerbas[receitasNaoOperacionais.DescricaoDaConta]);
				calculaTotalRealizadoDaVerba(receitasNaoOperacionais);
			}

			//DESPESAS NÃO OPERACIONAIS
			if (verbasEGrupos.ContainsKey("DESPESAS NÃO OPERACIONAIS") == true)
			{
				// This heading is summed from its detail rows like the others, and it enters
				// RESULTADO with a minus sign.
				Verba despesasNaoOperacionais = verbasEGrupos["DESPESAS NÃO OPERACIONAIS"];
				calculaTotalOrcadoDoGrupo(despesasNaoOperacionais, gruposEVerbas[despesasNaoOperacionais.DescricaoDaConta]);
				calculaTotalOrcadoDaVerba(despesasNaoOperacionais);
				calculaTotalRealizadoDoGrupo(despesasNaoOperacionais, gruposEVerbas[despesasNaoOperacionais.DescricaoDaConta]);
				calculaTotalRealizadoDaVerba(despesasNaoOperacionais);
			}
			//RESULTADO
			if (verbasEGrupos.ContainsKey("RESULTADO OPERACIONAL") == true &&
				verbasEGrupos.ContainsKey("RECEITAS NÃO OPERACIONAIS") == true &&
				verbasEGrupos.ContainsKey("DESPESAS NÃO OPERACIONAIS") == true &&
				verbasEGrupos.ContainsKey("RESULTADO") == true)
			{
				// resultadoOperacional holds the values from its own block, or its entry values if
				// that block did not run. For example, 150 plus 30 minus 20 gives 160.
				Verba resultado = verbasEGrupos["RESULTADO"];
				Verba resultadoOperacional = verbasEGrupos["RESULTADO OPERACIONAL"];
				Verba receitasNaoOperacionais = verbasEGrupos["RECEITAS NÃO OPERACIONAIS"];
				Verba despesasNaoOperacionais = verbasEGrupos["DESPESAS NÃO OPERACIONAIS"];
				resultado.ValorRealizado01 = resultadoOperacional.ValorRealizado01 + receitasNaoOperacionais.ValorRealizado01 - despesasNaoOperacionais.ValorRealizado01;
				resultado.ValorRealizado02 = resultadoOperacional.ValorRealizado02 + receitasNaoOperacionais.ValorRealizado02 - despesasNaoOperacionais.ValorRealizado02;
				resultado.ValorRealizado03 = resultadoOperacional.ValorRealizado03 + receitasNaoOperacionais.ValorRealizado03 - despesasNaoOperacionais.ValorRealizado03;
				resultado.ValorRealizado04 = resultadoOperacional.ValorRealizado04 + receitasNaoOperacionais.ValorRealizado04 - despesasNaoOperacionais.ValorRealizado04;
				resultado.ValorRealizado05 = resultadoOperacional.ValorRealizado05 + receitasNaoOperacionais.ValorRealizado05 - despesasNaoOperacionais.ValorRealizado05;
				resultado.ValorRealizado06 = resultadoOperacional.ValorRealizado06 + receitasNaoOperacionais.ValorRealizado06 - despesasNaoOperacionais.ValorRealizado06;
				resultado.ValorRealizado07 = resultadoOperacional.ValorRealizado07 + receitasNaoOperacionais.ValorRealizado07 - despesasNaoOperacionais.ValorRealizado07;
				resultado.ValorRealizado08 = resultadoOperacional.ValorRealizado08 + receitasNaoOperacionais.ValorRealizado08 - despesasNaoOperacionais.ValorRealizado08;
				resultado.ValorRealizado09 = resultadoOperacional.ValorRealizado09 + receitasNaoOperacionais.ValorRealizado09 - despesasNaoOperacionais.ValorRealizado09;
				resultado.ValorRealizado10 = resultadoOperacional.ValorRealizado10 + receitasNaoOperacionais.ValorRealizado10 - despesasNaoOperacionais.ValorRealizado10;
				resultado.ValorRealizado11 = resultadoOperacional.ValorRealizado11 + receitasNaoOperacionais.ValorRealizado11 - despesasNaoOperacionais.ValorRealizado11;
				resultado.ValorRealizado12 = resultadoOperacional.ValorRealizado12 + receitasNaoOperacionais.ValorRealizado12 - despesasNaoOperacionais.ValorRealizado12;
				calculaTotalOrcadoDaVerba(resultado);
				calculaTotalRealizadoDaVerba(resultado);
			}

			// These are the rows whose differences count actual above budget as positive. A
			// name matches either as the row's own description or as its Grupo.
			List<string> grupoOuVerbasPositivos = new List<string> { "RECEITA BRUTA", "RECEITA LÍQUIDA", "RECEITAS NÃO OPERACIONAIS", "LUCRO BRUTO", "RESULTADO OPERACIONAL", "RESULTADO" };

			// This loop covers every row, including headings outside the fixed set and rows whose
			// totals Calcula never set, and it uses whatever totals they hold. DEDUÇÕES DA RECEITA
			// BRUTA, CUSTOS, DESPESAS, DESPESAS NÃO OPERACIONAIS and TOTAL DOS CUSTOS E DESPESAS
			// are not in the list, so they and their detail rows take budget minus actual.
			foreach (Verba v in Verbas)
			{
				// Only the rows of grupoOuVerbasPositivos and their detail rows take actual minus
				// budget, in each month and in the total, so the total is the sum of the months'
				// differences. Every other row takes budget minus actual. For example, a cost with
				// budget 1000 and actual 1200 gives -200, while revenue with budget 1000 and actual
				// 1200 gives +200. List.Contains accepts a null Grupo and simply returns false.
				bool positiva = grupoOuVerbasPositivos.Contains(v.Grupo) || grupoOuVerbasPositivos.Contains(v.DescricaoDaConta);
				// All twelve months are filled whatever their Visivel flag, so a hidden month
				// still gets a difference.
				v.ValorDiferenca01 = positiva ? v.ValorRealizado01 - v.ValorOrcado01 : v.ValorOrcado01 - v.ValorRealizado01;
				v.ValorDiferenca02 = positiva ? v.ValorRealizado02 - v.ValorOrcado02 : v.ValorOrcado02 - v.ValorRealizado02;
				v.ValorDiferenca03 = positiva ? v.ValorRealizado03 - v.ValorOrcado03 : v.ValorOrcado03 - v.ValorRealizado03;
				v.ValorDiferenca04 = positiva ? v.ValorRealizado04 - v.ValorOrcado04 : v.ValorOrcado04 - v.ValorRealizado04;
				v.ValorDiferenca05 = positiva ? v.ValorRealizado05 - v.ValorOrcado05 : v.ValorOrcado05 - v.ValorRealizado05;
				v.ValorDiferenca06 = positiva ? v.ValorRealizado06 - v.ValorOrcado06 : v.ValorOrcado06 - v.ValorRealizado06;
				v.ValorDiferenca07 = positiva ? v.ValorRealizado07 - v.ValorOrcado07 : v.ValorOrcado07 - v.ValorRealizado07;
				v.ValorDiferenca08 = positiva ? v.ValorRealizado08 - v.ValorOrcado08 : v.ValorOrcado08 - v.ValorRealizado08;
				v.ValorDiferenca09 = positiva ? v.ValorRealizado09 - v.ValorOrcado09 : v.ValorOrcado09 - v.ValorRealizado09;
				v.ValorDiferenca10 = positiva ? v.ValorRealizado10 - v.ValorOrcado10 : v.ValorOrcado10 - v.ValorRealizado10;
				v.ValorDiferenca11 = positiva ? v.ValorRealizado11 - v.ValorOrcado11 : v.ValorOrcado11 - v.ValorRealizado11;
				v.ValorDiferenca12 = positiva ? v.ValorRealizado12 - v.ValorOrcado12 : v.ValorOrcado12 - v.ValorRealizado12;

				// For example, on a revenue row with visible months 01 and 03, differences of 50
				// and -20 give a total of 30. A hidden month's difference is left out, because the
				// totals exclude it.
				v.ValorDiferencaTotal = positiva ? v.ValorRealizadoTotal - v.ValorOrcadoTotal : v.ValorOrcadoTotal - v.ValorRealizadoTotal;
			}
			// This runs after every total has been set above, because the total percentage reads
			// ValorOrcadoTotal and ValorRealizadoTotal.
			foreach (Verba verba in Verbas)
			{
				// When the budget is zero there is no ratio to take, so the result is 0 if the
				// actual is also zero and 100 otherwise. Otherwise the result is actual over
				// budget as a percentage, rounded to two places. For example, an actual of 1500
				// against a budget of 1200 gives 125.00. Math.Round on decimal uses banker's
				// rounding at the midpoint, so 12.345 becomes 12.34.
				verba.PercentagemRealizada01 = (verba.ValorOrcado01 == 0 ? (verba.ValorRealizado01 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado01 / verba.ValorOrcado01) * 100, 2));
				// Negative values divide like any others. A budget of -200 against an actual of
				// -100 gives 50.00, and a budget of 200 against an actual of -50 gives -25.00.
				// When the budget is zero, any nonzero actual gives 100, negative actuals
				// included.
				verba.PercentagemRealizada02 = (verba.ValorOrcado02 == 0 ? (verba.ValorRealizado02 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado02 / verba.ValorOrcado02) * 100, 2));
				verba.PercentagemRealizada03 = (verba.ValorOrcado03 == 0 ? (verba.ValorRealizado03 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado03 / verba.ValorOrcado03) * 100, 2));
				verba.PercentagemRealizada04 = (verba.ValorOrcado04 == 0 ? (verba.ValorRealizado04 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado04 / verba.ValorOrcado04) * 100, 2));
				verba.PercentagemRealizada05 = (verba.ValorOrcado05 == 0 ? (verba.ValorRealizado05 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado05 / verba.ValorOrcado05) * 100, 2));
				verba.PercentagemRealizada06 = (verba.ValorOrcado06 == 0 ? (verba.ValorRealizado06 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado06 / verba.ValorOrcado06) * 100, 2));
				verba.PercentagemRealizada07 = (verba.ValorOrcado07 == 0 ? (verba.ValorRealizado07 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado07 / verba.ValorOrcado07) * 100, 2));
				verba.PercentagemRealizada08 = (verba.ValorOrcado08 == 0 ? (verba.ValorRealizado08 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado08 / verba.ValorOrcado08) * 100, 2));
				verba.PercentagemRealizada09 = (verba.ValorOrcado09 == 0 ? (verba.ValorRealizado09 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado09 / verba.ValorOrcado09) * 100, 2));
				verba.PercentagemRealizada10 = (verba.ValorOrcado10 == 0 ? (verba.ValorRealizado10 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado10 / verba.ValorOrcado10) * 100, 2));
				verba.PercentagemRealizada11 = (verba.ValorOrcado11 == 0 ? (verba.ValorRealizado11 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado11 / verba.ValorOrcado11) * 100, 2));
				verba.PercentagemRealizada12 = (verba.ValorOrcado12 == 0 ? (verba.ValorRealizado12 == 0 ? 0 : 100) : Math.Round((verba.ValorRealizado12 / verba.ValorOrcado12) * 100, 2));
				// If actual over budget times 100 exceeds the decimal range, as with a tiny budget
				// and a huge actual, decimal arithmetic throws OverflowException. Rows after that
				// one then keep their earlier percentages.
				verba.PercentagemRealizadaTotal = (verba.ValorOrcadoTotal == 0 ? (verba.ValorRealizadoTotal == 0 ? 0 : 100) : Math.Round((verba.ValorRealizadoTotal / verba.ValorOrcadoTotal) * 100, 2));
			}
		}

		/// <summary>
		/// The total counts a month only when the column at the same position exists and is
		/// visible. Position 0 pairs with month 01 and position 11 with month 12. Columns past the
		/// end of the list count as hidden. For example, with 3 columns where the second is hidden,
		/// the total is months 01 plus 03.
		/// </summary>
		private void calculaTotalOrcadoDaVerba(Verba verba)
		{
			// The total is reset first, because the following lines add to it. Without the reset,
			// calling this again would double count.
			verba.ValorOrcadoTotal = 0;
			// Each += goes through the property setter, so observers can get a notification for
			// each changed running sum, not only for the final value. The Count test comes first
			// and && short-circuits, so a short Colunas is never indexed past its end.
			verba.ValorOrcadoTotal += (this.Colunas.Count > 0 && this.Colunas[0].Visivel == true) ? verba.ValorOrcado01 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 1 && this.Colunas[1].Visivel == true) ? verba.ValorOrcado02 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 2 && this.Colunas[2].Visivel == true) ? verba.ValorOrcado03 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 3 && this.Colunas[3].Visivel == true) ? verba.ValorOrcado04 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 4 && this.Colunas[4].Visivel == true) ? verba.ValorOrcado05 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 5 && this.Colunas[5].Visivel == true) ? verba.ValorOrcado06 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 6 && this.Colunas[6].Visivel == true) ? verba.ValorOrcado07 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 7 && this.Colunas[7].Visivel == true) ? verba.ValorOrcado08 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 8 && this.Colunas[8].Visivel == true) ? verba.ValorOrcado09 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 9 && this.Colunas[9].Visivel == true) ? verba.ValorOrcado10 : 0;
			verba.ValorOrcadoTotal += (this.Colunas.Count > 10 && this.Colunas[10].Visivel == true) ? verba.ValorOrcado11 : 0;
			// Columns at positions 12 and beyond are never consulted, so extra columns have no
			// effect on the total.
			verba.ValorOrcadoTotal += (this.Colunas.Count > 11 && this.Colunas[11].Visivel == true) ? verba.ValorOrcado12 : 0;
		}

		/// <summary>
		/// Each budget month of the heading row is overwritten with the sum of its detail rows. An
		/// empty sequence gives zero.
		/// </summary>
		private void calculaTotalOrcadoDoGrupo(Verba grupo, IEnumerable<Verba> verbas)
		{
			// verbas comes from the lookup and is enumerated once per month, twelve times in all.
			// Every detail row counts here whatever its column's Visivel flag, because visibility
			// applies only when the heading's total is taken. Enumerable.Sum over decimals throws
			// OverflowException if a sum leaves the decimal range.
			grupo.ValorOrcado01 = verbas.Sum(d => d.ValorOrcado01);
			grupo.ValorOrcado02 = verbas.Sum(d => d.ValorOrcado02);
			grupo.ValorOrcado03 = verbas.Sum(d => d.ValorOrcado03);
			grupo.ValorOrcado04 = verbas.Sum(d => d.ValorOrcado04);
			grupo.ValorOrcado05 = verbas.Sum(d => d.ValorOrcado05);
			grupo.ValorOrcado06 = verbas.Sum(d => d.ValorOrcado06);
			grupo.ValorOrcado07 = verbas.Sum(d => d.ValorOrcado07);
			grupo.ValorOrcado08 = verbas.Sum(d => d.ValorOrcado08);
			grupo.ValorOrcado09 = verbas.Sum(d => d.ValorOrcado09);
			grupo.ValorOrcado10 = verbas.Sum(d => d.ValorOrcado10);
			grupo.ValorOrcado11 = verbas.Sum(d => d.ValorOrcado11);
			grupo.ValorOrcado12 = verbas.Sum(d => d.ValorOrcado12);
		}

		/// <summary>
		/// This works the same as the budget total: only months whose column exists and is visible
		/// are summed.
		/// </summary>
		private void calculaTotalRealizadoDaVerba(Verba verba)
		{
			// The reset is what makes the total follow the current flags. For example, twelve
			// visible columns with actuals of 100 each give 1200. Setting Colunas[11].Visivel to
			// false and calling again gives 1100, not 2300.
			verba.ValorRealizadoTotal = 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 0 && this.Colunas[0].Visivel == true) ? verba.ValorRealizado01 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 1 && this.Colunas[1].Visivel == true) ? verba.ValorRealizado02 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 2 && this.Colunas[2].Visivel == true) ? verba.ValorRealizado03 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 3 && this.Colunas[3].Visivel == true) ? verba.ValorRealizado04 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 4 && this.Colunas[4].Visivel == true) ? verba.ValorRealizado05 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 5 && this.Colunas[5].Visivel == true) ? verba.ValorRealizado06 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 6 && this.Colunas[6].Visivel == true) ? verba.ValorRealizado07 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 7 && this.Colunas[7].Visivel == true) ? verba.ValorRealizado08 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 8 && this.Colunas[8].Visivel == true) ? verba.ValorRealizado09 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 9 && this.Colunas[9].Visivel == true) ? verba.ValorRealizado10 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 10 && this.Colunas[10].Visivel == true) ? verba.ValorRealizado11 : 0;
			verba.ValorRealizadoTotal += (this.Colunas.Count > 11 && this.Colunas[11].Visivel == true) ? verba.ValorRealizado12 : 0;
		}

		/// <summary>
		/// Each actual month of the heading row is overwritten with the sum of its detail rows. An
		/// empty sequence gives zero.
		/// </summary>
		private void calculaTotalRealizadoDoGrupo(Verba grupo, IEnumerable<Verba> verbas)
		{
			// Actuals passed in on the heading row are replaced. After Calcula a summed heading's
			// actuals always come from its detail rows, and they are zero when the heading has
			// none.
			grupo.ValorRealizado01 = verbas.Sum(d => d.ValorRealizado01);
			grupo.ValorRealizado02 = verbas.Sum(d => d.ValorRealizado02);
			grupo.ValorRealizado03 = verbas.Sum(d => d.ValorRealizado03);
			grupo.ValorRealizado04 = verbas.Sum(d => d.ValorRealizado04);
			grupo.ValorRealizado05 = verbas.Sum(d => d.ValorRealizado05);
			grupo.ValorRealizado06 = verbas.Sum(d => d.ValorRealizado06);
			grupo.ValorRealizado07 = verbas.Sum(d => d.ValorRealizado07);
			grupo.ValorRealizado08 = verbas.Sum(d => d.ValorRealizado08);
			grupo.ValorRealizado09 = verbas.Sum(d => d.ValorRealizado09);
			grupo.ValorRealizado10 = verbas.Sum(d => d.ValorRealizado10);
			grupo.ValorRealizado11 = verbas.Sum(d => d.ValorRealizado11);
			grupo.ValorRealizado12 = verbas.Sum(d => d.ValorRealizado12);
		}
		#endregion
	}
}
