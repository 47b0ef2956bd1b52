/*
 * Records one entry of raw material into a production order: its origin, the container count, the
 * average weight per container, the total net weight, the unit value and a release date. Every
 * setter notifies only on change. The date passes through ToUtc before it is stored in a private
 * layer that raises notifications for both of its names. Copia transfers every value through those
 * setters, so the destination notifies its listeners as it is filled. The code keeps no link
 * between the weight fields, and each one is stored as given.
 */
using System;
using Infra.TypeExtension;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class EntradaDeMateriaPrimaPackingDTO : INotifyPropertyChanged
    {
        int id;
        byte[] timeStamp;
        int? idOrigem;
        string nomeLavouraDeOrigem;
        int idOrdemDeProducao;
        int? numeroDeContentores;
        decimal? pesoMedioPorContentor;
        int? pesoLiquidoTotal;
        /// <summary>
        /// Starts as DateTime.MinValue, which DataDeLancamento reports until a date is assigned.
        /// </summary>
        DateTime dataDeLancamentoInterna;
        decimal? valorUnitarioDoProduto;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Private layer under DataDeLancamento. A real change raises both names here, and the
        /// public setter then raises DataDeLancamento a second time.
        /// </summary>
        private DateTime dataDeLancamento
        {
            get => this.dataDeLancamentoInterna;
            set
            {
                if (this.dataDeLancamentoInterna != value)
                {
                    this.dataDeLancamentoInterna = value;
                    RaisePropertyChanged(nameof(DataDeLancamento));
                    RaisePropertyChanged(nameof(dataDeLancamento));
                }
            }
        }
        public int Id
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                if (timeStamp != value)
                {
                    timeStamp = value;
                    RaisePropertyChanged(nameof(TimeStamp));
                }
            }
        }
        public int? IdOrigem
        {
            get => idOrigem;
            set
            {
                // Nullable comparison: clearing a value to null, or setting one from null, always
                // differs and raises IdOrigem.
                if (idOrigem != value)
                {
                    idOrigem = value;
                    RaisePropertyChanged(nameof(IdOrigem));
                }
            }
        }
        public string NomeLavouraDeOrigem
        {
            get => nomeLavouraDeOrigem;
            set
            {
                if (nomeLavouraDeOrigem != value)
                {
                    nomeLavouraDeOrigem = value;
                    RaisePropertyChanged(nameof(NomeLavouraDeOrigem));
                }
            }
        }
        public int IdOrdemDeProducao
        {
            get => idOrdemDeProducao;
            set
            {
                if (idOrdemDeProducao != value)
                {
                    idOrdemDeProducao = value;
                    RaisePropertyChanged(nameof(IdOrdemDeProducao));
                }
            }
        }
        public int? NumeroDeContentores
        {
            get => numeroDeContentores;
            set
            {
                if (numeroDeContentores != value)
                {
                    numeroDeContentores = value;
                    RaisePropertyChanged(nameof(NumeroDeContentores));
                }
            }
        }
        public decimal? PesoMedioPorContentor
        {
            get => pesoMedioPorContentor;
            set
            {
                if (pesoMedioPorContentor != value)
                {
                    pesoMedioPorContentor = value;
                    RaisePropertyChanged(nameof(PesoMedioPorContentor));
                }
            }
        }
        /// <summary>
        /// Kept as a whole number, while PesoMedioPorContentor is decimal. Nothing here derives one
        /// from the other: setting 10 containers at 20.5 leaves this value unchanged rather than
        /// 205.
        /// </summary>
        public int? PesoLiquidoTotal
        {
            get => pesoLiquidoTotal;
            set
            {
                if (pesoLiquidoTotal != value)
                {
                    pesoLiquidoTotal = value;
                    RaisePropertyChanged(nameof(PesoLiquidoTotal));
                }
            }
        }
        public decimal? ValorUnitarioDoProduto
        {
            get => valorUnitarioDoProduto;
            set
            {
                if (valorUnitarioDoProduto != value)
                {
                    valorUnitarioDoProduto = value;
                    RaisePropertyChanged(nameof(ValorUnitarioDoProduto));
                }
            }
        }
        public DateTime DataDeLancamento
        {
            get
            {
                return this.dataDeLancamento;
            }
            set
            {
                // Compares the raw argument with the stored value, while the private setter
                // compares the ToUtc result. A value that converts to the stored date still passes
                // here and raises DataDeLancamento, even though the private setter then raises
                // nothing.
                if (this.DataDeLancamento != value)
                {
                    this.dataDeLancamento = value.ToUtc();
                    RaisePropertyChanged(nameof(DataDeLancamento));
                }
            }
        }

        /// <summary>
        /// Both arguments must be non-null. DataDeLancamento is copied through its setter, so the
        /// already stored value goes through ToUtc once more before destino keeps it. TimeStamp
        /// ends up as the same array in both objects.
        /// </summary>
        public static void Copia(EntradaDeMateriaPrimaPackingDTO origem, EntradaDeMateriaPrimaPackingDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdOrdemDeProducao = origem.IdOrdemDeProducao;
            destino.IdOrigem = origem.IdOrigem;
            destino.NomeLavouraDeOrigem = origem.NomeLavouraDeOrigem;
            destino.NumeroDeContentores = origem.NumeroDeContentores;
            destino.PesoMedioPorContentor = origem.PesoMedioPorContentor;
            destino.PesoLiquidoTotal = origem.PesoLiquidoTotal;
            destino.ValorUnitarioDoProduto = origem.ValorUnitarioDoProduto;
            destino.DataDeLancamento = origem.DataDeLancamento;
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
