/*
 * Plain data holder serialized as contract DC100 with one-letter member names; the PropertyChanged
 * weaver adds change notification to its setters.
 */
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [DataContract(Name = "DC100")]
    [AddINotifyPropertyChangedInterface]
    public class PrevisaoDeContaAPagarProxy
    {
        #region Propriedades

        [DataMember(Name = "A")]
        public int Id { get; set; }

        [DataMember(Name = "B")]
        public int IdEmpresa { get; set; }

        [DataMember(Name = "C")]
        public System.DateTime DataVencimento { get; set; }

        /// <summary>
        /// Member names are case-sensitive, so "d" must match exactly on both ends.
        /// </summary>
        [DataMember(Name = "d")]
        public decimal Valor { get; set; }

        /// <summary>
        /// Not serialized, so after deserialization it stays null whatever the sender set.
        /// </summary>
        [IgnoreDataMember]
        public string FormaDeBaixa { get; set; }
        #endregion
    }
}
