/*
 * Holds one persisted record of a service-invoice export run, mapped by LINQ to SQL: company id,
 * date performed, reference month and year, accounting-system text, note count and total value.
 * Every setter first compares the new value with its backing field. It stores the value and calls
 * OnPropertyChanged from BasicEntity only on a real change, so assigning an equal value is silent.
 * NomeDaEmpresa and NotasFiscais have no Column attribute, so the mapping never reads or writes
 * them, and MesEAno is computed from the month and year with no setter.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

using System.Collections.Generic;

namespace Domain.entity
{
    /// <summary>
    /// A [Table] without a Name maps to a table named after the class; only properties marked
    /// [Column] take part in loads and saves.
    /// </summary>
    [Table]
    public class ExportacaoDeNotasFiscaisDeServicos : BasicEntity
    {
        /// <summary>
        /// The database generates the key on insert, so a new instance keeps 0 here until the
        /// insert is submitted and the generated value is read back.
        /// </summary>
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

        /// <summary>
        /// Version column used by the mapping for optimistic concurrency on update and delete.
        /// object.Equals on two byte arrays compares references, so a new array with identical
        /// bytes still counts as a change and raises the notification.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                if ((object.Equals(this.timeStamp, value) == false))
                {
                    this.timeStamp = value;
                    OnPropertyChanged(PropertyNames.TimeStamp);
                }

            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this.idEmpresa;
            }
            set
            {
                if ((this.idEmpresa != value))
                {
                    this.idEmpresa = value;
                    OnPropertyChanged(PropertyNames.IdEmpresa);
                }

            }
        }

        [Column]
        public DateTime DataDeRealizacao
        {
            get
            {
                return this.dataDeRealizacao;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // instant labelled Local counts as no change and the stored Kind stays as it was.
                if ((this.dataDeRealizacao.Equals(value) == false))
                {
                    // SpecifyKind relabels without shifting the clock: 10:00 Local is stored as
                    // 10:00 Utc, not converted to its UTC equivalent.
                    var utcTime = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.dataDeRealizacao = utcTime;
                    OnPropertyChanged(PropertyNames.DataDeRealizacao);
                }

            }
        }

        [Column]
        public int AnoDeReferencia
        {
            get
            {
                return this.anoDeReferencia;
            }
            set
            {
                if ((this.anoDeReferencia != value))
                {
                    this.anoDeReferencia = value;
                    // MesEAno is derived from this field, so its notification goes out too;
                    // without it, anything bound to MesEAno would keep the old text.
                    OnPropertyChanged(PropertyNames.MesEAno);
                    OnPropertyChanged(PropertyNames.AnoDeReferencia);
                }

            }
        }

        [Column]
        public int MesDeReferencia
        {
            get
            {
                return this.mesDeReferencia;
            }
            set
            {
                if ((this.mesDeReferencia != value))
                {
                    this.mesDeReferencia = value;
                    OnPropertyChanged(PropertyNames.MesEAno);
                    OnPropertyChanged(PropertyNames.MesDeReferencia);
                }

            }
        }

        [Column]
        public string SistemaDeContabilidade
        {
            get
            {
                return this.sistemaDeContabilidade;
            }
            set
            {
                // Ordinal comparison is case-sensitive: "abc" replacing "ABC" is a change, two
                // nulls are equal, and null versus empty string counts as a change.
                if ((string.Equals(this.sistemaDeContabilidade, value, StringComparison.Ordinal) == false))
                {
                    this.sistemaDeContabilidade = value;
                    OnPropertyChanged(PropertyNames.SistemaDeContabilidade);
                }

            }
        }

        [Column]
        public int NumeroDeNotas
        {
            get
            {
                return this.numeroDeNotas;
            }
            set
            {
                if ((this.numeroDeNotas != value))
                {
                    this.numeroDeNotas = value;
                    OnPropertyChanged(PropertyNames.NumeroDeNotas);
                }

            }
        }

        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this.valorTotal;
            }
            set
            {
                // Decimal equality ignores scale, so setting 1.00m over a stored 1.0m is no change
                // and the stored value keeps its single decimal place.
                if ((this.valorTotal.Equals(value) == false))
                {
                    this.valorTotal = value;
                    OnPropertyChanged(PropertyNames.ValorTotal);
                }

            }
        }

        // Not Mapped Properties
        public string NomeDaEmpresa
        {
            get
            {
                return this.nomeDaEmpresa;
            }
            set
            {
                // Nothing in this class fills the name from IdEmpresa; code that loads the entity
                // has to set it.
                if ((string.Equals(this.nomeDaEmpresa, value, StringComparison.Ordinal) == false))
                {
                    this.nomeDaEmpresa = value;
                    OnPropertyChanged(PropertyNames.NomeDaEmpresa);
                }

            }
        }

        public string MesEAno 
        { 
            get
            {
                // Month is padded to two digits and year to four: month 3, year 2024 gives
                // "03/2024", and the defaults give "00/0000".
                return string.Format("{0}/{1}", MesDeReferencia.ToString("00"), AnoDeReferencia.ToString("0000"));

            }
        }


        public List<string> NotasFiscais
        {
            get
            {
                return this.notasFiscais;
            }
            set
            {
                // Only list references are compared, so adding or removing items in the current
                // list raises no notification here.
                if ((object.Equals(this.notasFiscais, value) == false))
                {
                    this.notasFiscais = value;
                    OnPropertyChanged(PropertyNames.NotasFiscais);
                }

            }
        }

        /// <summary>
        /// Unlike the other backing fields it has no DebuggerBrowsable attribute, so debugger
        /// windows show it alongside its property.
        /// </summary>
        private DateTime dataDeRealizacao;

        /// <summary>
        /// Never hides each backing field from debugger variable windows, leaving only the public
        /// properties visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int anoDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mesDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sistemaDeContabilidade;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeNotas;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorTotal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> notasFiscais;        
    }
}
