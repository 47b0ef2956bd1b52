/*
 * Models a feed production workflow for one production date, holding its steps and reading that
 * date's batches from the repository. AdicionaEtapa hands each step the repository and workflow id
 * and subscribes it to this object's change events, and RemoveEtapa undoes the subscription.
 * Atualiza rebuilds the date and all steps from a transfer object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;

namespace Domain.Racoes
{
    public partial class WorkflowDeProducaoDeRacoesBO : BasicBO
    {
        #region Fields

        private DateTime dataDeProducao;

        #endregion Fields


        #region Propriedades públicas

        public DateTime DataDeProducao
        {
            get => dataDeProducao;
            set
            {
                if (DateTime.Equals(dataDeProducao, value))
                    return;

                dataDeProducao = value;
                // Bateladas and IsContemRacoesMedicadas are computed from the date, so their
                // notifications are raised as well.
                NotifyChanged(PropertyNames.Bateladas);
                NotifyChanged(PropertyNames.IsContemRacoesMedicadas);
                NotifyChanged(PropertyNames.DataDeProducao);
            }
        }

        #endregion Propriedades públicas


        #region Propriedades automáticas

        public List<EtapaBO> Etapas { get; } = new List<EtapaBO>();

        #endregion Propriedades automáticas


        #region Propriedades derivadas

        /// <summary>
        /// Each named step is found by its number: null if absent, the first match if duplicated.
        /// </summary>
        public EtapaBO EtapaDePlanejamentoDaProducao =>
            Etapas.FirstOrDefault(e => e.NumeroDaEtapa == EtapaDeProducaoDeRacoesVO.PlanejamentoDaProducao.Numero);

        public EtapaBO EtapaDeVerificacaoDeIngredientes =>
            Etapas.FirstOrDefault(e => e.NumeroDaEtapa == EtapaDeProducaoDeRacoesVO.VerificacaoDeIngredientes.Numero);

        public EtapaBO EtapaDePesagemDeMedicamentos =>
            Etapas.FirstOrDefault(e => e.NumeroDaEtapa == EtapaDeProducaoDeRacoesVO.DosagemDeMedicamentos.Numero);

        public EtapaBO EtapaDePesagemDeMicroIngredientes =>
            Etapas.FirstOrDefault(e => e.NumeroDaEtapa == EtapaDeProducaoDeRacoesVO.PesagemDeMicroIngredientes.Numero);

        public EtapaBO EtapaDeConferenciaDaPesagem =>
            Etapas.FirstOrDefault(e => e.NumeroDaEtapa == EtapaDeProducaoDeRacoesVO.ConferenciaDaPesagem.Numero);

        public EtapaBO EtapaDeMisturaEArmazenamento =>
            Etapas.FirstOrDefault(e => e.NumeroDaEtapa == EtapaDeProducaoDeRacoesVO.MisturaEArmazenagem.Numero);

        public List<BateladaDeRacaoBO> Bateladas
        {
            get
            {
                // Not cached: every read queries the repository for the date and associates the
                // results, so IsContemRacoesMedicadas reloads the batches on each call.
                var bateladasDoWorkflow = repositorio.BateladasDeRacao.ListaBateladasDaData(DataDeProducao);
                repositorio.Associa(bateladasDoWorkflow);
                return bateladasDoWorkflow;
            }
        }

        /// <summary>
        /// True if any batch's stock item has a medicated category; false when the date has no
        /// batches.
        /// </summary>
        public bool IsContemRacoesMedicadas => Bateladas.Any(b => b.ItemDeEstoque.CategoriaDeRacao.IsMedicada);

        #endregion Propriedades derivadas


        #region Métodos públicos

        public void AdicionaEtapa(EtapaBO etapa)
        {
            Etapas.Add(etapa);
            etapa.Repositorio = repositorio;
            etapa.IdWorkflow = Id;

            // Subscribing after IdWorkflow is set means later Id or Repositorio changes on this
            // workflow reach the step.
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(etapa.WorkflowChanged);
        }

        public void AdicionaEtapas(IEnumerable<EtapaBO> etapasAAdicionar)
        {
            foreach (var etapa in etapasAAdicionar)
                AdicionaEtapa(etapa);
        }

        public void RemoveEtapa(EtapaBO etapa)
        {
            // A fresh delegate still unsubscribes the earlier one, because delegates compare equal
            // by target and method.
            PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(etapa.WorkflowChanged);
            Etapas.Remove(etapa);
        }

        public void RemoveEtapas()
        {
            // Iterates a copy because RemoveEtapa alters Etapas, and changing a List during its
            // foreach throws.
            List<EtapaBO> copiaDaLista = Etapas.ToList();

            foreach (var etapa in copiaDaLista)
                RemoveEtapa(etapa);
        }

        public void Atualiza(DataTransfer.DTO.WorkflowDeProducaoDeRacoesDTO workflowDTO)
        {
            DataDeProducao = workflowDTO.DataDeProducao;

            // Old steps are detached before the new ones are attached, so no handler from a
            // replaced step stays subscribed.
            RemoveEtapas();

            foreach (var etapaDTO in workflowDTO.Etapas)
            {
                EtapaBO etapaBO = new EtapaBO
                {
                    Id                = etapaDTO.Id,
                    DataEHoraRealizacao = etapaDTO.Log?.DataEHoraRealizacao,
                    IdUsuario         = etapaDTO.Log?.IdUsuario,
                    NumeroDaEtapa     = etapaDTO.NumeroDaEtapa
                };

                AdicionaEtapa(etapaBO);
            }
        }


        #endregion Métodos públicos
    }
}
