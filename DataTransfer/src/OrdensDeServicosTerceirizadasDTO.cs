/*
 * Holds a list of outsourced service-order items alongside five id-keyed lookup tables for
 * company, farm, operation, crop and supplier names. Normaliza builds the tables from the names
 * already set on the items, and Denormaliza copies names from the tables back onto each item and
 * its Medicao. Item and lookup classes use short DataMember names and omit default values, while
 * the item's name properties are marked IgnoreDataMember, so a serialized item carries ids and the
 * names travel only through the tables. Both date properties pass every assigned value through the
 * ToUtc extension before storing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using PropertyChanged;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
        public class OrdensDeServicosTerceirizadasDTO
        {
            /// <summary>
            /// Both Normaliza and Denormaliza enumerate this list, so it must be non-null and every
            /// item must have a non-null Medicao.
            /// </summary>
            public List<ItemDTO> Itens { get; set; }
            /// <summary>
            /// Keyed by the id found on the items; Normaliza replaces this and the other four
            /// dictionaries with new instances rather than merging into them.
            /// </summary>
            public Dictionary<int, EmpresaDTO> Empresas { get; set; }
            public Dictionary<int, FazendaDTO> Fazendas { get; set; }
            public Dictionary<int, OperacaoDTO> Operacoes { get; set; }
            public Dictionary<int, CulturaDTO> Culturas { get; set; }
            public Dictionary<int, FornecedorDTO> Fornecedores { get; set; }

            /// <summary>
            /// The five steps each read only Itens and write their own dictionary, so their order
            /// does not matter; an empty Itens yields five empty dictionaries.
            /// </summary>
            public void Normaliza()
            {
                normalizaEmpresas();
                normalizaFazendas();
                normalizaOperacoes();
                normalizaCulturas();
                normalizaFornecedores();
            }

            /// <summary>
            /// Needs all five dictionaries to be non-null. An id with no entry gets string.Empty,
            /// so an item with IdFazenda 9 and no key 9 in Fazendas ends up with NomeDaFazenda ""
            /// rather than an exception.
            /// </summary>
            public void Denormaliza()
            {
                foreach (ItemDTO item in Itens)
                {
                    item.NomeEmpresa = Empresas.ContainsKey(item.IdEmpresa) ? Empresas[item.IdEmpresa].Nome : string.Empty;
                    item.NomeDaFazenda = Fazendas.ContainsKey(item.IdFazenda) ? Fazendas[item.IdFazenda].Nome : string.Empty;
                    item.NomeOperacao = Operacoes.ContainsKey(item.IdOperacao) ? Operacoes[item.IdOperacao].Nome : string.Empty;
                    item.NomeCultura = Culturas.ContainsKey(item.IdCultura) ? Culturas[item.IdCultura].Nome : string.Empty;
                    // The supplier name is written onto the nested Medicao, not onto the item
                    // itself.
                    item.Medicao.NomeFornecedor = Fornecedores.ContainsKey(item.Medicao.IdFornecedor) ? Fornecedores[item.Medicao.IdFornecedor].Nome : string.Empty;
                }
            }

            void normalizaEmpresas()
            {
                // Grouping on the (id, name) pair collapses repeated rows: three items with
                // IdEmpresa 4 and NomeEmpresa "X" give a single entry 4 -> "X". If two items share
                // id 4 but carry different names, there are two groups with key 4, and
                // ToDictionary throws ArgumentException.
                var listaEmpresas = Itens
                    .GroupBy(item => new { item.IdEmpresa, item.NomeEmpresa })
                    .Select(grupo => new EmpresaDTO { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeEmpresa });
                Empresas = listaEmpresas.ToDictionary(e => e.Id);
            }

            void normalizaFazendas()
            {
                // Same pairing rule as the company table: a farm id paired with two different
                // names makes ToDictionary throw.
                var listaFazendas = Itens
                    .GroupBy(item => new { item.IdFazenda, item.NomeDaFazenda })
                    .Select(grupo => new FazendaDTO { Id = grupo.Key.IdFazenda, Nome = grupo.Key.NomeDaFazenda });
                Fazendas = listaFazendas.ToDictionary(e => e.Id);
            }

            void normalizaOperacoes()
            {
                // Same pairing rule, applied to operation ids and names.
                var listaOperacoes = Itens
                    .GroupBy(item => new { item.IdOperacao, item.NomeOperacao })
                    .Select(grupo => new OperacaoDTO { Id = grupo.Key.IdOperacao, Nome = grupo.Key.NomeOperacao });
                Operacoes = listaOperacoes.ToDictionary(e => e.Id);
            }

            void normalizaCulturas()
            {
                // Same pairing rule, applied to crop ids and names.
                var listaCulturas = Itens
                    .GroupBy(item => new { item.IdCultura, item.NomeCultura })
                    .Select(grupo => new CulturaDTO { Id = grupo.Key.IdCultura, Nome = grupo.Key.NomeCultura });
                Culturas = listaCulturas.ToDictionary(e => e.Id);
            }

            void normalizaFornecedores()
            {
                // Reads the supplier through Medicao, so a null Medicao on any item throws
                // NullReferenceException here.
                var listaFornecedores = Itens
                    .GroupBy(item => new { item.Medicao.IdFornecedor, item.Medicao.NomeFornecedor })
                    .Select(grupo => new FornecedorDTO { Id = grupo.Key.IdFornecedor, Nome = grupo.Key.NomeFornecedor });
                Fornecedores = listaFornecedores.ToDictionary(e => e.Id);
            }

            /// <summary>
            /// With EmitDefaultValue false, zero ids, a zero Area and null strings or dates are
            /// left out of the serialized output.
            /// </summary>
            [DataContract(Name = "DC214", Namespace = "")]
            public class ItemDTO : INotifyPropertyChanged
            {
                public event PropertyChangedEventHandler PropertyChanged;

                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int IdOrdemDeServico { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string NumeroOrdemDeServico { get; set; }
                [DataMember(Name = "C", EmitDefaultValue = false)]
                public string SituacaoOrdemDeServico { get; set; }
                /// <summary>
                /// Backing field, so the setter can convert the value before storing it; the getter
                /// returns it unchanged.
                /// </summary>
                private DateTime? dataRealizacao;
                [DataMember(Name = "D", EmitDefaultValue = false)]
                public DateTime? DataRealizacao
                {
                    get { return dataRealizacao; }
                    set
                    {
                        //eu acho q essa camada DTO deve conhecer o meu método
                        //extension: .ToUtc()
                        dataRealizacao = value.ToUtc();
                    }
                }

                [DataMember(Name = "E", EmitDefaultValue = false)]
                public int IdEmpresa { get; set; }
                [DataMember(Name = "F", EmitDefaultValue = false)]
                public int IdCultura { get; set; }
                [DataMember(Name = "G", EmitDefaultValue = false)]
                public int IdOperacao { get; set; }
                [DataMember(Name = "I", EmitDefaultValue = false)]
                public decimal Area { get; set; }
                [DataMember(Name = "J", EmitDefaultValue = false)]
                public int IdFazenda { get; set; }
                [DataMember(Name = "K", EmitDefaultValue = false)]
                public string NomesDosTalhoes { get; set; }
                /// <summary>
                /// Nested measurement record; Denormaliza writes the supplier name onto it and
                /// normalizaFornecedores reads the supplier from it.
                /// </summary>
                [DataMember(Name = "L", EmitDefaultValue = false)]
                public MedicaoDTO Medicao { get; set; }

                /// <summary>
                /// These names are not serialized; they are filled by Denormaliza or by the code
                /// that builds the items, and Normaliza reads them.
                /// </summary>
                [IgnoreDataMember]
                public string NomeEmpresa { get; set; }
                [IgnoreDataMember]
                public string NomeDaFazenda { get; set; }
                [IgnoreDataMember]
                public string NomeOperacao { get; set; }
                [IgnoreDataMember]
                public string NomeCultura { get; set; }
                [IgnoreDataMember]
                public bool IsSummary { get; set; }
                [IgnoreDataMember]
                public decimal SummaryTotal { get; set; }
                    
                /// <summary>
                /// Not a DataMember, so it is computed on each read and not serialized.
                /// NumeroOrdemDeServico null or "" with IdOrdemDeServico 57 gives "OS 57";
                /// NumeroOrdemDeServico "123" gives "Nr 123".
                /// </summary>
                public string IdOuNumeroDaOrdem
                {
                    get
                    {
                        return string.IsNullOrEmpty(NumeroOrdemDeServico)
                            ? string.Format($"OS {IdOrdemDeServico}")
                            : $"Nr {NumeroOrdemDeServico}";
                    }
                }
            }

            /// <summary>
            /// This lookup class and the four after it share one shape: an id used as the
            /// dictionary key and the name that Denormaliza copies onto items.
            /// </summary>
            [DataContract(Name = "DC214a", Namespace = "")]
            public class EmpresaDTO
            {
                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int Id { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string Nome { get; set; }
            }

            [DataContract(Name = "DC214b", Namespace = "")]
            public class FazendaDTO
            {
                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int Id { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string Nome { get; set; }
            }

            [DataContract(Name = "DC214c", Namespace = "")]
            public class OperacaoDTO
            {
                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int Id { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string Nome { get; set; }
            }

            [DataContract(Name = "DC214d", Namespace = "")]
            public class CulturaDTO
            {
                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int Id { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string Nome { get; set; }
            }

            [DataContract(Name = "DC214e", Namespace = "")]
            public class FornecedorDTO
            {
                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int Id { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string Nome { get; set; }
            }

            /// <summary>
            /// Measurement, price and payment data for one item, serialized inside the item under
            /// member name "L".
            /// </summary>
            [DataContract(Name = "DC214f", Namespace = "")]
            public class MedicaoDTO
            {
                [DataMember(Name = "A", EmitDefaultValue = false)]
                public int IdOrdemDeCompra { get; set; }
                [DataMember(Name = "B", EmitDefaultValue = false)]
                public string NumeroContrato { get; set; }
                [DataMember(Name = "C", EmitDefaultValue = false)]
                public int IdFornecedor { get; set; }
                [DataMember(Name = "D", EmitDefaultValue = false)]
                public string AbreviaturaDaUnidadeDeMedida { get; set; }
                [DataMember(Name = "E", EmitDefaultValue = false)]
                public decimal Medicao { get; set; }
                [DataMember(Name = "F", EmitDefaultValue = false)]
                public decimal PrecoUnitario { get; set; }
                [DataMember(Name = "G", EmitDefaultValue = false)]
                public decimal ValorTotal { get; set; }

                /// <summary>
                /// Backing field for the settlement date; as with DataRealizacao, the setter stores
                /// the ToUtc result.
                /// </summary>
                private DateTime? dataLiquidacao;
                [DataMember(Name = "H", EmitDefaultValue = false)]
                public DateTime? DataLiquidacao
                {
                    get { return dataLiquidacao; }
                    set
                    {
                        //eu acho q essa camada DTO deve conhecer o meu método
                        //extension: .ToUtc()
                        dataLiquidacao = value.ToUtc();
                    }
                }

                /// <summary>
                /// Nullable, so an absent payment authorization is null and is omitted from the
                /// output.
                /// </summary>
                [DataMember(Name = "I", EmitDefaultValue = false)]
                public int? IdAutorizacaoDePagamento { get; set; }

                /// <summary>
                /// Excluded from serialization like the item's names; Denormaliza sets it from
                /// Fornecedores, and normalizaFornecedores pairs it with IdFornecedor.
                /// </summary>
                [IgnoreDataMember]
                public string NomeFornecedor { get; set; }
            }
        }
}
