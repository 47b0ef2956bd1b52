/*
 * Groups one farm's Id, name and area unit with an origin and a destination year Id. It also holds
 * the TalhaoDTO lists for each side and the AnoAgricolaDTO lists to choose from. TalhaoDTO builds
 * its Caption from code, name and status. None of these types raise change notifications.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Infra.Type;

namespace DataTransfer.DTO
{
    public class CopiaDeTalhoesDTO 
    {
        public class TalhaoDTO
        {
            private string codigoDoTalhao;
            private string nomeDoTalhao;
            /// <summary>
            /// Starts at State.Default, so a new item shows no prefix in Caption.
            /// </summary>
            private State status = State.Default;

            public int IdTalhao { get; set; }

            public int IdAnoAgricola { get; set; }

            public string CodigoDoTalhao
            {
                get { return this.codigoDoTalhao; }
                set
                {
                    this.codigoDoTalhao = value;
                }
            }

            public string Caption
            {
                get
                {
                    // Example: Excluido status, code T1 and name Norte give "+ T1 - Norte". With
                    // an empty or null code the separator is skipped and only the name follows,
                    // and a null name adds nothing.
                    var caption = (this.status == State.Excluido ? "+ " : "");
                    caption += this.codigoDoTalhao;
                    caption += (string.IsNullOrEmpty(this.codigoDoTalhao) ? "" : " - ") + this.nomeDoTalhao;
                    return caption;
                }
            }

            public string NomeDoTalhao
            {
                get { return this.nomeDoTalhao; }
                set
                {
                    this.nomeDoTalhao = value;
                }
            }

            public decimal AreaUtil { get; set; }

            public State Status
            {
                get { return this.status; }
                set
                {
                    this.status = value;
                }
            }
        }

        public class AnoAgricolaDTO
        {
            public int IdAnoAgricola { get; set; }
            public string Nome { get; set; }
        }

        public int IdFazenda { get; set; }
        public string NomeDaFazenda { get; set; }
        public string UnidadeDeArea { get; set; }
        public int IdAnoDeOrigem { get; set; }
        public int IdAnoDeDestino { get; set; }
        public List<TalhaoDTO> TalhoesDeOrigem { get; set; }
        public List<TalhaoDTO> TalhoesDeDestino { get; set; }
        public List<AnoAgricolaDTO> AnosDeOrigem { get; set; }
        public List<AnoAgricolaDTO> AnosDeDestino { get; set; }
    }
}
