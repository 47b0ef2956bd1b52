/*
 * Represents one line of a daily feed production plan: a stock item, an optional order item, a
 * target quantity and a produced quantity. Setters skip unchanged values and otherwise raise
 * change notifications. Changing either id clears its cached object, so the ItemDeEstoque and
 * Pedido getters reload it lazily from repositorio. PlanoChanged copies the plan's Id and
 * Repositorio when the sending plan reports them changed. AcrescentaBateladas and RemoveBateladas
 * edit a caller-supplied list of batches in place until its planned total equals
 * QuantidadeAProduzir.
 */
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Racoes
{
    public partial class PlanoDiarioDeProducaoDeRacoesBO
    {
        public class ItemBO : BasicBO
        {
            #region Fields

            private int idItemDeEstoque;
            private int? idItemDePedido;
            /// <summary>
            /// Cache filled on the first read of ItemDeEstoque and reset to null whenever
            /// IdItemDeEstoque changes.
            /// </summary>
            private ItemDeEstoqueBO itemDeEstoque;
            /// <summary>
            /// Cache filled on the first read of Pedido and reset to null whenever IdItemDePedido
            /// changes.
            /// </summary>
            private PedidoDeRacaoBO pedido;
            private int idPlano;
            private int sequencia;
            private decimal quantidadeAProduzir;
            private decimal quantidadeProduzida;

            #endregion Fields


            #region Propriedades públicas

            public int IdPlano
            {
                get => idPlano;
                set
                {
                    if (idPlano == value) return;
                    idPlano = value;
                    NotifyChanged(PropertyNames.IdPlano);
                }
            }

            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value) return;
                    sequencia = value;
                    NotifyChanged(PropertyNames.Sequencia);
                }
            }

            public int? IdItemDePedido
            {
                get => idItemDePedido;
                set
                {
                    // int.Equals here resolves to the static object comparison of the boxed
                    // nullables, so null against null counts as no change.
                    if (int.Equals(idItemDePedido, value)) return;

                    idItemDePedido = value;
                    // Drops the cached order so the next Pedido read loads the one for the new id;
                    // Pedido is notified as well because its value now differs.
                    pedido = null;

                    NotifyChanged(PropertyNames.Pedido);
                    NotifyChanged(PropertyNames.IdItemDePedido);
                }
            }

            public int IdItemDeEstoque
            {
                get => idItemDeEstoque;
                set
                {
                    if (idItemDeEstoque == value) return;
                    idItemDeEstoque = value;
                    // Drops the cached stock item so the next ItemDeEstoque read loads the one for
                    // the new id.
                    itemDeEstoque = null;

                    NotifyChanged(PropertyNames.ItemDeEstoque);
                    NotifyChanged(PropertyNames.IdItemDeEstoque);
                }
            }

            public decimal QuantidadeAProduzir
            {
                get => quantidadeAProduzir;
                set
                {
                    if (decimal.Equals(quantidadeAProduzir, value))
                        return;

                    quantidadeAProduzir = value;
                    NotifyChanged(PropertyNames.QuantidadeAProduzir);
                }
            }

            public decimal QuantidadeProduzida
            {
                get => quantidadeProduzida;
                set
                {
                    if (decimal.Equals(quantidadeProduzida, value))
                        return;

                    quantidadeProduzida = value;
                    NotifyChanged(PropertyNames.QuantidadeProduzida);
                }
            }

            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    // On a cache miss it loads by id, and a missing item throws instead of
                    // returning null, so any read of this property either yields an item or
                    // throws.
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);

                    if (itemDeEstoque == null)
                        throw new Exception($"Item de estoque {idItemDeEstoque} não encontrado!");

                    // Gives the loaded item this item's repository only when it has none of its
                    // own.
                    itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    return itemDeEstoque;
                }
            }

            public PedidoDeRacaoBO Pedido
            {
                get
                {
                    if (pedido != null)
                        return pedido;

                    // With no order item there is no order: it returns null without querying the
                    // repository and leaves the cache empty.
                    if (idItemDePedido == null)
                        return null;

                    pedido = repositorio.PedidosDeRacoes.ConsultaPedidoUsandoItem((int)idItemDePedido);

                    if (pedido == null)
                        throw new Exception($"Pedido do item {idItemDePedido} não encontrado!");

                    pedido.Repositorio = pedido.Repositorio ?? repositorio;
                    return pedido;
                }
            }

            #endregion Propriedades públicas


            #region Métodos públicos

            /// <summary>
            /// Only the Id and Repositorio changes of the sending plan are copied; every other
            /// property name is ignored.
            /// </summary>
            public void PlanoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id"        : IdPlano = (sender as PlanoDiarioDeProducaoDeRacoesBO).Id; break;
                    case "Repositorio": repositorio = (sender as PlanoDiarioDeProducaoDeRacoesBO).Repositorio; break;
                }
            }

            public void AcrescentaBateladas(List<BateladaDeRacaoBO> bateladasDoItem, DateTime dataDeProducao)
            {
                // Looks up the formula currently in force for this stock item; building the error
                // message below reads ItemDeEstoque, which can itself throw if the item is
                // missing.
                FormulaDeRacaoBO formula = repositorio.FormulasDeRacoes.ConsultaFormulaVigente(IdItemDeEstoque);

                if (formula == null)
                    throw new Exception("Não há uma fórmula ativa para produção de " + ItemDeEstoque.Nome + "!");

                formula.Repositorio = formula.Repositorio ?? repositorio;

                // Counts batches already in the list, so calling again with the same list adds
                // only what is still missing.
                decimal restaAProduzir = QuantidadeAProduzir - bateladasDoItem.Sum(i => i.QuantidadeAProduzir);
                
                // Each pass caps a new batch at the formula's QuantidadeTotalDeIngredientes and
                // recomputes the remainder from the list: with a target of 2500, an empty list and
                // a total of 1000, it adds batches of 1000, 1000 and 500.
                while (restaAProduzir > 0)
                {
                    BateladaDeRacaoBO batelada = new BateladaDeRacaoBO
                    {
                        DataDeProducao        = dataDeProducao,
                        IdItemDeEstoque       = IdItemDeEstoque,
                        IdItemDePlanoDeProducao = Id,
                        QuantidadeAProduzir   = restaAProduzir > formula.QuantidadeTotalDeIngredientes ? formula.QuantidadeTotalDeIngredientes : restaAProduzir,
                        Repositorio           = repositorio
                    };

                    bateladasDoItem.Add(batelada);

                    batelada.GeraIngredientes();
                    // The order item id passed here may be null when the line has no order.
                    batelada.GeraDestino(IdItemDePedido);

                    restaAProduzir = QuantidadeAProduzir - bateladasDoItem.Sum(i => i.QuantidadeAProduzir);
                }
            }

            public void RemoveBateladas(List<BateladaDeRacaoBO> bateladasDoItem)
            {
                // A negative value is the planned excess to take out; zero or positive leaves the
                // list untouched.
                decimal restaARetirar = QuantidadeAProduzir - bateladasDoItem.Sum(i => i.QuantidadeAProduzir);

                while (restaARetirar < 0)
                {
                    // Only batches with nothing produced yet are candidates, the highest
                    // NumeroDaBatelada first.
                    var bateladaEscolhidaParaExcluir =  bateladasDoItem
                                                            .Where(b => b.QuantidadeProduzida == 0)
                                                            .OrderByDescending(b => b.NumeroDaBatelada)
                                                            .FirstOrDefault();

                    if (bateladaEscolhidaParaExcluir == null)
                        throw new Exception("Não há bateladas de " + ItemDeEstoque.Nome + " que possam ser removidas!");

                    // A batch larger than the excess is shrunk by it; otherwise it is removed from
                    // the list whole and the loop goes on: with a target of 800 and batches #1 and
                    // #2 of 1000 each, #2 is removed (excess 1200) and then #1 becomes 800.
                    if (bateladaEscolhidaParaExcluir.QuantidadeAProduzir > Math.Abs(restaARetirar))
                        bateladaEscolhidaParaExcluir.QuantidadeAProduzir = bateladaEscolhidaParaExcluir.QuantidadeAProduzir + restaARetirar;
                    else
                        bateladasDoItem.Remove(bateladaEscolhidaParaExcluir);

                    restaARetirar = QuantidadeAProduzir - bateladasDoItem.Sum(i => i.QuantidadeAProduzir);
                }
            }


            #endregion Métodos públicos
        }
    }
}
