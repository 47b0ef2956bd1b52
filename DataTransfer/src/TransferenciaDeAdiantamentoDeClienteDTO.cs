/*
 * Describes moving Valor from one company and client to another as of a reference date, which is
 * kept in UTC.
 */
using Infra.TypeExtension;
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class TransferenciaDeAdiantamentoDeClienteDTO : INotifyPropertyChanged
    {
        private DateTime dataReferencia;

        public DateTime DataReferencia
        {
            get => dataReferencia;
            set
            {
                // Compares the incoming value with the stored one before converting it. An equal
                // value is skipped, and any other value is stored as value.ToUtc().
                if (dataReferencia == value) return;
                dataReferencia = value.ToUtc();
            }
        }

        public int IdEmpresaDeOrigem { get; set; }
        public int IdEmpresaDeDestino { get; set; }
        public int IdClienteDeOrigem { get; set; }
        public int IdClienteDeDestino { get; set; }
        public decimal Valor { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
