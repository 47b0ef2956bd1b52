/*
 * Holds the data of one bank payment slip (boleto): bank account, payer (sacado) details, dates,
 * amounts, and protest and registration options. Every property setter ignores a value equal to
 * the current one. Otherwise it stores the value and raises change notifications through
 * OnPropertyChanged, and most setters also notify AsBoletoBancarioDTO so anything bound to the DTO
 * view refreshes. ContaCorrente and BeneficiarioFinal are loaded lazily through the repository and
 * cached until their id property changes. AsBoletoBancarioDTO copies the state into a transfer
 * object and may trigger those loads. GeraDemonstrativo builds a text breakdown of receipt and
 * debit-note items plus positive adjustments.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
namespace Domain.Financeiro
{ public partial class BoletoBancarioBO : BasicBO
    {
        #region PROPERTIES

        /// <summary>
        /// Cache for the BeneficiarioFinal getter; null means not loaded yet or no beneficiary id,
        /// and IdBeneficiarioFinal's setter resets it so the next read queries the repository
        /// again.
        /// </summary>
        private ClienteFornecedorBO beneficiarioFinal;
        /// <summary>
        /// Cache for the ContaCorrente getter; the IdContaCorrente setter resets it to null so a
        /// changed account id is never served from the old object.
        /// </summary>
        private ContaCorrenteBO contaCorrente;

        /// <summary>
        /// Key passed to repositorio.ContasCorrentes.ConsultaConta; the ContaCorrente getter reads
        /// this field directly, not the property.
        /// </summary>
        private int idContaCorrente;
        public int IdContaCorrente
        {
            get { return idContaCorrente; }
            set
            {
                // Equality guard shared by every setter here: assigning the current value raises
                // no notifications and, for the id properties, keeps the cached related object.
                if (idContaCorrente == value) return;
                idContaCorrente = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                // ContaCorrente is also notified because its value depends on this id, and the
                // cache is dropped just below.
                OnPropertyChanged(PropertyNames.ContaCorrente);
                OnPropertyChanged(PropertyNames.IdContaCorrente);
                // Clearing the cache forces the next ContaCorrente read to query with the new id;
                // without it the getter would keep returning the account for the old id.
                contaCorrente = null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.IdEmpresa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigoDoBanco;
        public string CodigoDoBanco
        {
            get { return codigoDoBanco; }
            set
            {
                // Ordinal comparison treats two nulls as equal, so setting null over null is a
                // no-op. It is case-sensitive, so "abc" over "ABC" counts as a change.
                if (string.Equals(codigoDoBanco, value, StringComparison.Ordinal)) return;
                codigoDoBanco = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CodigoDoBanco);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigoDaAgencia;
        public string CodigoDaAgencia
        {
            get { return codigoDaAgencia; }
            set
            {
                if (string.Equals(codigoDaAgencia, value, StringComparison.Ordinal)) return;
                codigoDaAgencia = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CodigoDaAgencia);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDaContaCorrente;
        public string NumeroDaContaCorrente
        {
            get { return numeroDaContaCorrente; }
            set
            {
                if (string.Equals(numeroDaContaCorrente, value, StringComparison.Ordinal)) return;
                numeroDaContaCorrente = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NumeroDaContaCorrente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigoDoCedente;
        public string CodigoDoCedente
        {
            get { return codigoDoCedente; }
            set
            {
                if (string.Equals(codigoDoCedente, value, StringComparison.Ordinal)) return;
                codigoDoCedente = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CodigoDoCedente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nossoNumero;
        public string NossoNumero
        {
            get { return nossoNumero; }
            set
            {
                if (string.Equals(nossoNumero, value, StringComparison.Ordinal)) return;
                nossoNumero = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NossoNumero);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nossoNumeroCompleto;
        /// <summary>
        /// Not copied by AsBoletoBancarioDTO, which is why its setter notifies only its own name
        /// and not the DTO view.
        /// </summary>
        public string NossoNumeroCompleto
        {
            get { return nossoNumeroCompleto; }
            set
            {
                if (string.Equals(nossoNumeroCompleto, value, StringComparison.Ordinal)) return;
                nossoNumeroCompleto = value;
                OnPropertyChanged(PropertyNames.NossoNumeroCompleto);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaAReceber;
        public int IdContaAReceber
        {
            get { return idContaAReceber; }
            set
            {
                if (idContaAReceber == value) return;
                idContaAReceber = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.IdContaAReceber);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string demonstrativo;
        public string Demonstrativo
        {
            get { return demonstrativo; }
            set
            {
                if (string.Equals(demonstrativo, value, StringComparison.Ordinal)) return;
                demonstrativo = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.Demonstrativo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoSacado;
        public string NomeDoSacado
        {
            get { return nomeDoSacado; }
            set
            {
                if (string.Equals(nomeDoSacado, value, StringComparison.Ordinal)) return;
                nomeDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NomeDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cnpjDoSacado;
        public string CNPJDoSacado
        {
            get { return cnpjDoSacado; }
            set
            {
                if (string.Equals(cnpjDoSacado, value, StringComparison.Ordinal)) return;
                cnpjDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CNPJDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cpfDoSacado;
        public string CPFDoSacado
        {
            get { return cpfDoSacado; }
            set
            {
                if (string.Equals(cpfDoSacado, value, StringComparison.Ordinal)) return;
                cpfDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CPFDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string enderecoDoSacado;
        public string EnderecoDoSacado
        {
            get { return enderecoDoSacado; }
            set
            {
                if (string.Equals(enderecoDoSacado, value, StringComparison.Ordinal)) return;
                enderecoDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.EnderecoDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string bairroDoSacado;
        public string BairroDoSacado
        {
            get { return bairroDoSacado; }
            set
            {
                if (string.Equals(bairroDoSacado, value, StringComparison.Ordinal)) return;
                bairroDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.BairroDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cidadeDoSacado;
        public string CidadeDoSacado
        {
            get { return cidadeDoSacado; }
            set
            {
                if (string.Equals(cidadeDoSacado, value, StringComparison.Ordinal)) return;
                cidadeDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CidadeDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string estadoDoSacado;
        public string EstadoDoSacado
        {
            get { return estadoDoSacado; }
            set
            {
                if (string.Equals(estadoDoSacado, value, StringComparison.Ordinal)) return;
                estadoDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.EstadoDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cepDoSacado;
        public string CepDoSacado
        {
            get { return cepDoSacado; }
            set
            {
                if (string.Equals(cepDoSacado, value, StringComparison.Ordinal)) return;
                cepDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CepDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDoDocumento;
        public DateTime DataDoDocumento
        {
            get { return dataDoDocumento; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so assigning the same
                // instant with a different Kind leaves the stored value and raises nothing.
                if (DateTime.Equals(dataDoDocumento, value)) return;
                dataDoDocumento = value;
                // No AsBoletoBancarioDTO notification: the DTO fills its DataDoDocumento from
                // DateTime.Today, so this field has no effect on it.
                OnPropertyChanged(PropertyNames.DataDoDocumento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDeVencimento;
        public DateTime DataDeVencimento
        {
            get { return dataDeVencimento; }
            set
            {
                if (DateTime.Equals(dataDeVencimento, value)) return;
                dataDeVencimento = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.DataDeVencimento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;
        public decimal Valor
        {
            get { return valor; }
            set
            {
                // decimal.Equals ignores trailing-zero scale, so assigning 10.00m over 10.0m is
                // treated as no change and the stored value keeps scale 10.0.
                if (decimal.Equals(valor, value)) return;
                valor = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.Valor);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorAbatimento;
        public decimal ValorAbatimento
        {
            get { return valorAbatimento; }
            set
            {
                if (decimal.Equals(valorAbatimento, value)) return;
                valorAbatimento = value;
                // The DTO always sends zero for the rebate, so only this property's own name is
                // notified.
                OnPropertyChanged(PropertyNames.ValorAbatimento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDesconto;
        public decimal ValorDesconto
        {
            get { return valorDesconto; }
            set
            {
                if (decimal.Equals(valorDesconto, value)) return;
                valorDesconto = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.ValorDesconto);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorJuros;
        public decimal ValorJuros
        {
            get { return valorJuros; }
            set
            {
                if (decimal.Equals(valorJuros, value)) return;
                valorJuros = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.ValorJuros);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorMulta;
        public decimal ValorMulta
        {
            get { return valorMulta; }
            set
            {
                if (decimal.Equals(valorMulta, value)) return;
                valorMulta = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.ValorMulta);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorOutrosAcrescimos;
        public decimal ValorOutrosAcrescimos
        {
            get { return valorOutrosAcrescimos; }
            set
            {
                if (decimal.Equals(valorOutrosAcrescimos, value)) return;
                valorOutrosAcrescimos = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.ValorOutrosAcrescimos);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorFinal;
        /// <summary>
        /// Stored as assigned; the setter does not recompute it from Valor or the discount, fine,
        /// interest and other-charge amounts.
        /// </summary>
        public decimal ValorFinal
        {
            get { return valorFinal; }
            set
            {
                if (decimal.Equals(valorFinal, value)) return;
                valorFinal = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.ValorFinal);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string aceite;
        public string Aceite
        {
            get { return aceite; }
            set
            {
                if (string.Equals(aceite, value, StringComparison.Ordinal)) return;
                aceite = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.Aceite);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipoDeDocumento;
        public string TipoDeDocumento
        {
            get { return tipoDeDocumento; }
            set
            {
                if (string.Equals(tipoDeDocumento, value, StringComparison.Ordinal)) return;
                tipoDeDocumento = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.TipoDeDocumento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string instrucoesCaixa;
        public string InstrucoesCaixa
        {
            get { return instrucoesCaixa; }
            set
            {
                if (string.Equals(instrucoesCaixa, value, StringComparison.Ordinal)) return;
                instrucoesCaixa = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.InstrucoesCaixa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDocumento;
        public string NumeroDocumento
        {
            get { return numeroDocumento; }
            set
            {
                if (string.Equals(numeroDocumento, value, StringComparison.Ordinal)) return;
                numeroDocumento = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NumeroDocumento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isProtestar;
        public bool IsProtestar
        {
            get { return isProtestar; }
            set
            {
                if (isProtestar == value) return;
                isProtestar = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.IsProtestar);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int diasProtesto;
        /// <summary>
        /// Stored independently of IsProtestar; the setter accepts any int, including zero or
        /// negative, without checking the protest flag.
        /// </summary>
        public int DiasProtesto
        {
            get { return diasProtesto; }
            set
            {
                if (diasProtesto == value) return;
                diasProtesto = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.DiasProtesto);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigoDaCarteiraDeCobranca;
        public string CodigoDaCarteiraDeCobranca
        {
            get { return codigoDaCarteiraDeCobranca; }
            set
            {
                if (string.Equals(codigoDaCarteiraDeCobranca, value, StringComparison.Ordinal)) return;
                codigoDaCarteiraDeCobranca = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.CodigoDaCarteiraDeCobranca);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string logradouroDoSacado;
        public string LogradouroDoSacado
        {
            get { return logradouroDoSacado; }
            set
            {
                if (string.Equals(logradouroDoSacado, value, StringComparison.Ordinal)) return;
                logradouroDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.LogradouroDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoEnderecoDoSacado;
        public string NumeroDoEnderecoDoSacado
        {
            get { return numeroDoEnderecoDoSacado; }
            set
            {
                if (string.Equals(numeroDoEnderecoDoSacado, value, StringComparison.Ordinal)) return;
                numeroDoEnderecoDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NumeroDoEnderecoDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string complementoDoEnderecoDoSacado;
        public string ComplementoDoEnderecoDoSacado
        {
            get { return complementoDoEnderecoDoSacado; }
            set
            {
                if (string.Equals(complementoDoEnderecoDoSacado, value, StringComparison.Ordinal)) return;
                complementoDoEnderecoDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.ComplementoDoEnderecoDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoMunicipioDoSacado;
        public string NomeDoMunicipioDoSacado
        {
            get { return nomeDoMunicipioDoSacado; }
            set
            {
                if (string.Equals(nomeDoMunicipioDoSacado, value, StringComparison.Ordinal)) return;
                nomeDoMunicipioDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NomeDoMunicipioDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string siglaDoEstadoDoSacado;
        public string SiglaDoEstadoDoSacado
        {
            get { return siglaDoEstadoDoSacado; }
            set
            {
                if (string.Equals(siglaDoEstadoDoSacado, value, StringComparison.Ordinal)) return;
                siglaDoEstadoDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.SiglaDoEstadoDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string emailDoSacado;
        public string EmailDoSacado
        {
            get { return emailDoSacado; }
            set
            {
                if (string.Equals(emailDoSacado, value, StringComparison.Ordinal)) return;
                emailDoSacado = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.EmailDoSacado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacaoDeRegistro;
        public string SituacaoDeRegistro
        {
            get { return situacaoDeRegistro; }
            set
            {
                if (string.Equals(situacaoDeRegistro, value, StringComparison.Ordinal)) return;
                situacaoDeRegistro = value;
                // Like NossoNumeroCompleto, this value is not in the DTO, so only its own change
                // is announced.
                OnPropertyChanged(PropertyNames.SituacaoDeRegistro);
            }
        }

        private int? idBeneficiarioFinal;
        /// <summary>
        /// Nullable: null means the slip has no final beneficiary, and the BeneficiarioFinal getter
        /// then returns null without querying.
        /// </summary>
        public int? IdBeneficiarioFinal
        {
            get { return idBeneficiarioFinal; }
            set
            {
                // object.Equals on the boxed nullables treats null and null as equal and otherwise
                // compares the int values, so 5 over 5 is a no-op.
                if (object.Equals(idBeneficiarioFinal, value)) return;
                idBeneficiarioFinal = value;
                // BeneficiarioFinal is notified because the loaded record depends on this id; the
                // cached record is discarded just below.
                OnPropertyChanged(PropertyNames.BeneficiarioFinal);
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.IdBeneficiarioFinal);
                // Resetting the cache makes the next BeneficiarioFinal read load the record for
                // the new id, or return null when the id was cleared.
                beneficiarioFinal = null;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idFatura;
        public int? IdFatura
        {
            get { return idFatura; }
            set
            {
                if (object.Equals(idFatura, value)) return;
                idFatura = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.IdFatura);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeLogotipo;
        public string NomeLogotipo
        {
            get { return nomeLogotipo; }
            set
            {
                if (string.Equals(nomeLogotipo, value, StringComparison.Ordinal)) return;
                nomeLogotipo = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NomeLogotipo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroParcela;
        public string NumeroParcela
        {
            get { return numeroParcela; }
            set
            {
                if (string.Equals(numeroParcela, value, StringComparison.Ordinal)) return;
                numeroParcela = value;
                OnPropertyChanged(PropertyNames.AsBoletoBancarioDTO);
                OnPropertyChanged(PropertyNames.NumeroParcela);
            }
        }
        #endregion
        #region EXTENSIONS

        /// <summary>
        /// Builds a transfer object from the current state. Reading it can hit the repository
        /// through the BeneficiarioFinal and ContaCorrente getters and can throw when either record
        /// is missing.
        /// </summary>
        public BoletoBancarioDTO AsBoletoBancarioDTO
        {
            get
            {
                // A new DTO is built on each read, so changes to it never flow back here.
                // DataDoDocumento is set to today's date, not the stored field, and
                // ValorAbatimento is always zero. NossoNumeroCompleto and SituacaoDeRegistro are
                // not copied.
                var boletoDto = new BoletoBancarioDTO
                {
                    Aceite = Aceite,
                    BairroDoSacado = BairroDoSacado,
                    CNPJDoSacado = CNPJDoSacado,
                    CPFDoSacado = CPFDoSacado,
                    CepDoSacado = CepDoSacado,
                    CidadeDoSacado = CidadeDoSacado,
                    CodigoDaAgencia = CodigoDaAgencia,
                    CodigoDaCarteiraDeCobranca = CodigoDaCarteiraDeCobranca,
                    CodigoDoBanco = CodigoDoBanco,
                    CodigoDoCedente = CodigoDoCedente,
                    ComplementoDoEnderecoDoSacado = ComplementoDoEnderecoDoSacado,
                    DataDeVencimento = DataDeVencimento,
                    DataDoDocumento = DateTime.Today,
                    Demonstrativo = Demonstrativo,
                    DiasProtesto = DiasProtesto,
                    EmailDoSacado = EmailDoSacado,
                    EnderecoDoSacado = EnderecoDoSacado,
                    EstadoDoSacado = EstadoDoSacado,
                    Id = Id,
                    IdContaCorrente = IdContaCorrente,
                    IdContaAReceber = IdContaAReceber,
                    IdEmpresa = IdEmpresa,
                    IdFatura = IdFatura,
                    InstrucoesCaixa = InstrucoesCaixa,
                    IsProtestar = IsProtestar,
                    LogradouroDoSacado = LogradouroDoSacado,
                    NomeDoMunicipioDoSacado = NomeDoMunicipioDoSacado,
                    NomeLogotipo = NomeLogotipo,
                    NossoNumero = NossoNumero,
                    NumeroDaContaCorrente = NumeroDaContaCorrente,
                    NomeDoSacado = NomeDoSacado,
                    NumeroDocumento = NumeroDocumento,
                    NumeroDoEnderecoDoSacado = NumeroDoEnderecoDoSacado,
                    NumeroParcela = NumeroParcela,
                    SiglaDoEstadoDoSacado = SiglaDoEstadoDoSacado,
                    TipoDeDocumento = TipoDeDocumento,
                    Valor = Valor,
                    ValorDesconto = ValorDesconto,
                    ValorMulta = ValorMulta,
                    ValorJuros = ValorJuros,
                    ValorOutrosAcrescimos = ValorOutrosAcrescimos,
                    ValorFinal = ValorFinal,
                    ValorAbatimento = default(decimal)};
                // Only with a beneficiary id is the nested DTO built, and only then is
                // ContaCorrente read, so a slip without one never loads its account here. CnpjCpf
                // takes Cnpj when it is non-null, otherwise Cpf. Agency and account come from the
                // bank account, not the beneficiary. A beneficiary whose Municipio or Estado is
                // null makes this throw.
                boletoDto.BeneficiarioFinal = BeneficiarioFinal == null ? null : new BeneficiarioFinalDTO
                {
                    Bairro = BeneficiarioFinal.Bairro,
                    Cep = BeneficiarioFinal.Cep,
                    CnpjCpf = BeneficiarioFinal.Cnpj == null ? BeneficiarioFinal.Cpf : BeneficiarioFinal.Cnpj,
                    CodigoAgencia = ContaCorrente.CodigoAgenciaBeneficiarioFinal,
                    Complemento = BeneficiarioFinal.Complemento,
                    Email = BeneficiarioFinal.Email,
                    Id = BeneficiarioFinal.Id,
                    Logradouro = BeneficiarioFinal.Logradouro,
                    Nome = BeneficiarioFinal.Nome,
                    NomeDoMunicipio = BeneficiarioFinal.Municipio.Nome,
                    Numero = BeneficiarioFinal.Numero,
                    NumeroConta = ContaCorrente.NumeroContaBeneficiarioFinal,
                    SiglaDoEstado = BeneficiarioFinal.Municipio.Estado.Sigla
                };
                // The caller owns the returned instance; nothing keeps a reference to it.
                return boletoDto;
            }
        }
        #endregion

        /// <summary>
        /// Lazily loads the bank account for idContaCorrente on first read and returns the cached
        /// object afterwards. A lookup that returns null throws and caches nothing, so a later read
        /// tries the repository again.
        /// </summary>
        public ContaCorrenteBO ContaCorrente
        {
            get
            {
                if (contaCorrente != null) return contaCorrente;
                // Uses the repositorio field this object holds; it must be set before the first
                // read.
                contaCorrente = repositorio.ContasCorrentes.ConsultaConta(idContaCorrente);
                if (contaCorrente == null)
                    throw new Exception($"Conta corrente {idContaCorrente} não encontrada!");
                // Gives the loaded account this object's repository only when it has none, so an
                // account that already carries a repository keeps it and can resolve its own lazy
                // members.
                contaCorrente.Repositorio = contaCorrente.Repositorio ?? repositorio;
                return contaCorrente;
            }
        }

        /// <summary>
        /// Returns null when IdBeneficiarioFinal is null, without caching or querying. Otherwise it
        /// loads the client or supplier record once and caches it until the id changes.
        /// </summary>
        public ClienteFornecedorBO BeneficiarioFinal
        {
            get
            {
                if (beneficiarioFinal != null) return beneficiarioFinal;
                // This check comes after the cache check. The setter clears the cache whenever the
                // id changes, so a cached record always matches a non-null id.
                if (idBeneficiarioFinal == null) return null;
                beneficiarioFinal = repositorio.ClientesFornecedores.Consulta(idBeneficiarioFinal.Value);
                // A missing record throws instead of returning null, so callers can treat null
                // strictly as "no beneficiary". The failed result is not cached.
                if (beneficiarioFinal == null)
                    throw new Exception("Cadastro do beneficiário final não encontrado!");
                // Same repository hand-off as for the account: an existing repository on the
                // loaded record is kept.
                beneficiarioFinal.Repositorio = beneficiarioFinal.Repositorio ?? repositorio;
                return beneficiarioFinal;
            }
        }

        /// <summary>
        /// Returns the statement text. It does not assign it to Demonstrativo; the caller decides
        /// whether to store it. Null arguments, or an element with a null Itens collection, make
        /// foreach throw NullReferenceException.
        /// </summary>
        public string GeraDemonstrativo(IEnumerable<ReciboDeServicosDTO> recibosDeServicos, IEnumerable<NotaDeDebitoDTO> notasDeDebitos)
        {
            // Each AppendLine adds the environment newline, so the result ends with a trailing
            // line break whenever any line was written, and is empty when there are no items and
            // no positive adjustments.
            var demonstrativo = new StringBuilder();
            // Receipt items come first, in the order given. Each becomes "description: R$ amount"
            // with the amount formatted by the current culture. For example, 1234.5 prints as
            // 1,234.50 under an invariant-style culture and 1.234,50 under pt-BR.
            foreach (var recibo in recibosDeServicos)
            {
                foreach (var item in recibo.Itens)
                {
                    demonstrativo.AppendLine($"{item.Descricao}: R$ {item.Valor:#,##0.00}");
                }
            }
            // Debit-note items follow all receipt items in the same format, so the order of the
            // two input sequences sets the line order.
            foreach (var nd in notasDeDebitos)
            {
                foreach (var item in nd.Itens)
                {
                    demonstrativo.AppendLine($"{item.Descricao}: R$ {item.Valor:#,##0.00}");
                }
            }
            // Adjustments appear only when strictly positive, in the order discount, fine,
            // interest, other charges. With ValorDesconto 0 and ValorMulta 12.5, no discount line
            // is written and "MULTA: R$ 12.50" is. ValorAbatimento and ValorFinal are never
            // listed.
            if (ValorDesconto > decimal.Zero)
                demonstrativo.AppendLine($"DESCONTO: R$ {ValorDesconto:#,##0.00}");
            if (ValorMulta > decimal.Zero)
                demonstrativo.AppendLine($"MULTA: R$ {ValorMulta:#,##0.00}");
            if (ValorJuros > decimal.Zero)
                demonstrativo.AppendLine($"JUROS: R$ {ValorJuros:#,##0.00}");
            if (ValorOutrosAcrescimos > decimal.Zero)
                demonstrativo.AppendLine($"OUTROS ACRÉSCIMOS: R$ {ValorOutrosAcrescimos:#,##0.00}");
            // Nothing here checks that the listed amounts add up to Valor or ValorFinal.
            return demonstrativo.ToString();
        }
    }
}
