/*
 * Serializable record under contract DC124 carrying Id, TimeStamp, a nullable IdPasta and Nome.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [DataContract(Name = "DC124")]
    public class PastaProxy : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Id and Nome keep the default EmitDefaultValue, so they are always written, even as 0 or
        /// null. TimeStamp and IdPasta are dropped when null.
        /// </summary>
        [DataMember(Name = "A")]
        public int Id
        {
            get;
            set;
        }

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp
        {
            get;
            set;
        }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public Int32? IdPasta
        {
            get;
            set;
        }

        [DataMember(Name = "D")]
        public string Nome
        {
            get;
            set;
        }
    }
}
