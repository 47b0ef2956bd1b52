/*
 * Holds a list of per-animal performance rows and works out, for each row, weight gain, feed
 * conversion, costs, margin and profit, plus per-cost-center summaries over the whole list. The
 * weight figures chain into each other: GanhoDePesoTotal feeds GanhoDePesoDiario and
 * TaxaDeConversaoAlimentar. The cost figures chain the same way: OutrosCustosVariaveis feeds
 * CustoTotal, MargemDeContribuicao and Lucro. Only Item's stored values go through the data
 * contract, so every derived figure is recomputed on read. IdCentroDeCusto is excluded from the
 * contract, so the cost-center summaries only reflect ids set in memory.
 */
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class DesempenhoPorAnimalDTO : INotifyPropertyChanged {

        #region Propriedades

        public List<Item> Itens { get; set; }

        /// <summary>
        /// Returns an empty list when Itens is null or empty, otherwise each cost-center id once;
        /// for items with ids 3, 5, 3 it yields [3, 5].
        /// </summary>
        public List<int> IdsCentrosDeCustos { get
            {
                return !(Itens != null && Itens.Any()) ? new List<int>() : Itens.Select(i => i.IdCentroDeCusto).Distinct().ToList();
            } }


        /// <summary>
        /// Counts items per cost center, so items with ids 3, 5, 3 give {3: 2, 5: 1}. GroupBy keys
        /// are unique, so ToDictionary cannot hit a duplicate key. A null list gives an empty
        /// dictionary.
        /// </summary>
        public Dictionary<int, int> NumerosDeAnimaisPorCentroDeCusto { get {
                if (Itens == null) return new Dictionary<int, int>();
                var centrosDeCustoComNumeroDeAnimais = Itens.GroupBy(item => item.IdCentroDeCusto).Select(grupo => new { IdCentroDeCusto = grupo.Key, NumeroDeAnimais = grupo.Count() });
                return centrosDeCustoComNumeroDeAnimais.ToDictionary(c => c.IdCentroDeCusto, c => c.NumeroDeAnimais);
            } 
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Classes

        /// <summary>
        /// EmitDefaultValue = false drops zero, null and default dates from the serialized form,
        /// and a reader then gets the type's default back.
        /// </summary>
        [DataContract(Name = "DC188", Namespace = "")]
        public class Item {

            #region Propriedades Computadas

            /// <summary>
            /// Gives zero when there is no last weight. Otherwise it is the last weight minus the
            /// entry weight, so 450 - 300 = 150, and it goes negative if the animal lost weight.
            /// </summary>
            public decimal GanhoDePesoTotal { get
                {
                    if (!UltimoPeso.HasValue) return 0;
                    return (UltimoPeso.Value - PesoDeEntrada);
                } }

            /// <summary>
            /// Adds one to the DiferencaEmDias result between entry and last weighing. It is zero
            /// when there is no last weighing date, which the daily gain relies on to avoid
            /// dividing by zero.
            /// </summary>
            public int DiasTranscorridos { get
                {
                    if (!DataDaUltimaPesagem.HasValue) return 0;
                    return DataDaEntrada.DiferencaEmDias(DataDaUltimaPesagem.Value) + 1;
                }
            }
            /// <summary>
            /// Total gain over elapsed days, rounded to two places with decimal.Round's default
            /// to-even midpoint rule; 150 kg over 61 days is 2.459... and rounds to 2.46.
            /// </summary>
            public decimal GanhoDePesoDiario { get {
                    if (DiasTranscorridos == 0) return 0;
                    return decimal.Round(GanhoDePesoTotal / DiasTranscorridos, 2);
                } 
            }
            /// <summary>
            /// Divides the total gain by the integer feed consumption, with zero consumption giving
            /// zero; a gain of 150 over 600 of feed gives 0.25.
            /// </summary>
            public decimal TaxaDeConversaoAlimentar  { get {
                    if (ConsumoDeRacao == 0) return 0;
                    return decimal.Round(GanhoDePesoTotal / ConsumoDeRacao, 2);
                }
            }

            

            /// <summary>
            /// The part of CustoVariavel not covered by the five itemized values, floored at zero.
            /// With CustoVariavel 1000 and itemized 800 it gives 200, and with itemized 1200 it
            /// gives 0.
            /// </summary>
            public decimal OutrosCustosVariaveis { get
                {
                    var medicamentosVacinasERacoes = ValorDeEntrada + ValorFrete + ValorComissao + ValorVacinasEMedicamentos + ValorRacoes;
                    if (CustoVariavel < medicamentosVacinasERacoes) return 0;
                    return CustoVariavel - medicamentosVacinasERacoes;
                }
            }

            /// <summary>
            /// Because the residual never goes below zero, this equals the larger of CustoVariavel
            /// and the itemized sum, plus CustoFixo.
            /// </summary>
            public decimal CustoTotal { get { return ValorDeEntrada + ValorFrete + ValorComissao + ValorVacinasEMedicamentos + ValorRacoes + OutrosCustosVariaveis + CustoFixo; } }

            /// <summary>
            /// Exit value, taken as zero when missing, minus all variable costs with fixed cost
            /// left out. With an exit value of 2000 and variable costs of 1000 the margin is 1000.
            /// </summary>
            public decimal MargemDeContribuicao { get { return (ValorDeSaida ?? 0) - ValorDeEntrada - ValorFrete - ValorComissao - ValorVacinasEMedicamentos - ValorRacoes - OutrosCustosVariaveis; } }

            /// <summary>
            /// Equal to the contribution margin minus CustoFixo; the margin of 1000 with a fixed
            /// cost of 300 gives 700.
            /// </summary>
            public decimal Lucro { get { return (ValorDeSaida ?? 0) - CustoTotal; } }

            #endregion

            #region Propriedades

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdAnimal { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDaEmpresa { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeDoLocal { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Codigo { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Codigo2 { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Codigo3 { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string Categoria { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string NomeDaRaca { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Procedencia { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public DateTime DataDaEntrada { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal PesoDeEntrada { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public DateTime? DataDaSaida { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string TipoDeSaida { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal? PesoDeSaida { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public DateTime? DataDaUltimaPesagem { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal? UltimoPeso { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal? PesoCarcaca { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal? RendimentoCarcaca { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public int ConsumoDeRacao { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal ValorDeEntrada { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal ValorFrete { get; set; }
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public decimal ValorComissao { get; set; }
            [DataMember(Name = "W", EmitDefaultValue = false)]
            public decimal ValorVacinasEMedicamentos { get; set; }
            [DataMember(Name = "X", EmitDefaultValue = false)]
            public decimal ValorRacoes { get; set; }
            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public decimal CustoVariavel { get; set; }
            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public decimal CustoFixo { get; set; }
            /// <summary>
            /// Data contract member names are case-sensitive, so "a" does not clash with the "A"
            /// used by IdAnimal.
            /// </summary>
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public decimal? ValorDeSaida { get; set; }
            /// <summary>
            /// Not serialized, so after deserialization it is zero on every item and all items fall
            /// into one cost-center group.
            /// </summary>
            [IgnoreDataMember]
            public int IdCentroDeCusto { get; set; }
            #endregion
        }

        #endregion
    }
}
