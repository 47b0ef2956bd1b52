/*
 * Models a financing contract with its installment schedule, and derives payable titles, ledger
 * entries and IRPF entries from it. Each property setter returns early on an equal value;
 * otherwise it stores the value and raises change notices. Some setters also announce computed
 * amounts that depend on the value, or clear a cached supplier, currency or agricultural year so
 * it reloads from the repository. Installments live in Parcelas and are hooked to the contract's
 * PropertyChanged event through AdicionaParcela, so changes named Id or Repositorio flow down to
 * them. Atualiza copies a DTO onto the contract and rebuilds the schedule.
 * GeraOuAtualizaContasAPagar, the Contabiliza methods and ContabilizaIRPF then work from that
 * current state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.IRPF;

using Constants;
using Constants.VO;

namespace Domain.Financeiro
{
    /// <summary>
    /// Financing contract object built on BasicBO, which supplies the Id, TimeStamp, the
    /// repositorio field and Repositorio property, OnPropertyChanged and the PropertyChanged event
    /// used throughout.
    /// </summary>
    public class ContratoDeFinanciamentoBO : BasicBO
    {
        private int idFornecedor;
        private int idMoeda;
        private DateTime dataDaContratacao;
        /// <summary>
        /// Cache for Fornecedor, filled on first read from idFornecedor and set back to null by the
        /// IdFornecedor setter so a new id forces a new lookup.
        /// </summary>
        private ClienteFornecedorBO fornecedor;
        /// <summary>
        /// Cache for AnoAgricola, resolved from dataDaContratacao and cleared whenever
        /// DataDaContratacao changes.
        /// </summary>
        private AnoAgricolaBO anoAgricola;
        /// <summary>
        /// Cache for Moeda, loaded from idMoeda and cleared whenever IdMoeda changes.
        /// </summary>
        private MoedaBO moeda;
        private int idEmpresa;
        private int? idTaxaReferencial;
        private int? idUnidadeDeNegocio;
        private int? idCategoria;
        private decimal valorTomado;
        private string numeroDoContrato;
        private string objeto;
        private int numeroDeParcelas;
        private int carencia;
        private bool pagaJurosNaCarencia;
        private decimal taxaAnualDeJuros;
        private decimal taxaReferencialDeJuros;
        private decimal taxaEfetivaDeJuros;
        private DateTime? dataDoPrimeiroVencimento;
        private DateTime? dataDoPrimeiroVencimentoJuros;
        private string frequenciaAmortizacoes;
        private string frequenciaPgtoJuros;
        private string sistemaDeAmortizacao;
        private int? idContaDebitoCapital;
        private int? idContaDebitoProvisaoJuros;
        private int? idContaCredito;
        /// <summary>
        /// Conversion rate used when IdMoeda is above 1; leaving it null or zero makes both
        /// converted amounts throw.
        /// </summary>
        private decimal? taxaDeCambioInicial;
        private int? idImovelRural;
        private decimal valorTotalDoInvestimento;
        private string tipoDeRecurso;
        private string garantia;
        private string formaDeCobranca;

        public int IdEmpresa
        {
            get
            {
                return this.idEmpresa;
            }
            set
            {
                // An unchanged value returns early so no notice is raised; every setter in this
                // class and in Parcela follows this pattern.
                if ((this.idEmpresa == value))
                {
                    return;
                }
                this.idEmpresa = value;
                this.OnPropertyChanged(PropertyNames.IdEmpresa);
            }
        }

        public int IdFornecedor
        {
            get
            {
                return this.idFornecedor;
            }
            set
            {
                if ((this.idFornecedor == value))
                {
                    return;
                }
                this.idFornecedor = value;
                // The Fornecedor lookup depends on this id, so its notice goes out too. The cached
                // supplier is then dropped so the next read queries the repository with the new
                // id.
                this.OnPropertyChanged(PropertyNames.Fornecedor);
                this.OnPropertyChanged(PropertyNames.IdFornecedor);
                this.fornecedor = null;
            }
        }

        public int IdMoeda
        {
            get
            {
                return this.idMoeda;
            }
            set
            {
                if ((this.idMoeda == value))
                {
                    return;
                }
                this.idMoeda = value;
                // Both converted amounts choose between raw and converted values by IdMoeda, so
                // their notices are raised along with the currency's own.
                this.OnPropertyChanged(PropertyNames.ValorTomadoEmMoedaCorrente);
                this.OnPropertyChanged(PropertyNames.ValorDosJurosAPagarEmMoedaCorrente);
                this.OnPropertyChanged(PropertyNames.Moeda);
                this.OnPropertyChanged(PropertyNames.IdMoeda);
                // Clearing the cache makes Moeda reload for the new id on its next read.
                this.moeda = null;
            }
        }

        public int? IdTaxaReferencial
        {
            get
            {
                return this.idTaxaReferencial;
            }
            set
            {
                if ((this.idTaxaReferencial == value))
                {
                    return;
                }
                this.idTaxaReferencial = value;
                this.OnPropertyChanged(PropertyNames.IdTaxaReferencial);
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get
            {
                return this.idUnidadeDeNegocio;
            }
            set
            {
                if ((this.idUnidadeDeNegocio == value))
                {
                    return;
                }
                this.idUnidadeDeNegocio = value;
                this.OnPropertyChanged(PropertyNames.IdUnidadeDeNegocio);
            }
        }

        public int? IdCategoria
        {
            get
            {
                return this.idCategoria;
            }
            set
            {
                if ((this.idCategoria == value))
                {
                    return;
                }
                this.idCategoria = value;
                this.OnPropertyChanged(PropertyNames.IdCategoria);
            }
        }
        
        public decimal ValorTomado
        {
            get
            {
                return this.valorTomado;
            }
            set
            {
                if ((this.valorTomado == value))
                {
                    return;
                }
                this.valorTomado = value;
                // ValorTomadoEmMoedaCorrente is derived from this value, so its notice is raised
                // as well.
                this.OnPropertyChanged(PropertyNames.ValorTomadoEmMoedaCorrente);
                this.OnPropertyChanged(PropertyNames.ValorTomado);
            }
        }

        public DateTime DataDaContratacao
        {
            get
            {
                return this.dataDaContratacao;
            }
            set
            {
                if ((this.dataDaContratacao == value))
                {
                    return;
                }
                this.dataDaContratacao = value;
                // AnoAgricola is looked up by this date, so its notice goes out together with the
                // date's own.
                this.OnPropertyChanged(PropertyNames.AnoAgricola);
                this.OnPropertyChanged(PropertyNames.DataDaContratacao);
                // Dropped so AnoAgricola resolves the year for the new date on its next read.
                this.anoAgricola = null;
            }
        }

        public string NumeroDoContrato
        {
            get
            {
                return this.numeroDoContrato;
            }
            set
            {
                // Strings compare ordinally, so a change only in letter case still counts as a
                // change and is stored and announced.
                if (string.Equals(this.numeroDoContrato, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.numeroDoContrato = value;
                this.OnPropertyChanged(PropertyNames.NumeroDoContrato);
            }
        }

        public string Objeto
        {
            get
            {
                return this.objeto;
            }
            set
            {
                if (string.Equals(this.objeto, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.objeto = value;
                this.OnPropertyChanged(PropertyNames.Objeto);
            }
        }

        public int NumeroDeParcelas
        {
            get
            {
                return this.numeroDeParcelas;
            }
            set
            {
                if ((this.numeroDeParcelas == value))
                {
                    return;
                }
                this.numeroDeParcelas = value;
                this.OnPropertyChanged(PropertyNames.NumeroDeParcelas);
            }
        }

        public int Carencia
        {
            get
            {
                return this.carencia;
            }
            set
            {
                if ((this.carencia == value))
                {
                    return;
                }
                this.carencia = value;
                this.OnPropertyChanged(PropertyNames.Carencia);
            }
        }

        public bool PagaJurosNaCarencia
        {
            get
            {
                return this.pagaJurosNaCarencia;
            }
            set
            {
                if ((this.pagaJurosNaCarencia == value))
                {
                    return;
                }
                this.pagaJurosNaCarencia = value;
                this.OnPropertyChanged(PropertyNames.PagaJurosNaCarencia);
            }
        }

        public decimal TaxaAnualDeJuros
        {
            get
            {
                return this.taxaAnualDeJuros;
            }
            set
            {
                if ((this.taxaAnualDeJuros == value))
                {
                    return;
                }
                this.taxaAnualDeJuros = value;
                this.OnPropertyChanged(PropertyNames.TaxaAnualDeJuros);
            }
        }

        public decimal TaxaReferencialDeJuros
        {
            get
            {
                return this.taxaReferencialDeJuros;
            }
            set
            {
                if ((this.taxaReferencialDeJuros == value))
                {
                    return;
                }
                this.taxaReferencialDeJuros = value;
                this.OnPropertyChanged(PropertyNames.TaxaReferencialDeJuros);
            }
        }

        public decimal TaxaEfetivaDeJuros
        {
            get
            {
                return this.taxaEfetivaDeJuros;
            }
            set
            {
                if ((this.taxaEfetivaDeJuros == value))
                {
                    return;
                }
                this.taxaEfetivaDeJuros = value;
                this.OnPropertyChanged(PropertyNames.TaxaEfetivaDeJuros);
            }
        }

        public DateTime? DataDoPrimeiroVencimento
        {
            get
            {
                return this.dataDoPrimeiroVencimento;
            }
            set
            {
                // Lifted nullable comparison: two nulls count as equal and skip the notice, while
                // null against a date counts as a change.
                if ((this.dataDoPrimeiroVencimento == value))
                {
                    return;
                }
                this.dataDoPrimeiroVencimento = value;
                this.OnPropertyChanged(PropertyNames.DataDoPrimeiroVencimento);
            }
        }

        public DateTime? DataDoPrimeiroVencimentoJuros
        {
            get
            {
                return this.dataDoPrimeiroVencimentoJuros;
            }
            set
            {
                if ((this.dataDoPrimeiroVencimentoJuros == value))
                {
                    return;
                }
                this.dataDoPrimeiroVencimentoJuros = value;
                this.OnPropertyChanged(PropertyNames.DataDoPrimeiroVencimentoJuros);
            }
        }

        public string FrequenciaAmortizacoes
        {
            get
            {
                return this.frequenciaAmortizacoes;
            }
            set
            {
                if (string.Equals(this.frequenciaAmortizacoes, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.frequenciaAmortizacoes = value;
                this.OnPropertyChanged(PropertyNames.FrequenciaAmortizacoes);
            }
        }

        public string FrequenciaPgtoJuros
        {
            get
            {
                return this.frequenciaPgtoJuros;
            }
            set
            {
                if (string.Equals(this.frequenciaPgtoJuros, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.frequenciaPgtoJuros = value;
                this.OnPropertyChanged(PropertyNames.FrequenciaPgtoJuros);
            }
        }

        public string SistemaDeAmortizacao
        {
            get
            {
                return this.sistemaDeAmortizacao;
            }
            set
            {
                if (string.Equals(this.sistemaDeAmortizacao, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.sistemaDeAmortizacao = value;
                this.OnPropertyChanged(PropertyNames.SistemaDeAmortizacao);
            }
        }

        public int? IdContaDebitoCapital
        {
            get
            {
                return this.idContaDebitoCapital;
            }
            set
            {
                if ((this.idContaDebitoCapital == value))
                {
                    return;
                }
                this.idContaDebitoCapital = value;
                this.OnPropertyChanged(PropertyNames.IdContaDebitoCapital);
            }
        }

        public int? IdContaDebitoProvisaoJuros
        {
            get
            {
                return this.idContaDebitoProvisaoJuros;
            }
            set
            {
                if ((this.idContaDebitoProvisaoJuros == value))
                {
                    return;
                }
                this.idContaDebitoProvisaoJuros = value;
                this.OnPropertyChanged(PropertyNames.IdContaDebitoProvisaoJuros);
            }
        }

        public int? IdContaCredito
        {
            get
            {
                return this.idContaCredito;
            }
            set
            {
                if ((this.idContaCredito == value))
                {
                    return;
                }
                this.idContaCredito = value;
                this.OnPropertyChanged(PropertyNames.IdContaCredito);
            }
        }

        public decimal? TaxaDeCambioInicial
        {
            get
            {
                return this.taxaDeCambioInicial;
            }
            set
            {
                if ((this.taxaDeCambioInicial == value))
                {
                    return;
                }
                this.taxaDeCambioInicial = value;
                // The rate feeds both converted amounts, so their notices go out before the rate's
                // own.
                this.OnPropertyChanged(PropertyNames.ValorTomadoEmMoedaCorrente);
                this.OnPropertyChanged(PropertyNames.ValorDosJurosAPagarEmMoedaCorrente);
                this.OnPropertyChanged(PropertyNames.TaxaDeCambioInicial);
            }
        }

        public int? IdImovelRural
        {
            get
            {
                return this.idImovelRural;
            }
            set
            {
                if ((this.idImovelRural == value))
                {
                    return;
                }
                this.idImovelRural = value;
                this.OnPropertyChanged(PropertyNames.IdImovelRural);
            }
        }

        public decimal ValorTotalDoInvestimento
        {
            get
            {
                return this.valorTotalDoInvestimento;
            }
            set
            {
                if ((this.valorTotalDoInvestimento == value))
                {
                    return;
                }
                this.valorTotalDoInvestimento = value;
                this.OnPropertyChanged(PropertyNames.ValorTotalDoInvestimento);
            }
        }

        public string TipoDeRecurso
        {
            get
            {
                return this.tipoDeRecurso;
            }
            set
            {
                if (string.Equals(this.tipoDeRecurso, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.tipoDeRecurso = value;
                this.OnPropertyChanged(PropertyNames.TipoDeRecurso);
            }
        }

        public string Garantia
        {
            get
            {
                return this.garantia;
            }
            set
            {
                if (string.Equals(this.garantia, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.garantia = value;
                this.OnPropertyChanged(PropertyNames.Garantia);
            }
        }

        public string FormaDeCobranca
        {
            get
            {
                return this.formaDeCobranca;
            }
            set
            {
                if (string.Equals(this.formaDeCobranca, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.formaDeCobranca = value;
                this.OnPropertyChanged(PropertyNames.FormaDeCobranca);
            }
        }

        public decimal ValorTomadoEmMoedaCorrente
        {
            get
            {
                // When IdMoeda is above 1 a conversion rate is required; a missing or zero rate
                // throws instead of returning zero.
                if (((this.IdMoeda > 1)
                            && (!this.TaxaDeCambioInicial.HasValue
                                || (this.TaxaDeCambioInicial.GetValueOrDefault() == decimal.Zero))))
                {
                    throw new Exception("Taxa de câmbio inicial inválida!");
                }
                // With IdMoeda of 1 or less, ValorTomado is returned as is. Otherwise it is
                // multiplied by the rate and rounded to 2 places with decimal.Round's default
                // banker's rounding. E.g. 10000 × 5.12345 gives 51234.50, and a product of 0.125
                // would give 0.12.
                return
                    ((this.IdMoeda <= 1)
                                ? this.ValorTomado
                                : decimal.Round((this.ValorTomado * this.TaxaDeCambioInicial.Value), 2));
            }
        }

        public decimal ValorDosJurosAPagar
        {
            get
            {
                // An empty schedule yields zero.
                if (!this.Parcelas.Any())
                {
                    return decimal.Zero;
                }
                // Only installments whose ValorPago is exactly zero count, so a partly paid
                // installment drops out entirely. E.g. interest of 100, 90 and 80 with the first
                // one paid gives 170.
                return
                    this.Parcelas.Where(p => p.ValorPago == 0M)
                                .Sum(p => p.ValorDosJurosAPagar);
            }
        }

        public decimal ValorDosJurosAPagarEmMoedaCorrente
        {
            get
            {
                // Same rate guard as ValorTomadoEmMoedaCorrente; it runs before the interest sum
                // is computed.
                if (((this.IdMoeda > 1)
                            && (!this.TaxaDeCambioInicial.HasValue
                                || (this.TaxaDeCambioInicial.GetValueOrDefault() == decimal.Zero))))
                {
                    throw new Exception("Taxa de câmbio inicial inválida!");
                }
                // Recomputes the open interest from Parcelas on every read, then converts and
                // rounds it the same way as the borrowed amount.
                return
                    ((this.IdMoeda <= 1)
                                ? this.ValorDosJurosAPagar
                                : decimal.Round((this.ValorDosJurosAPagar * this.TaxaDeCambioInicial.Value), 2));
            }
        }
        
        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                // Returns the cached supplier when present. Otherwise it loads the supplier by
                // idFornecedor, and throws if the repository returns none.
                if (this.fornecedor != null)
                {
                    return this.fornecedor;
                }
                this.fornecedor = this.repositorio.ClientesFornecedores.Consulta(this.idFornecedor);
                if ((this.fornecedor == null))
                {
                    throw new Exception("Cadastro do cedente não encontrado!");
                }
                // The contract's repository is handed over only when the loaded supplier has none
                // of its own.
                this.fornecedor.Repositorio = (this.fornecedor.Repositorio ?? this.repositorio);
                return this.fornecedor;
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (this.anoAgricola != null)
                {
                    return this.anoAgricola;
                }
                // Looked up by contract date, not by an id; a date with no registered year throws,
                // and every accounting and payable method reads this property.
                this.anoAgricola =
                    this.repositorio.AnosAgricolas.ConsultaAno(this.dataDaContratacao);
                if ((this.anoAgricola == null))
                {
                    throw new Exception("Ano não cadastrado!");
                }
                this.anoAgricola.Repositorio = (this.anoAgricola.Repositorio ?? this.repositorio);
                return this.anoAgricola;
            }
        }

        public MoedaBO Moeda
        {
            get
            {
                if (this.moeda != null)
                {
                    return this.moeda;
                }
                // Loaded by idMoeda on first read after a change. A missing currency throws, and
                // the loaded currency gets this repository only if it has none.
                this.moeda = this.repositorio.Moedas.ConsultaMoeda(this.idMoeda);
                if ((this.moeda == null))
                {
                    throw new Exception("Moeda não encontrada!");
                }
                this.moeda.Repositorio = (this.moeda.Repositorio ?? this.repositorio);
                return this.moeda;
            }
        }

        /// <summary>
        /// The list reference is fixed but its contents are mutable. AdicionaParcela and
        /// RemoveParcela are the paths that also manage each installment's subscription to this
        /// contract's change events.
        /// </summary>
        public List<Parcela> Parcelas { get; } = new List<Parcela>();

        /// <summary>
        /// Copies every scalar property through the setters, including Id, TimeStamp and
        /// Repositorio. The three lookup caches are left empty, so the copy reloads them on demand,
        /// and installments are deep-copied with Parcela.Clona.
        /// </summary>
        public ContratoDeFinanciamentoBO Clona()
        {
            var contrato =
                new ContratoDeFinanciamentoBO()
                    {
                        Carencia = this.Carencia,
                        DataDaContratacao = this.DataDaContratacao,
                        DataDoPrimeiroVencimento = this.DataDoPrimeiroVencimento,
                        DataDoPrimeiroVencimentoJuros =
                            this.DataDoPrimeiroVencimentoJuros,
                        FormaDeCobranca = this.FormaDeCobranca,
                        FrequenciaAmortizacoes = this.FrequenciaAmortizacoes,
                        FrequenciaPgtoJuros = this.FrequenciaPgtoJuros,
                        Garantia = this.Garantia,
                        Id = this.Id,
                        IdCategoria = this.IdCategoria,
                        IdContaCredito = this.IdContaCredito,
                        IdContaDebitoCapital = this.IdContaDebitoCapital,
                        IdContaDebitoProvisaoJuros =
                            this.IdContaDebitoProvisaoJuros,
                        IdEmpresa = this.IdEmpresa,
                        IdFornecedor = this.IdFornecedor,
                        IdImovelRural = this.IdImovelRural,
                        IdMoeda = this.IdMoeda,
                        IdTaxaReferencial = this.IdTaxaReferencial,
                        IdUnidadeDeNegocio = this.IdUnidadeDeNegocio,
                        NumeroDeParcelas = this.NumeroDeParcelas,
                        NumeroDoContrato = this.NumeroDoContrato,
                        Objeto = this.Objeto,
                        PagaJurosNaCarencia = this.PagaJurosNaCarencia,
                        Repositorio = this.Repositorio,
                        SistemaDeAmortizacao = this.SistemaDeAmortizacao,
                        TaxaAnualDeJuros = this.TaxaAnualDeJuros,
                        TaxaDeCambioInicial = this.TaxaDeCambioInicial,
                        TaxaEfetivaDeJuros = this.TaxaEfetivaDeJuros,
                        TaxaReferencialDeJuros = this.TaxaReferencialDeJuros,
                        TimeStamp = this.TimeStamp,
                        TipoDeRecurso = this.TipoDeRecurso,
                        ValorTomado = this.ValorTomado,
                        ValorTotalDoInvestimento = this.ValorTotalDoInvestimento
                    };
            // Clones go into the list directly rather than through AdicionaParcela. They keep
            // their own IdContrato and are not subscribed to the new contract's change events.
            contrato.Parcelas.AddRange(this.Parcelas.Select(p => p.Clona()));
            return contrato;
        }

        /// <summary>
        /// Links an installment by stamping it with the contract's current Id and repository, and
        /// subscribes it so later changes of Id or Repositorio reach it through ContratoChanged.
        /// Adding the same instance twice lists it and subscribes it twice.
        /// </summary>
        public void AdicionaParcela(Parcela parcela)
        {
            this.Parcelas.Add(parcela);
            // This copies the Id as it is now; the subscription below carries any later change of
            // the contract's Id to the installment.
            parcela.IdContrato = this.Id;
            parcela.Repositorio = this.repositorio;
            this.PropertyChanged += parcela.ContratoChanged;
        }

        public void AdicionaParcelas(IEnumerable<Parcela> parcelasaAdicionar)
        {
            foreach (var p in parcelasaAdicionar)
            {
                this.AdicionaParcela(p);
            }
        }

        /// <summary>
        /// List.Remove drops only the first matching instance and returns false quietly when it is
        /// absent. The handler is detached either way.
        /// </summary>
        public void RemoveParcela(Parcela parcela)
        {
            this.Parcelas.Remove(parcela);
            this.PropertyChanged -= parcela.ContratoChanged;
        }

        public void RemoveParcelas()
        {
            // Iterates over a copy because RemoveParcela mutates Parcelas, and changing a List<T>
            // while enumerating it throws InvalidOperationException.
            var parcs = this.Parcelas.ToList();
            foreach (var p in parcs)
            {
                this.RemoveParcela(p);
            }
        }

        /// <summary>
        /// Copies every editable field from the DTO through the setters, so each real change raises
        /// its notices and clears the related caches, then rebuilds the installment list.
        /// ContaCredito, ContaDebitoCapital, ContaDebitoProvisaoJuros, Empresa, Fornecedor, Moeda
        /// and UnidadeDeNegocio are dereferenced without null checks and must be present.
        /// Categoria, Imovel and TaxaReferencial may be null.
        /// </summary>
        public void Atualiza(ContratoDeFinanciamentoDTO contratoDTO)
        {
            this.Carencia = contratoDTO.Carencia;
            this.DataDaContratacao = contratoDTO.DataDaContratacao;
            this.DataDoPrimeiroVencimento = contratoDTO.DataDoPrimeiroVencimento;
            this.DataDoPrimeiroVencimentoJuros = contratoDTO.DataDoPrimeiroVencimentoJuros;
            this.FormaDeCobranca = contratoDTO.FormaDeCobranca;
            this.FrequenciaAmortizacoes = contratoDTO.FrequenciaAmortizacoes;
            this.FrequenciaPgtoJuros = contratoDTO.FrequenciaPgtoJuros;
            this.Garantia = contratoDTO.Garantia;
            this.IdCategoria = contratoDTO.Categoria?.Id;
            this.IdContaCredito = contratoDTO.ContaCredito.Id;
            this.IdContaDebitoCapital = contratoDTO.ContaDebitoCapital.Id;
            this.IdContaDebitoProvisaoJuros = contratoDTO.ContaDebitoProvisaoJuros.Id;
            this.IdEmpresa = contratoDTO.Empresa.Id;
            this.IdFornecedor = contratoDTO.Fornecedor.Id;
            this.IdImovelRural = contratoDTO.Imovel?.Id;
            this.IdMoeda = contratoDTO.Moeda.Id;
            this.IdTaxaReferencial = contratoDTO.TaxaReferencial?.Id;
            // A unit id of 0 in the DTO is stored as null rather than as 0.
            this.IdUnidadeDeNegocio = ((contratoDTO.UnidadeDeNegocio.Id == 0)
                                                ? null
                                                : contratoDTO.UnidadeDeNegocio.Id);
            this.NumeroDoContrato = contratoDTO.NumeroDoContrato;
            this.NumeroDeParcelas = contratoDTO.NumeroDeParcelas;
            this.Objeto = contratoDTO.Objeto;
            this.PagaJurosNaCarencia = contratoDTO.PagaJurosNaCarencia;
            this.SistemaDeAmortizacao = contratoDTO.SistemaDeAmortizacao;
            this.TaxaAnualDeJuros = contratoDTO.TaxaAnualDeJuros;
            this.TaxaEfetivaDeJuros = contratoDTO.TaxaEfetivaDeJuros;
            this.TaxaReferencialDeJuros = contratoDTO.TaxaReferencialDeJuros;
            this.TaxaDeCambioInicial = contratoDTO.TaxaDeCambioInicial;
            this.TimeStamp = contratoDTO.TimeStamp;
            this.TipoDeRecurso = contratoDTO.TipoDeRecurso;
            this.ValorTomado = contratoDTO.ValorTomado;
            this.ValorTotalDoInvestimento = contratoDTO.ValorTotalDoInvestimento;

            // The previous installments are captured before removal so their paid amounts can be
            // carried over.
            var parcelasPrevias = this.Parcelas.ToList();
            this.RemoveParcelas();
            for (var i = 0; i < contratoDTO.Parcelas.Count; i++)
            {
                var dtoParcela = contratoDTO.Parcelas[i];
                // Matching is by list position, not by Sequencia or Id: the new i-th installment
                // inherits the old i-th ValorPago. Past the old count, ElementAtOrDefault gives
                // null and ValorPago starts at zero. E.g. an old schedule of 3 with the first paid
                // 1200, rebuilt as 5 installments, gives 1200, 0, 0, 0, 0.
                var p = parcelasPrevias.ElementAtOrDefault(i);
                // Fresh Parcela objects are created, so the old installments' Id and TimeStamp are
                // not kept. IdContrato comes from the DTO, but AdicionaParcela then overwrites it
                // with this contract's Id.
                var parcela =
                    new Parcela()
                        {
                            DataDeVencimento = dtoParcela.DataDeVencimento,
                            DiasTranscorridos = dtoParcela.DiasTranscorridos,
                            IdContrato = dtoParcela.IdContrato,
                            PercentagemDeJuros = dtoParcela.PercentagemDeJuros,
                            Sequencia = dtoParcela.Sequencia,
                            ValorDaAmortizacao = dtoParcela.ValorDaAmortizacao,
                            ValorDaPrestacao = dtoParcela.ValorDaPrestacao,
                            ValorDoSaldoDevedor = dtoParcela.ValorDoSaldoDevedor,
                            ValorDosJuros = dtoParcela.ValorDosJuros,
                            ValorDosJurosAPagar = dtoParcela.ValorDosJurosAPagar,
                            ValorPago = p?.ValorPago ?? decimal.Zero
                        };
                this.AdicionaParcela(parcela);
            }
        }

        /// <summary>
        /// A proxy update touches only the date, company, supplier, currency and contract number;
        /// the schedule and all other fields stay as they were.
        /// </summary>
        public void Atualiza(ContratoDeFinanciamentoProxy contratoProxy)
        {
            this.DataDaContratacao = contratoProxy.DataDaContratacao;
            this.IdEmpresa = contratoProxy.IdEmpresa;
            this.IdFornecedor = contratoProxy.IdFornecedor;
            this.IdMoeda = contratoProxy.IdMoeda;
            this.NumeroDoContrato = contratoProxy.NumeroDoContrato;
        }

        /// <summary>
        /// Produces one payable per installment in schedule order. It reuses the i-th original
        /// payable when one exists and creates a new one otherwise. Originals beyond the
        /// installment count are left out of the result, and an empty schedule returns an empty
        /// list without touching the originals.
        /// </summary>
        public List<ContaAPagarBO> GeraOuAtualizaContasAPagar(List<ContaAPagarBO> contasAPagarOriginais)
        {
            var contasAPagar = new List<ContaAPagarBO>();
            if (!this.Parcelas.Any())
            {
                return contasAPagar;
            }
            for (var i = 0; i < this.Parcelas.Count; i++)
            {
                var parcela = this.Parcelas[i];
                var contaAPagar =
                    ((contasAPagarOriginais.Count > i)
                                ? contasAPagarOriginais[i]
                                : new ContaAPagarBO { Repositorio = this.repositorio });
                // Interest is provisioned only while the payable has no payments. Once any payment
                // exists the provision is zero, and only interest already paid enters the total.
                var jurosProvisionados = (contaAPagar.Pagamentos.Any() ? decimal.Zero : parcela.ValorDosJurosAPagar);

                // Set on reused payables too, since those are not created here.
                contaAPagar.Repositorio = repositorio;
                contaAPagar.CodigoDoTipoDeDocumento = TipoDeDocumentoLCDPRVO.Contrato.Codigo;
                contaAPagar.DataEmissao = this.DataDaContratacao;
                contaAPagar.DataFluxoDeCaixa = parcela.DataDeVencimento;
                contaAPagar.DataVencimento = parcela.DataDeVencimento;
                contaAPagar.FormaDeCobranca = this.FormaDeCobranca;
                // Reading AnoAgricola throws when no year is registered for the contract date,
                // which aborts the whole generation. After the first read it is served from cache.
                contaAPagar.IdAnoAgricola = this.AnoAgricola.Id;
                contaAPagar.IdContratoDeFinanciamento = this.Id;
                contaAPagar.IdEmpresa = this.IdEmpresa;
                contaAPagar.IdFornecedor = this.IdFornecedor;
                contaAPagar.IdMoeda = this.IdMoeda;
                contaAPagar.IdOrigem = this.Id;
                contaAPagar.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;
                contaAPagar.NumeroDocumento = this.NumeroDoContrato;
                // The label is position over total regardless of Sequencia, e.g. the third of 12
                // installments is "3/12".
                contaAPagar.NumeroParcela = $"{i + 1}/{this.Parcelas.Count}";
                contaAPagar.Observacoes = this.Objeto;
                contaAPagar.Origem = "Financiamento";
                contaAPagar.Tipo = "Titulo";
                // Total = amortization + interest paid + interest provisioned + fine + other
                // additions − discounts, keeping any amounts already on a reused payable. E.g.
                // amortization 1000 with a provision of 50 gives 1050. With a payment recorded,
                // interest paid 45 and discount 5 give 1000 + 45 − 5 = 1040.
                contaAPagar.Valor = parcela.ValorDaAmortizacao + contaAPagar.ValorDosJurosPagos + jurosProvisionados
                                        + contaAPagar.ValorDaMulta + contaAPagar.ValorDeOutrosAcrescimos
                                        - contaAPagar.ValorDosDescontos;
                contaAPagar.ValorDosJurosProvisionados = jurosProvisionados;
                contaAPagar.ValorPrincipal = parcela.ValorDaAmortizacao;
                contasAPagar.Add(contaAPagar);
            }
            return contasAPagar;
        }

        /// <summary>
        /// Builds the principal entry for the converted borrowed amount: a debit to the capital
        /// account, and a credit to the credit account tied to the supplier. An existing entry with
        /// the same origin text and contract Id has its items removed, and the new entry carries
        /// its Id (0 when none exists).
        /// </summary>
        public LancamentoContabilBO ContabilizaValorTomado()
        {
            // The origin text must match the Origem set below, or the existing entry will not be
            // found on later runs.
            var lc = this.repositorio.LancamentosContabeis.Consulta("Financiamento - Valor principal", this.Id);
            if(lc != null)
            {
                lc.Repositorio = this.repositorio;
                lc.RemovePartidas();
            }
            // When Objeto is set, "REF. " plus the object is appended to the history; otherwise
            // the history ends with a trailing space.
            var objetivo = (string.IsNullOrEmpty(this.Objeto) ? string.Empty : ("REF. " + this.Objeto));
            var lancamento =
                new LancamentoContabilBO()
                    {
                        DataReferencia = this.DataDaContratacao,
                        Historico = ("EMPRÉSTIMO/FINANCIAMENTO TOMADO DE " + this.Fornecedor.Nome + " " + objetivo),
                        Id = (lc == null ? 0 : lc.Id),
                        IdAnoAgricola = this.AnoAgricola.Id,
                        IdEmpresa = this.IdEmpresa,
                        IdOrigem = this.Id,
                        NumeroDocumento = this.NumeroDoContrato,
                        Origem = "Financiamento - Valor principal",
                        Repositorio = this.repositorio,
                        Valor = this.ValorTomadoEmMoedaCorrente
                    };
            // IdContaDebitoCapital and IdContaCredito must have values, since .Value on null
            // throws InvalidOperationException. Each read of ValorTomadoEmMoedaCorrente also
            // throws if the rate is missing.
            var pDebitoCapital =
                new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = this.IdContaDebitoCapital.Value,
                        IdImovelRural = this.IdImovelRural,
                        ValorDebito = this.ValorTomadoEmMoedaCorrente
                    };
            lancamento.AdicionaPartida(pDebitoCapital);
            var pCredito =
                new LancamentoContabilBO.Partida()
                    {
                        IdClienteFornecedor = this.IdFornecedor,
                        IdContaContabil = this.IdContaCredito.Value,
                        ValorCredito = this.ValorTomadoEmMoedaCorrente
                    };
            lancamento.AdicionaPartida(pCredito);
            // Valida runs before the entry is returned; nothing in this method saves it.
            lancamento.Valida();
            return lancamento;
        }

        /// <summary>
        /// Same pattern as the principal entry, applied to the open interest: a debit to the
        /// interest provision account and a credit to the credit account tied to the supplier.
        /// </summary>
        public LancamentoContabilBO ContabilizaProvisaoDeJuros()
        {
            // Computed once and reused for the header and both items so they cannot diverge. A bad
            // rate therefore throws before any repository lookup.
            var valorProvisionado = this.ValorDosJurosAPagarEmMoedaCorrente;
            var lc = this.repositorio.LancamentosContabeis.Consulta("Financiamento - Provisão Juros", this.Id);
            if(lc != null)
            {
                lc.Repositorio = this.repositorio;
                lc.RemovePartidas();
            }
            var objetivo = (string.IsNullOrEmpty(this.Objeto) ? string.Empty : "REF. " + this.Objeto);
            var lancamento = 
                    new LancamentoContabilBO()
                        {
                            DataReferencia = this.DataDaContratacao,
                            Historico = ("PROVISÃO P/PGTO DE JUROS EMPRÉSTIMO/FINANCIAMENTO TOMADO DE " + this.Fornecedor.Nome + " " + objetivo),
                            Id = (lc == null ? 0 : lc.Id),
                            IdAnoAgricola = this.AnoAgricola.Id,
                            IdEmpresa = this.IdEmpresa,
                            IdOrigem = this.Id,
                            NumeroDocumento = this.NumeroDoContrato,
                            Origem = "Financiamento - Provisão Juros",
                            Repositorio = this.repositorio,
                            Valor = valorProvisionado
                        };
            var pDebito =
                new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = this.IdContaDebitoProvisaoJuros.Value,
                        ValorDebito = valorProvisionado
                    };
            lancamento.AdicionaPartida(pDebito);
            var pCredito =
                new LancamentoContabilBO.Partida()
                    {
                        IdClienteFornecedor = this.IdFornecedor,
                        IdContaContabil = this.IdContaCredito.Value,
                        ValorCredito = valorProvisionado
                    };
            lancamento.AdicionaPartida(pCredito);
            lancamento.Valida();
            return lancamento;
        }

        /// <summary>
        /// Each call builds a fresh entry with no lookup of an existing one, so Id is left at its
        /// default. The sign of valorDoAjuste sets the direction, and Valor is its absolute value.
        /// </summary>
        public LancamentoContabilBO ContabilizaAjusteDoValorTomado(DateTime dataDeReferencia, decimal valorDoAjuste)
        {
            var objetivo = (string.IsNullOrEmpty(this.Objeto) ? string.Empty : "REF. " + this.Objeto);
            var lancamento = 
                new LancamentoContabilBO()
                    {
                        DataReferencia = dataDeReferencia,
                        Historico = ("AJUSTE DO VALOR PRINCIPAL EMPRÉSTIMO/FINANCIAMENTO TOMADO DE " + this.Fornecedor.Nome + " " + objetivo),
                        IdAnoAgricola = this.AnoAgricola.Id,
                        IdEmpresa = this.IdEmpresa,
                        IdOrigem = this.Id,
                        NumeroDocumento = this.NumeroDoContrato,
                        Origem = "Financiamento - Valor principal",
                        Repositorio = this.repositorio,
                        Valor = Math.Abs(valorDoAjuste)
                    };
            // A positive adjustment debits capital and credits the credit account; a negative one
            // does the reverse, both by the absolute value. E.g. +200 debits capital 200 and
            // credits 200, while −200 credits capital 200 and debits 200. Zero leaves every side
            // null, with Valor 0.
            var p1 =
                new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = this.IdContaDebitoCapital.Value,
                        IdImovelRural = this.IdImovelRural,
                        ValorDebito = (valorDoAjuste > decimal.Zero ? valorDoAjuste : null),
                        ValorCredito = (valorDoAjuste < decimal.Zero ? Math.Abs(valorDoAjuste) : null)
                    };
            lancamento.AdicionaPartida(p1);
            var p2 =
                new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = this.IdContaCredito.Value,
                        IdClienteFornecedor = this.IdFornecedor,
                        ValorDebito = (valorDoAjuste < decimal.Zero ? Math.Abs(valorDoAjuste) : null),
                        ValorCredito = (valorDoAjuste > decimal.Zero ? valorDoAjuste : null)
                    };
            lancamento.AdicionaPartida(p2);
            lancamento.Valida();
            return lancamento;
        }

        /// <summary>
        /// Mirrors the principal adjustment, using the interest provision account and the provision
        /// origin text that ContabilizaProvisaoDeJuros also uses.
        /// </summary>
        public LancamentoContabilBO ContabilizaAjusteDaProvisaoDeJuros(DateTime dataDeReferencia, decimal valorDoAjuste)
        {
            var objetivo = (string.IsNullOrEmpty(this.Objeto) ? string.Empty : "REF. " + this.Objeto);
            var lancamento = 
                new LancamentoContabilBO()
                    {
                        DataReferencia = dataDeReferencia,
                        Historico = ("AJUSTE DA PROVISÃO P/PGTO DE JUROS EMPRÉSTIMO/FINANCIAMENTO TOMADO DE " + this.Fornecedor.Nome + " " + objetivo),
                        IdAnoAgricola = this.AnoAgricola.Id,
                        IdEmpresa = this.IdEmpresa,
                        IdOrigem = this.Id,
                        NumeroDocumento = this.NumeroDoContrato,
                        Origem = "Financiamento - Provisão Juros",
                        Repositorio = this.repositorio,
                        Valor = Math.Abs(valorDoAjuste)
                    };
            // Unlike the principal adjustment, this debit-side item carries no rural property.
            var p1 =
                new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = this.IdContaDebitoProvisaoJuros.Value,
                        ValorDebito = (valorDoAjuste > decimal.Zero ? valorDoAjuste : null),
                        ValorCredito = (valorDoAjuste < decimal.Zero ? Math.Abs(valorDoAjuste) : null)
                    };
            lancamento.AdicionaPartida(p1);
            var p2 =
                new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = this.IdContaCredito.Value,
                        IdClienteFornecedor = this.IdFornecedor,
                        ValorDebito = (valorDoAjuste < decimal.Zero ? Math.Abs(valorDoAjuste) : null),
                        ValorCredito = (valorDoAjuste > decimal.Zero ? valorDoAjuste : null)
                    };
            lancamento.AdicionaPartida(p2);
            lancamento.Valida();
            return lancamento;
        }

        /// <summary>
        /// Builds IRPF entries from the financing's release entries, splitting each release across
        /// the credits of the provision entries. Returns an empty list when there are no provisions
        /// or no releases, and null when any step throws, so callers must tell those two cases
        /// apart.
        /// </summary>
        public List<LancamentoIRPFBO> ContabilizaIRPF()
        {
            try
            {
                var lancamentos = new List<LancamentoIRPFBO>();
                // Provisions are ordered by Id and releases by reference date. This fixes the
                // order of credits inside each entry and the order of entries in the result.
                var provisoes =
                    this.repositorio.LancamentosContabeis.ListaProvisoesDoFinanciamento(this.Id)
                                .OrderBy(l => l.Id)
                                .ToList();
                if (!provisoes.Any())
                {
                    // Without provisions there is nothing to split against, so releases are not
                    // even loaded.
                    return lancamentos;
                }
                var liberacoes =
                    this.repositorio.LancamentosContabeis.ListaLiberacoesDoFinanciamento(this.Id)
                                .OrderBy(l => l.DataReferencia)
                                .ToList();
                if (!liberacoes.Any())
                {
                    return lancamentos;
                }
                foreach (var liberacao in liberacoes)
                {
                    // A release's DataReferencia and Valor are read with .Value, so a release
                    // lacking either one throws and the whole method returns null.
                    var lancamento =
                        new LancamentoIRPFBO(this.repositorio)
                        {
                            DataReferencia = liberacao.DataReferencia.Value,
                            Historico = liberacao.Historico,
                            IdEmpresa = liberacao.IdEmpresa,
                            IdOrigem = liberacao.Id,
                            NumeroDocumento = liberacao.NumeroDocumento,
                            Valor = liberacao.Valor.Value
                        };
                    this.ConverteLancamentoContabilParaLancamentoIRPF(liberacao, provisoes, lancamento);
                    // A release whose debit or credit accounts lack an IRPF mapping ends up with
                    // an empty side and is left out.
                    if (!lancamento.Debitos.Any() || !lancamento.Creditos.Any())
                    {
                        continue;
                    }
                    // Reached only when both sides exist. The shares were each rounded to 2 places
                    // and need not add up to the release value, and both sides are then given that
                    // value.
                    lancamento.AjustaCreditos(lancamento.Valor);
                    lancamento.AjustaDebitos(lancamento.Valor);
                    lancamento.ConsolidaPartidas();
                    lancamentos.Add(lancamento);
                }
                return lancamentos;
            }
            catch
            {
                // Any exception ends in null rather than a partial list. This includes a null
                // account lookup, a release with no debits, and a zero provision total.
                return null;
            }
        }

        /// <summary>
        /// Fills lancamento with one debit for the full release value, mapped from the release's
        /// first debit account to its IRPF account. It then adds one credit per provision credit,
        /// each worth a share of the release proportional to that credit over the sum of provision
        /// values.
        /// </summary>
        private void ConverteLancamentoContabilParaLancamentoIRPF(LancamentoContabilBO liberacao, IEnumerable<LancamentoContabilBO> provisoes, LancamentoIRPFBO lancamento)
        {
            // First throws InvalidOperationException when the release has no debits; any debits
            // after the first are ignored.
            var debito = liberacao.Debitos.First();
            var contaContabil = this.repositorio.ContasContabeis.ConsultaConta(debito.IdContaContabil);
            // Without an IRPF mapping nothing is added, so the entry stays empty and the caller
            // skips it.
            if (!contaContabil.IdContaIRPF.HasValue)
            {
                return;
            }
            // This debit belongs to no provision, so both provision ids are 0, while the credits
            // below carry the provision and item ids they came from.
            var pIRPFTomeCapital =
                new LancamentoIRPFBO.Partida()
                    {
                        Historico = debito.Historico,
                        IdClienteFornecedor = debito.IdClienteFornecedor,
                        IdContaIRPF = contaContabil.IdContaIRPF.Value,
                        IdImovelRural = debito.IdImovelRural,
                        IdLancamentoProvisao = 0,
                        IdPartidaProvisao = 0,
                        ValorDebito = liberacao.Valor
                    };
            lancamento.AdicionaPartida(pIRPFTomeCapital);
            // Sums the provision entries' Valor, skipping nulls. A total of zero makes the
            // division below throw DivideByZeroException, which ContabilizaIRPF turns into null.
            var total = provisoes.Sum(p => p.Valor);
            foreach (var provisao in provisoes)
            {
                foreach (var credito in provisao.Creditos)
                {
                    contaContabil = this.repositorio.ContasContabeis.ConsultaConta(credito.IdContaContabil);
                    if (!contaContabil.IdContaIRPF.HasValue)
                    {
                        // An unmapped credit account stops the whole conversion here, not just
                        // this credit. Items already added stay in place, and later credits and
                        // provisions are not processed.
                        return;
                    }
                    // This credit's share of the provision total. E.g. provisions of 600 and 400
                    // (total 1000) with a release of 500: the 600 credit gives 0.6 and 300.00, and
                    // the 400 credit gives 200.00.
                    var fracao = (credito.ValorCredito.Value / total);
                    // The supplier comes from the release's debit, not from the provision credit.
                    var pIRPFCredito =
                        new LancamentoIRPFBO.Partida()
                            {
                                Historico = credito.Historico,
                                IdClienteFornecedor = debito.IdClienteFornecedor,
                                IdContaIRPF = contaContabil.IdContaIRPF.Value,
                                IdImovelRural = credito.IdImovelRural,
                                IdLancamentoProvisao = provisao.Id,
                                IdPartidaProvisao = credito.Id,
                                ValorCredito =
                                    decimal.Round((liberacao.Valor * fracao).Value, 2)
                            };
                    lancamento.AdicionaPartida(pIRPFCredito);
                }
            }
        }

        /// <summary>
        /// One installment of the schedule, with change-notifying properties like the contract's.
        /// Once added through AdicionaParcela, it follows its contract through ContratoChanged.
        /// </summary>
        public class Parcela : BasicBO
        {
            private int idContrato;
            private int sequencia;
            private DateTime dataDeVencimento;
            private int diasTranscorridos;
            private decimal percentagemDeJuros;
            private decimal valorDosJuros;
            private decimal valorDosJurosAPagar;
            private decimal valorDaAmortizacao;
            private decimal valorDaPrestacao;
            private decimal valorDoSaldoDevedor;
            private decimal valorPago;

            /// <summary>
            /// Overwritten by AdicionaParcela, and kept in step by ContratoChanged when the
            /// contract's Id changes.
            /// </summary>
            public int IdContrato
            {
                get
                {
                    return this.idContrato;
                }
                set
                {
                    if ((this.idContrato == value))
                    {
                        return;
                    }
                    this.idContrato = value;
                    this.OnPropertyChanged(PropertyNames.IdContrato);
                }
            }

            public int Sequencia
            {
                get
                {
                    return this.sequencia;
                }
                set
                {
                    if ((this.sequencia == value))
                    {
                        return;
                    }
                    this.sequencia = value;
                    this.OnPropertyChanged(PropertyNames.Sequencia);
                }
            }

            /// <summary>
            /// Becomes both the due date and the cash-flow date of the payable generated for this
            /// installment.
            /// </summary>
            public DateTime DataDeVencimento
            {
                get
                {
                    return this.dataDeVencimento;
                }
                set
                {
                    if ((this.dataDeVencimento == value))
                    {
                        return;
                    }
                    this.dataDeVencimento = value;
                    this.OnPropertyChanged(PropertyNames.DataDeVencimento);
                }
            }

            public int DiasTranscorridos
            {
                get
                {
                    return this.diasTranscorridos;
                }
                set
                {
                    if ((this.diasTranscorridos == value))
                    {
                        return;
                    }
                    this.diasTranscorridos = value;
                    this.OnPropertyChanged(PropertyNames.DiasTranscorridos);
                }
            }

            public decimal PercentagemDeJuros
            {
                get
                {
                    return this.percentagemDeJuros;
                }
                set
                {
                    if ((this.percentagemDeJuros == value))
                    {
                        return;
                    }
                    this.percentagemDeJuros = value;
                    this.OnPropertyChanged(PropertyNames.PercentagemDeJuros);
                }
            }

            public decimal ValorDosJuros
            {
                get
                {
                    return this.valorDosJuros;
                }
                set
                {
                    if ((this.valorDosJuros == value))
                    {
                        return;
                    }
                    this.valorDosJuros = value;
                    this.OnPropertyChanged(PropertyNames.ValorDosJuros);
                }
            }

            /// <summary>
            /// Summed into the contract's open interest while ValorPago is zero, and provisioned on
            /// the generated payable while that payable has no payments.
            /// </summary>
            public decimal ValorDosJurosAPagar
            {
                get
                {
                    return this.valorDosJurosAPagar;
                }
                set
                {
                    if ((this.valorDosJurosAPagar == value))
                    {
                        return;
                    }
                    this.valorDosJurosAPagar = value;
                    this.OnPropertyChanged(PropertyNames.ValorDosJurosAPagar);
                }
            }

            /// <summary>
            /// Becomes the principal of the generated payable and the base of its total.
            /// </summary>
            public decimal ValorDaAmortizacao
            {
                get
                {
                    return this.valorDaAmortizacao;
                }
                set
                {
                    if ((this.valorDaAmortizacao == value))
                    {
                        return;
                    }
                    this.valorDaAmortizacao = value;
                    this.OnPropertyChanged(PropertyNames.ValorDaAmortizacao);
                }
            }

            public decimal ValorDaPrestacao
            {
                get
                {
                    return this.valorDaPrestacao;
                }
                set
                {
                    if ((this.valorDaPrestacao == value))
                    {
                        return;
                    }
                    this.valorDaPrestacao = value;
                    this.OnPropertyChanged(PropertyNames.ValorDaPrestacao);
                }
            }

            public decimal ValorDoSaldoDevedor
            {
                get
                {
                    return this.valorDoSaldoDevedor;
                }
                set
                {
                    if ((this.valorDoSaldoDevedor == value))
                    {
                        return;
                    }
                    this.valorDoSaldoDevedor = value;
                    this.OnPropertyChanged(PropertyNames.ValorDoSaldoDevedor);
                }
            }

            /// <summary>
            /// Zero marks the installment as open for ValorDosJurosAPagar; Atualiza carries this
            /// value over to the rebuilt schedule by position.
            /// </summary>
            public decimal ValorPago
            {
                get
                {
                    return this.valorPago;
                }
                set
                {
                    if ((this.valorPago == value))
                    {
                        return;
                    }
                    this.valorPago = value;
                    this.OnPropertyChanged(PropertyNames.ValorPago);
                }
            }

            /// <summary>
            /// Mirrors the contract's Id and repository and ignores every other property name. The
            /// sender is cast with as, so a sender of another type yields null and the property
            /// access throws.
            /// </summary>
            public void ContratoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdContrato = (sender as ContratoDeFinanciamentoBO).Id;
                        break;
                    case "Repositorio":
                        // Assigns the field directly, so the installment raises no Repositorio
                        // notice of its own.
                        this.repositorio = (sender as ContratoDeFinanciamentoBO).Repositorio;
                        break;
                }
            }

            /// <summary>
            /// Copies every property, including Id, TimeStamp and Repositorio; the copy is not
            /// subscribed to any contract.
            /// </summary>
            public Parcela Clona()
            {
                return
                    new Parcela()
                        {
                            DataDeVencimento = this.DataDeVencimento,
                            DiasTranscorridos = this.DiasTranscorridos,
                            Id = this.Id,
                            IdContrato = this.IdContrato,
                            PercentagemDeJuros = this.PercentagemDeJuros,
                            Repositorio = this.Repositorio,
                            Sequencia = this.Sequencia,
                            TimeStamp = this.TimeStamp,
                            ValorDaAmortizacao = this.ValorDaAmortizacao,
                            ValorDaPrestacao = this.ValorDaPrestacao,
                            ValorDoSaldoDevedor = this.ValorDoSaldoDevedor,
                            ValorDosJuros = this.ValorDosJuros,
                            ValorDosJurosAPagar = this.ValorDosJurosAPagar,
                            ValorPago = this.ValorPago
                        };
            }
        }
    }
}
