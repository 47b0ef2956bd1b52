namespace DataTransfer.DTO
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Threading;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using Infra.TypeExtension;

    [DataContract(Namespace="", Name="DC169")]
    public class ContaIRPFDTO : INotifyPropertyChanged
    {
        // Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int codigoReduzido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idContaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaContaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string classificacaoDaContaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int sequenciaClassificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int grau;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string grupoDoDRE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int digitosDoGrau;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string classificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string classificacaoDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isChecked;

        [field: NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        // Events
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                PropertyChangedEventHandler current = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, reduced, previous);
                }
                while (current != previous);
            }
        }

        // Properties
        [DataMember(Name="A")]
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }
        }

        [DataMember(Name="B")]
        public byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                if (!object.Equals(this.timeStamp, value))
                {
                    this.timeStamp = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
                }
            }
        }

        [DataMember(Name="C")]
        public int CodigoReduzido
        {
            get
            {
                return this.codigoReduzido;
            }
            set
            {
                if (!object.Equals(this.codigoReduzido, value))
                {
                    this.codigoReduzido = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoReduzido);
                }
            }
        }

        [DataMember(Name="D")]
        public int? IdContaMae
        {
            get
            {
                return this.idContaMae;
            }
            set
            {
                int? atual = this.idContaMae;
                if ((atual.GetValueOrDefault() != value.GetValueOrDefault()) || (atual.HasValue != value.HasValue))
                {
                    this.idContaMae = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaMae);
                }
            }
        }

        [DataMember(Name="E")]
        public string NomeDaContaMae
        {
            get
            {
                return this.nomeDaContaMae;
            }
            set
            {
                if (!string.Equals(this.nomeDaContaMae, value, StringComparison.Ordinal))
                {
                    this.nomeDaContaMae = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaMae);
                }
            }
        }

        [DataMember(Name="F")]
        public string ClassificacaoDaContaMae
        {
            get
            {
                return this.classificacaoDaContaMae;
            }
            set
            {
                if (!string.Equals(this.classificacaoDaContaMae, value, StringComparison.Ordinal))
                {
                    this.classificacaoDaContaMae = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDaContaMae);
                }
            }
        }

        [DataMember(Name="G")]
        public string Natureza
        {
            get
            {
                return this.natureza;
            }
            set
            {
                if (!string.Equals(this.natureza, value, StringComparison.Ordinal))
                {
                    this.natureza = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Natureza);
                }
            }
        }

        [DataMember(Name="H")]
        public string Nome
        {
            get
            {
                return this.nome;
            }
            set
            {
                if (!string.Equals(this.nome, value, StringComparison.Ordinal))
                {
                    this.nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }
        }

        [DataMember(Name="I")]
        public int SequenciaClassificacao
        {
            get
            {
                return this.sequenciaClassificacao;
            }
            set
            {
                if (this.sequenciaClassificacao != value)
                {
                    this.sequenciaClassificacao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.SequenciaClassificacao);
                }
            }
        }

        [DataMember(Name="J")]
        public int Grau
        {
            get
            {
                return this.grau;
            }
            set
            {
                if (this.grau != value)
                {
                    this.grau = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Grau);
                }
            }
        }

        [DataMember(Name="K")]
        public bool Ativa
        {
            get
            {
                return this.ativa;
            }
            set
            {
                if (this.ativa != value)
                {
                    this.ativa = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Ativa);
                }
            }
        }

        [DataMember(Name="L")]
        public string GrupoDoDRE
        {
            get
            {
                return this.grupoDoDRE;
            }
            set
            {
                if (!string.Equals(this.grupoDoDRE, value, StringComparison.Ordinal))
                {
                    this.grupoDoDRE = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsDespesa);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsResultado);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsReceita);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.GrupoDoDRE);
                }
            }
        }

        [DataMember(Name="N")]
        public int DigitosDoGrau
        {
            get
            {
                return this.digitosDoGrau;
            }
            set
            {
                if (this.digitosDoGrau != value)
                {
                    this.digitosDoGrau = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DigitosDoGrau);
                }
            }
        }

        [DataMember(Name="O")]
        public string Classificacao
        {
            get
            {
                return this.classificacao;
            }
            set
            {
                if (!string.Equals(this.classificacao, value, StringComparison.Ordinal))
                {
                    this.classificacao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsAtivo);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsPassivo);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Classificacao);
                }
            }
        }

        [DataMember(Name="P")]
        public string ClassificacaoDestino
        {
            get
            {
                return this.classificacaoDestino;
            }
            set
            {
                if (!string.Equals(this.classificacaoDestino, value, StringComparison.Ordinal))
                {
                    this.classificacaoDestino = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ClassificacaoDestino);
                }
            }
        }

        [DataMember(Name="Q")]
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsChecked);
                }
            }
        }

        public bool IsAtivo
        {
            get
            {
                return !string.IsNullOrEmpty(this.Classificacao) && (this.Classificacao.Left(1) == "1");
            }
        }

        public bool IsPassivo
        {
            get
            {
                return !string.IsNullOrEmpty(this.Classificacao) && (this.Classificacao.Left(1) == "2");
            }
        }

        public bool IsDespesa
        {
            get
            {
                return (this.GrupoDoDRE == "DESPESAS");
            }
        }

        public bool IsReceita
        {
            get
            {
                return (this.GrupoDoDRE == "RECEITAS");
            }
        }

        public bool IsResultado
        {
            get
            {
                return (this.IsReceita || this.IsDespesa);
            }
        }

        // Methods
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0"), DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChangedEventHandler handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, null, null);
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        public static void Copia(ContaIRPFDTO origem, ContaIRPFDTO destino)
        {
            destino.Ativa = origem.Ativa;
            destino.Classificacao = origem.Classificacao;
            destino.ClassificacaoDestino = origem.ClassificacaoDestino;
            destino.CodigoReduzido = origem.CodigoReduzido;
            destino.GrupoDoDRE = origem.GrupoDoDRE;
            destino.DigitosDoGrau = origem.DigitosDoGrau;
            destino.Grau = origem.Grau;
            destino.Id = origem.Id;
            destino.IdContaMae = origem.IdContaMae;
            destino.ClassificacaoDaContaMae = origem.ClassificacaoDaContaMae;
            destino.NomeDaContaMae = origem.NomeDaContaMae;
            destino.IsChecked = origem.IsChecked;
            destino.Natureza = origem.Natureza;
            destino.Nome = origem.Nome;
            destino.SequenciaClassificacao = origem.SequenciaClassificacao;
            destino.TimeStamp = origem.TimeStamp;
        }

        public ContaIRPFDTO Clona()
        {
            ContaIRPFDTO destino = new ContaIRPFDTO();
            Copia(this, destino);
            return destino;
        }
    }
}
