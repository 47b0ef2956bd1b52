/*
 * Carries a record with an Id, reading, client and object references, optional order and budget
 * numbers and a description, under one-letter member names in the default data contract namespace.
 * The timestamp is relabeled as UTC on every assignment. Copia and Clona duplicate every property,
 * including the client name that is not serialized.
 */
using System;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [DataContract(Name = "DC021")]
    [AddINotifyPropertyChangedInterface]
    public class ExcecaoFrotasProxy
    {
        private DateTime dataEHora;

        [DataMember(Name = "A")]
        public int Id { get; set; }

        [DataMember(Name = "B")]
        public int IdLeitura { get; set; }

        [DataMember(Name = "C")]
        public DateTime DataEHora
        {
            get
            {
                return this.dataEHora;
            }
            set
            {
                // SpecifyKind only changes the Kind flag and does not convert the clock time, so a
                // local 14:00 is stored as 14:00 UTC. Deserialization sets this member through the
                // property, so received values get the same relabeling.
                this.dataEHora = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        [DataMember(Name = "D")]
        public int Numero { get; set; }

        [DataMember(Name = "E")]
        public int IdCliente { get; set; }

        [DataMember(Name = "F")]
        public string Objeto { get; set; }

        [DataMember(Name = "G")]
        public int IdObjeto { get; set; }

        [DataMember(Name = "H")]
        public int? NumeroDaOS { get; set; }

        [DataMember(Name = "I")]
        public int? NumeroDoOrcamento { get; set; }

        [DataMember(Name = "J")]
        public string Descricao { get; set; }

        [IgnoreDataMember()]
        public string NomeDoCliente { get; set; }


        /// <summary>
        /// DataEHora goes through its setter here, so the copy's timestamp also carries UTC kind.
        /// </summary>
        public static void Copia(ExcecaoFrotasProxy origem, ExcecaoFrotasProxy destino)
        {
            destino.NomeDoCliente = origem.NomeDoCliente;
            destino.DataEHora = origem.DataEHora;
            destino.Descricao = origem.Descricao;
            destino.Id = origem.Id;
            destino.IdCliente = origem.IdCliente;
            destino.IdLeitura = origem.IdLeitura;
            destino.IdObjeto = origem.IdObjeto;
            destino.Numero = origem.Numero;
            destino.NumeroDaOS = origem.NumeroDaOS;
            destino.NumeroDoOrcamento = origem.NumeroDoOrcamento;
            destino.Objeto = origem.Objeto;
        }
        /// <summary>
        /// Builds a new instance and fills it through Copia. Nullable and string values are shared
        /// with the source rather than rebuilt.
        /// </summary>
        public ExcecaoFrotasProxy Clona()
        {
            var result = new ExcecaoFrotasProxy();

            Copia(this, result);

            return result;
        }
    }
}
