/*
 * Holds one record of integer ids, display names, a reference date, an animal count, a per-animal
 * amount and a whole-number quantity, serialized as a data contract under single-letter member
 * names. Each setter stores a new value and calls OnPropertyChanged only when the value differs
 * from the current one. Copia pushes every property of one instance into another through those
 * setters, and Clona fills a fresh instance with Copia. CalculaQuantidade and
 * CalculaConsumoPorAnimal each derive one of Quantidade or ConsumoPorAnimal from the other two
 * values, writing through the setter so the result also triggers OnPropertyChanged.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace DataTransfer.DTO
{
	[DataContract(Name = "DC165", Namespace = "")]
	public class ConsumoDeRacaoDTO : DTOBase
	{
		/// <summary>
		/// Backing field for DataDeReferencia; once set through the property it carries
		/// DateTimeKind.Utc, while its default is DateTime.MinValue with Unspecified kind.
		/// </summary>
		DateTime dataDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idCentroDeCusto;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idItemDeEstoque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idLocalDeArmazenagem;

        /// <summary>
        /// A null count makes both calculation methods leave their target unchanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? numeroDeAnimais;

        /// <summary>
        /// A null amount makes CalculaQuantidade do nothing; CalculaConsumoPorAnimal overwrites it
        /// whenever NumeroDeAnimais has a value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal? consumoPorAnimal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int quantidade;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string descricaoDoAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDoCentroDeCusto;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDoItemDeEstoque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDoLocalDeArmazenagem;

        /// <summary>
        /// The properties below share one pattern: compare, store, then call OnPropertyChanged, so
        /// assigning an equal value makes no call.
        /// </summary>
        [DataMember(Name = "A")]
        public int Id
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// EmitDefaultValue = false leaves the member out of serialized output while the array is
        /// null. Object.Equals on two arrays compares references, so a different array with
        /// identical bytes still counts as a change.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                if (!Object.Equals(timeStamp, value))
                {
                    timeStamp = value;
                    OnPropertyChanged(nameof(TimeStamp));
                }
            }
        }

        [DataMember(Name = "C")]
        public int IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (idAnoAgricola != value)
                {
                    idAnoAgricola = value;
                    OnPropertyChanged(nameof(IdAnoAgricola));
                }
            }
        }

        [DataMember(Name = "D")]
        public int IdCentroDeCusto
        {
            get => idCentroDeCusto;
            set
            {
                if (idCentroDeCusto != value)
                {
                    idCentroDeCusto = value;
                    OnPropertyChanged(nameof(IdCentroDeCusto));
                }
            }
        }

        [DataMember(Name = "E")]
        public DateTime DataDeReferencia
        {
            get
            {
                return dataDeReferencia;
            }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind, so a value with the same ticks
                // but another kind counts as unchanged and is not stored.
                if (!DateTime.Equals(dataDeReferencia, value))
                {
                    // SpecifyKind relabels without shifting the clock: 10:00 Local is stored as
                    // 10:00 UTC.
                    dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    OnPropertyChanged(nameof(DataDeReferencia));
                }
            }
        }

        [DataMember(Name = "F")]
        public int IdItemDeEstoque
        {
            get => idItemDeEstoque;
            set
            {
                if (idItemDeEstoque != value)
                {
                    idItemDeEstoque = value;
                    OnPropertyChanged(nameof(IdItemDeEstoque));
                }
            }
        }

        [DataMember(Name = "G")]
        public int IdLocalDeArmazenagem
        {
            get => idLocalDeArmazenagem;
            set
            {
                if (idLocalDeArmazenagem != value)
                {
                    idLocalDeArmazenagem = value;
                    OnPropertyChanged(nameof(IdLocalDeArmazenagem));
                }
            }
        }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public int? NumeroDeAnimais
        {
            get => numeroDeAnimais;
            set
            {
                // Lifted != treats null and 0 as different, so switching between them counts as a
                // change.
                if (numeroDeAnimais != value)
                {
                    numeroDeAnimais = value;
                    OnPropertyChanged(nameof(NumeroDeAnimais));
                }
            }
        }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public decimal? ConsumoPorAnimal
        {
            get => consumoPorAnimal;
            set
            {
                if (consumoPorAnimal != value)
                {
                    consumoPorAnimal = value;
                    OnPropertyChanged(nameof(ConsumoPorAnimal));
                }
            }
        }

        [DataMember(Name = "J")]
        public int Quantidade
        {
            get => quantidade;
            set
            {
                if (quantidade != value)
                {
                    quantidade = value;
                    OnPropertyChanged(nameof(Quantidade));
                }
            }
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public string DescricaoDoAnoAgricola
        {
            get => descricaoDoAnoAgricola;
            set
            {
                // Ordinal comparison counts any case difference as a change, and null differs from
                // an empty string.
                if (!String.Equals(descricaoDoAnoAgricola, value, StringComparison.Ordinal))
                {
                    descricaoDoAnoAgricola = value;
                    OnPropertyChanged(nameof(DescricaoDoAnoAgricola));
                }
            }
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public string NomeDoCentroDeCusto
        {
            get => nomeDoCentroDeCusto;
            set
            {
                if (!String.Equals(nomeDoCentroDeCusto, value, StringComparison.Ordinal))
                {
                    nomeDoCentroDeCusto = value;
                    OnPropertyChanged(nameof(NomeDoCentroDeCusto));
                }
            }
        }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string NomeDoItemDeEstoque
        {
            get => nomeDoItemDeEstoque;
            set
            {
                if (!String.Equals(nomeDoItemDeEstoque, value, StringComparison.Ordinal))
                {
                    nomeDoItemDeEstoque = value;
                    OnPropertyChanged(nameof(NomeDoItemDeEstoque));
                }
            }
        }

        [DataMember(Name = "N", EmitDefaultValue = false)]
        public string NomeDoLocalDeArmazenagem
        {
            get => nomeDoLocalDeArmazenagem;
            set
            {
                if (!String.Equals(nomeDoLocalDeArmazenagem, value, StringComparison.Ordinal))
                {
                    nomeDoLocalDeArmazenagem = value;
                    OnPropertyChanged(nameof(NomeDoLocalDeArmazenagem));
                }
            }
        }

        /// <summary>
        /// Assigns each property of origem to destino through the setters, so destino calls
        /// OnPropertyChanged once per property whose value differs. TimeStamp is copied by
        /// reference, leaving both objects sharing one array. A null argument throws
        /// NullReferenceException at the first assignment.
        /// </summary>
        public static void Copia(ConsumoDeRacaoDTO origem, ConsumoDeRacaoDTO destino)
		{
            destino.ConsumoPorAnimal = origem.ConsumoPorAnimal;
            destino.DataDeReferencia = origem.DataDeReferencia;
            destino.DescricaoDoAnoAgricola = origem.DescricaoDoAnoAgricola;
            destino.Id = origem.Id;
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            destino.IdCentroDeCusto = origem.IdCentroDeCusto;
            destino.IdItemDeEstoque = origem.IdItemDeEstoque;
            destino.IdLocalDeArmazenagem = origem.IdLocalDeArmazenagem;
            destino.NomeDoCentroDeCusto = origem.NomeDoCentroDeCusto;
            destino.NomeDoItemDeEstoque = origem.NomeDoItemDeEstoque;
            destino.NomeDoLocalDeArmazenagem = origem.NomeDoLocalDeArmazenagem;
            destino.NumeroDeAnimais = origem.NumeroDeAnimais;
            destino.Quantidade = origem.Quantidade;
			destino.TimeStamp = origem.TimeStamp;
		}

		/// <summary>
		/// The new instance starts with default values, so only properties that differ from those
		/// defaults produce OnPropertyChanged calls during the copy.
		/// </summary>
		public ConsumoDeRacaoDTO Clona()
		{
			ConsumoDeRacaoDTO clone = new ConsumoDeRacaoDTO();
			Copia(this, clone);
			return clone;
		}

        /// <summary>
        /// Sets Quantidade to animal count times per-animal amount, rounded to a whole number; if
        /// either input is null, Quantidade keeps its current value.
        /// </summary>
        public void CalculaQuantidade()
        {
            if (this.NumeroDeAnimais.HasValue && this.ConsumoPorAnimal.HasValue)
            {
                // Decimal.Round with zero places rounds midpoints to even: 3 animals at 2.5 gives
                // 7.5, which rounds to 8, while 5 at 0.5 gives 2.5, which rounds to 2. A product
                // outside the int range makes the cast throw OverflowException.
                this.Quantidade = (int)Decimal.Round(this.NumeroDeAnimais.Value * this.ConsumoPorAnimal.Value, 0);
            }
        }

        public void CalculaConsumoPorAnimal()
        {
            if (this.NumeroDeAnimais.HasValue)
            {
                // A zero count sets the amount to 0 instead of dividing, which would throw
                // DivideByZeroException.
                if (this.NumeroDeAnimais == 0)
                {
                    this.ConsumoPorAnimal = 0;
                }
                else
                {
                    // The cast makes the division decimal rather than integer: 100 over 3 gives
                    // 33.333..., rounded to 33.33. Rounding can keep CalculaQuantidade from
                    // restoring the total: with 300 animals and a total of 1, the amount rounds to
                    // 0.00, and the product is then 0.
                    this.ConsumoPorAnimal = decimal.Round((decimal)this.Quantidade / this.NumeroDeAnimais.Value, 2);
                }
            }
        }
    }
}
