/*
 * Carries a stock report as a four-level tree of Unidade, Grupo, Local and Item, serialized
 * through data contracts whose contract and member names are short codes rather than the C# names.
 * Only Item holds stored quantities and values. Each Local, Grupo and Unidade computes its
 * opening, incoming and outgoing values on every read by summing the level below, so one Unidade
 * total walks its whole subtree. The dictionary properties are excluded from serialization and
 * nothing here fills them, so code that needs lookup by id must build them after deserializing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Renaming a C# property leaves the wire format unchanged, but changing any Name string here
    /// or on a member breaks compatibility with data written under the old names.
    /// </summary>
    [DataContract(Name = "DC096", Namespace = "")]
    public class EstoquePorUnidadeDeNegocioDTO
    {
        [DataMember(Name = "A")]
        public List<Unidade> Unidades { get; set; }

        /// <summary>
        /// Left out of serialization and never filled by these classes, so it stays null after
        /// deserializing until other code builds it.
        /// </summary>
        [IgnoreDataMember]
        public Dictionary<int, Unidade> UnidadesDic { get; set; }

        [DataContract(Name = "DC096a", Namespace = "")]
        public class Unidade
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }
            [DataMember(Name = "B")]
            public string Nome { get; set; }
            [DataMember(Name = "C")]
            public List<Grupo> Grupos { get; set; }
            [IgnoreDataMember]
            public Dictionary<int, Grupo> GruposDic { get; set; }

            /// <summary>
            /// Computed rollups carry no DataMember, so they are not sent; the receiver recomputes
            /// them from Grupos. The catch turns any failure, such as a null Grupos list, a null
            /// element or a decimal overflow in the sum, into 0, so a missing list reads like an
            /// empty one.
            /// </summary>
            public decimal ValorInicial
            {
                get
                {
                    try { return Grupos.Sum(i => i.ValorInicial); }
                    catch { return 0; }
                }
            }
            public decimal ValorEntradas
            {
                get
                {
                    try { return Grupos.Sum(i => i.ValorEntradas); }
                    catch { return 0; }
                }
            }
            public decimal ValorSaidas
            {
                get
                {
                    try { return Grupos.Sum(i => i.ValorSaidas); }
                    catch { return 0; }
                }
            }
            /// <summary>
            /// Built from the three sums rather than from the children's ValorFinal, e.g. 100
            /// opening plus 30 in minus 20 out gives 110; each read repeats all three sums down the
            /// tree.
            /// </summary>
            public decimal ValorFinal
            {
                get
                {
                    return ValorInicial + ValorEntradas - ValorSaidas
                        ;
                }
            }
        }

        [DataContract(Name = "DC096b", Namespace = "")]
        public class Grupo
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }
            [DataMember(Name = "B")]
            public string Nome { get; set; }
            [DataMember(Name = "C")]
            public List<Local> Locais { get; set; }
            [IgnoreDataMember]
            public Dictionary<int, Local> LocaisDic { get; set; }

            public decimal ValorInicial
            {
                get
                {
                    // Same zero-on-failure rule as Unidade, here over Locais; a null Itens inside
                    // one Local is already absorbed there as 0 and does not reach this catch.
                    try { return Locais.Sum(i => i.ValorInicial); }
                    catch { return 0; }
                }
            }
            public decimal ValorEntradas
            {
                get
                {
                    try { return Locais.Sum(i => i.ValorEntradas); }
                    catch { return 0; }
                }
            }
            public decimal ValorSaidas
            {
                get
                {
                    try { return Locais.Sum(i => i.ValorSaidas); }
                    catch { return 0; }
                }
            }
            public decimal ValorFinal
            {
                get
                {
                    return ValorInicial + ValorEntradas - ValorSaidas
                        ;
                }
            }
        }

        [DataContract(Name = "DC096c", Namespace = "")]
        public class Local
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }
            [DataMember(Name = "B")]
            public string Nome { get; set; }
            [DataMember(Name = "C")]
            public List<Item> Itens { get; set; }

            public decimal ValorInicial {
                get {
                    // Bottom of the computed chain, summing the values stored on each Item; a null
                    // Itens list or an overflow yields 0.
                    try { return Itens.Sum(i => i.ValorInicial); }
                    catch { return 0; }
                } 
            }
            public decimal ValorEntradas {
                get {
                    try { return Itens.Sum(i => i.ValorEntradas); }
                    catch { return 0; }
                } 
            }
            public decimal ValorSaidas {
                get {
                    try { return Itens.Sum(i => i.ValorSaidas); }
                    catch { return 0; }
                } 
            }
            public decimal ValorFinal {
                get {
                    // Uses the summed opening, incoming and outgoing values, so it can differ from
                    // the sum of the items' stored ValorFinal when those were filled separately.
                    return ValorInicial + ValorEntradas - ValorSaidas
                        ;
                }
            }
        }

        /// <summary>
        /// Leaf record whose quantities and values, ValorFinal included, are stored as received and
        /// never computed; the rollups reach it through Local.Itens, not through IdLocal.
        /// </summary>
        [DataContract(Name = "DC096d", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }
            [DataMember(Name = "B")]
            public string Nome { get; set; }
            [DataMember(Name = "C")]
            public int IdLocal { get; set; }
            [DataMember(Name = "D")]
            public string NumeroDoLote { get; set; }
            [DataMember(Name = "E")]
            public decimal QuantidadeInicial { get; set; }
            [DataMember(Name = "F")]
            public decimal QuantidadeEntradas { get; set; }
            [DataMember(Name = "G")]
            public decimal QuantidadeSaidas { get; set; }
            [DataMember(Name = "H")]
            public decimal QuantidadeFinal { get; set; }
            [DataMember(Name = "I")]
            public decimal ValorInicial { get; set; }
            [DataMember(Name = "J")]
            public decimal ValorEntradas { get; set; }
            [DataMember(Name = "K")]
            public decimal ValorSaidas { get; set; }
            [DataMember(Name = "L")]
            public decimal ValorFinal { get; set; }
        }
    }   
}
