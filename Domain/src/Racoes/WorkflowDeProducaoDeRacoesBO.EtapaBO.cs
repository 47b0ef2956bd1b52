/*
 * Holds one step of a feed production workflow: its number, when it was carried out and by which
 * user, plus the id of the owning workflow. Setters ignore unchanged values and raise change
 * notifications otherwise. WorkflowChanged keeps IdWorkflow and repositorio in step with the
 * workflow that raises the event.
 */
using DataTransfer.DTO;
using System;
using System.ComponentModel;

namespace Domain.Racoes
{
    public partial class WorkflowDeProducaoDeRacoesBO
    {
        public class EtapaBO : BasicBO
        {
            #region Fields

            private int idWorkflow;
            private int numeroDaEtapa;
            private DateTime? dataEHoraRealizacao;
            private int? idUsuario;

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

            public int NumeroDaEtapa
            {
                get => numeroDaEtapa;
                set
                {
                    if (numeroDaEtapa == value) return;
                    numeroDaEtapa = value;
                    NotifyChanged(PropertyNames.NumeroDaEtapa);
                }
            }

            public DateTime? DataEHoraRealizacao
            {
                get => dataEHoraRealizacao;
                set
                { 
                    // Resolves to the static object comparison, so two null timestamps count as
                    // equal and no notification is raised.
                    if (DateTime.Equals(dataEHoraRealizacao, value))
                        return;

                    dataEHoraRealizacao = value;
                    NotifyChanged(PropertyNames.DataEHoraRealizacao);
                }
            }

            public int? IdUsuario
            {
                get => idUsuario;
                set
                {
                    // Same null-aware comparison: clearing an already empty user raises nothing.
                    if (int.Equals(idUsuario, value))
                        return;

                    idUsuario = value;
                    NotifyChanged(PropertyNames.IdUsuario);
                }
            }

            #endregion Propriedades públicas


            #region Métodos públicos

            /// <summary>
            /// WorkflowDeProducaoDeRacoesBO.AdicionaEtapa subscribes this handler; it copies Id and
            /// Repositorio from the sending workflow and ignores other names.
            /// </summary>
            public void WorkflowChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdWorkflow = (sender as WorkflowDeProducaoDeRacoesBO).Id; break;
                    case "Repositorio": repositorio = (sender as WorkflowDeProducaoDeRacoesBO).Repositorio; break;
                }
            }

            #endregion Métodos públicos
        }
    }
}
