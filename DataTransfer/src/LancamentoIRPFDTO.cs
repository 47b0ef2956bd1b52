/*
 * Holds one income-tax bookkeeping entry and its lines as bindable objects. Each property setter
 * compares the incoming value with the stored one and calls the base class's OnPropertyChanged
 * only on a real change, so assigning an equal value stays silent. Copia moves every header field
 * from one entry to another through those setters, then syncs the Partida lines by position with
 * Partida.Copia, reusing, appending or trimming lines as needed. Clona builds a fresh entry and
 * fills it through Copia. The source entry's Partidas list must be set before either method runs,
 * because the line loop reads its Count without a null check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Income-tax bookkeeping entry, made up of a header plus its debit and credit lines in
    /// Partidas.
    /// </summary>
    public class LancamentoIRPFDTO : DTOBase
    {

        /// <summary>
        /// Backing field for Id; Copia copies it too, so a copied entry takes the source's identity
        /// rather than keeping its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int id;

        /// <summary>
        /// Backing field for TimeStamp, an opaque byte array that this class only stores, compares
        /// and passes along.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime dataReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDaEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string historico;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string numeroDocumento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Nullable<int> idOrigem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal valor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isEncerramentoDeExercicio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        System.Collections.Generic.List<Partida> partidas;

        public int Id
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
                    this.OnPropertyChanged("Id");
                }
            }
        }

        public byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                // object.Equals on two arrays compares references. A different array with
                // identical bytes still counts as a change and notifies, while bytes edited inside
                // the stored array raise nothing.
                if ((object.Equals(this.timeStamp, value) != true))
                {
                    this.timeStamp = value;
                    this.OnPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Settable date of the entry; see the setter for how its Kind is handled.
        /// </summary>
        public DateTime DataReferencia
        {
            get
            {
                return this.dataReferencia;
            }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind. If the new value has the same
                // ticks but a different Kind, the assignment is skipped and the stored Kind stays
                // as it was.
                if ((System.DateTime.Equals(this.dataReferencia, value) != true))
                {
                    // Unlike the other DTOs, this date keeps the Kind it was given and is not
                    // relabeled as Utc.
                    this.dataReferencia = value;
                    this.OnPropertyChanged("DataReferencia");
                }
            }
        }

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
                    this.OnPropertyChanged("IdEmpresa");
                }
            }
        }

        public string NomeDaEmpresa
        {
            get
            {
                return this.nomeDaEmpresa;
            }
            set
            {
                // Ordinal comparison is case-sensitive, so changing only letter case notifies.
                // Null and an empty string also count as different, so going from null to ""
                // raises a notification.
                if ((global::System.String.Equals(this.nomeDaEmpresa, value, global::System.StringComparison.Ordinal) != true))
                {
                    this.nomeDaEmpresa = value;
                    this.OnPropertyChanged("NomeDaEmpresa");
                }
            }
        }

        public string Historico
        {
            get
            {
                return this.historico;
            }
            set
            {
                // Same ordinal rule as NomeDaEmpresa: a case-only edit or a null-to-empty change
                // is treated as new text.
                if ((global::System.String.Equals(this.historico, value, global::System.StringComparison.Ordinal) != true))
                {
                    this.historico = value;
                    this.OnPropertyChanged("Historico");
                }
            }
        }

        public string NumeroDocumento
        {
            get
            {
                return this.numeroDocumento;
            }
            set
            {
                if ((global::System.String.Equals(this.numeroDocumento, value, global::System.StringComparison.Ordinal) != true))
                {
                    this.numeroDocumento = value;
                    this.OnPropertyChanged("NumeroDocumento");
                }
            }
        }

        public Nullable<int> IdOrigem
        {
            get
            {
                return this.idOrigem;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal but null and 0 as different, so
                // clearing IdOrigem from 0 to null notifies.
                if ((Nullable.Equals(this.idOrigem, value) != true))
                {
                    this.idOrigem = value;
                    this.OnPropertyChanged("IdOrigem");
                }
            }
        }

        public decimal Valor
        {
            get
            {
                return this.valor;
            }
            set
            {
                // Decimal.Equals compares numeric value and ignores scale. Setting 1.00m over a
                // stored 1.0m is skipped, so the field keeps its earlier representation.
                if ((Decimal.Equals(this.valor, value) != true))
                {
                    this.valor = value;
                    this.OnPropertyChanged("Valor");
                }
            }
        }

        public bool IsEncerramentoDeExercicio
        {
            get
            {
                return this.isEncerramentoDeExercicio;
            }
            set
            {
                // Plain boolean flag; it notifies only when it actually flips.
                if ((this.isEncerramentoDeExercicio != value))
                {
                    this.isEncerramentoDeExercicio = value;
                    this.OnPropertyChanged("IsEncerramentoDeExercicio");
                }
            }
        }

        public List<Partida> Partidas
        {
            get
            {
                return this.partidas;
            }
            set
            {
                // The list is compared by reference. Assigning another list with the same items
                // notifies, but adding or removing items in the current list goes through List<T>,
                // which raises no events, so nothing is announced here.
                if ((object.Equals(this.partidas, value) != true))
                {
                    this.partidas = value;
                    this.OnPropertyChanged("Partidas");
                }
            }
        }

        /// <summary>
        /// Copies the header fields, then syncs the lines by position. Existing lines in destino
        /// are overwritten in place, so bound views keep their objects, and missing ones are
        /// appended.
        /// </summary>
        public static void Copia(LancamentoIRPFDTO origem, LancamentoIRPFDTO destino)
        {
            // Every header assignment goes through destino's setters, so destino notifies only for
            // fields whose values differ from origem. Equal values stay silent, and a date equal
            // in ticks keeps destino's Kind.
            destino.DataReferencia = origem.DataReferencia;
            destino.Historico = origem.Historico;
            // Id is copied along with the data, so destino ends up carrying origem's identity, not
            // its own.
            destino.Id = origem.Id;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IdOrigem = origem.IdOrigem;
            destino.IsEncerramentoDeExercicio = origem.IsEncerramentoDeExercicio;
            destino.NomeDaEmpresa = origem.NomeDaEmpresa;
            destino.NumeroDocumento = origem.NumeroDocumento;
            // The timestamp array is shared by reference, not duplicated.
            destino.TimeStamp = origem.TimeStamp;
            // Valor follows the setter's scale-insensitive equality, so an equal amount written
            // with different decimals is left untouched in destino.
            destino.Valor = origem.Valor;

            // A null list on destino is replaced so the index loop can run.
            if (destino.Partidas == null) destino.Partidas = new List<Partida>();

            // origem.Partidas must not be null. When destino has more lines than origem, the extra
            // lines are removed after the loop.
            for (int i = 0; i < origem.Partidas.Count; i++)
            {
                // Lines are paired by index only, not by Id. A line at position i in destino takes
                // every field of origem's line i, whatever it held before.
                var oe = origem.Partidas[i];
                // Example: origem has 3 lines and destino has 1. Index 0 is overwritten in place,
                // and indexes 1 and 2 become new Partida objects appended to the list.
                if (destino.Partidas.Count > i)
                {
                    var de = destino.Partidas[i];
                    Partida.Copia(oe, de);
                }
                else
                {
                    // A new line starts with every field at its default, so copying into it
                    // notifies each field that origem holds in a non-default form.
                    var de = new Partida();
                    Partida.Copia(oe, de);
                    destino.Partidas.Add(de);
                }

            }
            // Example: origem has 3 lines and destino has 5. The loop overwrites indexes 0 to 2,
            // then RemoveRange(3, 2) drops the last two. List<T> raises no event for this removal
            // or for the Add calls above.
            if (destino.Partidas.Count > origem.Partidas.Count)
                destino.Partidas.RemoveRange(origem.Partidas.Count, destino.Partidas.Count - origem.Partidas.Count);

        }

        /// <summary>
        /// Returns a new entry with copied fields and fresh Partida objects. TimeStamp still points
        /// to the same array as the original.
        /// </summary>
        public LancamentoIRPFDTO Clona()
        {
            // A new entry's partidas field starts as null, so Copia creates its list before the
            // loop runs. Each Partida in the result is a separate object, not shared with this
            // entry.
            var r = new LancamentoIRPFDTO();
            LancamentoIRPFDTO.Copia(this, r);
            return r;
        }


        /// <summary>
        /// One debit or credit line of the entry. A line is a debit when ValorDebito has a value;
        /// see Natureza.
        /// </summary>
        public class Partida : DTOBase
        {

            /// <summary>
            /// Backing fields for the line's properties; each is written only through its own
            /// setter, including in Copia.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idLancamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idLancamentoProvisao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idPartidaProvisao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idContaIRPF;

            /// <summary>
            /// Nullable ids stay null when the line has no linked party or property; the setters
            /// compare them with Nullable.Equals.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            Nullable<int> idClienteFornecedor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoClienteFornecedor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            Nullable<int> idImovelRural;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int codigoReduzidoDaConta;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDaConta;

            /// <summary>
            /// Whether this field is null decides Natureza; ValorCredito plays no part in that
            /// choice.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            Nullable<decimal> valorDebito;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            Nullable<decimal> valorCredito;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string historico;

            public int Id
            {
                get
                {
                    return this.id;
                }
                set
                {
                    // Same change-only pattern as the header: an equal Id raises no notification.
                    if ((this.id != value))
                    {
                        this.id = value;
                        this.OnPropertyChanged("Id");
                    }
                }
            }

            public int IdLancamento
            {
                get
                {
                    return this.idLancamento;
                }
                set
                {
                    if ((this.idLancamento != value))
                    {
                        this.idLancamento = value;
                        this.OnPropertyChanged("IdLancamento");
                    }
                }
            }

            public int IdLancamentoProvisao
            {
                get
                {
                    return this.idLancamentoProvisao;
                }
                set
                {
                    if ((this.idLancamentoProvisao != value))
                    {
                        this.idLancamentoProvisao = value;
                        this.OnPropertyChanged("IdLancamentoProvisao");
                    }
                }
            }

            public int IdPartidaProvisao
            {
                get
                {
                    return this.idPartidaProvisao;
                }
                set
                {
                    if ((this.idPartidaProvisao != value))
                    {
                        this.idPartidaProvisao = value;
                        this.OnPropertyChanged("IdPartidaProvisao");
                    }
                }
            }

            public int IdContaIRPF
            {
                get
                {
                    return this.idContaIRPF;
                }
                set
                {
                    if ((this.idContaIRPF != value))
                    {
                        this.idContaIRPF = value;
                        this.OnPropertyChanged("IdContaIRPF");
                    }
                }
            }

            public Nullable<int> IdClienteFornecedor
            {
                get
                {
                    return this.idClienteFornecedor;
                }
                set
                {
                    if ((Nullable.Equals(this.idClienteFornecedor, value) != true))
                    {
                        this.idClienteFornecedor = value;
                        this.OnPropertyChanged("IdClienteFornecedor");
                    }
                }
            }

            public string NomeDoClienteFornecedor
            {
                get
                {
                    return this.nomeDoClienteFornecedor;
                }
                set
                {
                    // Ordinal, case-sensitive comparison, as in the header's text properties, so a
                    // case-only edit notifies.
                    if ((global::System.String.Equals(this.nomeDoClienteFornecedor, value, global::System.StringComparison.Ordinal) != true))
                    {
                        this.nomeDoClienteFornecedor = value;
                        this.OnPropertyChanged("NomeDoClienteFornecedor");
                    }
                }
            }

            public Nullable<int> IdImovelRural
            {
                get
                {
                    return this.idImovelRural;
                }
                set
                {
                    if ((Nullable.Equals(this.idImovelRural, value) != true))
                    {
                        this.idImovelRural = value;
                        this.OnPropertyChanged("IdImovelRural");
                    }
                }
            }

            public int CodigoReduzidoDaConta
            {
                get
                {
                    return this.codigoReduzidoDaConta;
                }
                set
                {
                    if ((this.codigoReduzidoDaConta != value))
                    {
                        this.codigoReduzidoDaConta = value;
                        this.OnPropertyChanged("CodigoReduzidoDaConta");
                    }
                }
            }

            public string NomeDaConta
            {
                get
                {
                    return this.nomeDaConta;
                }
                set
                {
                    if ((global::System.String.Equals(this.nomeDaConta, value, global::System.StringComparison.Ordinal) != true))
                    {
                        this.nomeDaConta = value;
                        this.OnPropertyChanged("NomeDaConta");
                    }
                }
            }

            public Nullable<decimal> ValorDebito
            {
                get
                {
                    return this.valorDebito;
                }
                set
                {
                    // Nullable.Equals over decimals uses decimal equality, so 5.0 and 5.00 match
                    // and skip both notifications. A change from null to 0 does notify, and it
                    // flips Natureza from CREDITO to DEBITO.
                    if ((Nullable.Equals(this.valorDebito, value) != true))
                    {
                        this.valorDebito = value;
                        // Natureza depends only on ValorDebito, so it is re-announced here and not
                        // from ValorCredito.
                        this.OnPropertyChanged("Natureza");
                        this.OnPropertyChanged("ValorDebito");
                    }
                }
            }

            public Nullable<decimal> ValorCredito
            {
                get
                {
                    return this.valorCredito;
                }
                set
                {
                    // No Natureza notification here, so a view showing Natureza is not told to
                    // refresh when only the credit amount changes.
                    if ((Nullable.Equals(this.valorCredito, value) != true))
                    {
                        this.valorCredito = value;
                        this.OnPropertyChanged("ValorCredito");
                    }
                }
            }

            public string Historico
            {
                get
                {
                    return this.historico;
                }
                set
                {
                    if ((global::System.String.Equals(this.historico, value, global::System.StringComparison.Ordinal) != true))
                    {
                        this.historico = value;
                        this.OnPropertyChanged("Historico");
                    }
                }
            }

            /// <summary>
            /// Read-only and not stored. It is worked out on each read, so it can never disagree
            /// with ValorDebito.
            /// </summary>
            public string Natureza
            {
                get
                {
                    // A line with no ValorDebito is a credit, even when ValorCredito is also null.
                    // If both values are set, the line reads as a debit.
                    return this.ValorDebito == null ? "CREDITO" : "DEBITO";
                }
            }
            /// <summary>
            /// Copies every settable field by assignment, each raising its own notification when it
            /// changes. Natureza follows from ValorDebito.
            /// </summary>
            public static void Copia(LancamentoIRPFDTO.Partida origem, LancamentoIRPFDTO.Partida destino)
            {
                // Copia does not check its arguments; a null origem or destino throws at this
                // first assignment.
                destino.CodigoReduzidoDaConta = origem.CodigoReduzidoDaConta;
                destino.Historico = origem.Historico;
                destino.Id = origem.Id;
                destino.IdClienteFornecedor = origem.IdClienteFornecedor;
                destino.IdContaIRPF = origem.IdContaIRPF;
                destino.IdImovelRural = origem.IdImovelRural;
                destino.IdLancamento = origem.IdLancamento;
                destino.IdLancamentoProvisao = origem.IdLancamentoProvisao;
                destino.IdPartidaProvisao = origem.IdPartidaProvisao;
                destino.NomeDaConta = origem.NomeDaConta;
                destino.NomeDoClienteFornecedor = origem.NomeDoClienteFornecedor;
                // ValorCredito is set before ValorDebito. By the time the Natureza notification
                // fires from the ValorDebito setter, both amounts on destino already hold origem's
                // values.
                destino.ValorCredito = origem.ValorCredito;
                // If origem and destino agree on ValorDebito, no Natureza notification is raised,
                // which holds because Natureza depends on nothing else.
                destino.ValorDebito = origem.ValorDebito;
            }
        }
    }
}
