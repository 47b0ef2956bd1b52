/*
 * Carries a list of financial movements, each with its ids, dates, description, status, payee,
 * document number, nature and amounts, serialized under short letter names. Both dates go through
 * ToUtc in their setters. Because the serializer fills data members through those setters,
 * received values pass through ToUtc as well. IsEntrada and IsSaida are read from Natureza and are
 * not data members, so they are not sent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MovimentacoesFinanceirasDTO
    {
        public List<Item> Itens { get; set; }

        /// <summary>
        /// EmitDefaultValue false leaves out zero, null and false members, such as a movement with
        /// no transfer or with IsSaldo false.
        /// </summary>
        [DataContract(Name = "DC258", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public int? IdTransferencia { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)] public int? IdConciliacaoDeSaldo { get; set; }
            private DateTime data;
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime Data { get { return data; } set { data = value.ToUtc(); } }

            private DateTime dataVencimento;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime DataVencimento { get { return dataVencimento; } set { dataVencimento = value.ToUtc(); } }

            [DataMember(Name = "F", EmitDefaultValue = false)] public string Descricao { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)] public string Situacao { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)] public string NomeFavorecido { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)] public string NumeroDoDocumento { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)] public string Natureza { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)] public bool IsSaldo { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)] public bool IsConciliacao { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)] public decimal Valor { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)] public decimal ValorSaldo { get; set; }

            /// <summary>
            /// The comparison is exact and case-sensitive, so a Natureza of null or "entrada" makes
            /// both IsEntrada and IsSaida false.
            /// </summary>
            public bool IsEntrada { get { return this.Natureza == "ENTRADA"; } }
            public bool IsSaida { get { return this.Natureza == "SAIDA"; } }
        }
    }
}
