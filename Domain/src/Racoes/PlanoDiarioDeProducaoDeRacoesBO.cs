/*
 * Holds a daily feed production plan: its production date, its workflow id and its list of items.
 * Items join through AdicionaItem, which hands over the plan's repository and subscribes them to
 * the plan's change notifications; RemoveItem undoes the subscription and drops them. Atualiza
 * copies the date and workflow id from a DTO, then swaps the whole item list for new items built
 * from the DTO. Each setter raises a notification only when the value really differs.
 */
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Racoes
{
    public partial class PlanoDiarioDeProducaoDeRacoesBO : BasicBO
    {
        #region Fields

        private int idWorkflow;
        private DateTime dataDeProducao;

        #endregion Fields


        #region Propriedades públicas

        public int IdWorkflow
        {
            get => idWorkflow;
            set
            {
                if (idWorkflow == value) return;
                idWorkflow = value;
                NotifyChanged(PropertyNames.IdWorkflow);
            }
        }

        public DateTime DataDeProducao
        {
            get => dataDeProducao;
            set
            {
                if (DateTime.Equals(dataDeProducao, value))
                    return;

                dataDeProducao = value;
                NotifyChanged(PropertyNames.DataDeProducao);
            }
        }

        #endregion Propriedades públicas


        #region Propriedades automáticas

        /// <summary>
        /// Adding to this list directly skips the repository hand-off and subscription that
        /// AdicionaItem performs.
        /// </summary>
        public List<ItemBO> Itens { get; } = new List<ItemBO>();

        #endregion Propriedades automáticas


        #region Métodos públicos

        /// <summary>
        /// The item takes the plan's repository and subscribes to the plan's PropertyChanged, so it
        /// follows later changes to the plan's Id or Repositorio.
        /// </summary>
        public void AdicionaItem(ItemBO item)
        {
            Itens.Add(item);
            item.Repositorio = repositorio;

            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item.PlanoChanged);
        }

        public void AdicionaItens(IEnumerable<ItemBO> itensAAdicionar)
        {
            foreach (var item in itensAAdicionar)
                AdicionaItem(item);
        }

        public void RemoveItem(ItemBO item)
        {
            // A new delegate with the same method and target matches the one added earlier; for an
            // item never added, both lines change nothing.
            PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(item.PlanoChanged);
            Itens.Remove(item);
        }

        public void RemoveItens()
        {
            // Works on a copy because RemoveItem changes Itens while it runs.
            List<ItemBO> listaTemporaria = Itens.ToList();

            foreach (var item in listaTemporaria)
                RemoveItem(item);
        }

        public void Atualiza(DataTransfer.DTO.PlanoDiarioDeProducaoDeRacoesDTO planoDTO)
        {
            DataDeProducao = planoDTO.DataDeProducao;
            IdWorkflow = planoDTO.IdWorkflow;

            // Items are rebuilt from the DTO; ItemBO instances from before Atualiza are
            // unsubscribed and no longer belong to the plan.
            RemoveItens();

            foreach (var itemDTO in planoDTO.Itens)
            {
                // IdPlano comes from the DTO rather than this plan's Id, and QuantidadeProduzida
                // is not copied, so it stays zero.
                ItemBO itemBO = new ItemBO
                {
                    Id               = itemDTO.Id,
                    IdItemDeEstoque  = itemDTO.ItemDeEstoque.Id,
                    IdItemDePedido   = itemDTO.IdItemDePedido,
                    IdPlano          = itemDTO.IdPlano,
                    QuantidadeAProduzir = itemDTO.QuantidadeAProduzir,
                    Sequencia        = itemDTO.Sequencia
                };

                // Once added, a later change of the plan's Id overwrites IdPlano through
                // PlanoChanged.
                AdicionaItem(itemBO);
            }
        }


        #endregion Métodos públicos
    }
}
