/*
 * Persists, through LINQ to SQL, a link between a client and an obligation. The link carries an
 * optional user, day, starting month and year, and an email. Each setter raises PropertyChanged
 * only when the value really differs. Selecionado and the client and user name fields have no
 * Column attribute, so they exist only in memory. ObrigacaoBOChanged can be attached to another
 * object's PropertyChanged event so that object's new Id is copied into IdObrigacao.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Reflection;

namespace Domain.entity
{
    /// <summary>
    /// With no Name given, LINQ to SQL maps the class to a table of the same name.
    /// </summary>
    [Table]
    public class ClienteObrigacao : BasicEntity
    {
        private int id;
        private byte[] timeStamp;
        private int idObrigacao;
        private int idCliente;
        private int? idUsuario;
        private int? dia;
        private int? mesInicial;
        private int? anoInicial;
        private string email;
        private bool selecionado;
        private string nomeDoCliente;
        private string cnpjCpfDoCliente;
        private string nomeDoUsuario;

        /// <summary>
        /// The database assigns this key on insert, so it stays 0 until the row is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => this.id;
            set
            {
                // The equality guard keeps assignments of an unchanged value from firing
                // PropertyChanged.
                if (this.id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
                }
            }
        }

        /// <summary>
        /// LINQ to SQL uses this version column for optimistic concurrency checks on update and
        /// delete.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => this.timeStamp;
            set
            {
                // Equals on byte arrays compares references. A new array with identical bytes
                // therefore still counts as a change and raises the event.
                if (!Equals(this.timeStamp, value))
                {
                    this.timeStamp = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TimeStamp)));
                }
            }
        }

        [Column]
        public int IdObrigacao
        {
            get => this.idObrigacao;
            set
            {
                if (this.idObrigacao != value)
                {
                    this.idObrigacao = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdObrigacao)));
                }
            }
        }

        [Column]
        public int IdCliente
        {
            get => this.idCliente;
            set
            {
                if (this.idCliente != value)
                {
                    this.idCliente = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCliente)));
                }
            }
        }

        [Column]
        public int? IdUsuario
        {
            get => this.idUsuario;
            set
            {
                // Nullable.Equals treats two nulls as equal, and treats null and any value as
                // different. Going from null to 0 therefore notifies.
                if (!Nullable.Equals<int>(this.idUsuario, value))
                {
                    this.idUsuario = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUsuario)));
                }
            }
        }

        [Column]
        public int? Dia
        {
            get => this.dia;
            set
            {
                if (!Nullable.Equals<int>(this.dia, value))
                {
                    this.dia = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Dia)));
                }
            }
        }

        [Column]
        public int? MesInicial
        {
            get => this.mesInicial;
            set
            {
                if (!Nullable.Equals<int>(this.mesInicial, value))
                {
                    this.mesInicial = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(MesInicial)));
                }
            }
        }

        [Column]
        public int? AnoInicial
        {
            get => this.anoInicial;
            set
            {
                if (!Nullable.Equals<int>(this.anoInicial, value))
                {
                    this.anoInicial = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AnoInicial)));
                }
            }
        }

        [Column]
        public string Email
        {
            get => this.email;
            set
            {
                // Ordinal comparison is case-sensitive, so changing only letter case counts as a
                // change.
                if (!string.Equals(this.email, value, StringComparison.Ordinal))
                {
                    this.email = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Email)));
                }
            }
        }

        /// <summary>
        /// Holds UI selection state only and is never written to the table.
        /// </summary>
        public bool Selecionado
        {
            get => this.selecionado;
            set
            {
                if (this.selecionado != value)
                {
                    this.selecionado = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Selecionado)));
                }
            }
        }

        /// <summary>
        /// This and the next two properties are unmapped display data that the caller must fill in.
        /// </summary>
        public string NomeDoCliente
        {
            get => this.nomeDoCliente;
            set
            {
                if (!string.Equals(this.nomeDoCliente, value, StringComparison.Ordinal))
                {
                    this.nomeDoCliente = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoCliente)));
                }
            }
        }

        public string CnpjCpfDoCliente
        {
            get => this.cnpjCpfDoCliente;
            set
            {
                if (!string.Equals(this.cnpjCpfDoCliente, value, StringComparison.Ordinal))
                {
                    this.cnpjCpfDoCliente = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CnpjCpfDoCliente)));
                }
            }
        }

        public string NomeDoUsuario
        {
            get => this.nomeDoUsuario;
            set
            {
                if (!string.Equals(this.nomeDoUsuario, value, StringComparison.Ordinal))
                {
                    this.nomeDoUsuario = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoUsuario)));
                }
            }
        }

        /// <summary>
        /// Reacts only to a change named "Id" on the sender. It reads the sender's Id by
        /// reflection, so any sender with an int Id property works.
        /// </summary>
        public void ObrigacaoBOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(e.PropertyName != "Id"))
            {
                try
                {
                    // Assigning through the property raises this object's own PropertyChanged for
                    // IdObrigacao.
                    this.IdObrigacao = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
                }
                catch
                {
                }
            }
        }
    }
}
