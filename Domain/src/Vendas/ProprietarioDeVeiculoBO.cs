using System;

namespace Domain.Vendas
{
    /// <summary>
    /// Business Object
    /// </summary>
    public class ProprietarioDeVeiculoBO : BasicBO
    {
        #region Propriedades simples
        /// <summary>
        /// Unidade da Federação do Proprietário do Veículo
        /// </summary>
        public int IdUnidadeDaFederacao
        {
            // Each setter of this class raises PropertyChanged only when the value really changes,
            // so repeated updates with the same data stay silent.
            get => idUnidadeDaFederacao;
            set
            {
                if (idUnidadeDaFederacao == value) return;
                idUnidadeDaFederacao = value;
                OnPropertyChanged(nameof(IdUnidadeDaFederacao));
            }
        }

        private int idUnidadeDaFederacao;
        /// <summary>
        /// Id do Fornecedor relativo ao Proprietário do Veículo
        /// </summary>
        public int? IdFornecedor
        {
            get => idFornecedor;
            set
            {
                // Nullable comparison: null to null is equal and returns early, null to a number
                // counts as a change.
                if (idFornecedor == value) return;
                idFornecedor = value;
                OnPropertyChanged(nameof(IdFornecedor));
            }
        }
        private int? idFornecedor;
        /// <summary>
        /// Indica se o Proprietário do Veículo está ativo
        /// </summary>
        public bool IsAtivo
        {
            get => isAtivo;
            set
            {
                if (isAtivo == value) return;
                isAtivo = value;
                OnPropertyChanged(nameof(IsAtivo));
            }
        }
        private bool isAtivo;
        /// <summary>
        /// Natureza do Proprietário do Veículo
        /// </summary>
        public string Natureza
        {
            get => natureza;
            set
            {
                if (natureza == value) return;
                natureza = value;
                OnPropertyChanged(nameof(Natureza));
            }
        }
        private string natureza;
        /// <summary>
        /// CNPJ do Proprietário do Veículo
        /// </summary>
        public string Cnpj
        {
            get => cnpj;
            set
            {
                // Strings compare by value, so a new instance with the same text raises no event.
                if (cnpj == value) return;
                cnpj = value;
                OnPropertyChanged(nameof(Cnpj));
            }
        }
        private string cnpj;
        /// <summary>
        /// CPF do Proprietário do Veículo
        /// </summary>
        public string Cpf
        {
            get => cpf;
            set
            {
                // Cnpj and Cpf are separate fields with no check between them; both may hold
                // values at once.
                if (cpf == value) return;
                cpf = value;
                OnPropertyChanged(nameof(Cpf));
            }
        }
        private string cpf;
        /// <summary>
        /// RNTRC do Proprietário do Veículo
        /// </summary>
        public string Rntrc
        {
            get => rntrc;
            set
            {
                if (rntrc == value) return;
                rntrc = value;
                OnPropertyChanged(nameof(Rntrc));
            }
        }
        private string rntrc;
        /// <summary>
        /// Nome do Proprietário do Veículo
        /// </summary>
        public string Nome
        {
            get => nome;
            set
            {
                if (nome == value) return;
                nome = value;
                OnPropertyChanged(nameof(Nome));
            }
        }
        private string nome;
        /// <summary>
        /// IE do Proprietário do Veículo
        /// </summary>
        public string InscricaoEstadual
        {
            get => inscricaoEstadual;
            set
            {
                if (inscricaoEstadual == value) return;
                inscricaoEstadual = value;
                OnPropertyChanged(nameof(InscricaoEstadual));
            }
        }
        private string inscricaoEstadual;
        /// <summary>
        /// Tipo do Proprietário do Veículo
        /// </summary>
        public string TipoDeProprietario
        {
            get => tipoDeProprietario;
            set
            {
                if (tipoDeProprietario == value) return;
                tipoDeProprietario = value;
                OnPropertyChanged(nameof(TipoDeProprietario));
            }
        }
        private string tipoDeProprietario;

        #endregion
        /// <summary>
        /// Atualiza o Objeto de Negócio
        /// </summary>
        /// <param name="proprietarioDTO">DTO com as atualizações</param>
        public void Atualiza(DataTransfer.DTO.ProprietarioDeVeiculoDTO proprietarioDTO)
        {
            // Each assignment runs through its setter, so bound views get one PropertyChanged per
            // field that actually differs.
            Cnpj = proprietarioDTO.Cnpj;
            Cpf = proprietarioDTO.Cpf;
            IdFornecedor = proprietarioDTO.IdFornecedor;
            IdUnidadeDaFederacao = proprietarioDTO.IdUnidadeDaFederacao;
            InscricaoEstadual = proprietarioDTO.InscricaoEstadual;
            IsAtivo = proprietarioDTO.IsAtivo;
            Natureza = proprietarioDTO.Natureza;
            Nome = proprietarioDTO.Nome;
            Rntrc = proprietarioDTO.Rntrc;
            TipoDeProprietario = proprietarioDTO.TipoDeProprietario;
            // TimeStamp is set last, after all data fields, so it is only replaced once every
            // other value has been copied.
            TimeStamp = proprietarioDTO.TimeStamp;
        }
    }
}
