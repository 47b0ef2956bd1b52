/*
 * Defines the serialized shape of a financing contract: the data contract is named DC181 with an
 * empty namespace, and each member is written under a one-letter name instead of its property
 * name, so renaming a Name changes the wire format.
 */
using System;
namespace DataTransfer.Proxy
{
    using System.Runtime.Serialization;
    [DataContract(Name = "DC181", Namespace = "")]
    public class ContratoDeFinanciamentoProxy
    {

        [DataMember(Name = "A")]
        public int Id { get; set; }

        [DataMember(Name = "B")]
        public int IdEmpresa { get; set; }

        [DataMember(Name = "C")]
        public string NomeDaEmpresa { get; set; }

        [DataMember(Name = "D")]
        public int IdFornecedor { get; set; }

        [DataMember(Name = "E")]
        public string NomeDoFornecedor { get; set; }

        [DataMember(Name = "F")]
        public DateTime DataDaContratacao { get; set; }

        [DataMember(Name = "G")]
        public string NumeroDoContrato { get; set; }

        [DataMember(Name = "H")]
        public int IdMoeda { get; set; }

        /// <summary>
        /// Left out of serialization, so a deserialized instance has it null until code sets it.
        /// </summary>
        [IgnoreDataMember]
        public string CnpjCpf { get; set; }
    }
}
