/*
 * Holds one payment operation over a set of payable titles: the payments, the titles they settle,
 * the paying company and account, accounting classifications for discounts and surcharges, the
 * beneficiaries to notify, and an approval code. Derived properties are recomputed on every read
 * from the stored fields. Attributes on the backing fields tell the woven change notification
 * which derived property to report as well. Installments take two steps: DivideEmParcelas on the
 * outer object passes Parcelamento to every Pagamento, which builds its own Parcelas list, and
 * only then can PagamentosDaParcela read one installment across all payments. The nested
 * ClassificacaoContabil and Favorecido types validate themselves and report failures by throwing
 * Exception with their messages.
 */
using DataTransfer.DTO;
using Domain.entity;
using Infra.Service;
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Domain.dto
{
    /// <summary>
    /// The attribute has PropertyChanged.Fody weave INotifyPropertyChanged into the class at build
    /// time, so each setter raises a notification without hand-written code. The nested classes
    /// carry the same attribute for the same reason.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class PagamentoDeTitulosDTO
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _IsArquivoDePagamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _IsConsolidado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Pagamento> _Pagamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<ContaAPagar> _TitulosPagos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _IdContaSacada;
        /// <summary>
        /// Changing either company id also reports IsTitulosDeColigada, since that flag compares
        /// the two.
        /// </summary>
        [AlsoNotifyFor(nameof(IsTitulosDeColigada))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _IdEmpresa;
        [AlsoNotifyFor(nameof(IsTitulosDeColigada))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _IdEmpresaPagadora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? _IdImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _FormaDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _NumeroDoCheque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _NumeroDoComprovante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _Justificativa;
        /// <summary>
        /// The four approval flags are all derived from this code, so a change here reports each of
        /// them.
        /// </summary>
        [AlsoNotifyFor(
            nameof(IsPendente),
            nameof(IsAprovada),
            nameof(IsIndeferida),
            nameof(IsCancelada)
            )]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _Aprovacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _NotificarFavorecidos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _AnexarRecibo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int? _IdModeloDoRecibo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ParcelamentoDTO _Parcelamento;
        /// <summary>
        /// Each of the five classification fields reports IdsCentrosDeCustos, whose content depends
        /// on their cost-center ids. Changing IdCentroDeCusto inside an already assigned
        /// classification object does not go through this setter.
        /// </summary>
        [AlsoNotifyFor(nameof(IdsCentrosDeCustos))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ClassificacaoContabil _ClassificacaoDesconto;
        [AlsoNotifyFor(nameof(IdsCentrosDeCustos))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ClassificacaoContabil _ClassificacaoMulta;
        [AlsoNotifyFor(nameof(IdsCentrosDeCustos))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ClassificacaoContabil _ClassificacaoJuros;
        [AlsoNotifyFor(nameof(IdsCentrosDeCustos))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ClassificacaoContabil _ClassificacaoOutrosAcrescimos;
        [AlsoNotifyFor(nameof(IdsCentrosDeCustos))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ClassificacaoContabil _ClassificacaoVariacaoCambial;
        /// <summary>
        /// Replacing the list reports FavorecidosComEmailAlterado. Editing an email inside the
        /// existing list does not go through this setter.
        /// </summary>
        [AlsoNotifyFor(nameof(FavorecidosComEmailAlterado))]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Favorecido> _Favorecidos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<OrigemDeContaAPagarDTO> _Origens;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _NomeDoImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ContasAPagarDTO _ContasAPagarAtualizadas;

        public bool IsArquivoDePagamentos { get => _IsArquivoDePagamentos; set => _IsArquivoDePagamentos = value; }
        public bool IsConsolidado { get => _IsConsolidado; set => _IsConsolidado = value; }
        public List<Pagamento> Pagamentos { get => _Pagamentos; set => _Pagamentos = value; }
        public List<ContaAPagar> TitulosPagos { get => _TitulosPagos; set => _TitulosPagos = value; }
        /// <summary>
        /// Builds a new list of title ids on each read. A null or empty TitulosPagos gives an empty
        /// list rather than null.
        /// </summary>
        public List<int> IdsTitulosPagos => TitulosPagos != null && TitulosPagos.Any() ? TitulosPagos.Select(t => t.Id).ToList() : new List<int>();
        /// <summary>
        /// True when the paying company differs from IdEmpresa. With both ids at their default 0 it
        /// is false.
        /// </summary>
        public bool IsTitulosDeColigada => IdEmpresaPagadora != IdEmpresa;
        DateTime _DataDePagamento;
        /// <summary>
        /// The setter stores the result of ToUtc, so reading back may give a different value than
        /// the one assigned.
        /// </summary>
        public DateTime DataDePagamento { get => _DataDePagamento; set => _DataDePagamento = value.ToUtc(); }
        public int IdContaSacada { get => _IdContaSacada; set => _IdContaSacada = value; }
        public int IdEmpresa { get => _IdEmpresa; set => _IdEmpresa = value; }
        public int IdEmpresaPagadora { get => _IdEmpresaPagadora; set => _IdEmpresaPagadora = value; }
        public int? IdImovelRural { get => _IdImovelRural; set => _IdImovelRural = value; }
        public string FormaDePagamento { get => _FormaDePagamento; set => _FormaDePagamento = value; }
        public string NumeroDoCheque { get => _NumeroDoCheque; set => _NumeroDoCheque = value; }
        public string NumeroDoComprovante { get => _NumeroDoComprovante; set => _NumeroDoComprovante = value; }
        public string Justificativa { get => _Justificativa; set => _Justificativa = value; }
        public int Aprovacao { get => _Aprovacao; set => _Aprovacao = value; }
        public bool NotificarFavorecidos { get => _NotificarFavorecidos; set => _NotificarFavorecidos = value; }
        public bool AnexarRecibo { get => _AnexarRecibo; set => _AnexarRecibo = value; }
        public int? IdModeloDoRecibo { get => _IdModeloDoRecibo; set => _IdModeloDoRecibo = value; }
        public ParcelamentoDTO Parcelamento { get => _Parcelamento; set => _Parcelamento = value; }
        public ClassificacaoContabil ClassificacaoDesconto { get => _ClassificacaoDesconto; set => _ClassificacaoDesconto = value; }
        public ClassificacaoContabil ClassificacaoMulta { get => _ClassificacaoMulta; set => _ClassificacaoMulta = value; }
        public ClassificacaoContabil ClassificacaoJuros { get => _ClassificacaoJuros; set => _ClassificacaoJuros = value; }
        public ClassificacaoContabil ClassificacaoOutrosAcrescimos { get => _ClassificacaoOutrosAcrescimos; set => _ClassificacaoOutrosAcrescimos = value; }
        public ClassificacaoContabil ClassificacaoVariacaoCambial { get => _ClassificacaoVariacaoCambial; set => _ClassificacaoVariacaoCambial = value; }

        /// <summary>
        /// Retorna uma lista com todos os centros de custos informados.
        /// </summary>
        public List<int> IdsCentrosDeCustos
        {
            // Yields at most five ids, one per classification, reduced to distinct values. For
            // example, Desconto and Multa both on cost center 7 and Juros on 3 yield 7 and 3. With
            // nothing set the result is an empty list, never null.
            get
            {
                // Classifications not yet set are skipped.
                var lista = new List<int>();
                if (ClassificacaoDesconto?.IdCentroDeCusto != null)
                    lista.Add(ClassificacaoDesconto.IdCentroDeCusto.Value);
                if (ClassificacaoMulta?.IdCentroDeCusto != null)
                    lista.Add(ClassificacaoMulta.IdCentroDeCusto.Value);
                if (ClassificacaoJuros?.IdCentroDeCusto != null)
                    lista.Add(ClassificacaoJuros.IdCentroDeCusto.Value);
                if (ClassificacaoOutrosAcrescimos?.IdCentroDeCusto != null)
                    lista.Add(ClassificacaoOutrosAcrescimos.IdCentroDeCusto.Value);
                if (ClassificacaoVariacaoCambial?.IdCentroDeCusto != null)
                    lista.Add(ClassificacaoVariacaoCambial.IdCentroDeCusto.Value);

                // Distinct removes cost centers shared by several classifications; the Any guard
                // only skips that work for an empty list.
                if (lista.Any())
                    lista = lista.Select(c => c).Distinct().ToList();

                return lista;
            }
        }

        public List<Favorecido> Favorecidos { get => _Favorecidos; set => _Favorecidos = value; }
        /// <summary>
        /// Null when Favorecidos is null. Otherwise it keeps the entries whose Email differs from
        /// EmailOriginal by case-sensitive ordinal string comparison, so a change in letter case
        /// alone, or from null to an empty string, counts as altered.
        /// </summary>
        public List<Favorecido> FavorecidosComEmailAlterado => Favorecidos?.Where(f => f.Email != f.EmailOriginal).ToList();

        /// <summary>
        /// IgnoreDataMember leaves this property and the two below out of data-contract
        /// serialization, so they are not carried when the object is serialized that way.
        /// </summary>
        [IgnoreDataMember]
        public List<OrigemDeContaAPagarDTO> Origens { get => _Origens; set => _Origens = value; }
        [IgnoreDataMember]
        public string NomeDoImovelRural { get => _NomeDoImovelRural; set => _NomeDoImovelRural = value; }
        [IgnoreDataMember]
        public ContasAPagarDTO ContasAPagarAtualizadas { get => _ContasAPagarAtualizadas; set => _ContasAPagarAtualizadas = value; }

        //-------------------------------------------
        //                 Propriedades de aprovação
        //-------------------------------------------
        public bool IsPendente => Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo;
        /// <summary>
        /// Each approval flag compares Aprovacao with one code from SituacaoDeAprovacaoVO. A code
        /// that matches none of them leaves all four flags false.
        /// </summary>
        public bool IsAprovada => Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Aprovada.Codigo;
        public bool IsIndeferida => Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Indeferida.Codigo;
        public bool IsCancelada => Aprovacao == Constants.VO.SituacaoDeAprovacaoVO.Cancelada.Codigo;

        /// <summary>
        /// Applies the same Parcelamento to every payment, replacing each payment's Parcelas.
        /// Pagamentos and Parcelamento must both be set, and this must run before
        /// PagamentosDaParcela.
        /// </summary>
        public void DivideEmParcelas()
        {
            foreach (var pagamento in Pagamentos)
                pagamento.DivideEmParcelas(Parcelamento);
        }

        /// <summary>
        /// numeroDaParcela is 1-based: 1 reads index 0 of each payment's Parcelas. Returns one
        /// installment per payment, in Pagamentos order. A number below 1 or above the installment
        /// count throws ArgumentOutOfRangeException. A payment that was never divided has null
        /// Parcelas and throws NullReferenceException.
        /// </summary>
        public List<Pagamento> PagamentosDaParcela(int numeroDaParcela)
        {
            var lista = new List<Pagamento>();
            foreach (var pagamento in Pagamentos)
                lista.Add(pagamento.Parcelas[numeroDaParcela - 1]);
            return lista;
        }

        /// <summary>
        /// One payment of one title, with its amount components and, after DivideEmParcelas, the
        /// installments derived from it.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Pagamento
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _Id;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _IdContaAPagar;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _IdMoeda;
            DateTime _DataVencimento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _NumeroDocumento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorPrincipalEmMoedaEstrangeira;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDosJurosEmMoedaEstrangeira;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _TaxaDeCambio;
            /// <summary>
            /// Each amount component marked this way reports ValorParaPagamento, which is computed
            /// from them.
            /// </summary>
            [AlsoNotifyFor(nameof(ValorParaPagamento))]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorPrincipal;
            [AlsoNotifyFor(nameof(ValorParaPagamento))]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDosJuros;
            [AlsoNotifyFor(nameof(ValorParaPagamento))]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDaMulta;
            [AlsoNotifyFor(nameof(ValorParaPagamento))]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDeOutrosAcrescimos;
            [AlsoNotifyFor(nameof(ValorParaPagamento))]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDaVariacaoCambial;
            [AlsoNotifyFor(nameof(ValorParaPagamento))]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDosDescontos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorBaixaProvisaoJuros;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? _IdMovimentacaoFinanceira;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _IdFornecedor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _NomeDoFornecedor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _IdAnoAgricola;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _NumeroParcela;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? _IdNotificacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _OrigemDaContaAPagar;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _FormaDeCobranca;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _ValorDoDepositoAoFornecedor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _MensagemDeErro;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            List<Pagamento> _Parcelas;

            public int Id { get => _Id; set => _Id = value; }
            public int IdContaAPagar { get => _IdContaAPagar; set => _IdContaAPagar = value; }
            public int IdMoeda { get => _IdMoeda; set => _IdMoeda = value; }
            /// <summary>
            /// Like DataDePagamento, the value is stored through ToUtc.
            /// </summary>
            public DateTime DataVencimento { get => _DataVencimento; set => _DataVencimento = value.ToUtc(); }
            public string NumeroDocumento { get => _NumeroDocumento; set => _NumeroDocumento = value; }
            public decimal ValorPrincipalEmMoedaEstrangeira { get => _ValorPrincipalEmMoedaEstrangeira; set => _ValorPrincipalEmMoedaEstrangeira = value; }
            public decimal ValorDosJurosEmMoedaEstrangeira { get => _ValorDosJurosEmMoedaEstrangeira; set => _ValorDosJurosEmMoedaEstrangeira = value; }
            public decimal TaxaDeCambio { get => _TaxaDeCambio; set => _TaxaDeCambio = value; }
            public decimal ValorPrincipal { get => _ValorPrincipal; set => _ValorPrincipal = value; }
            public decimal ValorDosJuros { get => _ValorDosJuros; set => _ValorDosJuros = value; }
            public decimal ValorDaMulta { get => _ValorDaMulta; set => _ValorDaMulta = value; }
            public decimal ValorDeOutrosAcrescimos { get => _ValorDeOutrosAcrescimos; set => _ValorDeOutrosAcrescimos = value; }
            public decimal ValorDaVariacaoCambial { get => _ValorDaVariacaoCambial; set => _ValorDaVariacaoCambial = value; }
            public decimal ValorDosDescontos { get => _ValorDosDescontos; set => _ValorDosDescontos = value; }
            public decimal ValorBaixaProvisaoJuros { get => _ValorBaixaProvisaoJuros; set => _ValorBaixaProvisaoJuros = value; }

            /// <summary>
            /// Principal minus discounts plus every surcharge. For example, principal 1000,
            /// discounts 50, fine 20, interest 10, exchange variation 5 and other 0 give 985.
            /// ValorBaixaProvisaoJuros and the foreign-currency amounts take no part.
            /// </summary>
            public decimal ValorParaPagamento => ValorPrincipal - ValorDosDescontos + ValorDaMulta + ValorDosJuros + ValorDaVariacaoCambial + ValorDeOutrosAcrescimos;
            public int? IdMovimentacaoFinanceira { get => _IdMovimentacaoFinanceira; set => _IdMovimentacaoFinanceira = value; }
            public int IdFornecedor { get => _IdFornecedor; set => _IdFornecedor = value; }
            public string NomeDoFornecedor { get => _NomeDoFornecedor; set => _NomeDoFornecedor = value; }
            public int IdAnoAgricola { get => _IdAnoAgricola; set => _IdAnoAgricola = value; }
            public string NumeroParcela { get => _NumeroParcela; set => _NumeroParcela = value; }
            public int? IdNotificacao { get => _IdNotificacao; set => _IdNotificacao = value; }
            public string OrigemDaContaAPagar { get => _OrigemDaContaAPagar; set => _OrigemDaContaAPagar = value; }
            public string FormaDeCobranca { get => _FormaDeCobranca; set => _FormaDeCobranca = value; }
            public decimal ValorDoDepositoAoFornecedor { get => _ValorDoDepositoAoFornecedor; set => _ValorDoDepositoAoFornecedor = value; }
            public string MensagemDeErro { get => _MensagemDeErro; set => _MensagemDeErro = value; }

            /// <summary>
            /// Only DivideEmParcelas assigns this, with a fresh list on each call; it stays null
            /// until then.
            /// </summary>
            public List<Pagamento> Parcelas { get => _Parcelas; private set => _Parcelas = value; }

            /// <summary>
            /// Splits each amount component in proportion to each installment's share of the plan
            /// total and rounds it to two decimals. The rounding remainder then goes into the last
            /// installment, so every component adds up exactly to this payment's value.
            /// </summary>
            public void DivideEmParcelas(ParcelamentoDTO parcelamento)
            {
                // The list is rebuilt on each call, so calling again discards the installments of
                // a previous plan.
                Parcelas = new List<Pagamento>();
                foreach (var p in parcelamento.Parcelas)
                {
                    // This installment's share of the plan. A plan ValorTotal of 0 throws
                    // DivideByZeroException. If the installment values do not add up to
                    // ValorTotal, the shares do not sum to 1 and the last installment absorbs the
                    // whole gap.
                    var percentual = p.Valor / parcelamento.ValorTotal;

                    // Only the listed fields are copied. Id, IdMoeda, the foreign-currency
                    // amounts, TaxaDeCambio, IdMovimentacaoFinanceira and the other unlisted
                    // fields stay at their defaults, and every installment keeps this payment's
                    // DataVencimento. NumeroParcela reads like "2/3".
                    var parcela = new Pagamento
                    {
                        DataVencimento = DataVencimento,
                        IdContaAPagar = IdContaAPagar,
                        IdFornecedor = IdFornecedor,
                        NomeDoFornecedor = NomeDoFornecedor,
                        IdAnoAgricola = IdAnoAgricola,
                        NumeroDocumento = NumeroDocumento,
                        NumeroParcela = $"{p.Numero}/{parcelamento.NumeroDeParcelas}",
                        ValorPrincipal = decimal.Round(ValorPrincipal * percentual, 2),
                        ValorDosDescontos = decimal.Round(ValorDosDescontos * percentual, 2),
                        ValorDosJuros = decimal.Round(ValorDosJuros * percentual, 2),
                        ValorDaMulta = decimal.Round(ValorDaMulta * percentual, 2),
                        ValorDeOutrosAcrescimos = decimal.Round(ValorDeOutrosAcrescimos * percentual, 2),
                        ValorDaVariacaoCambial = decimal.Round(ValorDaVariacaoCambial * percentual, 2),
                        ValorBaixaProvisaoJuros = decimal.Round(ValorBaixaProvisaoJuros * percentual, 2)
                    };
                    Parcelas.Add(parcela);
                }
                // Parcelas.Sum includes the last installment itself, so adding the difference
                // makes the total match exactly. For example, principal 100.00 over three equal
                // installments rounds to 33.33 each, which sums to 99.99, so the last becomes
                // 33.34. An empty plan makes Last throw InvalidOperationException.
                Parcelas.Last().ValorPrincipal += ValorPrincipal - Parcelas.Sum(p => p.ValorPrincipal);
                Parcelas.Last().ValorDosDescontos += ValorDosDescontos - Parcelas.Sum(p => p.ValorDosDescontos);
                Parcelas.Last().ValorDosJuros += ValorDosJuros - Parcelas.Sum(p => p.ValorDosJuros);
                Parcelas.Last().ValorDaMulta += ValorDaMulta - Parcelas.Sum(p => p.ValorDaMulta);
                Parcelas.Last().ValorDeOutrosAcrescimos += ValorDeOutrosAcrescimos - Parcelas.Sum(p => p.ValorDeOutrosAcrescimos);
                Parcelas.Last().ValorDaVariacaoCambial += ValorDaVariacaoCambial - Parcelas.Sum(p => p.ValorDaVariacaoCambial);
                Parcelas.Last().ValorBaixaProvisaoJuros += ValorBaixaProvisaoJuros - Parcelas.Sum(p => p.ValorBaixaProvisaoJuros);
            }
        }

        /// <summary>
        /// Accounting account for one kind of adjustment, with an optional business unit and cost
        /// center. Referencia is used only to name it in validation messages.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class ClassificacaoContabil
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _Referencia;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _IdConta;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _CodigoReduzidoDaConta;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _NomeDaConta;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool _ExigeUnidadeDeNegocio;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool _ExigeCentroDeCustos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? _IdUnidadeDeNegocio;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _NomeDaUnidadeDeNegocio;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? _IdCentroDeCusto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _NomeDoCentroDeCusto;

            public string Referencia { get => _Referencia; set => _Referencia = value; }
            public int IdConta { get => _IdConta; set => _IdConta = value; }
            public int CodigoReduzidoDaConta { get => _CodigoReduzidoDaConta; set => _CodigoReduzidoDaConta = value; }
            public string NomeDaConta { get => _NomeDaConta; set => _NomeDaConta = value; }
            public bool ExigeUnidadeDeNegocio { get => _ExigeUnidadeDeNegocio; set => _ExigeUnidadeDeNegocio = value; }
            public bool ExigeCentroDeCustos { get => _ExigeCentroDeCustos; set => _ExigeCentroDeCustos = value; }
            public int? IdUnidadeDeNegocio { get => _IdUnidadeDeNegocio; set => _IdUnidadeDeNegocio = value; }
            public string NomeDaUnidadeDeNegocio { get => _NomeDaUnidadeDeNegocio; set => _NomeDaUnidadeDeNegocio = value; }
            public int? IdCentroDeCusto { get => _IdCentroDeCusto; set => _IdCentroDeCusto = value; }
            public string NomeDoCentroDeCusto { get => _NomeDoCentroDeCusto; set => _NomeDoCentroDeCusto = value; }

            /// <summary>
            /// Validates in two stages. A missing id, an unknown account or a non-analytic account
            /// each throw at once with a single message. The business-unit and cost-center rules
            /// are then all evaluated and reported together in one exception. These rules come from
            /// the registered account's flags, not from this object's ExigeUnidadeDeNegocio and
            /// ExigeCentroDeCustos.
            /// </summary>
            public void Valida(IEnumerable<ContaContabilDTO> contasContabeis)
            {
                var mensagem = new StringBuilder();

                if (IdConta == 0)
                    throw new Exception($"Conta para {Referencia} não informada!");

                // An empty contasContabeis fails here, which keeps Max below from throwing on an
                // empty sequence.
                var conta = contasContabeis.Where(c => c.Id == IdConta).FirstOrDefault();
                if (conta == null)
                    throw new Exception($"A conta informada para {Referencia} não consta no cadastro!");

                // An account counts as analytic only when its Grau equals the highest Grau in the
                // whole list. For example, with levels 1 to 4 present, an account at level 3 is
                // rejected.
                var hierarquiaMax = contasContabeis.Select(c => c.Grau).Max();
                if (conta.Grau < hierarquiaMax)
                    throw new Exception($"A conta informada para {Referencia} não é analítica!");

                // A business unit is demanded only when the account does not also require a cost
                // center. A null or 0 id counts as missing, while the "unnecessary" checks look
                // only at ids above 0.
                if (conta.ExigeUnidadeDeNegocios && !conta.ExigeCentroDeCustos && (!IdUnidadeDeNegocio.HasValue || IdUnidadeDeNegocio.Value == 0))
                    mensagem.AppendLine($"Unidade de negócio para {Referencia} não informada!");
                if (!conta.ExigeUnidadeDeNegocios && IdUnidadeDeNegocio.HasValue && IdUnidadeDeNegocio.Value > 0)
                    mensagem.AppendLine($"Unidade de negócio desnecessária para {Referencia}!");
                if (conta.ExigeCentroDeCustos && (!IdCentroDeCusto.HasValue || IdCentroDeCusto.Value == 0))
                    mensagem.AppendLine($"Centro de custos para {Referencia} não informado!");
                if (!conta.ExigeCentroDeCustos && IdCentroDeCusto.HasValue && IdCentroDeCusto.Value > 0)
                    mensagem.AppendLine($"Centro de custos desnecessário para {Referencia}!");

                // Messages are joined with line breaks, one per failed rule. For example, an
                // account that requires only a cost center, given no cost center and business unit
                // 5, yields two lines.
                if (mensagem.Length > 0)
                    throw new Exception(mensagem.ToString());
            }
        }

        /// <summary>
        /// Beneficiary to be notified, identified by supplier id, holding the email on record and
        /// the possibly edited one.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Favorecido
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int _IdFornecedor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _Nome;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _Cnpj;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _Cpf;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _EmailOriginal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _Email;

            public int IdFornecedor { get => _IdFornecedor; set => _IdFornecedor = value; }
            public string Nome { get => _Nome; set => _Nome = value; }
            public string Cnpj { get => _Cnpj; set => _Cnpj = value; }
            public string Cpf { get => _Cpf; set => _Cpf = value; }
            public string EmailOriginal { get => _EmailOriginal; set => _EmailOriginal = value; }
            public string Email { get => _Email; set => _Email = value; }

            /// <summary>
            /// Equality and hashing use only IdFornecedor, so Distinct, Contains or a HashSet treat
            /// two entries for the same supplier as one even when their names or emails differ.
            /// </summary>
            public override bool Equals(object obj)
            {
                var favorecido = obj as Favorecido;
                return favorecido != null && favorecido.IdFornecedor == IdFornecedor;
            }

            public override int GetHashCode()
            {
                return IdFornecedor.GetHashCode();
            }

            public void Valida()
            {
                var mensagem = new StringBuilder();

                // The checks form an else-if chain, so at most one message is produced.
                // ValidadorDeEmail is reached only for a non-empty address of at most 255
                // characters.
                if (string.IsNullOrEmpty(Email))
                    mensagem.AppendLine($"Email do favorecido {Nome} não informado!");
                else if (Email.Length > 255)
                    mensagem.AppendLine($"Email do favorecido {Nome} maior que 255 caracteres!");
                else if (!ValidadorDeEmail.Valida(Email))
                    mensagem.AppendLine($"Email do favorecido {Nome} inválido!");

                if (mensagem.Length > 0)
                    throw new Exception(mensagem.ToString());
            }
        }
    }
}
