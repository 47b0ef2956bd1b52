/*
 * Holds the company, client and optional period that filter client advances. Copia and Clona let a
 * caller take a separate copy of a filter, so editing the copy leaves the original as it was.
 */
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class FiltroDeAdiantamentosDeClienteDTO : INotifyPropertyChanged
    {
        public int IdEmpresa { get; set; }
        public int IdCliente { get; set; }
        public bool IsFiltrarPeriodo { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Overwrites every field of destino from origem. Periodo gets the result of
        /// Periodo.Clone() rather than the same reference.
        /// </summary>
        public static void Copia(FiltroDeAdiantamentosDeClienteDTO origem, FiltroDeAdiantamentosDeClienteDTO destino)
        {
            destino.IdCliente = origem.IdCliente;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IsFiltrarPeriodo = origem.IsFiltrarPeriodo;
            destino.Periodo = origem.Periodo.Clone();
        }

        public FiltroDeAdiantamentosDeClienteDTO Clona()
        {
            // Clona builds a new instance and fills it through Copia, so both copy paths set the
            // same fields.
            var clone = new FiltroDeAdiantamentosDeClienteDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
