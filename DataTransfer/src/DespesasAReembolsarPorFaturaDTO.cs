/*
 * Groups reimbursable entries by invoice. Each Fatura holds its Lancamento rows, the earliest and
 * latest dates, and a computed total of its advance credits. Each Lancamento is one joined entry
 * whose Tipo string decides whether it counts as an expense, an advance or a receipt. Its document
 * date is converted to UTC whenever it is set.
 */
#pragma warning disable 1591
#pragma warning disable 612

namespace DataTransfer.DTO
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using System.ServiceModel;
	using System.Data;
	using Infra.TypeExtension;


	/// <summary>
	/// Classe de transferência de dados: .
	/// </summary>
	public class DespesasAReembolsarPorFaturaDTO
	{

		#region inserção manual

		public List<Fatura> Faturas { get; set; }

		#region agrupamento por fatura(implantação CT)
		public class Fatura
		{
			public Nullable<int> IdFatura { get; set; }

			public List<Lancamento> Lancamentos { get; set; }

			public DateTime MenorData { get; set; }

			public DateTime MaiorData { get; set; }

			public decimal ValorDosAdiantamentos {
				get
				{
					Decimal retorno;
					try
					{
						// Sums ValorCredito only over rows whose Tipo is exactly "Adiantamento",
						// so advances of 100 and 50 plus one expense row give 150.
						retorno = this.Lancamentos.Where(l => l.IsAdiantamento).Sum(l => l.ValorCredito);
					}
					catch
					{
						// Any exception, such as a null Lancamentos list, yields 0 instead of
						// propagating to the caller.
						retorno = 0;
					}
					return retorno;
				}
			}
		}
		#endregion


		#region DTO interno de registro da junção de lançamentos
		public class Lancamento
		{
			public string Tipo { get; set; }

			public int Id { get; set; }

			public Nullable<int> IdNotaDeDebito { get; set; }

			DateTime dataDoDocumento;
			/// <summary>
			/// The setter stores value.ToUtc(), so the getter returns the converted date, not the
			/// value that was assigned.
			/// </summary>
			public DateTime DataDoDocumento { get { return dataDoDocumento; } set { dataDoDocumento = value.ToUtc(); } }

			public string NumeroDoDocumento { get; set; }

			public Nullable<int> IdFornecedor { get; set; }

			public string NomeDoFornecedor { get; set; }

			public string Descricao { get; set; }

			public string Origem { get; set; }

			public Nullable<int> IdOrigem { get; set; }

			public Nullable<int> IdFatura { get; set; }

			public decimal ValorDebito { get; set; }

			public decimal ValorCredito { get; set; }

			public decimal ValorSaldo { get; set; }

			public int IdEmpresa { get; set; }

			public int IdCliente { get; set; }

			public string TextoOrigem {
				get {
					// Returns empty when Origem is null or IdOrigem equals 0; Origem "Venda" with
					// IdOrigem 12 gives "Venda 12", while a null IdOrigem passes this test and
					// formats as "Venda ".
					if(Origem == null || IdOrigem == 0)
						return string.Empty;
					return string.Format("{0} {1}", Origem, IdOrigem);
				}
			}

			/// <summary>
			/// These three flags compare Tipo case-sensitively to fixed words, so any other value
			/// leaves all three false.
			/// </summary>
			public bool IsDespesa { get { return Tipo == "Despesa"; } }
			public bool IsAdiantamento { get { return Tipo == "Adiantamento"; } }
			public bool IsRecebimento { get { return Tipo == "Recebimento"; } }
		}
		#endregion
		#endregion
	}
}
#pragma warning restore 1591
#pragma warning restore 612
