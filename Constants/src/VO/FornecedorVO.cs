/*
 * Describes a record with an id, names and a tax document number for DataContract serialization
 * under short wire names, and builds a display label from the name and id.
 */
using System.Runtime.Serialization;

namespace Constants.VO
{
    [DataContract(Name = "DC136", Namespace = "")]
    public class FornecedorVO
    {
        [DataMember(Name = "A")]
        public int Id { get; set; }
        /// <summary>
        /// EmitDefaultValue = false leaves null strings out of the serialized output, while Id is
        /// always written, even when 0.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public string Nome { get; set; }
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string NomeFantasia { get; set; }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string CnpjCpf { get; set; }

        /// <summary>
        /// This is not a DataMember, so it is never serialized; Nome "X" with Id 7 gives "X (7)".
        /// </summary>
        public string NomeECodigo => $"{Nome} ({Id})";

        public FornecedorVO()
        {
        }

        public FornecedorVO(int id, string nome, string nomeFantasia, string cnpjCpf)
        {
            Id = id;
            Nome = nome;
            NomeFantasia = nomeFantasia;
            CnpjCpf = cnpjCpf;
        }
    }
}
