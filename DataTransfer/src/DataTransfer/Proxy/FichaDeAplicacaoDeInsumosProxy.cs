/*
 * Carries one input-application record as plain settable properties; the application date is
 * stored exactly as assigned, and the update and deletion dates are nullable.
 */
using System;

namespace DataTransfer.Proxy
{
    public class FichaDeAplicacaoDeInsumosProxy : System.ComponentModel.INotifyPropertyChanged
    {
        public int Id { get; set; }
        /// <summary>
        /// IdLocal is a string here, while FichaDeEstoqueProxy declares its IdLocal as an int.
        /// </summary>
        public string IdLocal { get; set; }
        public DateTime DataDaAplicacao { get; set; }
        public string NomeDoAutor { get; set; }
        public string NomeDoLocalDeArmazenagem { get; set; }
        public DateTime? DataAtualizacao { get; set; }
        public DateTime? DataExclusao { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
