/*
 * Carries a list of tax entries. Each entry has a company, a competence month and year, posting
 * and due dates, and an amount. The nested Tributo is a data contract named DC284 with an empty
 * namespace and one-letter member names A to G. Its date setters run every assigned value through
 * ToUtc.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class TributosSobreFolhaDTO : INotifyPropertyChanged
    {
        public List<Tributo> Tributos { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [DataContract(Namespace = "", Name = "DC284")]
        public class Tributo
        {
            /// <summary>
            /// With EmitDefaultValue false on each member, zero ints, a zero Valor and default
            /// DateTime values are left out of serialized output.
            /// </summary>
            [DataMember(EmitDefaultValue = false, Name = "A")]
            public int Id { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "B")]
            public int IdEmpresa { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "C")]
            public int AnoDeCompetencia { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "D")]
            public int MesDeCompetencia { get; set; }
            [DataMember(EmitDefaultValue = false, Name = "E")]
            public DateTime DataDeLancamento
            {
                get { return dataDeLancamento; }
                // The DataMember sits on the property, not the field, so values set during
                // deserialization also pass through ToUtc.
                set { dataDeLancamento = value.ToUtc(); }
            }
            [DataMember(EmitDefaultValue = false, Name = "F")]
            public DateTime DataDeVencimento
            {
                get { return dataDeVencimento; }
                set { dataDeVencimento = value.ToUtc(); }
            }
            [DataMember(EmitDefaultValue = false, Name = "G")]
            public decimal Valor { get; set; }
            private DateTime dataDeLancamento;
            private DateTime dataDeVencimento;
        }

    }

}
