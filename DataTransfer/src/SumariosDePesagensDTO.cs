/*
 * Holds the list of weighing tickets shown in a weighing summary. Each Pesagem is a data contract
 * with single-letter member names, and EmitDefaultValue false leaves zero, null and default-date
 * members out of the serialized output. Each ticket exposes two computed balances, for inbound and
 * outbound links. AlsoNotifyFor attributes make bindings refresh those balances whenever net
 * weight or a linked weight changes. The crop field of origin travels as a nested Lavoura
 * contract.
 */
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Bean do sumário de pesagens.
    /// </summary>
    public class SumariosDePesagensDTO
    {
        /// <summary>
        /// Lista de pesagens.
        /// </summary>
        public List<Pesagem> Pesagens { get; set; }

        /// <summary>
        /// Pesagem de cada ticket.
        /// </summary>
        [DataContract(Name = "DC270a", Namespace = "")]
        [AddINotifyPropertyChangedInterface]
        public class Pesagem
        {
            /// <summary>
            /// The wire format depends on the letter in Name, not on the property name, so changing
            /// a letter breaks readers of older payloads. An omitted default is read back as the
            /// type's default value.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdPesagem { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string TipoDeMovimentacao { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string PrefixoDaBalanca { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int NumeroDoTicket { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime DataEHoraDaEmissaoDoTicket { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NomeDoMotorista { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string PrimeiraPlaca { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string SegundaPlaca { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int PesoBruto { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int Tara { get; set; }

            /// <summary>
            /// Both balances are computed from PesoLiquido, so a change here raises notifications
            /// for both of them.
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            [AlsoNotifyFor("SaldoAVincularEntrada", "SaldoAVincularSaida")]
            public int PesoLiquido { get; set; }

            /// <summary>
            /// Only the inbound balance depends on this weight, so only that balance is notified.
            /// </summary>
            [DataMember(Name = "L", EmitDefaultValue = false)]
            [AlsoNotifyFor("SaldoAVincularEntrada")]
            public decimal PesoVinculadoEntrada { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            [AlsoNotifyFor("SaldoAVincularSaida")]
            public decimal PesoVinculadoSaida { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int NumeroDeDocumentosVinculados { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public int? IdItemDeEstoque { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string NomeDoItemDeEstoque { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int? IdUnidadeDeMedida { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            /// <summary>
            /// This stays null when no crop field was given, and it is then left out of the
            /// payload.
            /// </summary>
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public Lavoura LavouraDeOrigem { get; set; }

            /// <summary>
            /// Example: a PesoLiquido of 30000 and a PesoVinculadoEntrada of 12500.5 give 17499.5,
            /// with the int widened to decimal. The result goes negative if more is linked than
            /// weighed, since nothing clamps it. These balances have no DataMember, so they are
            /// recomputed on each read and never serialized.
            /// </summary>
            public decimal SaldoAVincularEntrada => PesoLiquido - PesoVinculadoEntrada;
            public decimal SaldoAVincularSaida => PesoLiquido - PesoVinculadoSaida;
        }

        /// <summary>
        /// Dados da lavoura informada na pesagem.
        /// </summary>
        [DataContract(Name = "DC270b")]
        [AddINotifyPropertyChangedInterface]
        public class Lavoura
        {
            /// <summary>
            /// These letters are scoped to this contract, so they don't clash with the ones in
            /// Pesagem. Namespace is not set here as it is on Pesagem, so this contract uses the
            /// serializer's default namespace.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdLavoura { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CodigoDoTalhao { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NomeDaVariedade { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal AreaPlantada { get; set; }
        }
    }
}
