/*
 * Collapses the company, checking-account and business-unit names that repeat on each movement
 * item into three id-keyed lookup tables, and can later write those names back onto the items.
 * Normaliza builds the tables from the current Itens, and Denormaliza reads them, so the names
 * must be in the tables before Denormaliza runs. The per-item name fields are excluded from the
 * item data contract, while the Empresa, ContaCorrente and UnidadeDeNegocio contracts keep each
 * name once. Itens must be non-null for either method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class MovimentacaoFinanceiraConsolidadaDTO
    {
        public List<Item> Itens { get; set; }
        public Dictionary<int, Empresa> Empresas { get; set; }
        public Dictionary<int, ContaCorrente> ContasCorrentes { get; set; }
        public Dictionary<int, UnidadeDeNegocio> UnidadesDeNegocio { get; set; }

        /// <summary>
        /// Rebuilds all three dictionaries from scratch, replacing any previous ones; the three
        /// steps are independent, so their order does not matter.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaContasCorrentes();
            normalizaUnidadesDeNegocio();
        }

        /// <summary>
        /// Each name is looked up by id, so every non-null id on the items must be a key in the
        /// matching dictionary, or the indexer raises KeyNotFoundException; null ids set the name
        /// to null instead.
        /// </summary>
        public void Denormaliza()
        {
            foreach (Item item in Itens)
            {
                item.NomeEmpresa = item.IdEmpresa == null ? null : Empresas[item.IdEmpresa.Value].Nome;
                item.NomeContaCorrente = item.IdContaCorrente == null ? null : ContasCorrentes[item.IdContaCorrente.Value].Nome;

                // Items with no linked units skip only the unit loop; their company and account
                // names were already set above.
                if (item.UnidadesDeNegocioVinculadas == null) continue;

                foreach (UnidadeDeNegocioVinculada unidade in item.UnidadesDeNegocioVinculadas)
                {
                    unidade.Nome = UnidadesDeNegocio[unidade.Id].Nome;
                }
            }
        }

        private void normalizaEmpresas()
        {
            var itensComEmpresa = Itens.Where(item => item.IdEmpresa.HasValue);

            // Grouping by the id and name pair gives one entry per distinct pair: ids 5 "X", 5 "X"
            // and 7 "Y" yield 5 and 7. If id 5 carries two different names, two groups share key 5
            // and ToDictionary throws ArgumentException.
            var empresas = itensComEmpresa.GroupBy(item => new { item.IdEmpresa, item.NomeEmpresa })
                                          .Select(grupo => new Empresa { Id = grupo.Key.IdEmpresa.Value, Nome = grupo.Key.NomeEmpresa });

            // Items without a company are filtered out first, so the Value read in the projection
            // is never taken from a null id.
            Empresas = empresas.ToDictionary(e => e.Id);
        }

        private void normalizaContasCorrentes()
        {
            var itensComEmpresa = Itens.Where(item => item.IdContaCorrente.HasValue);

            // Uses the same distinct id and name grouping as the companies, with the same
            // duplicate-key rule for an account id seen under two names.
            var contas = itensComEmpresa.GroupBy(item => new { item.IdContaCorrente, item.NomeContaCorrente })
                                        .Select(grupo => new ContaCorrente { Id = grupo.Key.IdContaCorrente.Value, Nome = grupo.Key.NomeContaCorrente })
                                        .ToList();

            ContasCorrentes = contas.ToDictionary(e => e.Id);
        }

        private void normalizaUnidadesDeNegocio()
        {
            // Units from every item are flattened into one list so that a unit linked to many
            // items ends up as a single dictionary entry.
            var unidadesVinculadas = new List<UnidadeDeNegocioVinculada>();

            foreach (Item item in Itens)
            {
                if (item.UnidadesDeNegocioVinculadas == null) continue;

                unidadesVinculadas.AddRange(item.UnidadesDeNegocioVinculadas);
            }

            // As with companies, a unit id that appears with two different names produces two
            // groups and makes ToDictionary throw.
            var unidadesDeNegocio = unidadesVinculadas.GroupBy(unidade => new { unidade.Id, unidade.Nome })
                                                      .Select(grupo => new UnidadeDeNegocio { Id = grupo.Key.Id, Nome = grupo.Key.Nome });

            UnidadesDeNegocio = unidadesDeNegocio.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Short contract and member names keep the serialized form compact; EmitDefaultValue false
        /// leaves null and default values out of the output.
        /// </summary>
        [DataContract(Name = "DC246a", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int? IdMovimentacao { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? IdContaCorrente { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? IdEmpresa { get; set; }

            private DateTime? dataEmissao;
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime? DataEmissao
            {
                get { return dataEmissao; }
                // SpecifyKind relabels the value as UTC without shifting the clock, so 10:00 local
                // is stored as 10:00 UTC; null stays null.
                set { dataEmissao = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc); }
            }

            private DateTime? dataVencimento;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime? DataVencimento
            {
                get { return dataVencimento; }
                // Uses the same UTC relabelling as DataEmissao.
                set { dataVencimento = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc); }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NomeFavorecido { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string Descricao { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string NumeroDoDocumento { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal? ValorEntrada { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal? ValorSaida { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal? ValorSaldo { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public List<UnidadeDeNegocioVinculada> UnidadesDeNegocioVinculadas { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string CnpjCpfFavorecido { get; set; }

            /// <summary>
            /// Supplied by Denormaliza from ContasCorrentes rather than sent with each item.
            /// </summary>
            [IgnoreDataMember]
            public string NomeContaCorrente { get; set; }

            [IgnoreDataMember]
            public string NomeEmpresa { get; set; }

            /// <summary>
            /// Not part of the contract, so it does not survive serialization.
            /// </summary>
            [IgnoreDataMember]
            public string Origem { get; set; }
        }

        [DataContract(Name = "DC246b", Namespace = "")]
        public class UnidadeDeNegocioVinculada
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Only the Id is serialized; the name comes back through Denormaliza.
            /// </summary>
            [IgnoreDataMember]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC246c", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC246d", Namespace = "")]
        public class ContaCorrente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC246e", Namespace = "")]
        public class UnidadeDeNegocio
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
