/*
 * Holds the payroll parameters: an accounting account id, a supplier id and a flag for grouping by
 * CEI. Each setter returns early when the value is the same and raises a property notification
 * otherwise. Atualiza overwrites all three fields from a DTO.
 */
using DataTransfer.DTO;

namespace Domain.Financeiro
{
    public class ParametroDeFolhaDePagamentoBO : BasicBO
    {
        private int idContaContabil;
        private int idFornecedor;
        private bool isAgruparPorCEI;

        public int IdContaContabil
        {
            get { return this.idContaContabil; }
            set
            {
                if (idContaContabil == value) return;
                this.idContaContabil = value;
                NotifyPropertyChanged(PropertyNames.IdContaContabil);
            }
        }

        public int IdFornecedor
        {
            get { return this.idFornecedor; }
            set
            {
                if (idFornecedor == value) return;
                this.idFornecedor = value;
                NotifyPropertyChanged(PropertyNames.IdFornecedor);
            }
        }

        public bool IsAgruparPorCEI
        {
            get { return this.isAgruparPorCEI; }
            set
            {
                if (isAgruparPorCEI == value) return;
                this.isAgruparPorCEI = value;
                NotifyPropertyChanged(PropertyNames.IsAgruparPorCEI);
            }
        }

        /// <summary>
        /// Assigning through the properties means only the fields that differ raise notifications;
        /// unlike the currency Atualiza, no TimeStamp is copied here.
        /// </summary>
        public void Atualiza(ParametroDeFolhaDePagamentoDTO parametroDTO)
        {
            IdContaContabil = parametroDTO.IdContaContabil;
            IdFornecedor = parametroDTO.IdFornecedor;
            IsAgruparPorCEI = parametroDTO.IsAgruparPorCEI;
        }
    }
}
