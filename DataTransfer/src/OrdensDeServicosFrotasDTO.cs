/*
 * Keeps a list of service orders alongside client and supplier lookup tables keyed by id, and
 * converts between two shapes of the same data. Normaliza rebuilds Clientes and Fornecedores from
 * the names each order carries. Denormaliza does the reverse, copying names from those
 * dictionaries back into every order. The name fields on Ordem are marked IgnoreDataMember, so a
 * serialized order carries only the ids and the names travel once in the dictionaries. Denormaliza
 * needs Ordens, Clientes and Fornecedores all populated, with every referenced id present as a
 * key.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
    public class OrdensDeServicosFrotasDTO {
        public List<Ordem> Ordens { get; set; }
        public Dictionary<int, Cliente> Clientes { get; set; }
        public Dictionary<int, Fornecedor> Fornecedores { get; set; }

        /// <summary>
        /// Replaces both dictionaries with new ones built from Ordens, so Ordens must be non-null;
        /// an empty list gives two empty dictionaries.
        /// </summary>
        public void Normaliza(){
            normalizaClientes();
            normalizaFornecedores();
        }

        /// <summary>
        /// Any IdCliente missing from Clientes, or non-null IdFornecedor missing from Fornecedores,
        /// throws KeyNotFoundException. Orders with no supplier get empty strings, not null, in all
        /// three supplier fields.
        /// </summary>
        public void Denormaliza() {
            foreach (Ordem ordem in Ordens) {
                ordem.NomeFantasiaDoCliente = Clientes[ordem.IdCliente].NomeFantasia;
                ordem.NomeDoFornecedor = ordem.IdFornecedor == null ? string.Empty : Fornecedores[ordem.IdFornecedor.Value].Nome;
                ordem.NomeFantasiaDoFornecedor = ordem.IdFornecedor == null ? string.Empty : Fornecedores[ordem.IdFornecedor.Value].NomeFantasia;
                ordem.CnpjDoFornecedor = ordem.IdFornecedor == null ? string.Empty : Fornecedores[ordem.IdFornecedor.Value].Cnpj;
            }
        }

        private void normalizaClientes() {
            // The anonymous-type key compares id and name together. Orders (7,"Alfa") and
            // (7,"Alfa") collapse into one Cliente, but (7,"Alfa") and (7,null) form two groups
            // with Id 7.
            IEnumerable<Cliente> clientes = Ordens.GroupBy(ordem => new { ordem.IdCliente, ordem.NomeFantasiaDoCliente })
                                                  .Select(grupo => new Cliente {
                                                      Id = grupo.Key.IdCliente,
                                                      NomeFantasia = grupo.Key.NomeFantasiaDoCliente
                                                  });
            // Two groups with the same Id, as in the example above, make ToDictionary throw
            // ArgumentException for a duplicate key.
            Clientes = clientes.ToDictionary(c => c.Id);
        }
        private void normalizaFornecedores() {
            // Orders without a supplier are skipped. Every order sharing a supplier id must agree
            // on all three name and CNPJ fields, or the ToDictionary below throws on the repeated
            // Id.
            IEnumerable<Fornecedor> fornecedores = Ordens.Where(ordem => ordem.IdFornecedor != null)
                                                         .GroupBy(ordem => new { Id = ordem.IdFornecedor.Value, ordem.NomeDoFornecedor, ordem.NomeFantasiaDoFornecedor, ordem.CnpjDoFornecedor })
                                                         .Select(grupo => new Fornecedor {
                                                             Id = grupo.Key.Id,
                                                             Nome = grupo.Key.NomeDoFornecedor,
                                                             NomeFantasia = grupo.Key.NomeFantasiaDoFornecedor,
                                                             Cnpj = grupo.Key.CnpjDoFornecedor
                                                         });
            Fornecedores = fornecedores.ToDictionary(c => c.Id);
        }
        /// <summary>
        /// Members use short contract names A–T. With EmitDefaultValue=false, zero or null values
        /// such as Medicao null or NumeroDePendencias 0 are left out of the output and read back as
        /// defaults.
        /// </summary>
        [DataContract(Name = "DC205", Namespace = "")]
        public class Ordem
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdOrdemDeServico { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int NumeroDaOS { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? Medicao { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? NumeroDoOrcamento { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime DataDaEntrada {
                get => dataDaEntrada;
                set => dataDaEntrada = value.ToUtc();
            }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int IdCliente { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdFornecedor { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string SituacaoOS { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string PlacaOuIdentificacao { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal? ValorBrutoOS { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal? ValorLiquidoOS { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal? ValorBrutoNotas { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal? ValorLiquidoNotas { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal PercentagemDeRebatePecas { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal PercentagemDeRebateServicos { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal? ValorIntegrado { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int NumeroDePendencias { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public DateTime? DataEHoraDaNotificacao {
                get => dataEHoraDaNotificacao;
                set => dataEHoraDaNotificacao = value.ToUtc();
            }
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public DateTime? DataEHoraDaAnexacao {
                get => dataEHoraDaAnexacao;
                set => dataEHoraDaAnexacao = value.ToUtc();
            }
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public string NomeDoDepartamento { get; set; }
            /// <summary>
            /// These four are filled by Denormaliza, or by the caller before Normaliza, which reads
            /// them as grouping keys.
            /// </summary>
            [IgnoreDataMember]
            public string NomeFantasiaDoCliente { get; set; }
            [IgnoreDataMember]
            public string NomeDoFornecedor { get; set; }
            [IgnoreDataMember]
            public string NomeFantasiaDoFornecedor { get; set; }
            [IgnoreDataMember]
            public string CnpjDoFornecedor { get; set; }
            /// <summary>
            /// Copies every field, including the non-serialized names; the date setters on destino
            /// run ToUtc again on the copied values. NomeDoDepartamento is among the copied
            /// fields.
            /// </summary>
            public static void Copia(Ordem origem, Ordem destino) {
                // Both arguments must be non-null. Only values are assigned, and strings end up
                // shared between the two orders, which is harmless because strings are immutable.
                destino.CnpjDoFornecedor = origem.CnpjDoFornecedor;
                destino.DataDaEntrada = origem.DataDaEntrada;
                destino.DataEHoraDaAnexacao = origem.dataEHoraDaAnexacao;
                destino.DataEHoraDaNotificacao = origem.DataEHoraDaNotificacao;
                destino.IdCliente = origem.IdCliente;
                destino.IdFornecedor = origem.IdFornecedor;
                destino.IdOrdemDeServico = origem.IdOrdemDeServico;
                destino.Medicao = origem.Medicao;
                destino.NomeDoDepartamento = origem.NomeDoDepartamento;
                destino.NomeDoFornecedor = origem.NomeDoFornecedor;
                destino.NomeFantasiaDoCliente = origem.NomeFantasiaDoCliente;
                destino.NomeFantasiaDoFornecedor = origem.NomeFantasiaDoFornecedor;
                destino.NumeroDaOS = origem.NumeroDaOS;
                destino.NumeroDePendencias = origem.NumeroDePendencias;
                destino.NumeroDoOrcamento = origem.NumeroDoOrcamento;
                destino.PercentagemDeRebatePecas = origem.PercentagemDeRebatePecas;
                destino.PercentagemDeRebateServicos = origem.PercentagemDeRebateServicos;
                destino.PlacaOuIdentificacao = origem.PlacaOuIdentificacao;
                destino.SituacaoOS = origem.SituacaoOS;
                destino.ValorBrutoNotas = origem.ValorBrutoNotas;
                destino.ValorBrutoOS = origem.ValorBrutoOS;
                destino.ValorIntegrado = origem.ValorIntegrado;
                destino.ValorLiquidoNotas = origem.ValorLiquidoNotas;
                destino.ValorLiquidoOS = origem.ValorLiquidoOS;
            }
            /// <summary>
            /// Backing fields for the three date properties. Every shown write goes through a
            /// setter, so they hold ToUtc output.
            /// </summary>
            DateTime dataDaEntrada;
            DateTime? dataEHoraDaNotificacao;
            DateTime? dataEHoraDaAnexacao;
        }
        /// <summary>
        /// Value type of Clientes. Id repeats the dictionary key, and an Id of 0 is omitted when
        /// serialized.
        /// </summary>
        [DataContract(Name = "DC205a", Namespace = "")]
        public class Cliente {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeFantasia { get; set; }
        }

        /// <summary>
        /// Value type of Fornecedores, built only from orders that have a supplier. The four
        /// members mirror the four supplier fields that Denormaliza copies back into each order.
        /// </summary>
        [DataContract(Name = "DC205b", Namespace = "")]
        public class Fornecedor {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeFantasia { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Cnpj { get; set; }
        }
    }
}
