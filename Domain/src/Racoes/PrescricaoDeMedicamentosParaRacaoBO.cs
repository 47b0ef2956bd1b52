/*
 * Models a medication prescription for a ration: emission date, validity days, ration quantity and
 * a list of MedicamentoPrescritoBO rows. Atualiza replaces the header fields and all rows from a
 * DTO. Each row is subscribed to the prescription's PropertyChanged event, so Id and Repositorio
 * changes reach it. The veterinarian and each medication are looked up lazily through the shared
 * repository and cached until their id changes.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Financeiro;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.Racoes
{
    public class PrescricaoDeMedicamentosParaRacaoBO : BasicBO
    {
        #region Atributos de apoio

        private Int32 idVeterinario;
        private ClienteFornecedorBO veterinario;

        #endregion Atributos de apoio

        public DateTime DataDeEmissao { get; set; }
        
        /// <summary>
        /// Setting the id clears the cached Veterinario, so the next read queries the repository
        /// again.
        /// </summary>
        public Int32 IdVeterinario
        {
            get { return idVeterinario; }
            set
            {
                idVeterinario = value;
                veterinario = null;
            }
        }
        public Int32 IdRacao { get; set; }
        public Int32 IdGranja { get; set; }
        public Decimal QuantidadeDeRacao { get; set; }
        public Int32 DiasDeValidade { get; set; }
        public Decimal QuantidadeDeRacaoDosada { get; set; }

        #region Navegação

        /// <summary>
        /// The first read queries ClientesFornecedores and caches the result. A null result throws,
        /// and a result without a repository receives this one's.
        /// </summary>
        public ClienteFornecedorBO Veterinario
        {
            get
            {
                if (veterinario != null)
                    return veterinario;

                veterinario = repositorio.ClientesFornecedores.Consulta(idVeterinario);

                if (veterinario == null)
                    throw new Exception(string.Format("Veterinário {0} não encontrado!", idVeterinario));

                veterinario.Repositorio = veterinario.Repositorio ?? repositorio;

                return veterinario;
            }
        }

        #endregion Navegação

        /// <summary>
        /// Ration still available: 1000 prescribed minus 250 dosed gives 750. The value goes
        /// negative when the dosed amount exceeds the prescribed amount.
        /// </summary>
        public decimal QuantidadeDeRacaoDisponivel
        {
            get
            {
                return QuantidadeDeRacao - QuantidadeDeRacaoDosada;
            }
        }

        /// <summary>
        /// Shares the repository with the new row and subscribes it. Unlike
        /// FormulaDeRacaoBO.AdicionaItem, it does not copy this Id into IdPrescricao; that value
        /// comes from the caller or from a later Id change.
        /// </summary>
        public void AdicionaMedicamentoPrescrito(MedicamentoPrescritoBO medicamentoPrescrito)
        {
            MedicamentosPrescritos.Add(medicamentoPrescrito);
            medicamentoPrescrito.Repositorio = repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(medicamentoPrescrito.PrescricaoChanged);
        }

        public void AdicionaMedicamentosPrescritos(IEnumerable<MedicamentoPrescritoBO> medicamentosPrescritosAAdicionar)
        {
            foreach (MedicamentoPrescritoBO medicamentoPrescrito in medicamentosPrescritosAAdicionar)
            {
                this.AdicionaMedicamentoPrescrito(medicamentoPrescrito);
            }
        }

        public void RemoveMedicamentoPrescrito(MedicamentoPrescritoBO medicamentoPrescrito)
        {
            // A fresh delegate with the same target and method matches the subscribed one, so the
            // row stops receiving changes.
            this.PropertyChanged -= new PropertyChangedEventHandler(medicamentoPrescrito.PrescricaoChanged);
            MedicamentosPrescritos.Remove(medicamentoPrescrito);
        }

        public void RemoveMedicamentosPrescritos()
        {
            // Takes a snapshot of the list first, because removing from MedicamentosPrescritos
            // while enumerating it would throw.
            List<MedicamentoPrescritoBO> medicamentosPrescritosParaRemover = MedicamentosPrescritos.ToList();

            foreach (MedicamentoPrescritoBO medicamentoPrescrito in medicamentosPrescritosParaRemover)
            {
                this.RemoveMedicamentoPrescrito(medicamentoPrescrito);
            }
        }

        /// <summary>
        /// Rebuilds the prescription from a DTO. QuantidadeDeRacaoDosada is not copied and keeps
        /// its current value. Granja, Racao, Veterinario and each row's Medicamento must be
        /// non-null, because their Id is read directly.
        /// </summary>
        public void Atualiza(PrescricaoDeMedicamentosParaRacaoDTO prescricaoDTO)
        {
            this.DataDeEmissao = prescricaoDTO.DataDeEmissao;
            this.DiasDeValidade = prescricaoDTO.DiasDeValidade;
            this.IdGranja = prescricaoDTO.Granja.Id;
            this.IdRacao = prescricaoDTO.Racao.Id;
            // Goes through the IdVeterinario setter, so any cached Veterinario is dropped.
            this.IdVeterinario = prescricaoDTO.Veterinario.Id;
            this.QuantidadeDeRacao = prescricaoDTO.QuantidadeDeRacao;
            // Existing rows are unsubscribed and removed, so the DTO's rows replace the old ones
            // rather than being appended.
            this.RemoveMedicamentosPrescritos();

            foreach (PrescricaoDeMedicamentosParaRacaoDTO.MedicamentoPrescritoDTO medicamentoPrescritoDTO in prescricaoDTO.MedicamentosPrescritos)
            {
                MedicamentoPrescritoBO medicamentoPrescrito = new MedicamentoPrescritoBO()
                {
                    DoseMgPorKgPV = medicamentoPrescritoDTO.DoseMgPorKgPV,
                    Id = medicamentoPrescritoDTO.Id,
                    IdMedicamento = medicamentoPrescritoDTO.Medicamento.Id,
                    IdPrescricao = medicamentoPrescritoDTO.IdPrescricao,
                    InclusaoKgPorTon = medicamentoPrescritoDTO.InclusaoKgPorTon,
                    Sequencia = medicamentoPrescritoDTO.Sequencia
                };

                this.AdicionaMedicamentoPrescrito(medicamentoPrescrito);
            }
        }

        #region Classe

        public List<MedicamentoPrescritoBO> MedicamentosPrescritos { get; } = new List<MedicamentoPrescritoBO>();

        #endregion Classe

        /// <summary>
        /// One medication row of a prescription, linked to it by IdPrescricao and to a stock item
        /// by IdMedicamento.
        /// </summary>
        public class MedicamentoPrescritoBO : BasicBO
        {
            #region Atributos de apoio

            private Int32 idMedicamento;
            private ItemDeEstoqueBO medicamento;

            #endregion Atributos de apoio

            public Int32 IdPrescricao { get; set; }
            
            public Int32 Sequencia { get; set; }
            
            /// <summary>
            /// Clears the cached Medicamento, so a changed id is looked up again on the next read.
            /// </summary>
            public Int32 IdMedicamento
            {
                get { return idMedicamento; }
                set
                {
                    idMedicamento = value;
                    medicamento = null;
                }
            }
            public Decimal DoseMgPorKgPV { get; set; }
            public Decimal InclusaoKgPorTon { get; set; }

            #region Navegação

            /// <summary>
            /// Resolved from ItensDeEstoque on first read and cached. It throws when nothing is
            /// found and passes on this row's repository when the stock item has none.
            /// </summary>
            public ItemDeEstoqueBO Medicamento
            {
                get
                {
                    if (medicamento != null)
                        return medicamento;

                    medicamento = repositorio.ItensDeEstoque.Consulta(idMedicamento);

                    if (medicamento == null)
                        throw new Exception(string.Format("Medicamento {0} não encontrado!", idMedicamento));

                    medicamento.Repositorio = medicamento.Repositorio ?? repositorio;

                    return medicamento;
                }
            }

            #endregion Navegação
            
            /// <summary>
            /// Handler for the owning prescription's PropertyChanged: Id updates IdPrescricao,
            /// Repositorio replaces the row's repository, and any other property is ignored. The
            /// sender is cast, so it must be a PrescricaoDeMedicamentosParaRacaoBO.
            /// </summary>
            public void PrescricaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdPrescricao = (sender as PrescricaoDeMedicamentosParaRacaoBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as PrescricaoDeMedicamentosParaRacaoBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

        }
    }
}
