/*
 * Holds a RelatorioDeProducaoDeRacoes report as a flat list of productions plus lookup tables
 * keyed by stock-item id and Granja id. Normaliza builds the tables from the references on each
 * production, and Denormaliza reattaches those references from the tables. The references are
 * excluded from the data contract, so after deserialization they stay null until Denormaliza runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Infra;
using Constants;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class RelatorioDeProducaoDeRacoesDTO
    {
        public Dictionary<int, ItemDeEstoqueDTO> ItensDeEstoque { get; set; }
        public Dictionary<int, GranjaDTO> Granjas { get; set; }
        public List<ProducaoDTO> Producoes { get; set; }

        public void Normaliza()
        {
            // Both tables are replaced rather than merged, and Producoes must be non-null. When
            // several productions share an id, the first one's object is kept: three productions
            // of item 5 give one entry under key 5.
            this.ItensDeEstoque = new Dictionary<int, ItemDeEstoqueDTO>();
            this.Granjas = new Dictionary<int, GranjaDTO>();
            foreach (var producao in this.Producoes)
            {
                if (!this.ItensDeEstoque.ContainsKey(producao.IdItemDeEstoque))
                    this.ItensDeEstoque.Add(producao.IdItemDeEstoque, producao.ItemDeEstoque);
                if (!this.Granjas.ContainsKey(producao.IdGranja))
                    this.Granjas.Add(producao.IdGranja, producao.Granja);
            }
        }

        public void Denormaliza()
        {
            foreach (var producao in this.Producoes)
            {
                // Every id must be present in its table, or the indexer throws
                // KeyNotFoundException, so a production that Normaliza never saw fails here.
                producao.ItemDeEstoque = this.ItensDeEstoque[producao.IdItemDeEstoque];
                producao.Granja = this.Granjas[producao.IdGranja];
            }
        }

        #region Subclasses
        [DataContract(Name = "DC089a", Namespace = "")]
        public class ProducaoDTO
        {
            private DateTime dataDeProducao;

            [DataMember(Name = "A")]
            public DateTime DataDeProducao
            {
                get { return dataDeProducao; }
                // Every assigned date passes through ToUtc before it is stored, so reads return
                // ToUtc's result rather than the raw value.
                set { dataDeProducao = value.ToUtc(); }
            }
            [DataMember(Name = "B")]
            public Int32 IdItemDeEstoque { get; set; }
            [DataMember(Name = "C")]
            public Int32 IdGranja { get; set; }
            [DataMember(Name = "D")]
            public Decimal QuantidadeProduzida { get; set; }
            [IgnoreDataMember]
            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }
            [IgnoreDataMember]
            public GranjaDTO Granja { get; set; }
        }

        [DataContract(Name = "DC089b", Namespace = "")]
        public class ItemDeEstoqueDTO
        {
            [DataMember(Name = "A")]
            public Int32 Id { get; set; }
            [DataMember(Name = "B")]
            public String Nome { get; set; }
        }

        [DataContract(Name = "DC089c", Namespace = "")]
        public class GranjaDTO
        {
            [DataMember(Name = "A")]
            public Int32 Id { get; set; }
            [DataMember(Name = "B")]
            public String Nome { get; set; }
        }
        #endregion
    }
}
