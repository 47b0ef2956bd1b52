namespace DataTransfer.DTO
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Threading;

    public class AnalisesDeMilhoDTO : DataTransfer.DTO.DTOBase
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<AnalisesDeMilhoDTO.Item> itens;
        
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<int, AnalisesDeMilhoDTO.Empresa> empresas;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<int, AnalisesDeMilhoDTO.Fornecedor> fornecedores;
        
        public System.Collections.Generic.List<AnalisesDeMilhoDTO.Item> Itens
        {
            get
            {
                return this.itens;
            }
            set
            {
                if ((object.Equals(this.itens, value) != true))
                {
                    this.itens = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Itens"));
                }
            }
        }

        public System.Collections.Generic.Dictionary<int, AnalisesDeMilhoDTO.Empresa> Empresas
        {
            get
            {
                return this.empresas;
            }
            set
            {
                if ((object.Equals(this.empresas, value) != true))
                {
                    this.empresas = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Empresas"));
                }
            }
        }

        public System.Collections.Generic.Dictionary<int, AnalisesDeMilhoDTO.Fornecedor> Fornecedores
        {
            get
            {
                return this.fornecedores;
            }
            set
            {
                if ((object.Equals(this.fornecedores, value) != true))
                {
                    this.fornecedores = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fornecedores"));
                }
            }
        }

        public void Normaliza()
        {
            this.normalizaEmpresas();
            this.normalizaFornecedores();
        }

        public void Denormaliza()
        {
            foreach (var item in this.Itens)
            {
                item.NomeDaEmpresa = this.Empresas[item.IdEmpresa].Nome;
                item.NomeDoFornecedor = (item.IdFornecedor == null) ? null : this.Fornecedores[item.IdFornecedor.Value].Nome;
            }
        }

        private void normalizaEmpresas()
        {
            var empresas = from item in this.Itens
                           group item by new { item.IdEmpresa, item.NomeDaEmpresa }
                           into grupo
                           select new Empresa
                           {
                               Id = grupo.Key.IdEmpresa,
                               Nome = grupo.Key.NomeDaEmpresa
                           };

            this.Empresas = empresas.ToDictionary(i => i.Id);
        }

        private void normalizaFornecedores()
        {
            var fornecedores = from item in this.Itens
                               where (item.IdFornecedor != null)
                               group item by new { IdFornecedor = item.IdFornecedor.Value, item.NomeDoFornecedor }
                               into grupo
                               select new Fornecedor
                               {
                                   Id = grupo.Key.IdFornecedor,
                                   Nome = grupo.Key.NomeDoFornecedor
                               };

            this.Fornecedores = fornecedores.ToDictionary(i => i.Id);
        }

        [global::System.Runtime.Serialization.DataContractAttribute(Name="DC236", Namespace="")]
        public class Item : System.ComponentModel.INotifyPropertyChanged
        {
            private System.DateTime dataEHora;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int id;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idEmpresa;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroDaAmostra;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Nullable<int> idFornecedor;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string placaDoVeiculo;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Nullable<int> idPesagem;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoAmostraSuja;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoAmostraLimpa;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoImpurezas;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoQuebrados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoCarunchados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoArdidos;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoAvariados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoArdidosEAvariados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoSadiosQuebrados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal pesoGraosBons;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualUmidade;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualAmostraSuja;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualAmostraLimpa;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualImpurezas;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualQuebrados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualCarunchados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualArdidos;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualAvariados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualArdidosEAvariados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualSadiosQuebrados;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal percentualGraosBons;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int tipo;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroNotaFiscal;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string observacoes;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string prefixoDaBalanca;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private System.Nullable<int> numeroDoTicket;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nomeDaEmpresa;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nomeDoFornecedor;

            [System.NonSerializedAttribute()]
            private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
            public int Id
            {
                get
                {
                    return this.id;
                }
                set
                {
                    if ((this.id != value))
                    {
                        this.id = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Id"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
            public int IdEmpresa
            {
                get
                {
                    return this.idEmpresa;
                }
                set
                {
                    if ((this.idEmpresa != value))
                    {
                        this.idEmpresa = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IdEmpresa"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="C", EmitDefaultValue=false)]
            public string NumeroDaAmostra
            {
                get
                {
                    return this.numeroDaAmostra;
                }
                set
                {
                    if ((string.Equals(this.numeroDaAmostra, value, System.StringComparison.Ordinal) != true))
                    {
                        this.numeroDaAmostra = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NumeroDaAmostra"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="D", EmitDefaultValue=false)]
            public System.DateTime DataEHora
            {
                get
                {
                    return this.dataEHora;
                }
                set
                {
                    if ((System.DateTime.Equals(this.dataEHora, value) != true))
                    {
                        this.dataEHora = System.DateTime.SpecifyKind(value, DateTimeKind.Utc);
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DataEHora"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="E", EmitDefaultValue=false)]
            public int? IdFornecedor
            {
                get
                {
                    return this.idFornecedor;
                }
                set
                {
                    if ((object.Equals(this.idFornecedor, value) != true))
                    {
                        this.idFornecedor = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IdFornecedor"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="F", EmitDefaultValue=false)]
            public string PlacaDoVeiculo
            {
                get
                {
                    return this.placaDoVeiculo;
                }
                set
                {
                    if ((string.Equals(this.placaDoVeiculo, value, System.StringComparison.Ordinal) != true))
                    {
                        this.placaDoVeiculo = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PlacaDoVeiculo"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="G", EmitDefaultValue=false)]
            public int? IdPesagem
            {
                get
                {
                    return this.idPesagem;
                }
                set
                {
                    if ((object.Equals(this.idPesagem, value) != true))
                    {
                        this.idPesagem = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IdPesagem"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="H", EmitDefaultValue=false)]
            public decimal PesoAmostraSuja
            {
                get
                {
                    return this.pesoAmostraSuja;
                }
                set
                {
                    if ((object.Equals(this.pesoAmostraSuja, value) != true))
                    {
                        this.pesoAmostraSuja = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoAmostraSuja"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="I", EmitDefaultValue=false)]
            public decimal PesoAmostraLimpa
            {
                get
                {
                    return this.pesoAmostraLimpa;
                }
                set
                {
                    if ((object.Equals(this.pesoAmostraLimpa, value) != true))
                    {
                        this.pesoAmostraLimpa = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoAmostraLimpa"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="J", EmitDefaultValue=false)]
            public decimal PesoImpurezas
            {
                get
                {
                    return this.pesoImpurezas;
                }
                set
                {
                    if ((object.Equals(this.pesoImpurezas, value) != true))
                    {
                        this.pesoImpurezas = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoImpurezas"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="K", EmitDefaultValue=false)]
            public decimal PesoQuebrados
            {
                get
                {
                    return this.pesoQuebrados;
                }
                set
                {
                    if ((object.Equals(this.pesoQuebrados, value) != true))
                    {
                        this.pesoQuebrados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoQuebrados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="L", EmitDefaultValue=false)]
            public decimal PesoCarunchados
            {
                get
                {
                    return this.pesoCarunchados;
                }
                set
                {
                    if ((object.Equals(this.pesoCarunchados, value) != true))
                    {
                        this.pesoCarunchados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoCarunchados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="M", EmitDefaultValue=false)]
            public decimal PesoArdidos
            {
                get
                {
                    return this.pesoArdidos;
                }
                set
                {
                    if ((object.Equals(this.pesoArdidos, value) != true))
                    {
                        this.pesoArdidos = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoArdidos"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="N", EmitDefaultValue=false)]
            public decimal PesoAvariados
            {
                get
                {
                    return this.pesoAvariados;
                }
                set
                {
                    if ((object.Equals(this.pesoAvariados, value) != true))
                    {
                        this.pesoAvariados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoAvariados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="O", EmitDefaultValue=false)]
            public decimal PesoArdidosEAvariados
            {
                get
                {
                    return this.pesoArdidosEAvariados;
                }
                set
                {
                    if ((object.Equals(this.pesoArdidosEAvariados, value) != true))
                    {
                        this.pesoArdidosEAvariados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoArdidosEAvariados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="P", EmitDefaultValue=false)]
            public decimal PesoSadiosQuebrados
            {
                get
                {
                    return this.pesoSadiosQuebrados;
                }
                set
                {
                    if ((object.Equals(this.pesoSadiosQuebrados, value) != true))
                    {
                        this.pesoSadiosQuebrados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoSadiosQuebrados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="Q", EmitDefaultValue=false)]
            public decimal PesoGraosBons
            {
                get
                {
                    return this.pesoGraosBons;
                }
                set
                {
                    if ((object.Equals(this.pesoGraosBons, value) != true))
                    {
                        this.pesoGraosBons = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PesoGraosBons"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="R", EmitDefaultValue=false)]
            public decimal PercentualUmidade
            {
                get
                {
                    return this.percentualUmidade;
                }
                set
                {
                    if ((object.Equals(this.percentualUmidade, value) != true))
                    {
                        this.percentualUmidade = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualUmidade"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="S", EmitDefaultValue=false)]
            public decimal PercentualAmostraSuja
            {
                get
                {
                    return this.percentualAmostraSuja;
                }
                set
                {
                    if ((object.Equals(this.percentualAmostraSuja, value) != true))
                    {
                        this.percentualAmostraSuja = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualAmostraSuja"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="T", EmitDefaultValue=false)]
            public decimal PercentualAmostraLimpa
            {
                get
                {
                    return this.percentualAmostraLimpa;
                }
                set
                {
                    if ((object.Equals(this.percentualAmostraLimpa, value) != true))
                    {
                        this.percentualAmostraLimpa = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualAmostraLimpa"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="U", EmitDefaultValue=false)]
            public decimal PercentualImpurezas
            {
                get
                {
                    return this.percentualImpurezas;
                }
                set
                {
                    if ((object.Equals(this.percentualImpurezas, value) != true))
                    {
                        this.percentualImpurezas = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualImpurezas"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="V", EmitDefaultValue=false)]
            public decimal PercentualQuebrados
            {
                get
                {
                    return this.percentualQuebrados;
                }
                set
                {
                    if ((object.Equals(this.percentualQuebrados, value) != true))
                    {
                        this.percentualQuebrados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualQuebrados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="W", EmitDefaultValue=false)]
            public decimal PercentualCarunchados
            {
                get
                {
                    return this.percentualCarunchados;
                }
                set
                {
                    if ((object.Equals(this.percentualCarunchados, value) != true))
                    {
                        this.percentualCarunchados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualCarunchados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="X", EmitDefaultValue=false)]
            public decimal PercentualArdidos
            {
                get
                {
                    return this.percentualArdidos;
                }
                set
                {
                    if ((object.Equals(this.percentualArdidos, value) != true))
                    {
                        this.percentualArdidos = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualArdidos"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="Y", EmitDefaultValue=false)]
            public decimal PercentualAvariados
            {
                get
                {
                    return this.percentualAvariados;
                }
                set
                {
                    if ((object.Equals(this.percentualAvariados, value) != true))
                    {
                        this.percentualAvariados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualAvariados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="Z", EmitDefaultValue=false)]
            public decimal PercentualArdidosEAvariados
            {
                get
                {
                    return this.percentualArdidosEAvariados;
                }
                set
                {
                    if ((object.Equals(this.percentualArdidosEAvariados, value) != true))
                    {
                        this.percentualArdidosEAvariados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualArdidosEAvariados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="a", EmitDefaultValue=false)]
            public decimal PercentualSadiosQuebrados
            {
                get
                {
                    return this.percentualSadiosQuebrados;
                }
                set
                {
                    if ((object.Equals(this.percentualSadiosQuebrados, value) != true))
                    {
                        this.percentualSadiosQuebrados = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualSadiosQuebrados"));
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="b", EmitDefaultValue=false)]
            public decimal PercentualGraosBons
            {
                get
                {
                    return this.percentualGraosBons;
                }
                set
                {
                    if ((object.Equals(this.percentualGraosBons, value) != true))
                    {
                        this.percentualGraosBons = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PercentualGraosBons"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="c", EmitDefaultValue=false)]
            public int Tipo
            {
                get
                {
                    return this.tipo;
                }
                set
                {
                    if ((this.tipo != value))
                    {
                        this.tipo = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Tipo"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="d", EmitDefaultValue=false)]
            public string NumeroNotaFiscal
            {
                get
                {
                    return this.numeroNotaFiscal;
                }
                set
                {
                    if ((string.Equals(this.numeroNotaFiscal, value, System.StringComparison.Ordinal) != true))
                    {
                        this.numeroNotaFiscal = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NumeroNotaFiscal"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="e", EmitDefaultValue=false)]
            public string Observacoes
            {
                get
                {
                    return this.observacoes;
                }
                set
                {
                    if ((string.Equals(this.observacoes, value, System.StringComparison.Ordinal) != true))
                    {
                        this.observacoes = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Observacoes"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="f", EmitDefaultValue=false)]
            public string PrefixoDaBalanca
            {
                get
                {
                    return this.prefixoDaBalanca;
                }
                set
                {
                    if ((string.Equals(this.prefixoDaBalanca, value, System.StringComparison.Ordinal) != true))
                    {
                        this.prefixoDaBalanca = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PrefixoDaBalanca"));
                    }
                }
            }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="g", EmitDefaultValue=false)]
            public int? NumeroDoTicket
            {
                get
                {
                    return this.numeroDoTicket;
                }
                set
                {
                    if ((object.Equals(this.numeroDoTicket, value) != true))
                    {
                        this.numeroDoTicket = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NumeroDoTicket"));
                    }
                }
            }

            [IgnoreDataMember]
            public string NomeDaEmpresa
            {
                get
                {
                    return this.nomeDaEmpresa;
                }
                set
                {
                    if ((string.Equals(this.nomeDaEmpresa, value, System.StringComparison.Ordinal) != true))
                    {
                        this.nomeDaEmpresa = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NomeDaEmpresa"));
                    }
                }
            }

            [IgnoreDataMember]
            public string NomeDoFornecedor
            {
                get
                {
                    return this.nomeDoFornecedor;
                }
                set
                {
                    if ((string.Equals(this.nomeDoFornecedor, value, System.StringComparison.Ordinal) != true))
                    {
                        this.nomeDoFornecedor = value;
                        this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NomeDoFornecedor"));
                    }
                }
            }

            [System.CodeDom.Compiler.GeneratedCodeAttribute("PropertyChanged.Fody", "4.1.0.0")]
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler handler2;
                    do
                    {
                        handler2 = handler;
                        System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                        handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
                    }
                    while ((handler != handler2));
                }
                remove
                {
                    System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler handler2;
                    do
                    {
                        handler2 = handler;
                        System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                        handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
                    }
                    while ((handler != handler2));
                }
            }

            [System.CodeDom.Compiler.GeneratedCodeAttribute("PropertyChanged.Fody", "4.1.0.0")]
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
            {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                if ((handler != null))
                {
                    handler(this, eventArgs);
                }
            }
        }

        [global::System.Runtime.Serialization.DataContractAttribute(Name="DC236a", Namespace="")]
        public class Empresa
        {
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
            public int Id { get; set; }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
            public string Nome { get; set; }
        }

        [global::System.Runtime.Serialization.DataContractAttribute(Name="DC236b", Namespace="")]
        public class Fornecedor
        {
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
            public int Id { get; set; }
            
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
            public string Nome { get; set; }
        }
    }
}
