/*
 * Holds one summary record as a data transfer object that is sent through WCF-style data contract
 * serialization and watched by bindings through INotifyPropertyChanged. Each public property
 * stores into a private field and raises PropertyChanged only when the new value differs from the
 * stored one. The three date properties go through an extra private property layer: the public
 * setter converts the incoming value with the ToUtc extension from Infra.TypeExtension, and the
 * private setter stores it and raises notifications. Serialization uses short wire names (DC260
 * and single letters), so renaming a C# property does not change the wire format, but changing a
 * Name attribute does.
 */
namespace DataTransfer.DTO
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Infra.TypeExtension;

    /// <summary>
    /// The wire names "DC260" and "A" to "V" form the contract with the other side; both ends must
    /// use the same names or the members are silently left at their defaults.
    /// </summary>
    [DataContract(Name = "DC260")]
    public class ResumoNFeDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the private date properties below; these fields are written only by
        /// those private setters.
        /// </summary>
        private DateTime dataDeEmissaoField;
        private DateTime dataDoRecebimentoField;
        private DateTime? dataDeEntradaField;
        private int id;
        /// <summary>
        /// Compared by reference in TimeStamp's setter, not by content.
        /// </summary>
        private byte[] timeStamp;
        private int idEmpresa;
        private string nsu;
        private string chaveDeAcesso;
        private string cnpj;
        private string cpf;
        private string razaoSocial;
        private string inscricaoEstadual;
        private int tipoDeOperacao;
        private decimal valor;
        private string digestValue;
        private string numeroDoProtocolo;
        private int situacaoNFe;
        private int codigoManifestacao;
        private string cnpjCpfDestinatario;
        private string tipoDeSchema;
        private string tipoDeEvento;
        private string arquivoXml;

        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so formatters that honor
        /// NonSerialized do not carry subscribers along. The event is not a DataMember, so data
        /// contract serialization ignores it either way.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Private layer between the public DataDeEmissao and its field: the public setter does the
        /// UTC conversion, and this setter does the change check and notification.
        /// </summary>
        private DateTime dataDeEmissao
        {
            get { return dataDeEmissaoField; }
            set
            {
                // This compares the already converted value with the stored one, so a converted
                // value equal to the stored one returns here without raising.
                if (DateTime.Equals(dataDeEmissaoField, value)) return;
                dataDeEmissaoField = value;
                OnPropertyChanged(nameof(DataDeEmissao));
                // Raises notifications for both the public and the private property names, in that
                // order.
                OnPropertyChanged(nameof(dataDeEmissao));
            }
        }

        private DateTime dataDoRecebimento
        {
            get { return dataDoRecebimentoField; }
            set
            {
                if (DateTime.Equals(dataDoRecebimentoField, value)) return;
                dataDoRecebimentoField = value;
                OnPropertyChanged(nameof(DataDoRecebimento));
                OnPropertyChanged(nameof(dataDoRecebimento));
            }
        }

        /// <summary>
        /// Same pattern as the other private date properties, but nullable, so null is a legal
        /// stored value.
        /// </summary>
        private DateTime? dataDeEntrada
        {
            get { return dataDeEntradaField; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a value as
                // different, so clearing a set date raises a notification.
                if (Nullable.Equals(dataDeEntradaField, value)) return;
                dataDeEntradaField = value;
                OnPropertyChanged(nameof(DataDeEntrada));
                OnPropertyChanged(nameof(dataDeEntrada));
            }
        }

        /// <summary>
        /// With EmitDefaultValue = false, an Id of 0 is left out of the payload. On the receiving
        /// side the member then stays at its default, which is also 0. The same holds for every
        /// member below: 0, null, false-like defaults and an unset DateTime are not sent.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get { return timeStamp; }
            set
            {
                // object.Equals on arrays compares references: assigning a new array with
                // identical bytes still counts as a change and raises PropertyChanged.
                if (Equals(timeStamp, value)) return;
                timeStamp = value;
                OnPropertyChanged(nameof(TimeStamp));
            }
        }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string Nsu
        {
            get { return nsu; }
            set
            {
                // Ordinal comparison is case-sensitive and culture-independent. For example, "abc"
                // replaced by "ABC" raises a notification, while null replaced by null does not.
                // The other string properties follow the same rule.
                if (string.Equals(nsu, value, StringComparison.Ordinal)) return;
                nsu = value;
                OnPropertyChanged(nameof(Nsu));
            }
        }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string ChaveDeAcesso
        {
            get { return chaveDeAcesso; }
            set
            {
                if (string.Equals(chaveDeAcesso, value, StringComparison.Ordinal)) return;
                chaveDeAcesso = value;
                OnPropertyChanged(nameof(ChaveDeAcesso));
            }
        }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string Cnpj
        {
            get { return cnpj; }
            set
            {
                if (string.Equals(cnpj, value, StringComparison.Ordinal)) return;
                cnpj = value;
                OnPropertyChanged(nameof(Cnpj));
            }
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string Cpf
        {
            get { return cpf; }
            set
            {
                if (string.Equals(cpf, value, StringComparison.Ordinal)) return;
                cpf = value;
                OnPropertyChanged(nameof(Cpf));
            }
        }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string RazaoSocial
        {
            get { return razaoSocial; }
            set
            {
                if (string.Equals(razaoSocial, value, StringComparison.Ordinal)) return;
                razaoSocial = value;
                OnPropertyChanged(nameof(RazaoSocial));
            }
        }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string InscricaoEstadual
        {
            get { return inscricaoEstadual; }
            set
            {
                if (string.Equals(inscricaoEstadual, value, StringComparison.Ordinal)) return;
                inscricaoEstadual = value;
                OnPropertyChanged(nameof(InscricaoEstadual));
            }
        }

        /// <summary>
        /// The getter returns the stored, converted value, so reading back after a set gives the
        /// ToUtc result, not the value that was assigned.
        /// </summary>
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public DateTime DataDeEmissao
        {
            get
            {
                return dataDeEmissao;
            }
            set
            {
                // The incoming value is compared before conversion against the stored value, which
                // was already converted.
                if (DataDeEmissao.Equals(value)) return;
                // Conversion happens before the private setter runs. Deserialization also goes
                // through this setter, so received dates are converted too.
                dataDeEmissao = value.ToUtc();
                OnPropertyChanged(nameof(DataDeEmissao));
            }
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int TipoDeOperacao
        {
            get { return tipoDeOperacao; }
            set
            {
                if (tipoDeOperacao == value) return;
                tipoDeOperacao = value;
                OnPropertyChanged(nameof(TipoDeOperacao));
            }
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public decimal Valor
        {
            get { return valor; }
            set
            {
                // decimal.Equals compares numeric value only. Setting 1.00m when 1.0m is stored
                // returns early, so the stored scale stays 1.0m.
                if (decimal.Equals(valor, value)) return;
                valor = value;
                OnPropertyChanged(nameof(Valor));
            }
        }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string DigestValue
        {
            get { return digestValue; }
            set
            {
                if (string.Equals(digestValue, value, StringComparison.Ordinal)) return;
                digestValue = value;
                OnPropertyChanged(nameof(DigestValue));
            }
        }

        [DataMember(Name = "N", EmitDefaultValue = false)]
        public DateTime DataDoRecebimento
        {
            get
            {
                return dataDoRecebimento;
            }
            set
            {
                if (DataDoRecebimento.Equals(value)) return;
                dataDoRecebimento = value.ToUtc();
                OnPropertyChanged(nameof(DataDoRecebimento));
            }
        }

        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string NumeroDoProtocolo
        {
            get { return numeroDoProtocolo; }
            set
            {
                if (string.Equals(numeroDoProtocolo, value, StringComparison.Ordinal)) return;
                numeroDoProtocolo = value;
                OnPropertyChanged(nameof(NumeroDoProtocolo));
            }
        }

        [DataMember(Name = "P", EmitDefaultValue = false)]
        public int SituacaoNFe
        {
            get { return situacaoNFe; }
            set
            {
                if (situacaoNFe == value) return;
                situacaoNFe = value;
                OnPropertyChanged(nameof(SituacaoNFe));
            }
        }

        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public int CodigoManifestacao
        {
            get { return codigoManifestacao; }
            set
            {
                if (codigoManifestacao == value) return;
                codigoManifestacao = value;
                OnPropertyChanged(nameof(CodigoManifestacao));
            }
        }

        [DataMember(Name = "R", EmitDefaultValue = false)]
        public DateTime? DataDeEntrada
        {
            get
            {
                return dataDeEntrada;
            }
            set
            {
                if (DataDeEntrada.Equals(value)) return;
                // The nullable value is passed to ToUtc as is, so a null assignment reaches the
                // private setter through this conversion.
                dataDeEntrada = value.ToUtc();
                OnPropertyChanged(nameof(DataDeEntrada));
            }
        }

        [DataMember(Name = "S", EmitDefaultValue = false)]
        public string CnpjCpfDestinatario
        {
            get { return cnpjCpfDestinatario; }
            set
            {
                if (string.Equals(cnpjCpfDestinatario, value, StringComparison.Ordinal)) return;
                cnpjCpfDestinatario = value;
                OnPropertyChanged(nameof(CnpjCpfDestinatario));
            }
        }

        [DataMember(Name = "T", EmitDefaultValue = false)]
        public string TipoDeSchema
        {
            get { return tipoDeSchema; }
            set
            {
                if (string.Equals(tipoDeSchema, value, StringComparison.Ordinal)) return;
                tipoDeSchema = value;
                OnPropertyChanged(nameof(TipoDeSchema));
            }
        }

        [DataMember(Name = "U", EmitDefaultValue = false)]
        public string TipoDeEvento
        {
            get { return tipoDeEvento; }
            set
            {
                if (string.Equals(tipoDeEvento, value, StringComparison.Ordinal)) return;
                tipoDeEvento = value;
                OnPropertyChanged(nameof(TipoDeEvento));
            }
        }

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public string ArquivoXml
        {
            get { return arquivoXml; }
            set
            {
                if (string.Equals(arquivoXml, value, StringComparison.Ordinal)) return;
                arquivoXml = value;
                OnPropertyChanged(nameof(ArquivoXml));
            }
        }

        /// <summary>
        /// Protected so derived types can raise a notification with event args they have already
        /// built. The string overload below funnels into this method.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // instance, even if a subscriber detaches on another thread in between.
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }

        /// <summary>
        /// Wraps a property name in new event args. Every setter in this class raises through here,
        /// including for the private date property names.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
