/*
 * Carries a service contract between caller and service under a data contract with an empty
 * namespace and one-letter member names. The client and business-unit names stay outside the
 * serialized form. A display label is derived from the contract number or the Id, and Copy and
 * Clone duplicate every stored property.
 */
using System;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [DataContract(Namespace = "", Name = "DC058")]
    [AddINotifyPropertyChangedInterface]
    public class ContratoDeServicosProxy
    {
        [DataMember(Name = "A")]
        public int Id { get; set; }

        [DataMember(Name = "B")]
        public int IdCliente { get; set; }

        [DataMember(Name = "C")]
        public int IdUnidadeDeNegocio { get; set; }

        [DataMember(Name = "D")]
        public string NumeroContrato { get; set; }

        /// <summary>
        /// With EmitDefaultValue off, a null project name is left out of the serialized output
        /// entirely.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string NomeDoProjeto { get; set; }

        [DataMember(Name = "F")]
        public bool IsChecked { get; set; }

        [IgnoreDataMember()]
        public string NomeDoCliente { get; set; }

        [IgnoreDataMember()]
        public string NomeDaUnidadeDeNegocio { get; set; }


        /// <summary>
        /// Falls back to the Id when NumeroContrato is null or empty, formatted with group
        /// separators under the current culture; Id 12345 becomes "12,345" where the separator is a
        /// comma.
        /// </summary>
        public string CodigoOuNumeroDoContrato => string.IsNullOrEmpty(NumeroContrato) ? this.Id.ToString("#,##0") : this.NumeroContrato;

        /// <summary>
        /// A null project name leaves a trailing space that Trim removes, so the label is just
        /// "12,345" in that case.
        /// </summary>
        public string Descricao => string.Format("{0} {1}", this.CodigoOuNumeroDoContrato, this.NomeDoProjeto).Trim();

        /// <summary>
        /// Copies all eight stored properties, including the two that are not serialized; the
        /// computed label properties follow from them.
        /// </summary>
        public static void Copy(ContratoDeServicosProxy origem, ContratoDeServicosProxy destino)
        {
            destino.Id = origem.Id;
            destino.IdCliente = origem.IdCliente;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.IsChecked = origem.IsChecked;
            destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
            destino.NomeDoCliente = origem.NomeDoCliente;
            destino.NomeDoProjeto = origem.NomeDoProjeto;
            destino.NumeroContrato = origem.NumeroContrato;
        }
        public ContratoDeServicosProxy Clone()
        {
            var result = new ContratoDeServicosProxy();

            Copy(this, result);

            return result;
        }
    }
}
