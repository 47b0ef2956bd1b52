using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Item da Consulta Exportações de EFD
    /// </summary>
    public class ExportacoesEFDDTO : DTOBase
    {
        public List<Item> Itens { get { return _Itens; } set { SetField(ref _Itens, value, @field => Itens); } }
        List<Item> _Itens;

        public Dictionary<int, InscricaoEstadual> InscricoesEstaduais { get { return _InscricoesEstaduais; } set { SetField(ref _InscricoesEstaduais, value, @field => InscricoesEstaduais); } }
        Dictionary<int, InscricaoEstadual> _InscricoesEstaduais;

        public Dictionary<int, Empresa> Empresas { get { return _Empresas; } set { SetField(ref _Empresas, value, @field => Empresas); } }
        Dictionary<int, Empresa> _Empresas;

        /// <summary>
        /// Normaliza os dados de inscrição estadual, empresa e ajusta adequadamente a referencia do item
        /// </summary>
        public void Normaliza()
        {
            // Itens must not be null. Each call rebuilds both tables from scratch and replaces any
            // tables set before. An empty Itens gives two empty tables.
            normalizaInscricoesEstaduais();

            normalizaEmpresas();
        }

        /// <summary>
        /// Desnormaliza a lista de itens consertando os dados de inscrição estadual e empresa
        /// </summary>
        public void Denormaliza()
        {
            // Itens must not be null here, or the loop throws. An empty list leaves nothing to
            // restore.
            foreach (var item in this.Itens)
            {
                // Both tables must already hold every Id used by the items, or the indexer throws
                // KeyNotFoundException. This is needed after deserialization, since the number and
                // name fields are marked IgnoreDataMember and arrive empty.
                var inscricaoEstadual = this.InscricoesEstaduais[item.IdInscricaoEstadual];
                
                item.NumeroInscricaoEstadual = inscricaoEstadual.Numero;

                var empresa = this.Empresas[item.IdEmpresa];

                item.RazaoSocialEmpresa = empresa.RazaoSocial;
            }
        }

        private void normalizaInscricoesEstaduais()
        {
            // Rows that share the same pair collapse into one entry. For example, three rows with
            // Id 7 and number "123" yield a single entry for 7.
            var inscricoesEstaduais =
                from item in Itens
                group item by new { item.IdInscricaoEstadual, item.NumeroInscricaoEstadual } into grupo
                select new InscricaoEstadual() { Id = grupo.Key.IdInscricaoEstadual, Numero = grupo.Key.NumeroInscricaoEstadual };

            // ToDictionary throws ArgumentException on a repeated key. Grouping is by the Id and
            // number pair, so one Id seen with two different numbers gives two groups with the
            // same Id. For example, Id 5 with "123" on one row and "124" on another makes
            // Normaliza fail here.
            this.InscricoesEstaduais = inscricoesEstaduais.ToDictionary(c => c.Id);
        }

        private void normalizaEmpresas()
        {
            var empresas =
                from item in Itens
                group item by new { item.IdEmpresa, item.RazaoSocialEmpresa } into grupo
                select new Empresa() { Id = grupo.Key.IdEmpresa, RazaoSocial = grupo.Key.RazaoSocialEmpresa };

            // The same rule applies here: one company Id must always carry the same name, or
            // ToDictionary throws on the repeated Id.
            this.Empresas = empresas.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Item da Consulta Exportações de EFD
        /// </summary>
        [DataContract(Name = "DC243", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// Propriedade Id
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// [Opcional] Data em que a exportação foi realizada
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime DataDeRealizacao { get { return this.dataDeRealizacao; } set { this.dataDeRealizacao = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
            /// <summary>
            /// The setter only relabels the Kind as Utc and does not convert the clock value. For
            /// example, 10:00 local is stored as 10:00 UTC, so callers must pass times that are
            /// already in UTC.
            /// </summary>
            DateTime dataDeRealizacao;

            /// <summary>
            /// Código de finalidade do arquivo da EFD
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string CodigoFinalidade { get; set; }

            /// <summary>
            /// Id da Inscrição Estadual utilizado na Exportação
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdInscricaoEstadual { get; set; }

            /// <summary>
            /// Id da Empresa utilizada na Exportação
            /// </summary>
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            /// <summary>
            /// Período referência de realização da exportação
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public PeriodoDTO Periodo { get; set; }

            /// <summary>
            /// Número da Insc. Estadual utilizado na Exportação
            /// </summary>
            [IgnoreDataMember]
            public string NumeroInscricaoEstadual { get; set; }

            /// <summary>
            /// Razão Social da Empresa utilizada na Exportação
            /// </summary>
            [IgnoreDataMember]
            public string RazaoSocialEmpresa { get; set; }
        }

        /// <summary>
        /// Informações sobre a inscrição estadual
        /// </summary>
        [DataContract(Name = "DC243a", Namespace = "")]
        public class InscricaoEstadual{

            /// <summary>
            /// Id da Inscrição Estadual
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Número da Inscrição Estadual
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Numero { get; set; }
        }

        /// <summary>
        /// Informações sobre a empresa
        /// </summary>
        [DataContract(Name = "DC243b", Namespace = "")]
        public class Empresa
        {
            /// <summary>
            /// Id da Empresa
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Razão Social da Empresa
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string RazaoSocial { get; set; }
        }
    }
}
