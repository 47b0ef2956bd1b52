using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Crop-operation summary. Only replacing the Itens list is reported to the base; Item itself
	/// has no change tracking.
	/// </summary>
	public class OperacoesAgricolasSinteticasDTO : DTOBase
	{
		public class Item
		{
			#region Propriedades

			/// <summary>
			/// Obtém ou define o identificador único de um ano agrícola.
			/// </summary>
			public int IdAnoAgricola
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define a designação da safra.
			/// </summary>
			public string Safra
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o identificador único da cultura.
			/// </summary>
			public int IdCultura
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o identificador único da fazenda.
			/// </summary>
			public int IdFazenda
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o identificador único da operação agrícola.
			/// </summary>
			public int IdOperacaoAgricola
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o nome do ano agrícola.
			/// </summary>
			public string NomeDoAnoAgricola
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o nome da cultura.
			/// </summary>
			public string NomeDaCultura
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o nome da fazenda.
			/// </summary>
			public string NomeDaFazenda
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define o nome da operação agrícola.
			/// </summary>
			public string NomeDaOperacao
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define a área de plantio do ano agrícola (em hectares).
			/// </summary>
			public decimal AreaDePlantio
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define a área ordenada para plantio (em hectares).
			/// </summary>
			public decimal AreaOrdenada
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define a área realizada de plantio (em hectares).
			/// </summary>
			public decimal AreaRealizada
			{
				get;
				set;
			}

			/// <summary>
			/// Obtém ou define as horas trabalhadas na operação.
			/// </summary>
			public decimal HorasTrabalhadas
			{
				get;
				set;
			}
			/// <summary>
			/// Obtém um valor que representa a percentagem da área de plantio que esta operação realizou.
			/// </summary>
			public decimal PercentagemDaAreaDePlantio
			{
				get
				{
					// A zero or negative planting area returns 0 instead of dividing. With 45 ha
					// done of 60 ha planted the result is 75.00. Decimal Math.Round rounds to
					// even, so 12.345 becomes 12.34.
					return (this.AreaDePlantio > 0) ?
					 Math.Round(((this.AreaRealizada / this.AreaDePlantio) * 100), 2) :
					 0;
				}
			}

			/// <summary>
			/// Obtém um valor que representa a percentagem da área ordenada que esta operação realizou.
			/// </summary>
			public decimal PercentagemDaAreaOrdenada
			{
				get
				{
					// Same rule against the ordered area: 30 ha done of 40 ha ordered gives 75.00,
					// and an ordered area of 0 gives 0.
					return (this.AreaOrdenada > 0) ?
					 Math.Round(((this.AreaRealizada / this.AreaOrdenada) * 100), 2) :
					 0;
				}
			}

			/// <summary>
			/// Obtém um valor que representa as horas trabalhadas por hectare na operação.
			/// </summary>
			public decimal HorasTrabalhadasPorHectare
			{
				get
				{
					// With no realized area the result is 0 rather than a division error. 10 hours
					// over 4 ha gives 2.50.
					return (this.AreaRealizada > 0) ?
					 Math.Round((this.HorasTrabalhadas / this.AreaRealizada), 2) :
					 0;
				}
			}
			/// <summary>
			/// Obtém ou define um valor que indica se é o total geral do relatório.
			/// </summary>
			public bool IsSummary
			{
				get;
				set;
			}
			#endregion
		}

		#region Propriedades
		/// <summary>
		/// Obtém ou define um item na lista de itens integrantes do DTO.
		/// </summary>
		public List<Item> Itens
		{
			get
			{
				return this._itens;
			}
			set
			{
				if (!object.Equals(this._itens, value))
				{
					this._itens = value;
					this.Changed(PropertyNames.Itens);
				}

			}
		}

		#endregion

		#region Campos

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<Item> _itens;

		#endregion
	}
}
