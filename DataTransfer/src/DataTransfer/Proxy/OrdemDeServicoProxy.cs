/*
 * Carries an ordem de servico across a data-contract serialization boundary under the contract
 * name DC010 with single-letter member names. Every serialized member sets EmitDefaultValue to
 * false, so zero, null and false values are left out of the payload and come back as defaults. The
 * IgnoreDataMember ids and Safra exist only in memory. Identificador combines Id and TimeStamp on
 * demand.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using DataTransfer.DTO;
using PropertyChanged;

namespace DataTransfer.Proxy
{
    /// <summary>
    /// The contract and member Names are what appear in the payload. A C# property can be renamed
    /// freely, but changing a Name breaks matching with data written under the old one.
    /// </summary>
    [DataContract(Name = "DC010")]
    public class OrdemDeServicoProxy : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A DataDeEmissao equal to DateTime.MinValue is omitted from the output and deserializes
        /// back as that same default.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public DateTime DataDeEmissao
        {
            get;
            set;
        }

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int Id
        {
            get;
            set;
        }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get;
            set;
        }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string Numero
        {
            get;
            set;
        }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string Situacao
        {
            get;
            set;
        }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string NomeDaOperacao
        {
            get;
            set;
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string NomeDaCultura
        {
            get;
            set;
        }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string CodigosDosTalhoes
        {
            get;
            set;
        }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string NomeDoOperador
        {
            get;
            set;
        }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string NumeroDoPedido
        {
            get;
            set;
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int? IdRequisicaoDeMaterial
        {
            get;
            set;
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public Decimal AreaTotal
        {
            get;
            set;
        }

        /// <summary>
        /// False is the default for bool, so a false value is never written. A reader gets false
        /// because the member is absent.
        /// </summary>
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public bool ContemInsumosARetirar
        {
            get;
            set;
        }

        /// <summary>
        /// For a nullable member only null is omitted. A consumption of 0 is still written, because
        /// 0 is not the default of Decimal?.
        /// </summary>
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public Decimal? ConsumoDeCombustivel
        {
            get;
            set;
        }

        [DataMember(Name = "R", EmitDefaultValue = false)]
        public int? NumeroDeArquivos
        {
            get;
            set;
        }

        /// <summary>
        /// Members marked IgnoreDataMember are not serialized. After a round trip through the
        /// serializer, these ids are 0 and Safra is null.
        /// </summary>
        [IgnoreDataMember]
        public int IdEmpresa
        {
            get;
            set;
        }

        [IgnoreDataMember]
        public int IdAnoAgricola
        {
            get;
            set;
        }

        [IgnoreDataMember]
        public string Safra
        {
            get;
            set;
        }

        [IgnoreDataMember]
        public int IdFazenda
        {
            get;
            set;
        }

        [IgnoreDataMember]
        public int IdCultura
        {
            get;
            set;
        }

        [IgnoreDataMember]
        public int IdOperacao
        {
            get;
            set;
        }

        /// <summary>
        /// The class uses DataContract and this property has no DataMember, so it is not
        /// serialized. A new IdentificadorDTO is built on each read from the current Id and
        /// TimeStamp.
        /// </summary>
        public IdentificadorDTO Identificador
        {
            get
            {
                return new IdentificadorDTO(Id, TimeStamp);
            }
        }
    }
}
