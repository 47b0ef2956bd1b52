/*
 * Data contract of eleven serialized values: two ids, a date, four strings and four decimal
 * amounts. Each is exposed through a property whose setter stores the value and raises
 * OnPropertyChanged from DTOBase only when the value differs from the current one. Serialization
 * maps each property to a one-letter member name, so the wire format does not depend on the C#
 * names. Nothing here derives one value from another, so each property notifies only for itself.
 */
using Constants;
using Infra.TypeExtension;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The contract name and member names are short codes and no Namespace is given, so the
    /// serializer uses a namespace derived from the CLR namespace. Renaming a C# property is
    /// harmless, but changing any Name string or moving the class to another namespace breaks
    /// reading data written before.
    /// </summary>
    [DataContract(Name = "DC025")]
    public class CompraFrotasDTO : DTOBase
    {
        
        /// <summary>
        /// Comparing before assigning keeps re-assignment of the same value silent. The event fires
        /// after the field is written, so handlers that read the property see the new value.
        /// </summary>
        [DataMember(Name = "A")]
        public Int32 IdOrdemDeCompra
        {
            get => idOrdemDeCompra;
            set
            {
                if (idOrdemDeCompra != value)
                {
                    idOrdemDeCompra = value;
                    this.OnPropertyChanged(nameof(IdOrdemDeCompra));
                }
            }
        }

        /// <summary>
        /// DateTime inequality compares ticks and ignores Kind. Replacing a local value with a UTC
        /// value of the same ticks therefore keeps the old Kind and raises no event.
        /// </summary>
        [DataMember(Name = "B")]
        public DateTime DataDeElaboracao
        {
            get => dataDeElaboracao;
            set
            {
                if (dataDeElaboracao != value)
                {
                    dataDeElaboracao = value;
                    this.OnPropertyChanged(nameof(DataDeElaboracao));
                }
            }
        }

        /// <summary>
        /// String inequality compares contents ordinally, so an equal string from another instance
        /// is ignored, while going from null to any text counts as a change.
        /// </summary>
        [DataMember(Name = "C")]
        public String NumeroDaOS
        {
            get => numeroDaOS;
            set
            {
                if (numeroDaOS != value)
                {
                    numeroDaOS = value;
                    this.OnPropertyChanged(nameof(NumeroDaOS));
                }
            }
        }

        [DataMember(Name = "D")]
        public String Situacao
        {
            get => situacao;
            set
            {
                if (situacao != value)
                {
                    situacao = value;
                    this.OnPropertyChanged(nameof(Situacao));
                }
            }
        }

        [DataMember(Name = "E")]
        public String NumeroDoOrcamento
        {
            get => numeroDoOrcamento;
            set
            {
                if (numeroDoOrcamento != value)
                {
                    numeroDoOrcamento = value;
                    this.OnPropertyChanged(nameof(NumeroDoOrcamento));
                }
            }
        }

        [DataMember(Name = "F")]
        public Int32 IdFornecedor
        {
            get => idFornecedor;
            set
            {
                if (idFornecedor != value)
                {
                    idFornecedor = value;
                    this.OnPropertyChanged(nameof(IdFornecedor));
                }
            }
        }

        [DataMember(Name = "G")]
        public String FormaDeLancamentoDosRebates
        {
            get => formaDeLancamentoDosRebates;
            set
            {
                if (formaDeLancamentoDosRebates != value)
                {
                    formaDeLancamentoDosRebates = value;
                    this.OnPropertyChanged(nameof(FormaDeLancamentoDosRebates));
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale. Setting 1.00m when 1.0m is stored finds them equal, so
        /// the stored value keeps its scale of one digit and no event fires.
        /// </summary>
        [DataMember(Name = "H")]
        public Decimal ValorBrutoDosMateriais
        {
            get => valorBrutoDosMateriais;
            set
            {
                if (valorBrutoDosMateriais != value)
                {
                    valorBrutoDosMateriais = value;
                    this.OnPropertyChanged(nameof(ValorBrutoDosMateriais));
                }
            }
        }

        [DataMember(Name = "I")]
        public Decimal ValorBrutoDosServicos
        {
            get => valorBrutoDosServicos;
            set
            {
                if (valorBrutoDosServicos != value)
                {
                    valorBrutoDosServicos = value;
                    this.OnPropertyChanged(nameof(ValorBrutoDosServicos));
                }
            }
        }

        [DataMember(Name = "J")]
        public Decimal ValorRebateDosMateriais
        {
            get => valorRebateDosMateriais;
            set
            {
                if (valorRebateDosMateriais != value)
                {
                    valorRebateDosMateriais = value;
                    this.OnPropertyChanged(nameof(ValorRebateDosMateriais));
                }
            }
        }

        [DataMember(Name = "K")]
        public Decimal ValorRebateDosServicos
        {
            get => valorRebateDosServicos;
            set
            {
                if (valorRebateDosServicos != value)
                {
                    valorRebateDosServicos = value;
                    this.OnPropertyChanged(nameof(ValorRebateDosServicos));
                }
            }
        }
		
		/// <summary>
		/// These fields are hidden from debugger windows so each value appears once, through its
		/// property. Because DataContract serialization only includes members marked DataMember,
		/// the unattributed fields are not serialized twice.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idOrdemDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDeElaboracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String numeroDaOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String numeroDoOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String formaDeLancamentoDosRebates;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorBrutoDosMateriais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorBrutoDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorRebateDosMateriais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorRebateDosServicos;
    }
}
