/*
 * Holds a contract record as plain ids plus nested lookup objects: two Empresa, two ContaContabil
 * and an optional ContaCorrente. Each setter stores the value and calls the base class's
 * OnPropertyChanged only when it differs from the current one. The nested classes define equality
 * by Id alone, and the reference-typed setters compare through object.Equals, so that rule decides
 * whether an assignment counts as a change. Copia fills an existing instance through those setters
 * and deep-clones the nested objects; Clona pairs a new instance with Copia. Ids and nested
 * objects are set independently, and nothing here keeps IdCedente and Cedente.Id in step.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class ContratoDeMutuoDTO : DTOBase
    {
        private int _Id;
        private byte[] _TimeStamp;
        private bool _Ativo;
        private int _IdCedente;
        private int _IdFavorecido;
        private int _IdContaContabilCedente;
        private int _IdContaContabilFavorecido;
        private bool _PermitePagamentos;
        private int? _IdContaCorrentePagamentos;
        private Empresa _Cedente;
        private Empresa _Favorecido;
        private ContaContabil _ContaContabilDoCedente;
        private ContaContabil _ContaContabilDoFavorecido;
        private ContaCorrente _ContaCorrentePagamentos;

        public int Id
        {
            get { return _Id; }
            set
            {
                if ((_Id != value))
                {
                    _Id = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }
        }

        public byte[] TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                // object.Equals on two arrays compares references, so assigning a new array with
                // the same bytes still counts as a change and notifies.
                if ((!object.Equals(_TimeStamp, value)))
                {
                    _TimeStamp = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TimeStamp)));
                }
            }
        }

        public bool Ativo
        {
            get { return _Ativo; }
            set
            {
                if ((_Ativo != value))
                {
                    _Ativo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ativo)));
                }
            }
        }

        /// <summary>
        /// Backing field for Data, declared apart from the others; it holds a default DateTime with
        /// Kind Unspecified until the setter first stores a value.
        /// </summary>
        private DateTime data;

        public DateTime Data
        {
            get
            {
                return data;

            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so the check runs on the raw
                // value before it is relabelled; assigning the same ticks with a different Kind
                // changes nothing.
                if ((data != value))
                {
                    // SpecifyKind only relabels Kind as Utc and does not convert the clock time: a
                    // local 14:00 is kept as 14:00 UTC.
                    data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Data)));
                }
            }
        }

        public int IdCedente
        {
            get { return _IdCedente; }
            set
            {
                if ((_IdCedente != value))
                {
                    _IdCedente = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCedente)));
                }
            }
        }

        public int IdFavorecido
        {
            get { return _IdFavorecido; }
            set
            {
                if ((_IdFavorecido != value))
                {
                    _IdFavorecido = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdFavorecido)));
                }
            }
        }

        public int IdContaContabilCedente
        {
            get { return _IdContaContabilCedente; }
            set
            {
                if ((_IdContaContabilCedente != value))
                {
                    _IdContaContabilCedente = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdContaContabilCedente)));
                }
            }
        }

        public int IdContaContabilFavorecido
        {
            get { return _IdContaContabilFavorecido; }
            set
            {
                if ((_IdContaContabilFavorecido != value))
                {
                    _IdContaContabilFavorecido = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdContaContabilFavorecido)));
                }
            }
        }

        public bool PermitePagamentos
        {
            get { return _PermitePagamentos; }
            set
            {
                if ((_PermitePagamentos != value))
                {
                    _PermitePagamentos = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(PermitePagamentos)));
                }
            }
        }

        public int? IdContaCorrentePagamentos
        {
            get { return _IdContaCorrentePagamentos; }
            set
            {
                // Lifted nullable comparison: null to null is no change, while null to 5 or 5 to
                // null is a change and notifies.
                if ((_IdContaCorrentePagamentos != value))
                {
                    _IdContaCorrentePagamentos = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdContaCorrentePagamentos)));
                }
            }
        }

        public Empresa Cedente
        {
            get { return _Cedente; }
            set
            {
                // Static object.Equals returns true for the same reference, false when only one
                // side is null, and otherwise calls Empresa.Equals, which compares Id only;
                // replacing {Id 3, Nome "A"} with {Id 3, Nome "B"} keeps the old object and does
                // not notify.
                if ((!object.Equals(_Cedente, value)))
                {
                    _Cedente = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Cedente)));
                }
            }
        }

        public Empresa Favorecido
        {
            get { return _Favorecido; }
            set
            {
                if ((!object.Equals(_Favorecido, value)))
                {
                    _Favorecido = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Favorecido)));
                }
            }
        }

        public ContaContabil ContaContabilDoCedente
        {
            get { return _ContaContabilDoCedente; }
            set
            {
                if ((!object.Equals(_ContaContabilDoCedente, value)))
                {
                    _ContaContabilDoCedente = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ContaContabilDoCedente)));
                }
            }
        }

        public ContaContabil ContaContabilDoFavorecido
        {
            get { return _ContaContabilDoFavorecido; }
            set
            {
                if ((!object.Equals(_ContaContabilDoFavorecido, value)))
                {
                    _ContaContabilDoFavorecido = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ContaContabilDoFavorecido)));
                }
            }
        }

        public ContaCorrente ContaCorrentePagamentos
        {
            get { return _ContaCorrentePagamentos; }
            set
            {
                if ((!object.Equals(_ContaCorrentePagamentos, value)))
                {
                    _ContaCorrentePagamentos = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ContaCorrentePagamentos)));
                }
            }
        }

        /// <summary>
        /// Id/Nome pair for a company. Equals and GetHashCode both follow Id alone, so hashed
        /// collections treat two instances with the same Id as one.
        /// </summary>
        public class Empresa
        {
            public int Id { get; set; }

            public string Nome { get; set; }

            /// <summary>
            /// obj is cast without a type check, so it must be an Empresa. The setters reach this
            /// only with two non-null values, because object.Equals screens out nulls first.
            /// </summary>
            public override bool Equals(object obj)
            {
                return ((Empresa)obj).Id == Id;
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }

            /// <summary>
            /// Copies field by field into an existing instance; both arguments must be non-null.
            /// </summary>
            public static void Copia(Empresa origem, Empresa destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            public Empresa Clona()
            {
                var clone = new Empresa();
                Copia(this, clone);
                return clone;
            }
        }

        public class ContaContabil
        {
            public int Id { get; set; }

            public int CodigoReduzido { get; set; }

            public string Classificacao { get; set; }

            public string Nome { get; set; }

            /// <summary>
            /// Same Id-only equality as Empresa; CodigoReduzido, Classificacao and Nome play no
            /// part, so the ContaContabil setters ignore changes to those alone.
            /// </summary>
            public override bool Equals(object obj)
            {
                return ((ContaContabil)obj).Id == Id;
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }

            /// <summary>
            /// Copies all four fields, Id included, so destino takes origem's identity for Equals.
            /// </summary>
            public static void Copia(ContaContabil origem, ContaContabil destino)
            {
                destino.Classificacao = origem.Classificacao;
                destino.CodigoReduzido = origem.CodigoReduzido;
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            public ContaContabil Clona()
            {
                var clone = new ContaContabil();
                Copia(this, clone);
                return clone;
            }
        }

        public class ContaCorrente
        {
            public int Id { get; set; }

            public string Nome { get; set; }

            /// <summary>
            /// Id-only equality with an unchecked cast, as in the other nested classes.
            /// </summary>
            public override bool Equals(object obj)
            {
                return ((ContaCorrente)obj).Id == Id;
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }
            public static void Copia(ContaCorrente origem, ContaCorrente destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            public ContaCorrente Clona()
            {
                var clone = new ContaCorrente();
                Copia(this, clone);
                return clone;
            }
        }

        /// <summary>
        /// Assigns through the public setters, so each property of destino that actually changes
        /// notifies. Cedente, Favorecido and both ContaContabil objects are cloned with no null
        /// check, so origem must have all four set; only ContaCorrentePagamentos may be null.
        /// </summary>
        public static void Copia(ContratoDeMutuoDTO origem, ContratoDeMutuoDTO destino)
        {
            destino.Ativo = origem.Ativo;
            destino.Cedente = origem.Cedente.Clona();
            destino.ContaContabilDoCedente = origem.ContaContabilDoCedente.Clona();
            destino.ContaContabilDoFavorecido = origem.ContaContabilDoFavorecido.Clona();
            // A null account is carried over as null; otherwise destino gets its own new clone.
            destino.ContaCorrentePagamentos = origem.ContaCorrentePagamentos == null ?
                null :
                origem.ContaCorrentePagamentos.Clona();
            // Passes through the Data setter, so the copy is tagged Utc as well.
            destino.Data = origem.Data;
            destino.Favorecido = origem.Favorecido.Clona();
            destino.Id = origem.Id;
            destino.IdCedente = origem.IdCedente;
            destino.IdContaContabilCedente = origem.IdContaContabilCedente;
            destino.IdContaContabilFavorecido = origem.IdContaContabilFavorecido;
            destino.IdContaCorrentePagamentos = origem.IdContaCorrentePagamentos;
            destino.IdFavorecido = origem.IdFavorecido;
            destino.PermitePagamentos = origem.PermitePagamentos;
            // The byte array is assigned by reference, so source and copy share one array;
            // changing its bytes in place affects both.
            destino.TimeStamp = origem.TimeStamp;
        }

        /// <summary>
        /// The fresh instance starts at default values, so during Copia only properties whose
        /// source value differs from the default notify.
        /// </summary>
        public ContratoDeMutuoDTO Clona()
        {
            var clone = new ContratoDeMutuoDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
