using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using PropertyChanged;

namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoAEmpresasDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<PermissoesDeAcessoAEmpresasDTO.Empresa> empresas;

        public int IdUsuario
        {
            get { return this.idUsuario; }
            
            set {
                if (this.idUsuario == value)
                {
                    return;
                }
                this.idUsuario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuario);
            }
        }

        public System.Collections.Generic.List<PermissoesDeAcessoAEmpresasDTO.Empresa> Empresas
        {
            get { return this.empresas; }
            
            set {
                if (System.Object.Equals(this.empresas, value))
                {
                    return;
                }
                this.empresas = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Empresas);
            }
        }

        public class Empresa : INotifyPropertyChanged
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isAcessoPermitido;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idPermissao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idEmpresa;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nome;

            public bool IsAcessoPermitido
            {
                get { return this.isAcessoPermitido; }
                
                set {
                    if (this.isAcessoPermitido == value)
                    {
                        return;
                    }
                    this.isAcessoPermitido = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsAcessoPermitido);
                }
            }

            public int? IdPermissao
            {
                get { return this.idPermissao; }
                
                set {
                    if (System.Nullable.Equals(this.idPermissao, value))
                    {
                        return;
                    }
                    this.idPermissao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdPermissao);
                }
            }

            public int IdEmpresa
            {
                get { return this.idEmpresa; }
                
                set {
                    if (this.idEmpresa == value)
                    {
                        return;
                    }
                    this.idEmpresa = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
                }
            }

            public string Nome
            {
                get { return this.nome; }
                
                set {
                    if (string.Equals(this.nome, value, System.StringComparison.Ordinal))
                    {
                        return;
                    }
                    this.nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }

            [NonSerialized]
            private PropertyChangedEventHandler propertyChanged;

            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                    while (true)
                    {
                        PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
                        PropertyChangedEventHandler propertyChangedEventHandler3 = (PropertyChangedEventHandler)System.Delegate.Combine(propertyChangedEventHandler2, value);
                        propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChangedEventHandler3, propertyChangedEventHandler2);
                        if (propertyChangedEventHandler == propertyChangedEventHandler2)
                        {
                            return;
                        }
                    }
                }
                remove
                {
                    PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                    while (true)
                    {
                        PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
                        PropertyChangedEventHandler propertyChangedEventHandler3 = (PropertyChangedEventHandler)System.Delegate.Remove(propertyChangedEventHandler2, value);
                        propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChangedEventHandler3, propertyChangedEventHandler2);
                        if (propertyChangedEventHandler == propertyChangedEventHandler2)
                        {
                            return;
                        }
                    }
                }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                if (propertyChangedEventHandler != null)
                {
                    propertyChangedEventHandler(this, eventArgs);
                }
            }
        }
        
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                while (true)
                {
                    PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler propertyChangedEventHandler3 = (PropertyChangedEventHandler)System.Delegate.Combine(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChangedEventHandler3, propertyChangedEventHandler2);
                    if (propertyChangedEventHandler == propertyChangedEventHandler2)
                    {
                        return;
                    }
                }
            }
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                while (true)
                {
                    PropertyChangedEventHandler propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler propertyChangedEventHandler3 = (PropertyChangedEventHandler)System.Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChangedEventHandler3, propertyChangedEventHandler2);
                    if (propertyChangedEventHandler == propertyChangedEventHandler2)
                    {
                        return;
                    }
                }
            }
        }
        
        [DebuggerNonUserCode]
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
            if (propertyChangedEventHandler != null)
            {
                propertyChangedEventHandler(this, eventArgs);
            }
        }
    }
}
