namespace DataTransfer.DTO
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;

    public class EncerramentoDeExercicioIRPFDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;

        public int IdEmpresa
        {
            [DebuggerStepThrough]
            get
            {
                return this.idEmpresa;
            }
            [DebuggerStepThrough]
            set
            {
                if (this.idEmpresa == value)
                {
                    return;
                }

                this.idEmpresa = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }

        public string NomeDaEmpresa
        {
            [DebuggerStepThrough]
            get
            {
                return this.nomeDaEmpresa;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.nomeDaEmpresa, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.nomeDaEmpresa = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
            }
        }

        public string Situacao
        {
            [DebuggerStepThrough]
            get
            {
                return this.situacao;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.situacao, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.situacao = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Situacao);
            }
        }

        [field : NonSerialized]
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event PropertyChangedEventHandler PropertyChanged;

        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, eventArgs);
            }
        }
    }
}
