using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO {
    /// <summary>
    /// Classe com a estrutura para a listagem de pesagens de micro-ingredientes.
    /// Retorna cada batelada com suas pesagens e com os ingredientes pesados em cada pesagem.
    /// </summary>
    /// Cada batelada é um conjunto de pesagens. Nele, tem as propriedades da ração e da granja da batelada.
    /// 
    ///        batelada
    ///            ---> ração
    ///            ---> granja
    ///            ------> pesagem
    ///                      ---> horário e usuário da pesagem
    ///                        ------> ingrediente 
    ///                                 ---> inclusão calculada por tonelada
    ///                                 ---> inclusão efetiva por batelada
    ///            ------> pesagem
    ///                        ------> ingrediente 
    ///                        ------> ingrediente
    [AddINotifyPropertyChangedInterface]
    public class PesagensDeMicroIngredientesParaRacaoDTO {
        /// <summary>
        /// Cada batelada é um conjunto de pesagens. Nele, tem as propriedades da ração e da granja da batelada.
        /// </summary>
        ///        batelada
        ///            ---> ração
        ///            ---> granja
        ///            ------> pesagem
        ///                      ---> horário e usuário da pesagem
        ///                        ------> ingrediente 
        ///                                 ---> inclusão calculada por tonelada
        ///                                 ---> inclusão efetiva por batelada
        ///            ------> pesagem
        ///                        ------> ingrediente 
        ///                        ------> ingrediente
        [AddINotifyPropertyChangedInterface()]
        public class BateladaDTO {
            public int Id { get; set; }

            /// <summary>
            /// Número (identificador) da batelada em um determinado dia. Sempre começa em 1. No dia seguinte começa em 1, novamente.
            /// </summary>
            public int Numero { get; set; }

           
            public decimal QuantidadeDeRacao { get; set; }

            public ItemDeEstoqueDTO Racao { get; set; }

            public GranjaDTO Granja { get; set; }

            /// <summary>
            /// Pesagem necessária para D.O.
            /// </summary>
            public PesagemDTO Pesagem { get; set; }
        }


        [AddINotifyPropertyChangedInterface()]
        public class PesagemDTO {
            public int Id { get; set; }

            /// <summary>
            /// Raw bytes kept as they arrive; Clona never touches this class, so nothing here
            /// copies them.
            /// </summary>
            public byte[] TimeStamp { get; set; }

            public int IdBatelada { get; set; }


            //Reinoculação | Pesagem Principal
            public string TipoDePesagem { get; set; }


            public LogDTO Log { get; set; }

            /// <summary>
            /// A list with no copy or clone method here, so sharing a PesagemDTO shares its
            /// ingredients.
            /// </summary>
            public List<IngredientePesadoDTO> Ingredientes { get; set; }
        }


        [AddINotifyPropertyChangedInterface()]
        public class ItemDeEstoqueDTO {
            public int Id { get; set; }


            public string Nome { get; set; }

            /// <summary>
            /// Overwrites destino in place; both arguments must be non-null.
            /// </summary>
            public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino) {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            /// <summary>
            /// Returns a new instance that holds no reference to this one, since both fields are
            /// value types or immutable strings.
            /// </summary>
            public ItemDeEstoqueDTO Clona() {
                var clone = new ItemDeEstoqueDTO();
                Copia(this, clone);
                return clone;
            }
        }


        [AddINotifyPropertyChangedInterface()]
        public class GranjaDTO {
            public int Id { get; set; }

            public string Nome { get; set; }
        }


        [AddINotifyPropertyChangedInterface()]
        public class IngredientePesadoDTO {
            public int Id { get; set; }

            public int IdPesagem { get; set; }
            public int IdBatelada { get; set; }

            public ItemDeEstoqueDTO Ingrediente { get; set; }
            /// <summary>
            /// Planned inclusion per ton of feed, while InclusaoKgTotal is per batch; nothing here
            /// computes one from the other.
            /// </summary>
            public decimal InclusaoKgPorTon { get; set; }
            public decimal InclusaoKgTotal { get; set; }
            /// <summary>
            /// Weight actually weighed for the batch, kept apart from the planned InclusaoKgTotal
            /// so the two can be compared.
            /// </summary>
            public decimal InclusaoEfetivaKgTotal { get; set; }


            /// <summary>
            /// Copies every field onto an existing instance, so a bound object keeps its identity
            /// and PropertyChanged fires for each property that changed.
            /// </summary>
            public static void Copia(IngredientePesadoDTO origem, IngredientePesadoDTO destino) {
                destino.Id = origem.Id;
                destino.IdPesagem = origem.IdPesagem;
                destino.IdBatelada = origem.IdBatelada;
                // The ingredient is cloned rather than shared, so editing the copy's ingredient
                // name or id leaves the source untouched. A null Ingrediente on the source throws
                // here.
                destino.Ingrediente = origem.Ingrediente.Clona();
                destino.InclusaoEfetivaKgTotal = origem.InclusaoEfetivaKgTotal;
                destino.InclusaoKgPorTon = origem.InclusaoKgPorTon;
                destino.InclusaoKgTotal = origem.InclusaoKgTotal;
            }

            /// <summary>
            /// Builds a new instance through Copia, so the clone gets its own ItemDeEstoqueDTO as
            /// well.
            /// </summary>
            public IngredientePesadoDTO Clona() {
                var clone = new IngredientePesadoDTO();
                Copia(this, clone);
                return clone;
            }
        }


        [AddINotifyPropertyChangedInterface()]
        public class LogDTO {
            public DateTime dataEHora;

            public string NomeDoUsuario { get; set; }
            /// <summary>
            /// The setter passes every assigned value through ToUtc, so the getter returns the
            /// converted value, not the one given. Writing the public dataEHora field directly
            /// skips that conversion.
            /// </summary>
            public DateTime DataEHora {
                get {
                    return dataEHora;  
                }

                set {
                    dataEHora = value.ToUtc();
                }
            }
        }

        /// <summary>
        /// Batches for the listing, each with one weighing.
        /// </summary>
        public List<BateladaDTO> Bateladas { get; set; }
    }
}
