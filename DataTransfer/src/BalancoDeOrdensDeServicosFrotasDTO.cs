/*
 * Carries a list of service-order balance rows and moves each row's client and supplier names into
 * separate id-keyed tables, then back. Normaliza groups the items into the Clientes and
 * Fornecedores dictionaries. Denormaliza copies the names from those dictionaries back onto every
 * item, so it needs both dictionaries filled first. The name properties on Item are excluded from
 * its data contract, so the dictionaries are what hold those names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class BalancoDeOrdensDeServicosFrotasDTO
    {
        /// <summary>
        /// One balance row per service order, holding its identifiers, dates and monetary totals
        /// under single-letter contract names.
        /// </summary>
        [DataContract(Name = "DC207", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// With EmitDefaultValue false, a zero int or decimal and a null value are left out of
            /// the serialized output. On deserialization they come back as 0 or null, so an absent
            /// field and a zero amount look the same.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdCliente { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int NumeroDaOS { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? Medicao { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? NumeroDoOrcamento { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime DataDeEntrada { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int IdFornecedor { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal ValorDasPecas { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal ValorDosServicos { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorTotal { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal ValorContasAPagar { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public DateTime? DataEmissaoContaAPagar { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public DateTime? VencimentoContaAPagar { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal ValorAPagar { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal ValorPago { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public DateTime? DataPagamento { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal ValorAReceber { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public DateTime? DataDeVencimento { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal ValorRecebido { get; set; }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public DateTime? DataRecebimento { get; set; }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public int? NumeroDaNota { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public DateTime? DataDeEmissao { get; set; }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public decimal ValorFaturado { get; set; }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public decimal ValorFaturamentoAutorizado { get; set; }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public decimal ValorAguardandoAutorizacao { get; set; }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public decimal ValorAguardandoEncaminhamento { get; set; }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public decimal ValorRecebidoPorAdiantamento { get; set; }

            [DataMember(Name = "a", EmitDefaultValue = false)]
            public decimal ValorCancelado { get; set; }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public string NomeDoDepartamento { get; set; }

            /// <summary>
            /// These names are not serialized. After deserialization they stay null until
            /// Denormaliza fills them from the dictionaries.
            /// </summary>
            [IgnoreDataMember]
            public string NomeFantasiaDoCliente { get; set; }
            [IgnoreDataMember]
            public string NomeDoFornecedor { get; set; }
        }

        [DataContract(Name = "DC207a", Namespace = "")]
        public class Cliente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeFantasia { get; set; }
        }

        [DataContract(Name = "DC207b", Namespace = "")]
        public class Fornecedor
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        public List<Item> Itens { get; set; }
        /// <summary>
        /// Keyed by client id. Normaliza fills it, and Denormaliza reads it.
        /// </summary>
        public Dictionary<int, Cliente> Clientes { get; set; }
        public Dictionary<int, Fornecedor> Fornecedores { get; set; }

        /// <summary>
        /// Both steps read Itens, so a null Itens makes GroupBy throw ArgumentNullException. An
        /// empty list yields two empty dictionaries.
        /// </summary>
        public void Normaliza()
        {
            normalizaClientes();
            normalizaFornecedores();
        }

        /// <summary>
        /// Every item's IdCliente and IdFornecedor must be a key in the matching dictionary, or the
        /// indexer throws KeyNotFoundException. Calling Normaliza beforehand meets this for the
        /// same items.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in this.Itens)
            {
                item.NomeFantasiaDoCliente = Clientes[item.IdCliente].NomeFantasia;
                item.NomeDoFornecedor = Fornecedores[item.IdFornecedor].Nome;
            }
        }
        
        private void normalizaClientes()
        {
            // Groups on the id and name pair, so repeated rows collapse. For example, items
            // (1,"Alfa"), (1,"Alfa") and (2,"Beta") give clients 1→Alfa and 2→Beta.
            var agrupamento = Itens
                .GroupBy(item => new { item.IdCliente, item.NomeFantasiaDoCliente })
                .Select(grupo => new Cliente { Id = grupo.Key.IdCliente, NomeFantasia = grupo.Key.NomeFantasiaDoCliente });
            // Each id must carry one name across all items. The items (1,"Alfa") and (1,null) form
            // two groups with key 1, and ToDictionary then throws ArgumentException.
            Clientes = agrupamento.ToDictionary(c => c.Id);
        }

        private void normalizaFornecedores()
        {
            // This step matches the client grouping, pairing the supplier id with its name, so one
            // supplier id with two different names makes the ToDictionary below throw.
            var agrupamento = this.Itens
                .GroupBy(item => new { item.IdFornecedor, item.NomeDoFornecedor })
                .Select(grupo => new Fornecedor { Id = grupo.Key.IdFornecedor, Nome = grupo.Key.NomeDoFornecedor });
            Fornecedores = agrupamento.ToDictionary(c => c.Id);
        }
    }
}
