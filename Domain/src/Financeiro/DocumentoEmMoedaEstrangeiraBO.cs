namespace Domain.Financeiro {
	using System;
	using System.Data;
	using DataTransfer;
	using Constants;
	using Constants.VO;
	using DataTransfer.DTO;

	/// <summary>
	/// Classe BO de negócios:DocumentoEmMoedaEstrangeira
	/// </summary>
	public class DocumentoEmMoedaEstrangeiraBO : BasicBO{

		private string tipoDeDocumento;
		private int idDocumento;
		private decimal valorPrincipal;
		private decimal valorDosJuros;
		private decimal valorTotal;
		private DateTime dataDoCambioInicial;
		private DateTime dataDoCambioFinal;
		private decimal taxaDeCambioInicial;
		private decimal taxaDeCambioFinal;
		private decimal valorPrincipalAoCambioInicial;
		private decimal valorDosJurosAoCambioInicial;
		private decimal valorTotalAoCambioInicial;
		private decimal valorPrincipalAoCambioFinal;
		private decimal valorDosJurosAoCambioFinal;
		private decimal valorTotalAoCambioFinal;
		private decimal valorDaVariacaoCambialDoPrincipal;
		private decimal valorDaVariacaoCambialDosJuros;
		private decimal valorDaVariacaoCambialTotal;

		/// <summary>
		/// Tipo de documento
		/// </summary>        
		public string TipoDeDocumento{
			get { return tipoDeDocumento;}
			set {
				// Setters return early on equal values so that PropertyChanged fires only on a
				// real change. string.Equals is ordinal and treats two nulls as equal.
				if (string.Equals(tipoDeDocumento, value)) return;
				tipoDeDocumento = value;

				OnPropertyChanged(PropertyNames.TipoDeDocumento);
			}
		}
		/// <summary>
		/// Chave de referência do documento
		/// </summary>        
		public int IdDocumento{
			get { return idDocumento;}
			set {
				if (idDocumento == value) return;
				idDocumento = value;

				OnPropertyChanged(PropertyNames.IdDocumento);
			}
		}
		/// <summary>
		/// Moeda
		/// </summary>        
		private int idMoeda;
        private MoedaBO moeda;

        public int IdMoeda
        {
            get
            {
                return idMoeda;
            }

            set
            {
                // Clearing the cached moeda makes the next read of Moeda query the repository
                // again for the new id. The cache is cleared before listeners to Moeda are told.
                if (idMoeda == value) return;
                idMoeda = value;
                moeda = null;

                OnPropertyChanged(PropertyNames.Moeda);
                OnPropertyChanged(PropertyNames.IdMoeda);
            }
        }
        /// <summary>
        /// Valor Principal
        /// </summary>        
        public decimal ValorPrincipal{
			get { return valorPrincipal;}
			set {
				// decimal.Equals compares numeric value, so 1.0 and 1.00 count as equal and raise
				// no event.
				if (decimal.Equals(valorPrincipal, value)) return;
				valorPrincipal = value;

				OnPropertyChanged(PropertyNames.ValorPrincipal);
			}
		}
		/// <summary>
		/// Valor dos juros
		/// </summary>        
		public decimal ValorDosJuros{
			get { return valorDosJuros;}
			set {
				if (decimal.Equals(valorDosJuros, value)) return;
				valorDosJuros = value;

				OnPropertyChanged(PropertyNames.ValorDosJuros);
			}
		}
		/// <summary>
		/// Valor Total
		/// </summary>        
		public decimal ValorTotal{
			get { return valorTotal;}
			set {
				if (decimal.Equals(valorTotal, value)) return;
				valorTotal = value;

				OnPropertyChanged(PropertyNames.ValorTotal);
			}
		}
		/// <summary>
		/// Data em que o cámbio foi registrado pela primeira vez
		/// </summary>        
		public DateTime DataDoCambioInicial{
			get { return dataDoCambioInicial;}
			set {
				// DateTime.Equals compares ticks only, so the same instant with a different Kind
				// counts as equal.
				if (DateTime.Equals(dataDoCambioInicial, value)) return;
				dataDoCambioInicial = value;

				OnPropertyChanged(PropertyNames.DataDoCambioInicial);
			}
		}
		/// <summary>
		/// Data em que o cámbio foi fixado (registrado definitivamente para o documento)
		/// </summary>        
		public DateTime DataDoCambioFinal{
			get { return dataDoCambioFinal;}
			set {
				if (DateTime.Equals(dataDoCambioFinal, value)) return;
				dataDoCambioFinal = value;

				OnPropertyChanged(PropertyNames.DataDoCambioFinal);
			}
		}
		/// <summary>
		/// Taxa de cámbio registrada na DataDoCambioInicial
		/// </summary>        
		public decimal TaxaDeCambioInicial{
			get { return taxaDeCambioInicial;}
			set {
				if (decimal.Equals(taxaDeCambioInicial, value)) return;
				taxaDeCambioInicial = value;

				OnPropertyChanged(PropertyNames.TaxaDeCambioInicial);
			}
		}
		/// <summary>
		/// Taxa de cámbio registrada na DataDoCambioFinal
		/// </summary>        
		public decimal TaxaDeCambioFinal{
			get { return taxaDeCambioFinal;}
			set {
				if (decimal.Equals(taxaDeCambioFinal, value)) return;
				taxaDeCambioFinal = value;

				OnPropertyChanged(PropertyNames.TaxaDeCambioFinal);
			}
		}
		/// <summary>
		/// Valor principal conveterido utilizando a taxa na DataDoCambioInicial
		/// </summary>        
		public decimal ValorPrincipalAoCambioInicial{
			get { return valorPrincipalAoCambioInicial;}
			set {
				if (decimal.Equals(valorPrincipalAoCambioInicial, value)) return;
				valorPrincipalAoCambioInicial = value;

				OnPropertyChanged(PropertyNames.ValorPrincipalAoCambioInicial);
			}
		}
		/// <summary>
		/// Valor dos juros conveterido utilizando a taxa na DataDoCambioInicial
		/// </summary>        
		public decimal ValorDosJurosAoCambioInicial{
			get { return valorDosJurosAoCambioInicial;}
			set {
				if (decimal.Equals(valorDosJurosAoCambioInicial, value)) return;
				valorDosJurosAoCambioInicial = value;

				OnPropertyChanged(PropertyNames.ValorDosJurosAoCambioInicial);
			}
		}
		/// <summary>
		/// Valor total conveterido utilizando a taxa na DataDoCambioInicial
		/// </summary>        
		public decimal ValorTotalAoCambioInicial{
			get { return valorTotalAoCambioInicial;}
			set {
				if (decimal.Equals(valorTotalAoCambioInicial, value)) return;
				valorTotalAoCambioInicial = value;

				OnPropertyChanged(PropertyNames.ValorTotalAoCambioInicial);
			}
		}
		/// <summary>
		/// Valor principal conveterido utilizando a taxa na DataDoCambioFinal
		/// </summary>        
		public decimal ValorPrincipalAoCambioFinal{
			get { return valorPrincipalAoCambioFinal;}
			set {
				if (decimal.Equals(valorPrincipalAoCambioFinal, value)) return;
				valorPrincipalAoCambioFinal = value;

				OnPropertyChanged(PropertyNames.ValorPrincipalAoCambioFinal);
			}
		}
		/// <summary>
		/// Valor dos juros conveterido utilizando a taxa na DataDoCambioFinal
		/// </summary>        
		public decimal ValorDosJurosAoCambioFinal{
			get { return valorDosJurosAoCambioFinal;}
			set {
				if (decimal.Equals(valorDosJurosAoCambioFinal, value)) return;
				valorDosJurosAoCambioFinal = value;

				OnPropertyChanged(PropertyNames.ValorDosJurosAoCambioFinal);
			}
		}
		/// <summary>
		/// Valor total conveterido utilizando a taxa na DataDoCambioFinal
		/// </summary>        
		public decimal ValorTotalAoCambioFinal{
			get { return valorTotalAoCambioFinal;}
			set {
				if (decimal.Equals(valorTotalAoCambioFinal, value)) return;
				valorTotalAoCambioFinal = value;

				OnPropertyChanged(PropertyNames.ValorTotalAoCambioFinal);
			}
		}
		/// <summary>
		/// Diferença de valores do principal ao cámbio inicial e final
		/// </summary>        
		public decimal ValorDaVariacaoCambialDoPrincipal{
			get { return valorDaVariacaoCambialDoPrincipal;}
			set {
				if (decimal.Equals(valorDaVariacaoCambialDoPrincipal, value)) return;
				valorDaVariacaoCambialDoPrincipal = value;

				OnPropertyChanged(PropertyNames.ValorDaVariacaoCambialDoPrincipal);
			}
		}
		/// <summary>
		/// Diferença de valores dos juros ao cámbio inicial e final
		/// </summary>        
		public decimal ValorDaVariacaoCambialDosJuros{
			get { return valorDaVariacaoCambialDosJuros;}
			set {
				if (decimal.Equals(valorDaVariacaoCambialDosJuros, value)) return;
				valorDaVariacaoCambialDosJuros = value;

				OnPropertyChanged(PropertyNames.ValorDaVariacaoCambialDosJuros);
			}
		}
		/// <summary>
		/// Diferença de valores totais ao cámbio inicial e final
		/// </summary>        
		public decimal ValorDaVariacaoCambialTotal{
			get { return valorDaVariacaoCambialTotal;}
			set {
				if (decimal.Equals(valorDaVariacaoCambialTotal, value)) return;
				valorDaVariacaoCambialTotal = value;

				OnPropertyChanged(PropertyNames.ValorDaVariacaoCambialTotal);
			}
		}
		/// <summary>
		/// Status do cámbio
		/// </summary>        
		private int idSituacaoDoCambio;
		public int IdSituacaoDoCambio{
			get { return idSituacaoDoCambio;}
			set {
				if (idSituacaoDoCambio == value) return;
				idSituacaoDoCambio = value;
                // IsCambioFixado is derived from this id, so its change is raised here too for
                // bound listeners.
                OnPropertyChanged(PropertyNames.IsCambioFixado);
                OnPropertyChanged(PropertyNames.IdSituacaoDoCambio);
			}
		}
		/// <summary>
		/// Status do cámbio
        /// <see cref="IdSituacaoDoCambio"/>
		/// </summary>        
		public bool IsCambioFixado => IdSituacaoDoCambio == SituacaoDeCambioVO.Fixado.Id;

		/// <summary>
		/// Loads the currency lazily on first read and caches it until IdMoeda changes. It throws
		/// when the repository finds no currency for idMoeda, which includes the default 0 if
		/// IdMoeda was never set.
		/// </summary>
		public MoedaBO Moeda{
			get{
                if (moeda != null)   return moeda;  
                
				moeda = repositorio.Moedas.ConsultaMoeda(idMoeda);
				if(moeda == null) throw new Exception("Moeda não encontrada!");

                // Gives the loaded currency this object's repository only when it has none, so an
                // existing repository on it is kept.
                moeda.Repositorio = moeda.Repositorio ?? repositorio;

                return moeda;
			}
		}

        /// <summary>
        /// Copies every field from the DTO through the public setters, so only the values that
        /// actually differ raise PropertyChanged. It stores the converted values and variations as
        /// given and does not call Calcula. A change of IdMoeda here also drops the cached Moeda.
        /// documentoDTO and its SituacaoDoCambio must be non-null, or a NullReferenceException is
        /// thrown part way, leaving the earlier fields already updated.
        /// </summary>
        public void Atualiza(DocumentoEmMoedaEstrangeiraDTO documentoDTO) {

            DataDoCambioFinal = documentoDTO.DataDoCambioFinal;
            DataDoCambioInicial = documentoDTO.DataDoCambioInicial;
            IdDocumento = documentoDTO.IdDocumento;
            IdMoeda = documentoDTO.IdMoeda;
            IdSituacaoDoCambio = documentoDTO.SituacaoDoCambio.Id;
            TaxaDeCambioFinal = documentoDTO.TaxaDeCambioFinal;
            TaxaDeCambioInicial = documentoDTO.TaxaDeCambioInicial;
            TimeStamp = documentoDTO.TimeStamp;
            TipoDeDocumento = documentoDTO.TipoDeDocumento;
            ValorDaVariacaoCambialDoPrincipal = documentoDTO.ValorDaVariacaoCambialDoPrincipal;
            ValorDaVariacaoCambialDosJuros = documentoDTO.ValorDaVariacaoCambialDosJuros;
            ValorDaVariacaoCambialTotal = documentoDTO.ValorDaVariacaoCambialTotal;
            ValorDosJuros = documentoDTO.ValorDosJuros;
            ValorDosJurosAoCambioFinal = documentoDTO.ValorDosJurosAoCambioFinal;
            ValorDosJurosAoCambioInicial = documentoDTO.ValorDosJurosAoCambioInicial;
            ValorPrincipal = documentoDTO.ValorPrincipal;
            ValorPrincipalAoCambioFinal = documentoDTO.ValorPrincipalAoCambioFinal;
            ValorPrincipalAoCambioInicial = documentoDTO.ValorPrincipalAoCambioInicial;
            ValorTotal = documentoDTO.ValorTotal;
            ValorTotalAoCambioFinal = documentoDTO.ValorTotalAoCambioFinal;
            ValorTotalAoCambioInicial = documentoDTO.ValorTotalAoCambioInicial;
        }

        /// <summary>
        /// Recomputes the total and every derived value from ValorPrincipal, ValorDosJuros and the
        /// two rates. The order matters: ValorTotal must be set before it is converted, and the
        /// converted values before the variations are taken.
        /// </summary>
        public void Calcula() {

			ValorTotal = ValorPrincipal + ValorDosJuros;

			// Each product is rounded to 2 places on its own, using decimal.Round's default
			// banker's rounding (2.345 becomes 2.34, 2.355 becomes 2.36). Because the total is
			// converted from ValorTotal and not summed from the rounded parts, the parts may not
			// add up. Example: principal 0.003, interest 0.003, rate 1 gives 0.00 and 0.00, but
			// the total 0.006 gives 0.01.
			ValorPrincipalAoCambioInicial = decimal.Round(ValorPrincipal * TaxaDeCambioInicial,2);
			ValorPrincipalAoCambioFinal = decimal.Round(ValorPrincipal * TaxaDeCambioFinal,2);
			ValorDosJurosAoCambioInicial = decimal.Round(ValorDosJuros * TaxaDeCambioInicial,2);
			ValorDosJurosAoCambioFinal = decimal.Round(ValorDosJuros * TaxaDeCambioFinal,2);
			ValorTotalAoCambioInicial = decimal.Round(ValorTotal * TaxaDeCambioInicial,2);
			ValorTotalAoCambioFinal = decimal.Round(ValorTotal * TaxaDeCambioFinal,2);

			// Each variation is final minus initial on the already rounded values. It is positive
			// when the final rate is higher, and zero when either rate is zero on both sides.
			// Example: principal 100, rates 5.10 and 5.25 give 510.00, 525.00 and a variation of
			// 15.00.
			ValorDaVariacaoCambialDoPrincipal = ValorPrincipalAoCambioFinal - ValorPrincipalAoCambioInicial;
			ValorDaVariacaoCambialDosJuros = ValorDosJurosAoCambioFinal - ValorDosJurosAoCambioInicial;
			ValorDaVariacaoCambialTotal = ValorTotalAoCambioFinal - ValorTotalAoCambioInicial;
		}

        /// <summary>
        /// Handler meant for PropertyChanged of another object. It copies that object's "Id"
        /// property into IdDocumento and ignores every other property name. The Id is read by
        /// reflection, so any sender with an int "Id" property works.
        /// </summary>
        public void OrigemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName != "Id") return;
            try {
                IdDocumento = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
            }
            catch { }
        }

    }
}
