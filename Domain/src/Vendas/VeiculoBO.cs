using System;

namespace Domain.Vendas
{
    /// <summary>
    /// Business Object
    /// </summary>
    public class VeiculoBO : BasicBO
    {
        #region Propriedades simples
        /// <summary>
        /// Backing field for IdProprietario; changing it also drops the cached Proprietario so the
        /// next read loads the owner for the new id.
        /// </summary>
        private int? idProprietario;

        /// <summary>
        /// Id do proprietário do veículo
        /// </summary>
        public int? IdProprietario
        {
            get => idProprietario;
            set
            {
                // Equal values return early, so reassigning the same id keeps the cached owner and
                // raises no change events.
                if (idProprietario == value) return;
                idProprietario = value;
                // Cleared after the id is stored and before Proprietario is announced, so a view
                // that reads Proprietario in its handler looks up the new id; a null id makes that
                // read return null.
                proprietario = null;
                OnPropertyChanged(nameof(Proprietario));
                OnPropertyChanged(nameof(IdProprietario));
            }
        }

        /// <summary>
        /// Id da Unidade da Federação
        /// </summary>
        public int IdUnidadeDaFederacao
        {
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
        /// Informa se o veículo pode realizar Transporte de Cargas. True = Trator
        /// </summary>
        public bool IsVeiculoDeTracao
        {
            get => isVeiculoDeTracao;
            set
            {
                if (isVeiculoDeTracao == value) return;
                isVeiculoDeTracao = value;
                OnPropertyChanged(nameof(IsVeiculoDeTracao));
            }
        }
        private bool isVeiculoDeTracao;

        /// <summary>
        /// Informa se o veículo está ativo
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
        /// Placa do Veiculo
        /// </summary>
        public string Placa
        {
            get => placa;
            set
            {
                if (placa == value) return;
                placa = value;
                OnPropertyChanged(nameof(Placa));
            }
        }
        private string placa;

        /// <summary>
        /// Renavam do Veiculo
        /// </summary>
        public string Renavam
        {
            get => renavam;
            set
            {
                if (renavam == value) return;
                renavam = value;
                OnPropertyChanged(nameof(Renavam));
            }
        }
        private string renavam;

        /// <summary>
        /// Tara em Kg do Veiculo
        /// </summary>
        public int Tara
        {
            get => tara;
            set
            {
                if (tara == value) return;
                tara = value;
                OnPropertyChanged(nameof(Tara));
            }
        }
        private int tara;
        /// <summary>
        /// Capacidade em Kg do Veiculo
        /// </summary>
        public int? CapacidadeKg
        {
            get => capacidadeKg;
            set
            {
                if (capacidadeKg == value) return;
                capacidadeKg = value;
                OnPropertyChanged(nameof(CapacidadeKg));
            }
        }
        private int? capacidadeKg;

        /// <summary>
        /// Capacidade em Metros Cúbicos do Veículo
        /// </summary>
        public int? CapacidadeM3
        {
            get => capacidadeM3;
            set
            {
                if (capacidadeM3 == value) return;
                capacidadeM3 = value;
                OnPropertyChanged(nameof(CapacidadeM3));
            }
        }
        private int? capacidadeM3;


        /// <summary>
        /// Tipo de Rodado do Veículo
        /// </summary>
        public string TipoDeRodado
        {
            get => tipoDeRodado;
            set
            {
                if (tipoDeRodado == value) return;
                tipoDeRodado = value;
                OnPropertyChanged(nameof(TipoDeRodado));
            }
        }
        private string tipoDeRodado;

        /// <summary>
        /// Tipo de Carroceria do Veículo
        /// </summary>
        public string TipoDeCarroceria
        {
            get => tipoDeCarroceria;
            set
            {
                if (tipoDeCarroceria == value) return;
                tipoDeCarroceria = value;
                OnPropertyChanged(nameof(TipoDeCarroceria));
            }
        }
        private string tipoDeCarroceria;

        #endregion

        #region Propriedades Complexas

        /// <summary>
        /// Lazily loaded cache for the owner; only the IdProprietario setter resets it.
        /// </summary>
        private ProprietarioDeVeiculoBO proprietario;
        public ProprietarioDeVeiculoBO Proprietario
        {
            get
            {
                // A cached owner is returned without checking it against idProprietario; only the
                // setter keeps the two in step.
                if (proprietario != null) return proprietario;
                // No owner id means no owner and no repository call.
                if (idProprietario == null) return null;
                proprietario = repositorio.ProprietariosDeVeiculos.ConsultaProprietario(idProprietario.Value);
                // An id with no matching record is an error, not a null result, so callers reading
                // Proprietario must expect this exception when the id is stale.
                if (proprietario == null) throw new Exception("Proprietário não encontrado!");
                // An owner that already has its own repository keeps it; only a missing one is
                // filled with this object's repository.
                proprietario.Repositorio = proprietario.Repositorio ?? repositorio;
                return proprietario;
            }

        }

        #endregion

        /// <summary>
        /// Atualiza o Objeto de Negócio
        /// </summary>
        /// <param name="veiculoDTO">DTO com as atualizações</param>
        public void Atualiza(DataTransfer.DTO.VeiculoDTO veiculoDTO)
        {
            // The id goes first, so an owner change clears the cached Proprietario before the
            // remaining fields raise their events.
            IdProprietario = veiculoDTO.IdProprietario;
            IdUnidadeDaFederacao = veiculoDTO.IdUnidadeDaFederacao;
            IsVeiculoDeTracao = veiculoDTO.IsVeiculoDeTracao;
            IsAtivo = veiculoDTO.IsAtivo;
            Placa = veiculoDTO.Placa;
            Renavam = veiculoDTO.Renavam;
            Tara = veiculoDTO.Tara;
            CapacidadeKg = veiculoDTO.CapacidadeKg;
            CapacidadeM3 = veiculoDTO.CapacidadeM3;
            TipoDeRodado = veiculoDTO.TipoDeRodado;
            TipoDeCarroceria = veiculoDTO.TipoDeCarroceria;
            // Every field is copied as is, so nulls in the DTO clear the matching nullable and
            // string values here; equal values raise no events.
            TimeStamp = veiculoDTO.TimeStamp;
        }
    }
}
