/*
 * Maps a named agricultural price scenario to a LINQ to SQL table, together with the id of the
 * creating user and a timestamp. It builds a display Caption from the name, the user name and the
 * date. Caption stores nothing and is recomputed on every read, so Nome, DataEHora and
 * NomeDoUsuario each raise the Caption notification before their own when they change.
 * NomeDoUsuario has no [Column], so the mapping neither loads nor saves it.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace Domain.entity
{
    [Table]
    public class CenarioDePrecosAgricolas : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoUsuario;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                if (object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                RaisePropertyChanged(PropertyNames.TimeStamp);
            }
        }

        [Column]
        public string Nome
        {
            get => nome;
            set
            {
                if (string.Equals(nome, value, StringComparison.Ordinal))
                    return;
                nome = value;
                RaisePropertyChanged(PropertyNames.Caption);
                RaisePropertyChanged(PropertyNames.Nome);
            }
        }

        [Column]
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value)
                    return;
                idUsuario = value;
                RaisePropertyChanged(PropertyNames.IdUsuario);
            }
        }

        /// <summary>
        /// Only the date part reaches Caption, yet a change to the time of day alone still raises
        /// the Caption notification.
        /// </summary>
        [Column]
        public DateTime DataEHora
        {
            get => dataEHora;
            set
            {
                if (DateTime.Equals(dataEHora, value))
                    return;
                dataEHora = value;
                RaisePropertyChanged(PropertyNames.Caption);
                RaisePropertyChanged(PropertyNames.DataEHora);
            }
        }

        /// <summary>
        /// string.Format uses the current culture, and '/' in a custom date format stands for that
        /// culture's date separator, so the output may show other separators. The time of day is
        /// dropped. A null Nome or NomeDoUsuario renders as empty text, so a scenario with no name
        /// yields a caption that starts with " - ".
        /// </summary>
        public override string Caption => string.Format("{0} - {1} - {2:dd/MM/yyyy}", Nome, NomeDoUsuario, DataEHora);

        public string NomeDoUsuario
        {
            get => nomeDoUsuario;
            set
            {
                if (string.Equals(nomeDoUsuario, value, StringComparison.Ordinal))
                    return;
                nomeDoUsuario = value;
                RaisePropertyChanged(PropertyNames.Caption);
                RaisePropertyChanged(PropertyNames.NomeDoUsuario);
            }
        }
    }
}
