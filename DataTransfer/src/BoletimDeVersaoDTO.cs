using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
    /// <summary>
    /// 
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    [AddINotifyPropertyChangedInterface]
    public class BoletimDeVersaoDTO
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the versao.
        /// </summary>
        /// <value>The versao.</value>
        public string Versao { get; set; }

        /// <summary>
        /// Always holds a UTC-kinded value, because the setter stamps it.
        /// </summary>
        private DateTime data;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public DateTime Data
        {
            // Reads the already-stamped value; no conversion happens on the read.
            get => data;
            // The kind is relabelled, not converted: a local time keeps its clock value and is
            // marked UTC. With PropertyChanged.Fody, setting this property raises change
            // notification.
            set => data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
    }
}
