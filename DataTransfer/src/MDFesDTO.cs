/*
 * Carries a list of MDFe records, each with its notes, plus a company lookup keyed by id. The
 * InfoEmpresa object on each record is excluded from the contract. Normaliza gathers those objects
 * into Empresas, so it needs InfoEmpresa set on every record. Denormaliza does the reverse and
 * sets InfoEmpresa again by looking up each record's IdEmpresa, so it needs Empresas to hold every
 * such id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PropertyChanged;
using System.Linq;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MDFesDTO
    {
        [DataContract(Name = "DC278", Namespace = "")]
        public class MDFe
        {
            private DateTime dataDeEmissao;
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdMDFe { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }
            /// <summary>
            /// SpecifyKind only relabels the value as UTC and does not convert it, so a local 10:00
            /// is stored as 10:00 UTC; this happens on every assignment through the property.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public DateTime DataDeEmissao { get { return this.dataDeEmissao; } set { this.dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string SituacaoMDFe { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string SerieDoManifesto { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NumeroDoManifesto { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string SiglaDaUFInicio { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string SiglaDaUFFim { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NomeDoPrimeiroCondutor { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string PlacaDoVeiculoDeTracao { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public List<NotaFiscal> NotasFiscais { get; set; }
            /// <summary>
            /// Not serialized; it is rebuilt from Empresas by Denormaliza.
            /// </summary>
            [IgnoreDataMember]
            public Empresa InfoEmpresa { get; set; }
        }
        [DataContract(Name = "DC278a", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        [DataContract(Name = "DC278b", Namespace = "")]
        public class NotaFiscal
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdMDFe { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Numero { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Serie { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string DescricaoDoProdutoPredominante { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NomeDoMunicipioDeDescarga { get; set; }
        }
        [DataContract(Name = "DC278c", Namespace = "")]
        public class Destinatario
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeDoMunicipio { get; set; }
        }


        public List<MDFe> MDFes { get; set; }
        /// <summary>
        /// A public field keyed by Empresa.Id, filled by Normaliza and read by Denormaliza.
        /// </summary>
        public Dictionary<int, Empresa> Empresas;

        public void Normaliza()
        {
            normalizaEmpresas();
        }
        public void Denormaliza()
        {
            // Records that share an IdEmpresa get the same Empresa instance; an id with no entry
            // makes the indexer throw KeyNotFoundException.
            foreach(var _ in MDFes)
            {
                _.InfoEmpresa = Empresas[_.IdEmpresa];
            }
        }
        private void normalizaEmpresas()
        {
            // Groups by both Id and Nome, taken from InfoEmpresa and not from IdEmpresa. If two
            // records carry (1, "X") and (1, "Y"), two groups share key 1 and ToDictionary throws
            // ArgumentException. A record with null InfoEmpresa throws NullReferenceException.
            var empresas = MDFes.GroupBy(mdfe => new { mdfe.InfoEmpresa.Id, mdfe.InfoEmpresa.Nome }).Select(grupos => new Empresa { Id = grupos.Key.Id, Nome = grupos.Key.Nome });
            Empresas = empresas.ToDictionary(e => e.Id);
        }
    }
}
