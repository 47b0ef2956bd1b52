/*
 * Holds a list of rural property items and a dictionary of municipalities keyed by id. Each Item
 * keeps its municipality name, state abbreviation and IBGE code in properties excluded from the
 * data contract. Normaliza gathers these into Municipios, one entry per municipality id.
 * Denormaliza copies them back onto every item whose IdMunicipio is found there. The nested
 * contracts use short member names, and EmitDefaultValue false leaves out null strings, zero
 * numbers and false flags when serializing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ImoveisRuraisDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<ImoveisRuraisDTO.Item> itens;
        /// <summary>
        /// Object.Equals compares lists by reference, so adding or removing items in place raises
        /// no notification; only assigning another list does.
        /// </summary>
        public List<ImoveisRuraisDTO.Item> Itens { get => this.itens; set { if (Object.Equals( this.itens, value)) return; this.itens=value; this.NotifyChanged((PropertyNames.Itens)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<int, ImoveisRuraisDTO.Municipio> municipios;
        public Dictionary<int, ImoveisRuraisDTO.Municipio> Municipios { get => this.municipios; set { if (Object.Equals( this.municipios, value)) return; this.municipios=value; this.NotifyChanged((PropertyNames.Municipios)); }}

        [DataContract(Name = "DC250a", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Matricula { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Nirf { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string Caepf { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public Nullable<int> IdInscricaoEstadual { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NumeroDaInscricaoEstadual { get; set; }

            /// <summary>
            /// With EmitDefaultValue false, a false flag is not written. On reading, the missing
            /// member leaves the default false, so the value still round-trips.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public bool IsImovelPrincipalDaInscricao { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public bool IsHabilitadoParaLancamentos { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string Endereco { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string Numero { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public string Complemento { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string Bairro { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int IdMunicipio { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string Cep { get; set; }

            /// <summary>
            /// Not serialized. Denormaliza fills it from Municipios, and normalizaMunicipios reads
            /// it.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDoMunicipio { get; set; }

            [IgnoreDataMember]
            public string CodigoIbgeDoMunicipio { get; set; }

            [IgnoreDataMember]
            public string SiglaDoEstado { get; set; }

            public string Descricao
            {
                get
                {
                    // Joins Matricula and Nome with " - ". A null part becomes an empty string, so
                    // Matricula "123" with a null Nome gives "123 - ".
                    return this.Matricula + " - " + this.Nome;
                }
            }
        }

        [DataContract(Name = "DC250b", Namespace = "")]
        public class Municipio
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string SiglaDoEstado { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CodigoIbge { get; set; }
        }

        public void Normaliza()
        {
            this.normalizaMunicipios();
        }

        /// <summary>
        /// Both Itens and Municipios must be set before this is called. Items whose IdMunicipio has
        /// no entry keep their current municipality fields unchanged.
        /// </summary>
        public void Denormaliza()
        {
            foreach (ImoveisRuraisDTO.Item item in this.Itens)
            {
                if (this.Municipios.ContainsKey(item.IdMunicipio))
                {
                    ImoveisRuraisDTO.Municipio municipio = this.Municipios[item.IdMunicipio];
                    item.NomeDoMunicipio = municipio.Nome;
                    item.SiglaDoEstado = municipio.SiglaDoEstado;
                    item.CodigoIbgeDoMunicipio = municipio.CodigoIbge;
                }
            }
        }

        private void normalizaMunicipios()
        {
            // Grouping on all four fields yields one Municipio per distinct combination. Itens
            // must not be null.
            IEnumerable<ImoveisRuraisDTO.Municipio> municipios = this.Itens.GroupBy(item => new { item.IdMunicipio, item.NomeDoMunicipio, item.SiglaDoEstado, item.CodigoIbgeDoMunicipio }).Select(grupo => new ImoveisRuraisDTO.Municipio()
            {
                Id = grupo.Key.IdMunicipio,
                Nome = grupo.Key.NomeDoMunicipio,
                SiglaDoEstado = grupo.Key.SiglaDoEstado,
                CodigoIbge = grupo.Key.CodigoIbgeDoMunicipio
            });

            // ToDictionary throws if two groups share an id. That happens when items with the same
            // IdMunicipio differ in name, state or code. Assigning through the property raises the
            // Municipios notification.
            this.Municipios = municipios.ToDictionary(i => i.Id);
        }
    }
}
