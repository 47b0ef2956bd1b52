/*
 * Holds one shipment from a packing house to a destination warehouse, with driver, vehicle plate
 * and pallets; the PropertyChanged attribute adds change notification to each auto-property. Copia
 * overwrites every field of the destination with the origin's values. For the pallet list, it
 * calls each pallet's Clona, which runs PalletDTO.Copia into a new instance, so the two shipments
 * end up with separate pallet objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class ExpedicaoPackingDTO
	{
		public int Id { get; set; }
		/// <summary>
		/// Copia copies this by reference, so the origin and the copy share the same array, and
		/// writing into its bytes affects both.
		/// </summary>
		public byte[] TimeStamp { get; set; }
		public DateTime DataDeEmissao { get; set; }
		public int IdOrdemDeProducao { get; set; }
		public int IdPackingHouseDeOrigem { get; set; }
		public string NomeDaPackingHouseDeOrigem { get; set; }
		public int IdArmazemDeDestino { get; set; }
		public string NomeDoArmazemDeDestino { get; set; }
		public int IdMotorista { get; set; }
		public string NomeDoMotorista { get; set; }
		public string PlacaDoVeiculo { get; set; }
		public List<PalletDTO> Pallets { get; set; }

		// Classe Pallet
		[AddINotifyPropertyChangedInterface]
		[DataContract]
		public class PalletDTO
		{
			/// <summary>
			/// With EmitDefaultValue false, a zero number or a null description is left out of the
			/// serialized data and is read back as the default; the one-letter names are what
			/// appear in that data.
			/// </summary>
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)]
			public int IdExpedicao { get; set; }
			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int NumeroDoPallet { get; set; }
			[DataMember(Name = "D", EmitDefaultValue = false)]
			public string DescricaoDoProduto { get; set; }
			[DataMember(Name = "E", EmitDefaultValue = false)]
			public decimal Volume { get; set; }
			[DataMember(Name = "F", EmitDefaultValue = false)]
			public int Caixas { get; set; }

			// Para que a biblioteca consiga copiar, ela precisa ser implementada obrigatoriamente na classe que será copiada.

			// Copia os dados da instancia
			public static void Copia(PalletDTO origem, PalletDTO destino)
			{
				destino.Id = origem.Id;
				destino.IdExpedicao = origem.IdExpedicao;
				destino.NumeroDoPallet = origem.NumeroDoPallet;
				destino.DescricaoDoProduto = origem.DescricaoDoProduto;
				destino.Volume = origem.Volume;
				destino.Caixas = origem.Caixas;
			}

			// Clona a instancia
			public PalletDTO Clona()
			{
				// A property added to PalletDTO must also be assigned in Copia, or clones will
				// keep its default value.
				PalletDTO clone = new PalletDTO();
				Copia(this, clone);
				return clone;
			}
		}

		// Para que a biblioteca consiga copiar, ela precisa ser implementada obrigatoriamente na classe que será copiada.

		// Copia os dados da instancia
		public static void Copia(ExpedicaoPackingDTO origem, ExpedicaoPackingDTO destino)
		{
			destino.Id = origem.Id;
			destino.DataDeEmissao = origem.DataDeEmissao;
			destino.IdOrdemDeProducao = origem.IdOrdemDeProducao;
			destino.IdPackingHouseDeOrigem = origem.IdPackingHouseDeOrigem;
			destino.NomeDaPackingHouseDeOrigem = origem.NomeDaPackingHouseDeOrigem;
			destino.IdArmazemDeDestino = origem.IdArmazemDeDestino;
			destino.NomeDoArmazemDeDestino = origem.NomeDoArmazemDeDestino;
			destino.IdMotorista = origem.IdMotorista;
			destino.NomeDoMotorista = origem.NomeDoMotorista;
			destino.PlacaDoVeiculo = origem.PlacaDoVeiculo;
			destino.TimeStamp = origem.TimeStamp;
			// A null list stays null and an empty list becomes a new empty list, so later
			// additions or removals on either shipment's list don't touch the other.
			destino.Pallets = origem.Pallets == null ? null : origem.Pallets.Select(i => i.Clona()).ToList();
		}
	}
}
