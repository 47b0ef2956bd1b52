/*
 * Represents one user-to-farm link row mapped by LINQ to SQL. The key, version and both ids are
 * stored as columns, while the two name properties live only in memory. Each setter returns early
 * when the value is unchanged; otherwise it stores the value and raises OnPropertyChanged with the
 * matching JsonLabels key, so listeners fire only on real changes.
 */
using System;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Xml.Serialization;
using Constants.Enums;

namespace Domain.entity
{
    /// <summary>
    /// With no Name given, LINQ to SQL maps this class to a table of the same name.
    /// </summary>
    [Table]
    public class UsuarioEmGranja : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDoUsuario;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL writes it back here after
        /// submit.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get => this.id;
            set
            {
                if (this.id == value)
                    return;
                this.id = value;
                this.OnPropertyChanged(JsonLabels.Id);
            }
        }

        /// <summary>
        /// As the version column, this value drives optimistic concurrency checks on update and
        /// delete.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get => this.timeStamp;
            set
            {
                // object.Equals compares array references, so a new array with identical bytes
                // still counts as a change and raises the event.
                if (object.Equals(this.timeStamp, value))
                    return;
                this.timeStamp = value;
                this.OnPropertyChanged(JsonLabels.TimeStamp);
            }
        }

        [Column]
        public int IdGranja
        {
            get => this.idGranja;
            set
            {
                if (this.idGranja == value)
                    return;
                this.idGranja = value;
                this.OnPropertyChanged(JsonLabels.IdGranja);
            }
        }

        [Column]
        public int IdUsuario
        {
            get => this.idUsuario;
            set
            {
                if (this.idUsuario == value)
                    return;
                this.idUsuario = value;
                this.OnPropertyChanged(JsonLabels.IdUsuario);
            }
        }

        /// <summary>
        /// Having no Column attribute, this value is neither read from nor written to the table.
        /// </summary>
        public string NomeDaGranja
        {
            get => this.nomeDaGranja;
            set
            {
                // Ordinal comparison is case-sensitive: changing "a" to "A" raises the event,
                // while null to null does not.
                if (string.Equals(this.nomeDaGranja, value, StringComparison.Ordinal))
                    return;
                this.nomeDaGranja = value;
                this.OnPropertyChanged(JsonLabels.NomeDaGranja);
            }
        }

        public string NomeDoUsuario
        {
            get => this.nomeDoUsuario;
            set
            {
                if (string.Equals(this.nomeDoUsuario, value, StringComparison.Ordinal))
                    return;
                this.nomeDoUsuario = value;
                this.OnPropertyChanged(JsonLabels.NomeDoUsuario);
            }
        }
    }
}
