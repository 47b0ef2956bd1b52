using Newtonsoft.Json;
using System;
using DataTransfer.DTO;

namespace Domain.Packing
{
    /// <summary>
    /// Documento de transferência de estoque de caixas prontas de um Packing house para um armazem central.
    /// </summary>
    public class ExpedicaoPackingBO : BasicBO
    {
        /// <summary>
        /// Every setter in this class returns early when the value is unchanged, so PropertyChanged
        /// fires only on a real change and reloading identical data raises no events.
        /// </summary>
        private int idOrdemDeProducao;
        /// <summary>
        /// Identificador da ordem de produção Packing
        /// </summary>
        public int IdOrdemDeProducao
        {
            get { return this.idOrdemDeProducao; }
            set
            {
                if (this.idOrdemDeProducao == value) return;
                this.idOrdemDeProducao = value;
                this.OnPropertyChanged(PropertyNames.IdOrdemDeProducao);
            }
        }

        private DateTime dataDeEmissao;
        /// <summary>
        /// Data de Emissão da expedição
        /// </summary>
        public DateTime DataDeEmissao
        {
            get { return this.dataDeEmissao; }
            set
            {
                // DateTime.Equals compares ticks only, so two values that differ just in Kind
                // count as equal and raise no change.
                if (DateTime.Equals(this.dataDeEmissao, value)) return;
                this.dataDeEmissao = value;
                this.OnPropertyChanged(PropertyNames.DataDeEmissao);
            }
        }

        private int idPackingHouseDeOrigem;
        /// <summary>
        /// Identificador do Packing de origem do produto
        /// </summary>
        public int IdPackingHouseDeOrigem
        {
            get { return this.idPackingHouseDeOrigem; }
            set
            {
                if (this.idPackingHouseDeOrigem == value) return;
                this.idPackingHouseDeOrigem = value;
                this.OnPropertyChanged(PropertyNames.IdPackingHouseDeOrigem);
            }
        }

        private int idArmazemDeDestino;
        /// <summary>
        /// Identificador do Armazem Central de destino dos produtos
        /// </summary>
        public int IdArmazemDeDestino
        {
            get { return this.idArmazemDeDestino; }
            set
            {
                if (this.idArmazemDeDestino == value) return;
                this.idArmazemDeDestino = value;
                this.OnPropertyChanged(PropertyNames.IdArmazemDeDestino);
            }
        }

        private int idMotorista;
        /// <summary>
        /// Identificador do Motorista do caminhão que está transportando os produtos
        /// </summary>
        public int IdMotorista
        {
            get { return this.idMotorista; }
            set
            {
                if (this.idMotorista == value) return;
                this.idMotorista = value;
                this.OnPropertyChanged(PropertyNames.IdMotorista);
            }
        }

        private string placaDoVeiculo;
        /// <summary>
        /// Placa do veículo que realiza o transporte
        /// </summary>
        public string PlacaDoVeiculo
        {
            get { return this.placaDoVeiculo; }
            set
            {
                // Ordinal comparison makes a plate that differs only in letter case count as a
                // change.
                if (String.Equals(this.placaDoVeiculo, value, StringComparison.Ordinal)) return;
                this.placaDoVeiculo = value;
                this.OnPropertyChanged(PropertyNames.PlacaDoVeiculo);
            }
        }



        /// <summary>
        /// Atualiza dados da Expedição
        /// </summary>
        public void Atualiza(ExpedicaoPackingDTO expedicaoDTO)
        {
            // Id and TimeStamp are assigned first, before the tracked properties, so any handler
            // reacting to those changes already sees the identity of the incoming record.
            this.Id = expedicaoDTO.Id;
            this.TimeStamp = expedicaoDTO.TimeStamp;
            IdOrdemDeProducao = expedicaoDTO.IdOrdemDeProducao;
            DataDeEmissao = expedicaoDTO.DataDeEmissao;
            IdPackingHouseDeOrigem = expedicaoDTO.IdPackingHouseDeOrigem;
            IdArmazemDeDestino = expedicaoDTO.IdArmazemDeDestino;
            IdMotorista = expedicaoDTO.IdMotorista;
            PlacaDoVeiculo = expedicaoDTO.PlacaDoVeiculo;
        }
    }
}
