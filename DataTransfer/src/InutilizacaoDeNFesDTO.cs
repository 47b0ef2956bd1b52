/*
 * Holds one NF-e number-range record as a DTOBase subclass. It keeps ids for the record, state
 * registration and company, a TimeStamp byte array and a date labelled UTC. It also holds the
 * issuer document, model, series, the first and last numbers, a justification, a situation, and
 * display names for the company and the registration. Every setter follows one pattern: it returns
 * when the value equals the stored one, and otherwise it stores the value and calls
 * NotifyPropertyChanged with the matching PropertyNames entry.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DataTransfer.DTO
{
    public class InutilizacaoDeNFesDTO : DTOBase
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int id;
        public int Id
        {
            get { return this.id; }
            set
            {
                if (this.id == value)
                    return;
                this.id = value;
                this.NotifyPropertyChanged(PropertyNames.Id);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        byte[] timeStamp;
        public byte[] TimeStamp
        {
            get { return this.timeStamp; }
            set
            {
                // Arrays compare by reference, so a new array holding the same bytes still counts
                // as a change and notifies, while editing the stored array in place notifies
                // nothing.
                if (this.timeStamp == value)
                    return;
                this.timeStamp = value;
                this.NotifyPropertyChanged(PropertyNames.TimeStamp);
            }
        }

        DateTime data;
        public DateTime Data
        {
            get { return this.data; }
            set
            {
                // Equality ignores Kind, and the field starts as default with Kind Unspecified, so
                // assigning default(DateTime) first returns here and leaves it Unspecified.
                if (this.data == value)
                    return;
                // The ticks are kept as given and only the Kind label becomes Utc, so a local
                // 08:30 is read back as 08:30 UTC.
                this.data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                this.NotifyPropertyChanged(PropertyNames.Data);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int idInscricaoEstadual;
        public int IdInscricaoEstadual
        {
            get { return this.idInscricaoEstadual; }
            set
            {
                // Zero is the int default, so assigning 0 on a new instance returns here without
                // notifying.
                if (this.idInscricaoEstadual == value)
                    return;
                this.idInscricaoEstadual = value;
                this.NotifyPropertyChanged(PropertyNames.IdInscricaoEstadual);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int idEmpresa;
        public int IdEmpresa
        {
            get { return this.idEmpresa; }
            set
            {
                if (this.idEmpresa == value)
                    return;
                this.idEmpresa = value;
                this.NotifyPropertyChanged(PropertyNames.IdEmpresa);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string cnpjCpf;
        public string CnpjCpf
        {
            get { return this.cnpjCpf; }
            set
            {
                // String == compares contents ordinally and case-sensitively, so going from null
                // to an empty string, or only changing letter case, counts as a change and
                // notifies.
                if (this.cnpjCpf == value)
                    return;
                this.cnpjCpf = value;
                this.NotifyPropertyChanged(PropertyNames.CnpjCpf);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string modeloNFe;
        public string ModeloNFe
        {
            get { return this.modeloNFe; }
            set
            {
                // Model and series are strings, so "1" and "01" compare unequal, and switching
                // between them notifies.
                if (this.modeloNFe == value)
                    return;
                this.modeloNFe = value;
                this.NotifyPropertyChanged(PropertyNames.ModeloNFe);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string serieNFe;
        public string SerieNFe
        {
            get { return this.serieNFe; }
            set
            {
                if (this.serieNFe == value)
                    return;
                this.serieNFe = value;
                this.NotifyPropertyChanged(PropertyNames.SerieNFe);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int numeroInicialNFe;
        /// <summary>
        /// Each range bound is stored on its own and any int is accepted, negatives included; this
        /// class does not require NumeroInicialNFe to be at most NumeroFinalNFe.
        /// </summary>
        public int NumeroInicialNFe
        {
            get { return this.numeroInicialNFe; }
            set
            {
                if (this.numeroInicialNFe == value)
                    return;
                this.numeroInicialNFe = value;
                this.NotifyPropertyChanged(PropertyNames.NumeroInicialNFe);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        int numeroFinalNFe;
        public int NumeroFinalNFe
        {
            get { return this.numeroFinalNFe; }
            set
            {
                if (this.numeroFinalNFe == value)
                    return;
                this.numeroFinalNFe = value;
                this.NotifyPropertyChanged(PropertyNames.NumeroFinalNFe);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string justificativa;
        public string Justificativa
        {
            get { return this.justificativa; }
            set
            {
                // The text is stored as given with no trimming or length check, so a difference of
                // only trailing spaces counts as a change.
                if (this.justificativa == value)
                    return;
                this.justificativa = value;
                this.NotifyPropertyChanged(PropertyNames.Justificativa);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string situacao;
        public string Situacao
        {
            get { return this.situacao; }
            set
            {
                if (this.situacao == value)
                    return;
                this.situacao = value;
                this.NotifyPropertyChanged(PropertyNames.Situacao);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string nomeDaEmpresa;
        /// <summary>
        /// NomeDaEmpresa and NumeroDaInscricaoEstadual are separate strings stored beside IdEmpresa
        /// and IdInscricaoEstadual. Setting an id does not update them, so each id and its name
        /// must be assigned together to stay consistent.
        /// </summary>
        public string NomeDaEmpresa
        {
            get { return this.nomeDaEmpresa; }
            set
            {
                if (this.nomeDaEmpresa == value)
                    return;
                this.nomeDaEmpresa = value;
                this.NotifyPropertyChanged(PropertyNames.NomeDaEmpresa);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        string numeroDaInscricaoEstadual;
        public string NumeroDaInscricaoEstadual
        {
            get { return this.numeroDaInscricaoEstadual; }
            set
            {
                if (this.numeroDaInscricaoEstadual == value)
                    return;
                this.numeroDaInscricaoEstadual = value;
                this.NotifyPropertyChanged(PropertyNames.NumeroDaInscricaoEstadual);
            }
        }
    }
}
