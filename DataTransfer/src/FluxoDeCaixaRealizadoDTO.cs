/*
 * Defines a data-contract payload for realized cash flow: time intervals, per-account detail rows,
 * and the current-account components of the final balance. Short contract and member names keep
 * the serialized form small. Interval dates are stamped UTC through the setters and turned into a
 * label by Texto.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	//Tamanho da string "DC0XX" = 5 (Para economizar tráfego em json)
	[DataContract(Name = "DC048", Namespace = "")]
	public class FluxoDeCaixaRealizadoDTO
	{
		/// <summary>
		/// Each value equals its own name. Nothing in this class reads these constants.
		/// </summary>
		public const string IntervaloDiario = "IntervaloDiario";
		public const string IntervaloSemanal = "IntervaloSemanal";
		public const string IntervaloQuinzenal = "IntervaloQuinzenal";
		public const string IntervaloMensal = "IntervaloMensal";
		public const string IntervaloAnual = "IntervaloAnual";

		[DataMember(Name = "A")]
		public List<Intervalo> Intervalos { get; set; }
		[DataMember(Name = "B")]
		public List<Detalhe> Detalhes { get; set; }
		[DataMember(Name = "C")]
		public List<ComponenteDeSaldo> ComponentesDoSaldoFinal { get; set; }
		[DataContract(Name = "DC049", Namespace = "")]
		public class Intervalo
		{
			private DateTime dataInicial;
			private DateTime dataFinal;
			[DataMember(Name = "A")]
			public DateTime DataInicial
			{
				get
				{
					return this.dataInicial;
				}
				set
				{
					// Stamps the value as UTC without converting it. The two-argument constructor
					// assigns the fields directly, so its arguments keep their original kind.
					this.dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				}
			}
			[DataMember(Name = "B")]
			public DateTime DataFinal
			{
				get
				{
					return this.dataFinal;
				}
				set
				{
					this.dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				}
			}
			/// <summary>
			/// A zero-length interval gives dd/MM. A span of 27 to 30 days gives MM/yyyy, so a
			/// month starting on the 1st and ending on its last day (27 to 30 days later) matches.
			/// A span of 364 to 365 days gives yyyy. Anything else gives "dd/MM a dd/MM".
			/// Fractional spans such as 29.5 days still fall in the month range. The '/' in these
			/// formats becomes the current culture's date separator.
			/// </summary>
			public string Texto
			{
				get
				{
					if (this.dataFinal.Equals(this.dataInicial))
						return this.dataInicial.ToString("dd/MM");
					else if ((this.dataFinal - this.dataInicial).TotalDays >= 27 && (this.dataFinal - this.dataInicial).TotalDays <= 30)
						return this.dataInicial.ToString("MM/yyyy");
					else if ((this.dataFinal - this.dataInicial).TotalDays >= 364 && (this.dataFinal - this.dataInicial).TotalDays <= 365)
						return this.dataInicial.ToString("yyyy");
					else
						return $"{this.dataInicial.ToString("dd/MM")} a {this.dataFinal.ToString("dd/MM")}";
				}
			}

			public Intervalo() { }

			public Intervalo(DateTime dataInicial, DateTime dataFinal)
			{
				this.dataInicial = dataInicial;
				this.dataFinal = dataFinal;
			}

			/// <summary>
			/// Goes through the setters, so the clone's dates are stamped UTC even when the source
			/// came from the constructor with another kind.
			/// </summary>
			public Intervalo Clone()
			{
				var intervalo = new Intervalo();
				intervalo.DataInicial = this.DataInicial;
				intervalo.DataFinal = this.DataFinal;
				return intervalo;
			}
		}
		/// <summary>
		/// ValorTotal is stored as sent. Nothing here derives it from Valores.
		/// </summary>
		[DataContract(Name = "DC050", Namespace = "")]
		public class Detalhe
		{
			[DataMember(Name = "A")]
			public int IdConta { get; set; }
			[DataMember(Name = "B")]
			public int Grau { get; set; }
			[DataMember(Name = "C")]
			public string NomeConta { get; set; }
			[DataMember(Name = "D")]
			public decimal[] Valores { get; set; }
			[DataMember(Name = "E")]
			public decimal ValorTotal { get; set; }
		}
		/// <summary>
		/// One entry per current account, with its value in the final balance.
		/// </summary>
		[DataContract(Name = "DC051", Namespace = "")]
		public class ComponenteDeSaldo
		{
			[DataMember(Name = "A")]
			public int IdContaCorrente { get; set; }
			[DataMember(Name = "B")]
			public string NomeDaContaCorrente { get; set; }

			[DataMember(Name = "C")]
			public decimal Valor { get; set; }
		}
	}
}
