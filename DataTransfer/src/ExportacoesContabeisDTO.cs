/*
 * Carries accounting-export rows whose company names and accounting-system names are moved into
 * lookup dictionaries before serialization and put back afterward. Normaliza builds Empresas from
 * each distinct company id/name pair. It builds SistemasDeContabilidade from each distinct system
 * name, keyed by that name's string hash, and writes the hash onto every item. Denormaliza
 * reverses this by copying names back from the dictionaries. Both methods need Itens to be set,
 * and Denormaliza also needs both dictionaries filled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Infra.TypeExtension;
using static Infra.TypeExtension.DateTimeExtension;

namespace DataTransfer.DTO
{
    public class ExportacoesContabeisDTO
    {
        public List<Item> Itens { get; set; }
        public Dictionary<int, Empresa> Empresas { get; set; }
        public Dictionary<int, SistemaDeContabilidade> SistemasDeContabilidade { get; set; }

        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaSistemasDeContabilidade();
        }

        public void Denormaliza()
        {
            // Each item's IdEmpresa and HashSistemaDeContabilidade must be a key in its
            // dictionary, or the indexer throws KeyNotFoundException.
            foreach(var item in Itens)
            {
                item.NomeDaEmpresa = Empresas[item.IdEmpresa].Nome;
                item.NomeDoSistemaDeContabilidade = SistemasDeContabilidade[item.HashSistemaDeContabilidade].Nome;
            }
        }

        void normalizaEmpresas()
        {
            // Grouping on id and name together means one id seen with two different names yields
            // two groups with the same Id, and ToDictionary then throws on the duplicate key.
            var grupos = Itens.GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa });
            var empresas = grupos.Select(grupo => new Empresa { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa });
            Empresas = empresas.ToDictionary(c => c.Id);
        }

        void normalizaSistemasDeContabilidade()
        {
            // The hash replaces the name as the dictionary key and as the item's serialized
            // reference; a null name throws here.
            foreach(var item in Itens)
                item.HashSistemaDeContabilidade = item.NomeDoSistemaDeContabilidade.GetHashCode();

            var grupos = Itens.GroupBy(item => new { item.HashSistemaDeContabilidade, item.NomeDoSistemaDeContabilidade });
            var SistemasDeContabilidade = grupos.Select(grupo => new SistemaDeContabilidade { Hash = grupo.Key.HashSistemaDeContabilidade, Nome = grupo.Key.NomeDoSistemaDeContabilidade });
            // The this. qualifier is needed because the local variable above shadows the property.
            // Two distinct names with the same hash would form two groups with one key, and
            // ToDictionary would throw.
            this.SistemasDeContabilidade = SistemasDeContabilidade.ToDictionary(c => c.Hash);
        }

        [DataContract(Name = "DC222", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public System.DateTime DataDeRealizacao
            {
                get { return dataDeRealizacao; }
                // Every assignment, including one made by the deserializer through this setter,
                // passes through ToUtc before being stored.
                set { dataDeRealizacao = value.ToUtc(); }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int HashSistemaDeContabilidade { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public BasicPeriodoDTO Periodo { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int NumeroDeLancamentos { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal ValorTotal { get; set; }

            /// <summary>
            /// Names are excluded from the item's contract, so they travel only through the Empresa
            /// and SistemaDeContabilidade entries built by Normaliza.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeDoSistemaDeContabilidade { get; set; }

            private System.DateTime dataDeRealizacao;
        }

        [DataContract(Name = "DC222a", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC222b", Namespace = "")]
        public class SistemaDeContabilidade
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Hash { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
