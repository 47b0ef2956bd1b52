/*
 * Holds one ticket's worth of values (identifiers, names, weights, a date, decimal measurements,
 * four sorting counts and a linked RomaneioDeEntradaDTO) in private fields, each exposed through a
 * property with a plain getter and a change-checking setter. Every setter compares the incoming
 * value with the stored one and, only if they differ, stores it and calls the inherited
 * OnPropertyChanged with a cached event-args object. The comparison depends on the type: == for
 * int, ordinal string equality, DateTime.Equals, decimal.Equals and object.Equals for the
 * reference. Only four int properties lack IgnoreDataMember. No property validates, derives or
 * updates any other.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Ticket DTO whose setters all follow one pattern: skip when the new value equals the current
    /// one, otherwise store it and call OnPropertyChanged with the matching PropertyChangedEventArgsCache member, so a notification is
    /// raised only on a real change. Keep that order (assign before OnPropertyChanged) so anything reacting to
    /// the notification reads the new value.
    /// </summary>
    public class RomaneioZalratiaDTO : DTOBase
    {
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from the debugger's variable windows,
        /// so inspecting an instance lists the properties without a second copy of every value. The
        /// explicit initializers equal the type defaults, so a fresh instance holds 0, 0M, null or
        /// DateTime.MinValue everywhere.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	matricula	= 0;
        /// <summary>
        /// String fields start as null, not empty, so every string getter on a fresh instance
        /// returns null until a value is assigned, and code that formats or trims these values must
        /// allow for that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	safra	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	nomeDaCultura	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	codigoDoProduto	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	nomeDoProduto	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	placaDoVeiculo	= default(string);
        /// <summary>
        /// Weights are whole ints; nothing here links PesoBruto, Desconto and PesoLiquido, so each
        /// must be set on its own and setting one never updates the others.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	pesoBruto	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	desconto	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	pesoLiquido	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime	data	= default(System.DateTime);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	nomeDoLocalDeArmazenagem	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	nomeDaVariedade	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	nomeDaFazenda	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string	nomeDoMunicipio	= default(string);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	numeroDoRomaneio	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	numeroDaNotaFiscalDoProdutor	= 0;
        /// <summary>
        /// Decimal fields start at 0M; because the setters skip equal values, assigning 0M to any
        /// decimal property on a new instance raises no notification.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	custoDeRecepcao	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	umidade	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	pesoHectolitrico	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	germinados	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	germinacao	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	proteina	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	impurezas	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	ardidos	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal	avariados	= 0M;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	primeiroSortimento	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	segundoSortimento	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	terceiroSortimento	= 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	quartoSortimento	= 0;
        /// <summary>
        /// Starts null, so Romaneio returns null until a reference is assigned; the first non-null
        /// assignment always notifies.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RomaneioDeEntradaDTO	romaneio	= default(RomaneioDeEntradaDTO);
        /// <summary>
        /// Starts at 0, the same value an unset Id has after the serializer skips or omits it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int	id	= 0;

        [IgnoreDataMember]
        public int Matricula
        {
            get	{ return matricula; }
            set
            {
                // Plain int equality: on a new instance, setting Matricula to 5 stores it and
                // notifies once; setting 5 again returns here with no event; setting 0 afterwards
                // notifies again.
                if (matricula == value)
                    return;

                matricula = value;
                // The args object comes from the shared PropertyChangedEventArgsCache, so no new
                // event-args instance is built per change. Each setter must pass the cache member
                // whose name matches its own property; copying a setter without changing that
                // member would notify listeners about the wrong property.
                OnPropertyChanged(PropertyChangedEventArgsCache.Matricula);
            }
        }

        [IgnoreDataMember]
        public string Safra
        {
            get	{ return safra; }
            set
            {
                // Ordinal comparison is case-sensitive, so "abc" to "ABC" counts as a change and
                // notifies; null to null does not, while null to empty string does.
                if (string.Equals(safra, value, StringComparison.Ordinal))
                    return;

                safra = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Safra);
            }
        }

        [IgnoreDataMember]
        public string NomeDaCultura
        {
            get	{ return nomeDaCultura; }
            set
            {
                // Same ordinal rule as Safra: only an exact character-by-character difference
                // counts as a change.
                if (string.Equals(nomeDaCultura, value, StringComparison.Ordinal))
                    return;

                nomeDaCultura = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaCultura);
            }
        }

        [IgnoreDataMember]
        public int CodigoDoProduto
        {
            get	{ return codigoDoProduto; }
            set
            {
                // No range check is made, so 0, negative numbers and int.MinValue are all stored
                // and notified like any other change.
                if (codigoDoProduto == value)
                    return;

                codigoDoProduto = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDoProduto);
            }
        }

        [IgnoreDataMember]
        public string NomeDoProduto
        {
            get	{ return nomeDoProduto; }
            set
            {
                if (string.Equals(nomeDoProduto, value, StringComparison.Ordinal))
                    return;

                nomeDoProduto = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoProduto);
            }
        }

        [IgnoreDataMember]
        public string PlacaDoVeiculo
        {
            get	{ return placaDoVeiculo; }
            set
            {
                // Values are stored exactly as given, with no trimming or case folding, so "
                // ABC1234" and "ABC1234" count as different plates and each switch between them
                // notifies.
                if (string.Equals(placaDoVeiculo, value, StringComparison.Ordinal))
                    return;

                placaDoVeiculo = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PlacaDoVeiculo);
            }
        }

        /// <summary>
        /// PesoBruto has no IgnoreDataMember, unlike most members here, so it is one of the few
        /// values that goes through data-contract serialization along with NumeroDoRomaneio,
        /// NumeroDaNotaFiscalDoProdutor and Id. Adding IgnoreDataMember here would drop it from the
        /// serialized form.
        /// </summary>
        public int PesoBruto
        {
            get	{ return pesoBruto; }
            set
            {
                // Plain int equality as in Matricula; no check against Desconto or PesoLiquido is
                // made before storing.
                if (pesoBruto == value)
                    return;

                pesoBruto = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PesoBruto);
            }
        }

        [IgnoreDataMember]
        public int Desconto
        {
            get	{ return desconto; }
            set
            {
                // Any int is accepted, including a discount larger than PesoBruto or a negative
                // one; the setter only tests whether the stored value changes.
                if (desconto == value)
                    return;

                desconto = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Desconto);
            }
        }

        [IgnoreDataMember]
        public int PesoLiquido
        {
            get	{ return pesoLiquido; }
            set
            {
                // Because the field starts at 0, assigning 0 to PesoLiquido on a fresh instance
                // raises nothing, so a listener waiting for this notification to pick up a
                // computed net weight of zero will not be called.
                if (pesoLiquido == value)
                    return;

                pesoLiquido = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PesoLiquido);
            }
        }

        [IgnoreDataMember]
        public System.DateTime Data
        {
            get	{ return data; }
            set
            {
                // DateTime.Equals compares ticks only, not Kind, so changing a value from local to
                // UTC with the same ticks is treated as no change and the Kind is not updated.
                if (System.DateTime.Equals(data, value))
                    return;

                // Once the ticks differ, the whole incoming value replaces the old one, including
                // its Kind.
                data = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Data);
            }
        }

        [IgnoreDataMember]
        public string NomeDoLocalDeArmazenagem
        {
            get	{ return nomeDoLocalDeArmazenagem; }
            set
            {
                // Ordinal comparison looks at raw characters, so an accented name typed as one
                // precomposed character and the same name typed with a combining accent count as
                // different values and notify.
                if (string.Equals(nomeDoLocalDeArmazenagem, value, StringComparison.Ordinal))
                    return;

                nomeDoLocalDeArmazenagem = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoLocalDeArmazenagem);
            }
        }

        [IgnoreDataMember]
        public string NomeDaVariedade
        {
            get	{ return nomeDaVariedade; }
            set
            {
                if (string.Equals(nomeDaVariedade, value, StringComparison.Ordinal))
                    return;

                nomeDaVariedade = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaVariedade);
            }
        }

        [IgnoreDataMember]
        public string NomeDaFazenda
        {
            get	{ return nomeDaFazenda; }
            set
            {
                // Same ordinal check; assigning null over a non-null name is a change and
                // notifies, after which the getter returns null.
                if (string.Equals(nomeDaFazenda, value, StringComparison.Ordinal))
                    return;

                nomeDaFazenda = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaFazenda);
            }
        }

        [IgnoreDataMember]
        public string NomeDoMunicipio
        {
            get	{ return nomeDoMunicipio; }
            set
            {
                // Same ordinal check as the other name properties; no normalization happens before
                // the value is stored.
                if (string.Equals(nomeDoMunicipio, value, StringComparison.Ordinal))
                    return;

                nomeDoMunicipio = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoMunicipio);
            }
        }

        /// <summary>
        /// Serialized like PesoBruto; the other descriptive fields are ignored by the serializer,
        /// so a receiver of the serialized ticket only gets these few numbers.
        /// </summary>
        public int NumeroDoRomaneio
        {
            get	{ return numeroDoRomaneio; }
            set
            {
                // Int equality as elsewhere; because this property has no IgnoreDataMember, its
                // value is also what a deserializer writes back through this setter, which can
                // raise a notification when the value is non-zero.
                if (numeroDoRomaneio == value)
                    return;

                numeroDoRomaneio = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoRomaneio);
            }
        }

        public int NumeroDaNotaFiscalDoProdutor
        {
            get	{ return numeroDaNotaFiscalDoProdutor; }
            set
            {
                // Same pattern as NumeroDoRomaneio: serialized, compared with ==, and notified
                // only when the number actually changes.
                if (numeroDaNotaFiscalDoProdutor == value)
                    return;

                numeroDaNotaFiscalDoProdutor = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaNotaFiscalDoProdutor);
            }
        }

        [IgnoreDataMember]
        public decimal CustoDeRecepcao
        {
            get	{ return custoDeRecepcao; }
            set
            {
                // decimal.Equals treats 1.0M and 1.00M as equal, so a value that differs only in
                // scale is not stored and the old scale is kept.
                if (decimal.Equals(custoDeRecepcao, value))
                    return;

                // When the amounts differ, the incoming decimal replaces the stored one with its
                // own scale, so 1.5M followed by 2.50M leaves 2.50M stored.
                custoDeRecepcao = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.CustoDeRecepcao);
            }
        }

        [IgnoreDataMember]
        public decimal Umidade
        {
            get	{ return umidade; }
            set
            {
                // No range check: values such as -1M or 150M are stored and notified just like
                // values that look like percentages.
                if (decimal.Equals(umidade, value))
                    return;

                umidade = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Umidade);
            }
        }

        [IgnoreDataMember]
        public decimal PesoHectolitrico
        {
            get	{ return pesoHectolitrico; }
            set
            {
                if (decimal.Equals(pesoHectolitrico, value))
                    return;

                pesoHectolitrico = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PesoHectolitrico);
            }
        }

        [IgnoreDataMember]
        public decimal Germinados
        {
            get	{ return germinados; }
            set
            {
                // Each measurement has its own field and notification; setting Germinados never
                // touches Germinacao, and the reverse holds too.
                if (decimal.Equals(germinados, value))
                    return;

                germinados = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Germinados);
            }
        }

        [IgnoreDataMember]
        public decimal Germinacao
        {
            get	{ return germinacao; }
            set
            {
                // decimal.Equals as in CustoDeRecepcao: 95M followed by 95.0M is treated as no
                // change and the stored 95M keeps its scale.
                if (decimal.Equals(germinacao, value))
                    return;

                germinacao = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Germinacao);
            }
        }

        [IgnoreDataMember]
        public decimal Proteina
        {
            get	{ return proteina; }
            set
            {
                if (decimal.Equals(proteina, value))
                    return;

                proteina = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Proteina);
            }
        }

        [IgnoreDataMember]
        public decimal Impurezas
        {
            get	{ return impurezas; }
            set
            {
                // Same decimal pattern; the value is not limited or rounded before being stored.
                if (decimal.Equals(impurezas, value))
                    return;

                impurezas = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Impurezas);
            }
        }

        [IgnoreDataMember]
        public decimal Ardidos
        {
            get	{ return ardidos; }
            set
            {
                if (decimal.Equals(ardidos, value))
                    return;

                ardidos = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Ardidos);
            }
        }

        [IgnoreDataMember]
        public decimal Avariados
        {
            get	{ return avariados; }
            set
            {
                if (decimal.Equals(avariados, value))
                    return;

                avariados = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Avariados);
            }
        }

        [IgnoreDataMember]
        public int PrimeiroSortimento
        {
            get	{ return primeiroSortimento; }
            set
            {
                // The four sorting counts are independent ints; nothing checks their sum or order,
                // so setting PrimeiroSortimento never changes or notifies for the other three.
                if (primeiroSortimento == value)
                    return;

                primeiroSortimento = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PrimeiroSortimento);
            }
        }

        [IgnoreDataMember]
        public int SegundoSortimento
        {
            get	{ return segundoSortimento; }
            set
            {
                if (segundoSortimento == value)
                    return;

                segundoSortimento = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.SegundoSortimento);
            }
        }

        [IgnoreDataMember]
        public int TerceiroSortimento
        {
            get	{ return terceiroSortimento; }
            set
            {
                if (terceiroSortimento == value)
                    return;

                terceiroSortimento = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TerceiroSortimento);
            }
        }

        [IgnoreDataMember]
        public int QuartoSortimento
        {
            get	{ return quartoSortimento; }
            set
            {
                // Same as the other three sorting counts: int equality, no range check and one
                // notification per real change.
                if (quartoSortimento == value)
                    return;

                quartoSortimento = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.QuartoSortimento);
            }
        }

        /// <summary>
        /// Romaneio and every other IgnoreDataMember member keep their default value (0, null or
        /// DateTime.MinValue) after deserialization unless filled in again, because the serializer
        /// skips them.
        /// </summary>
        [IgnoreDataMember]
        public RomaneioDeEntradaDTO Romaneio
        {
            get	{ return romaneio; }
            set
            {
                // object.Equals returns true when both are null and otherwise uses
                // RomaneioDeEntradaDTO's own Equals, so an equal but different instance is not
                // stored and raises no notification.
                if (System.Object.Equals(romaneio, value))
                    return;

                // The reference itself is stored, not a copy; later changes made inside that
                // RomaneioDeEntradaDTO do not run this setter, so they raise no Romaneio
                // notification here.
                romaneio = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Romaneio);
            }
        }

        /// <summary>
        /// Id is serialized; setting it to the value it already has raises no notification, the
        /// same as for every other member.
        /// </summary>
        public int Id
        {
            get	{ return id; }
            set
            {
                // On a new instance, Id = 0 returns here because the field already holds 0, while
                // Id = 7 stores the value and notifies once.
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

    }
}
