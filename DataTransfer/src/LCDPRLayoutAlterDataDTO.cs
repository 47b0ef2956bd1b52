/*
 * Holds a list of Lancamento entries, each with a date, document number, document type code,
 * Historico and its Partida entries. The outer object raises PropertyChanged only when the
 * Lancamentos list reference changes. Lancamento is shaped for DataContractSerializer with short
 * member names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class LCDPRLayoutAlterDataDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Lancamento> _lancamentos;
        public List<Lancamento> Lancamentos { get => _lancamentos; set { if (object.Equals(_lancamentos, value)) return; _lancamentos = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Lancamentos))); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// The contract name and empty namespace fix the element name on the wire, independent of
        /// the class name. Changing them changes the format that already-written data depends on.
        /// </summary>
        [DataContract(Name = "DC290a", Namespace = "")]
        public class Lancamento
        {
            /// <summary>
            /// EmitDefaultValue=false omits members that hold their type's default, such as
            /// IdLancamento 0 or a null Historico. A reader fills a missing member with the same
            /// default, so the value still round-trips. Members are matched by the names A to F, so
            /// changing these names changes the format.
            /// </summary>
            [DataMember(EmitDefaultValue = false, Name = "A")]
            public int IdLancamento { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "B")]
            public DateTime DataReferencia { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "C")]
            public string NumeroDocumento { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "D")]
            public int CodigoDoTipoDeDocumento { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "E")]
            public string Historico { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "F")]
            public List<Partida> Partidas { get; set; }
        }
        public class Partida
        {
            [DataMember(EmitDefaultValue = false, Name = "A")]
            public string CodigoDaContaDebito { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "B")]
            public string CodigoDaContaCredito { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "C")]
            public int? IdImovelRural { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "D")]
            public decimal Valor { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "E")]
            public int TipoLanc { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "F")]
            public string CnpjCpfDoParticipante { get; set; }
        }
    }
}
