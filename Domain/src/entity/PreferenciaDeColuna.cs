/*
 * Stores one user's visibility choice for one column on one screen, identified by user id, screen
 * name and column name, and mapped by LINQ to SQL. Copia moves every mapped value from one
 * instance to another through the public setters. Clona builds a fresh instance and fills it with
 * Copia, so a clone carries the same key and version value as its source.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;


namespace Domain.entity
{
    [Table]
    public class PreferenciaDeColuna : BasicEntity
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if ((this.id != value))
                {
                    this.id = value;
                    OnPropertyChanged(PropertyNames.Id);
                }

            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                // Reference comparison: a new version array with identical bytes still counts as a
                // change.
                if ((object.Equals(this.timeStamp, value) == false))
                {
                    this.timeStamp = value;
                    OnPropertyChanged(PropertyNames.TimeStamp);
                }

            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this.idUsuario;
            }
            set
            {
                // For int, Equals gives the same result as the != check used by the other setters.
                if ((this.idUsuario.Equals(value) == false))
                {
                    this.idUsuario = value;
                    OnPropertyChanged(PropertyNames.IdUsuario);
                }

            }
        }

        [Column]
        public string NomeDaTela
        {
            get
            {
                return this.nomeDaTela;
            }
            set
            {
                // Ordinal comparison, so "Tela" and "tela" are treated as different screen names.
                if ((string.Equals(this.nomeDaTela, value, StringComparison.Ordinal) == false))
                {
                    this.nomeDaTela = value;
                    OnPropertyChanged(PropertyNames.NomeDaTela);
                }

            }
        }

        [Column]
        public string NomeDaColuna
        {
            get
            {
                return this.nomeDaColuna;
            }
            set
            {
                if ((string.Equals(this.nomeDaColuna, value, StringComparison.Ordinal) == false))
                {
                    this.nomeDaColuna = value;
                    OnPropertyChanged(PropertyNames.NomeDaColuna);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool IsVisivel
        {
            get
            {
                return this.isVisivel;
            }
            set
            {
                if ((this.isVisivel != value))
                {
                    this.isVisivel = value;
                    OnPropertyChanged(PropertyNames.IsVisivel);
                }

            }
        }

        #region public static methods

        /// <summary>
        /// Assignments go through the setters, so destino raises a notification only for values
        /// that differ from its own, and a null origem or destino throws NullReferenceException on
        /// the first access. Id and TimeStamp are copied too, so the destination carries the
        /// source's key and version. The TimeStamp array is copied by reference, so both instances
        /// then share one byte array.
        /// </summary>
        public static void Copia(PreferenciaDeColuna origem, PreferenciaDeColuna destino)
        {
            destino.Id = origem.Id;
            destino.IdUsuario = origem.IdUsuario;
            destino.IsVisivel = origem.IsVisivel;
            destino.NomeDaColuna = origem.NomeDaColuna;
            destino.NomeDaTela = origem.NomeDaTela;
            destino.TimeStamp = origem.TimeStamp;
        }

        public PreferenciaDeColuna Clona()
        {
            // The new instance starts at defaults (0, null, false), so Copia raises notifications
            // on it only for values that differ; a source with IsVisivel false raises none for
            // that property.
            var clone = new PreferenciaDeColuna();

            PreferenciaDeColuna.Copia(this, clone);

            return clone;
        }

        #endregion
        /// <summary>
        /// Hidden from debugger windows; the properties above expose the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaTela;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaColuna;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isVisivel;
    }
}
