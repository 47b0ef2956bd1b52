/*
 * Carries a document's amounts in a foreign currency, their conversions at an initial and a final
 * exchange rate, and the differences between the two. The type is serialised through DataContract
 * with single-letter member names. Each property setter stores a value and raises the inherited
 * change notification only when the value differs. Callers set ValorPrincipal, ValorDosJuros and
 * both rates, call Valida to reject non-positive rates, and then call Calcula to fill every
 * derived amount; Calcula does not call Valida itself. Clona and Copia duplicate all twenty-two
 * properties through the setters and copy the stored derived amounts as they are, without
 * recomputing them.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.Serialization;
using Constants.VO;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Only members marked DataMember are serialised, under the names given, so the letters A to V
    /// are the wire names. Changing a letter changes what existing serialised data maps to, while
    /// the C# property names can change freely.
    /// </summary>
    [DataContract(Name = "DC032")]
    public class DocumentoEmMoedaEstrangeiraDTO : DTOBase
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable view so only the properties
        /// show. None of them is serialised directly, because none carries DataMember.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Byte[] timeStampOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String tipoDeDocumentoOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idDocumentoOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idMoedaOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorPrincipalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorDosJurosOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorTotalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDoCambioInicialOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDoCambioFinalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal taxaDeCambioInicialOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal taxaDeCambioFinalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorPrincipalAoCambioInicialOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorDosJurosAoCambioInicialOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorTotalAoCambioInicialOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorPrincipalAoCambioFinalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorDosJurosAoCambioFinalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorTotalAoCambioFinalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorDaVariacaoCambialDoPrincipalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorDaVariacaoCambialDosJurosOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorDaVariacaoCambialTotalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SituacaoDeCambioVO situacaoDoCambioOld;
        /// <summary>
        /// Id and the other Int32 setters compare with ==, so any differing integer, including a
        /// change back to 0, is stored and notified.
        /// </summary>
        [DataMember(Name = "A")]
        public Int32 Id
        {
            get { return idOld; }
            set
            {
                if (idOld == value)
                    return;
                idOld = value;
                OnRaisePropertyChanged(PropertyNames.Id);
            }
        }
        [DataMember(Name = "B")]
        public Byte[] TimeStamp
        {
            get { return timeStampOld; }
            set
            {
                // Object.Equals on two arrays compares references, not contents. Assigning a fresh
                // array with the same bytes therefore still stores it and raises a notification,
                // while changing bytes inside the current array raises none.
                if (Object.Equals(timeStampOld, value))
                    return;
                timeStampOld = value;
                OnRaisePropertyChanged(PropertyNames.TimeStamp);
            }
        }
        [DataMember(Name = "C")]
        public String TipoDeDocumento
        {
            get { return tipoDeDocumentoOld; }
            set
            {
                // Ordinal comparison is case-sensitive and culture-free, so 'a' and 'A' count as a
                // change; two nulls count as equal.
                if (String.Equals(tipoDeDocumentoOld, value, StringComparison.Ordinal))
                    return;
                tipoDeDocumentoOld = value;
                OnRaisePropertyChanged(PropertyNames.TipoDeDocumento);
            }
        }
        [DataMember(Name = "D")]
        public Int32 IdDocumento
        {
            get { return idDocumentoOld; }
            set
            {
                if (idDocumentoOld == value)
                    return;
                idDocumentoOld = value;
                OnRaisePropertyChanged(PropertyNames.IdDocumento);
            }
        }
        [DataMember(Name = "E")]
        public Int32 IdMoeda
        {
            get { return idMoedaOld; }
            set
            {
                if (idMoedaOld == value)
                    return;
                idMoedaOld = value;
                OnRaisePropertyChanged(PropertyNames.IdMoeda);
            }
        }
        [DataMember(Name = "F")]
        public Decimal ValorPrincipal
        {
            get { return valorPrincipalOld; }
            set
            {
                // As in every Decimal setter here, equality ignores scale: assigning 10.0 over
                // 10.00 returns early and keeps the earlier scale.
                if (Decimal.Equals(valorPrincipalOld, value))
                    return;
                valorPrincipalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorPrincipal);
            }
        }
        [DataMember(Name = "G")]
        public Decimal ValorDosJuros
        {
            get { return valorDosJurosOld; }
            set
            {
                if (Decimal.Equals(valorDosJurosOld, value))
                    return;
                valorDosJurosOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorDosJuros);
            }
        }
        [DataMember(Name = "H")]
        public Decimal ValorTotal
        {
            get { return valorTotalOld; }
            set
            {
                if (Decimal.Equals(valorTotalOld, value))
                    return;
                valorTotalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorTotal);
            }
        }
        [DataMember(Name = "I")]
        public DateTime DataDoCambioInicial
        {
            get { return dataDoCambioInicialOld; }
            set
            {
                // DateTime.Equals compares ticks only, so a value with the same ticks but a
                // different Kind is treated as unchanged and is not stored.
                if (DateTime.Equals(dataDoCambioInicialOld, value))
                    return;
                dataDoCambioInicialOld = value;
                OnRaisePropertyChanged(PropertyNames.DataDoCambioInicial);
            }
        }
        [DataMember(Name = "J")]
        public DateTime DataDoCambioFinal
        {
            get { return dataDoCambioFinalOld; }
            set
            {
                if (DateTime.Equals(dataDoCambioFinalOld, value))
                    return;
                dataDoCambioFinalOld = value;
                OnRaisePropertyChanged(PropertyNames.DataDoCambioFinal);
            }
        }
        [DataMember(Name = "K")]
        public Decimal TaxaDeCambioInicial
        {
            get { return taxaDeCambioInicialOld; }
            set
            {
                if (Decimal.Equals(taxaDeCambioInicialOld, value))
                    return;
                taxaDeCambioInicialOld = value;
                OnRaisePropertyChanged(PropertyNames.TaxaDeCambioInicial);
            }
        }
        [DataMember(Name = "L")]
        public Decimal TaxaDeCambioFinal
        {
            get { return taxaDeCambioFinalOld; }
            set
            {
                if (Decimal.Equals(taxaDeCambioFinalOld, value))
                    return;
                taxaDeCambioFinalOld = value;
                OnRaisePropertyChanged(PropertyNames.TaxaDeCambioFinal);
            }
        }
        [DataMember(Name = "M")]
        public Decimal ValorPrincipalAoCambioInicial
        {
            get { return valorPrincipalAoCambioInicialOld; }
            set
            {
                if (Decimal.Equals(valorPrincipalAoCambioInicialOld, value))
                    return;
                valorPrincipalAoCambioInicialOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorPrincipalAoCambioInicial);
            }
        }
        [DataMember(Name = "N")]
        public Decimal ValorDosJurosAoCambioInicial
        {
            get { return valorDosJurosAoCambioInicialOld; }
            set
            {
                if (Decimal.Equals(valorDosJurosAoCambioInicialOld, value))
                    return;
                valorDosJurosAoCambioInicialOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorDosJurosAoCambioInicial);
            }
        }
        [DataMember(Name = "O")]
        public Decimal ValorTotalAoCambioInicial
        {
            get { return valorTotalAoCambioInicialOld; }
            set
            {
                if (Decimal.Equals(valorTotalAoCambioInicialOld, value))
                    return;
                valorTotalAoCambioInicialOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorTotalAoCambioInicial);
            }
        }
        [DataMember(Name = "P")]
        public Decimal ValorPrincipalAoCambioFinal
        {
            get { return valorPrincipalAoCambioFinalOld; }
            set
            {
                if (Decimal.Equals(valorPrincipalAoCambioFinalOld, value))
                    return;
                valorPrincipalAoCambioFinalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorPrincipalAoCambioFinal);
            }
        }
        [DataMember(Name = "Q")]
        public Decimal ValorDosJurosAoCambioFinal
        {
            get { return valorDosJurosAoCambioFinalOld; }
            set
            {
                if (Decimal.Equals(valorDosJurosAoCambioFinalOld, value))
                    return;
                valorDosJurosAoCambioFinalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorDosJurosAoCambioFinal);
            }
        }
        [DataMember(Name = "R")]
        public Decimal ValorTotalAoCambioFinal
        {
            get { return valorTotalAoCambioFinalOld; }
            set
            {
                if (Decimal.Equals(valorTotalAoCambioFinalOld, value))
                    return;
                valorTotalAoCambioFinalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorTotalAoCambioFinal);
            }
        }
        [DataMember(Name = "S")]
        public Decimal ValorDaVariacaoCambialDoPrincipal
        {
            get { return valorDaVariacaoCambialDoPrincipalOld; }
            set
            {
                if (Decimal.Equals(valorDaVariacaoCambialDoPrincipalOld, value))
                    return;
                valorDaVariacaoCambialDoPrincipalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorDaVariacaoCambialDoPrincipal);
            }
        }
        [DataMember(Name = "T")]
        public Decimal ValorDaVariacaoCambialDosJuros
        {
            get { return valorDaVariacaoCambialDosJurosOld; }
            set
            {
                if (Decimal.Equals(valorDaVariacaoCambialDosJurosOld, value))
                    return;
                valorDaVariacaoCambialDosJurosOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorDaVariacaoCambialDosJuros);
            }
        }
        [DataMember(Name = "U")]
        public Decimal ValorDaVariacaoCambialTotal
        {
            get { return valorDaVariacaoCambialTotalOld; }
            set
            {
                if (Decimal.Equals(valorDaVariacaoCambialTotalOld, value))
                    return;
                valorDaVariacaoCambialTotalOld = value;
                OnRaisePropertyChanged(PropertyNames.ValorDaVariacaoCambialTotal);
            }
        }
        [DataMember(Name = "V")]
        public SituacaoDeCambioVO SituacaoDoCambio
        {
            get { return situacaoDoCambioOld; }
            set
            {
                // This uses SituacaoDeCambioVO's == operator, which is reference comparison unless
                // the type defines its own, to decide whether the value changed.
                if (situacaoDoCambioOld == value)
                    return;
                situacaoDoCambioOld = value;
                OnRaisePropertyChanged(PropertyNames.SituacaoDoCambio);
            }
        }
        /// <summary>
        /// Checks both rates and gathers every problem before failing, so a caller sees all
        /// messages at once. With TaxaDeCambioInicial 0 and TaxaDeCambioFinal -1, the thrown
        /// Exception text has two lines. Negative rates are rejected as well as zero; no other
        /// property is checked and nothing is changed.
        /// </summary>
        public void Valida()
        {
            var mensagem = new StringBuilder();
            if (TaxaDeCambioInicial <= 0)
                mensagem.AppendLine("Taxa de câmbio inicial inválida!");
            if (TaxaDeCambioFinal <= 0)
                mensagem.AppendLine("Taxa de câmbio final inválida!");
            // Throws System.Exception carrying the collected lines, each ending with a newline. An
            // empty builder means both rates were positive, and the method simply returns.
            if (mensagem.Length > 0)
                throw new Exception(mensagem.ToString());
        }
        /// <summary>
        /// Derives every computed amount from ValorPrincipal, ValorDosJuros and the two rates. Each
        /// step reads properties assigned just before it, so the statement order must stay as it
        /// is. Example: principal 100, juros 3.333, initial rate 5.1 and final rate 5.3 give 510.00
        /// and 17.00 (16.9983 rounded) at the initial rate, total 527.00. At the final rate they
        /// give 530.00 and 17.66 (17.6649), total 547.66, and the variations are 20.00, 0.66 and
        /// 20.66. ValorTotal itself is 103.333, left unrounded.
        /// </summary>
        public void Calcula()
        {
            ValorTotal = ValorPrincipal + ValorDosJuros;
            // Decimal.Round with two places uses banker's rounding by default, so a midpoint such
            // as 0.125 becomes 0.12 and 0.135 becomes 0.14.
            ValorPrincipalAoCambioInicial = Decimal.Round(ValorPrincipal * TaxaDeCambioInicial, 2);
            ValorDosJurosAoCambioInicial = Decimal.Round(ValorDosJuros * TaxaDeCambioInicial, 2);
            // Totals at each rate are sums of the already rounded parts, not a rounding of
            // ValorTotal times the rate. They can therefore differ from that product by a cent,
            // and the variations below inherit the same rounding.
            ValorTotalAoCambioInicial = ValorPrincipalAoCambioInicial + ValorDosJurosAoCambioInicial;
            ValorPrincipalAoCambioFinal = Decimal.Round(ValorPrincipal * TaxaDeCambioFinal, 2);
            ValorDosJurosAoCambioFinal = Decimal.Round(ValorDosJuros * TaxaDeCambioFinal, 2);
            ValorTotalAoCambioFinal = ValorPrincipalAoCambioFinal + ValorDosJurosAoCambioFinal;
            // Variations are final minus initial, so they are negative when TaxaDeCambioFinal is
            // below TaxaDeCambioInicial. A zero rate, which Valida would reject, simply yields 0
            // for the converted values here.
            ValorDaVariacaoCambialDoPrincipal = ValorPrincipalAoCambioFinal - ValorPrincipalAoCambioInicial;
            ValorDaVariacaoCambialDosJuros = ValorDosJurosAoCambioFinal - ValorDosJurosAoCambioInicial;
            ValorDaVariacaoCambialTotal = ValorDaVariacaoCambialDoPrincipal + ValorDaVariacaoCambialDosJuros;
        }
        /// <summary>
        /// Builds a fresh instance and fills it through Copia. TimeStamp in the clone refers to the
        /// same byte array as the source, so writing into that array's bytes affects both.
        /// </summary>
        public DocumentoEmMoedaEstrangeiraDTO Clona()
        {
            var _clonado = new DocumentoEmMoedaEstrangeiraDTO();
            Copia(this, _clonado);
            return _clonado;
        }
        /// <summary>
        /// Assigns each of the twenty-two properties through its setter, so destino raises a change
        /// notification for every value that differs and none for the rest. Derived amounts are
        /// copied as stored, so destino keeps them until Calcula is run on it. Passing null for
        /// either argument throws NullReferenceException at the first assignment.
        /// </summary>
        public static void Copia(DocumentoEmMoedaEstrangeiraDTO origem, DocumentoEmMoedaEstrangeiraDTO destino)
        {
            destino.DataDoCambioFinal = origem.DataDoCambioFinal;
            destino.DataDoCambioInicial = origem.DataDoCambioInicial;
            destino.Id = origem.Id;
            destino.IdDocumento = origem.IdDocumento;
            destino.IdMoeda = origem.IdMoeda;
            destino.TaxaDeCambioFinal = origem.TaxaDeCambioFinal;
            destino.TaxaDeCambioInicial = origem.TaxaDeCambioInicial;
            // Copies the reference, not the bytes: origem and destino share one array afterwards.
            destino.TimeStamp = origem.TimeStamp;
            destino.TipoDeDocumento = origem.TipoDeDocumento;
            destino.ValorDaVariacaoCambialDoPrincipal = origem.ValorDaVariacaoCambialDoPrincipal;
            destino.ValorDaVariacaoCambialDosJuros = origem.ValorDaVariacaoCambialDosJuros;
            destino.ValorDaVariacaoCambialTotal = origem.ValorDaVariacaoCambialTotal;
            destino.ValorDosJuros = origem.ValorDosJuros;
            destino.ValorDosJurosAoCambioFinal = origem.ValorDosJurosAoCambioFinal;
            destino.ValorDosJurosAoCambioInicial = origem.ValorDosJurosAoCambioInicial;
            destino.ValorPrincipal = origem.ValorPrincipal;
            destino.ValorPrincipalAoCambioFinal = origem.ValorPrincipalAoCambioFinal;
            destino.ValorPrincipalAoCambioInicial = origem.ValorPrincipalAoCambioInicial;
            destino.ValorTotal = origem.ValorTotal;
            destino.ValorTotalAoCambioFinal = origem.ValorTotalAoCambioFinal;
            destino.ValorTotalAoCambioInicial = origem.ValorTotalAoCambioInicial;
            // The value is assigned as is; if SituacaoDeCambioVO is a reference type, both objects
            // then point to the same instance.
            destino.SituacaoDoCambio = origem.SituacaoDoCambio;
        }
    }
}
