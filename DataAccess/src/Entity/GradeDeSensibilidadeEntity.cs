/*
 * Maps a row of the GradeDeSensibilidade table to a LINQ to SQL entity with NumeroDaVersao,
 * DataEHoraDeCriacao, NomeDoUsuarioCriador and IsAtiva. Like the other entities, each setter
 * stores the new value and passes the property name to the inherited SendMessages only when the
 * value actually changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace DataAccess.Entity
{
    [Table(Name = "GradeDeSensibilidade")]
    public class GradeDeSensibilidadeEntity : Domain.entity.BasicEntity
    {
        private int _Id;

        private byte[] _TimeStamp;

        private int _NumeroDaVersao;

        private DateTime _DataEHoraDeCriacao;

        private string _NomeDoUsuarioCriador;

        private bool _IsAtiva;

        /// <summary>
        /// Database-generated primary key, assigned on insert and read back into the entity by LINQ
        /// to SQL.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if ((_Id != value))
                {
                    _Id = value;
                    SendMessages("Id");
                }
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                // Reference comparison: any different array instance counts as a change, even with
                // identical bytes.
                if ((_TimeStamp != value))
                {
                    _TimeStamp = value;
                    SendMessages("TimeStamp");
                }
            }
        }

        [Column]
        public int NumeroDaVersao
        {
            get
            {
                return _NumeroDaVersao;
            }
            set
            {
                if ((_NumeroDaVersao != value))
                {
                    _NumeroDaVersao = value;
                    SendMessages("NumeroDaVersao");
                }
            }
        }

        [Column]
        public DateTime DataEHoraDeCriacao
        {
            get
            {
                return _DataEHoraDeCriacao;
            }
            set
            {
                if ((_DataEHoraDeCriacao != value))
                {
                    _DataEHoraDeCriacao = value;
                    SendMessages("DataEHoraDeCriacao");
                }
            }
        }

        [Column]
        public string NomeDoUsuarioCriador
        {
            get
            {
                return _NomeDoUsuarioCriador;
            }
            set
            {
                // String != compares contents, so an equal string from another instance is
                // ignored, but null and the empty string differ and switching between them counts
                // as a change.
                if ((_NomeDoUsuarioCriador != value))
                {
                    _NomeDoUsuarioCriador = value;
                    SendMessages("NomeDoUsuarioCriador");
                }
            }
        }

        /// <summary>
        /// The database column type is declared as smallint even though the property is a bool.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool IsAtiva
        {
            get
            {
                return _IsAtiva;
            }
            set
            {
                if ((_IsAtiva != value))
                {
                    _IsAtiva = value;
                    SendMessages("IsAtiva");
                }
            }
        }
    }
}
