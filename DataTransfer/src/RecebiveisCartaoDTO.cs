/*
 * Holds a list of Item records together with id-to-name lookups of Empresa, Operadora and Cliente.
 * Normaliza builds the three dictionaries from the names held on the items, grouping by id.
 * Denormaliza goes the other way, copying each name back onto the items by looking up their ids.
 * Item names are excluded from Item's data contract, so the dictionaries are where Denormaliza
 * restores them from. The outer collections raise change notifications through the inherited
 * notify, while each Item raises its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class RecebiveisCartaoDTO:DTOBase
    {                   
        /// <summary>
        /// The change check uses object.Equals, which for List means the same reference. Assigning
        /// the same list instance raises nothing, while a new list with identical contents raises
        /// Itens.
        /// </summary>
        public List<Item> Itens
        {
            get { return itens; }
            set
            {
                if (!object.Equals(itens, value))
                {
                    itens = value;                            
                    notify(nameof(Itens));
                }
            }
        }
        private List<Item> itens;

        /// <summary>
        /// Replaced wholesale by normalizaEmpresas. A freshly built dictionary is never the same
        /// reference as the old one, so each Normaliza call raises Empresas, and likewise
        /// Operadoras and Clientes.
        /// </summary>
        public Dictionary<int, Empresa> Empresas
        {
            get { return empresas; }
            set
            {
                if (!object.Equals(empresas, value))
                {
                    empresas = value;
                    notify(nameof(Empresas));
                }
            }
        }
        private Dictionary<int, Empresa> empresas;

        public Dictionary<int, Operadora> Operadoras
        {
            get { return operadoras; }
            set
            {
                if (!object.Equals(operadoras, value))
                {
                    operadoras = value;
                    notify(nameof(Operadoras));
                }
            }
        }
        private Dictionary<int, Operadora> operadoras;

        public Dictionary<int, Cliente> Clientes
        {
            get { return clientes; }
            set
            {
                if (!object.Equals(clientes, value))
                {
                    clientes = value;
                    notify(nameof(Clientes));
                }
            }
        }

        private Dictionary<int, Cliente> clientes;

        /// <summary>
        /// Rebuilds all three lookups from the current Itens, and the steps do not depend on each
        /// other. Itens must not be null, since GroupBy throws on a null source. An empty list
        /// yields three empty dictionaries.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaOperadoras();
            normalizaClientes();
        }

        /// <summary>
        /// Needs Normaliza first, or dictionaries covering every id, because a missing id makes the
        /// indexer throw KeyNotFoundException. The three lookups run in order per item. If the
        /// client lookup fails, that item already has its company and operator names set, and later
        /// items are untouched.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                // An id whose group held only null names maps to an entry with a null Nome, so the
                // item gets null back.
                item.NomeDaEmpresa = Empresas[item.IdEmpresa].Nome;
                item.NomeDaOperadora = Operadoras[item.IdOperadora].Nome;
                item.NomeDoCliente = Clientes[item.IdCliente].Nome;
            }
        }

        private void normalizaEmpresas()
        {
            // Groups on the id alone and takes the first non-null name found in the group, so one
            // id that shows up with different names (including null against a value, or names
            // differing only in case) still yields a single entry. For example, two entries with
            // IdEmpresa 3 named "A" and "a" produce one group keyed by 3, named "A".
            var empresas = Itens.GroupBy(item => item.IdEmpresa).Select(grupo => new Empresa
            {
                Id = grupo.Key,
                Nome = grupo.Select(item => item.NomeDaEmpresa).FirstOrDefault(nome => nome != null)
            });
            // GroupBy keys are distinct, so ToDictionary cannot meet a duplicate key here.
            Empresas = empresas.ToDictionary(e => e.Id);
        }

        private void normalizaOperadoras()
        {
            // Same grouping as for Empresas, keyed on IdOperadora, taking the first non-null
            // operator name per group.
            var operadoras = Itens.GroupBy(item => item.IdOperadora).Select(grupo => new Operadora
            {
                Id = grupo.Key,
                Nome = grupo.Select(item => item.NomeDaOperadora).FirstOrDefault(nome => nome != null)
            });
            Operadoras = operadoras.ToDictionary(e => e.Id);
        }

        private void normalizaClientes()
        {
            // Same again for clients, keyed on IdCliente.
            var clientes = Itens.GroupBy(item => item.IdCliente).Select(grupo => new Cliente
            {
                Id = grupo.Key,
                Nome = grupo.Select(item => item.NomeDoCliente).FirstOrDefault(nome => nome != null)
            });
            Clientes = clientes.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Does not derive from DTOBase, so it carries its own notify. The DataMember Name values
        /// fix the serialized element names. Renaming a C# property leaves the serialized form as
        /// it is, while changing a Name value changes it.
        /// </summary>
        [DataContract(Name = "DC192", Namespace = "")]
        public class Item: INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected void notify(string propertyName)
            {
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }

            [DataMember(Name="A")]                        
            public int Id 
            {
                get { return id; }
                set
                {
                    // Every setter in Item follows one rule: store and raise only when the value
                    // actually changes, so reassigning the same value is silent.
                    if (id != value)
                    {
                        id = value;
                        notify(nameof(Id));
                    }
                }
            }
            private int id;

            [DataMember(Name = "B")]
            public string Origem
            {
                get { return origem; }
                set
                {
                    // Ordinal comparison, so a case change such as "abc" to "ABC" counts as a
                    // change. Null also differs from an empty string.
                    if (!string.Equals(origem, value, StringComparison.Ordinal))
                    {
                        origem = value;
                        notify(nameof(Origem));
                    }
                }
            }
            private string origem;

            [DataMember(Name = "C")]
            public int IdOrigem 
            {
                get { return idOrigem; }
                set
                {
                    if (idOrigem != value)
                    {
                        idOrigem = value;
                        notify(nameof(IdOrigem));
                    }
                }
            }
            private int idOrigem;

            [DataMember(Name = "D")]
            public DateTime DataDeCriacao
            {
                get
                {
                    return dataDeCriacao;
                }
                set
                {
                    // DateTime.Equals compares ticks and ignores Kind, so a value that differs
                    // from the stored one only in Kind is not stored. When the ticks differ, the
                    // value is relabelled as UTC without conversion: a Local 10:00 is kept as
                    // 10:00 UTC.
                    if (!DateTime.Equals(dataDeCriacao, value))
                    {
                        dataDeCriacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                        notify(nameof(DataDeCriacao));
                    }
                }
            }
            private DateTime dataDeCriacao;

            [DataMember(Name = "E")]
            public DateTime DataDeVencimento
            {
                get
                {
                    return dataDeVencimento;
                }
                set
                {
                    // Same comparison and UTC relabelling as DataDeCriacao.
                    if (!DateTime.Equals(dataDeVencimento, value))
                    {
                        dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                        notify(nameof(DataDeVencimento));
                    }
                }
            }
            private DateTime dataDeVencimento;

            /// <summary>
            /// These three ids are the grouping keys for Normaliza and the lookup keys for
            /// Denormaliza.
            /// </summary>
            [DataMember(Name = "F")]
            public int IdEmpresa
            {
                get { return idEmpresa; }
                set
                {
                    if (idEmpresa != value)
                    {
                        idEmpresa = value;                        
                        notify(nameof(IdEmpresa));
                    }
                }
            }
            private int idEmpresa;

            [DataMember(Name = "G")]
            public int IdCliente
            {
                get { return idCliente; }
                set
                {
                    if (idCliente != value)
                    {
                        idCliente = value;
                        notify(nameof(IdCliente));
                    }
                }
            }
            private int idCliente;

            [DataMember(Name = "H")]
            public int IdOperadora
            {
                get { return idOperadora; }
                set
                {
                    if (idOperadora != value)
                    {
                        idOperadora = value;
                        notify(nameof(IdOperadora));
                    }
                }
            }
            private int idOperadora;

            [DataMember(Name = "I")]
            public string NumeroDaTransacao
            {
                get { return numeroDaTransacao; }
                set
                {
                    if (!string.Equals(numeroDaTransacao, value, StringComparison.Ordinal))
                    {
                        numeroDaTransacao = value;
                        notify(nameof(NumeroDaTransacao));                        
                    }
                }
            }
            private string numeroDaTransacao;

            [DataMember(Name = "J")]
            public decimal ValorBrutoPrevisto
            {
                get { return valorBrutoPrevisto; }
                set
                {
                    // decimal.Equals ignores scale, so setting 10.00 over a stored 10.0 stores and
                    // raises nothing.
                    if (!decimal.Equals(valorBrutoPrevisto, value))
                    {
                        valorBrutoPrevisto = value;                                              
                        // ValorLiquidoPrevisto has no setter of its own, so it is raised here for
                        // bindings to reread the derived value.
                        notify(nameof(ValorLiquidoPrevisto));
                        notify(nameof(ValorBrutoPrevisto));
                    }
                }
            }
            private decimal valorBrutoPrevisto;

            [DataMember(Name = "K")]
            public decimal ValorDaComissaoPrevista
            {
                // Backed by valorDaTaxaPrevista. A change also raises ValorLiquidoPrevisto, since
                // the net value subtracts this one.
                get { return valorDaTaxaPrevista; }
                set
                {
                    if (!decimal.Equals(valorDaTaxaPrevista, value))
                    {
                        valorDaTaxaPrevista = value;                        
                        notify(nameof(ValorLiquidoPrevisto));
                        notify(nameof(ValorDaComissaoPrevista));
                    }
                }
            }
            private decimal valorDaTaxaPrevista;

            [DataMember(Name = "L")]
            public decimal ValorBrutoEfetivo
            {
                get { return valorBrutoEfetivo; }
                set
                {
                    if (!decimal.Equals(valorBrutoEfetivo, value))
                    {
                        valorBrutoEfetivo = value;                        
                        // Same pairing as the forecast values: the effective net value is raised
                        // alongside the gross.
                        notify(nameof(ValorLiquidoEfetivo));
                        notify(nameof(ValorBrutoEfetivo));
                    }
                }
            }
            private decimal valorBrutoEfetivo;

            [DataMember(Name = "M")]
            public decimal ValorDaComissaoEfetiva
            {
                get { return valorDaTaxaEfetiva; }
                set
                {
                    if (!decimal.Equals(valorDaTaxaEfetiva, value))
                    { 
                        valorDaTaxaEfetiva = value;                        
                        notify(nameof(ValorLiquidoEfetivo));
                        notify(nameof(ValorDaComissaoEfetiva));
                    }
                }
            }
            private decimal valorDaTaxaEfetiva;

            /// <summary>
            /// EmitDefaultValue=false leaves the member out of the serialized output when it is
            /// null.
            /// </summary>
            [DataMember(Name="N", EmitDefaultValue=false)]
            public int? IdMovimentacaoFinanceira
            {
                get { return idMovimentacaoFinanceira; }
                set
                {
                    // Nullable.Equals treats two nulls as equal and otherwise compares the values,
                    // so going from null to 0 counts as a change.
                    if(!Nullable.Equals(idMovimentacaoFinanceira, value))
                    {
                        idMovimentacaoFinanceira = value;                        
                        notify(nameof(IdMovimentacaoFinanceira));
                    }
                }
            }
            private int? idMovimentacaoFinanceira;

            /// <summary>
            /// Not serialized. It is read by normalizaEmpresas to build Empresas and filled back by
            /// Denormaliza, as are the client and operator names below.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa
            {
                get { return nomeDaEmpresa; }
                set
                {
                    if (!string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal))
                    {
                        nomeDaEmpresa = value;                        
                        notify(nameof(NomeDaEmpresa));
                    }
                }
            }
            private string nomeDaEmpresa;

            [IgnoreDataMember]
            public string NomeDoCliente
            {
                get { return nomeDoCliente; }
                set
                {
                    if(!string.Equals(nomeDoCliente, value, StringComparison.Ordinal))
                    {
                        nomeDoCliente = value;                                              
                        notify(nameof(NomeDoCliente));
                    }
                }
            }
            private string nomeDoCliente;

            [IgnoreDataMember]
            public string NomeDaOperadora
            {
                get { return nomeDaOperadora; }
                set
                {
                    if (!string.Equals(nomeDaOperadora, value, StringComparison.Ordinal))
                    {
                        nomeDaOperadora = value;                        
                        notify(nameof(NomeDaOperadora));
                    }
                }
            }
            private string nomeDaOperadora;

            /// <summary>
            /// Computed on each read and not a data member, so it is not serialized. A gross of 100
            /// with a commission of 2.5 gives 97.5, and a commission above the gross makes it
            /// negative.
            /// </summary>
            public decimal ValorLiquidoPrevisto => ValorBrutoPrevisto - ValorDaComissaoPrevista;
            public decimal ValorLiquidoEfetivo => ValorBrutoEfetivo - ValorDaComissaoEfetiva;
        }

        /// <summary>
        /// Plain id and name pair used as a dictionary value. Unlike Item it raises no change
        /// notifications, so editing Nome after Normaliza notifies nothing.
        /// </summary>
        [DataContract(Name = "DC192a", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Same shape and member names as Empresa, holding operator names for Operadoras.
        /// </summary>
        [DataContract(Name = "DC192b", Namespace = "")]
        public class Operadora
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Same shape again, holding client names for Clientes.
        /// </summary>
        [DataContract(Name="DC192c", Namespace="")]
        public class Cliente
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public string Nome { get; set; }
        }
    }
}
