using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;


namespace DataTransfer.DTO
{
    /// <summary>
    /// Holds the herd movements of one record; the running balances on each Movimento are only
    /// correct after CalculaSaldos has run over the list in its current order.
    /// </summary>
    public class MovimentosDeRebanhoDTO : DTOBase
    {
        #region lista de movimentos
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Movimento> mly;
        /// <summary>
        /// The setter compares list references, so changing the contents in place raises no
        /// notification. Only assigning another list does.
        /// </summary>
        public List<Movimento> Movimentos
        {
            get { return mly; }
            set
            {
                if (object.Equals(mly, value))
                    return;

                mly = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Movimentos);
            }
        }
        #endregion

        /// <summary>
        /// Carries head count, weight and value from one movement to the next, starting from zero,
        /// so each balance depends on the list order. Example: in 10, then out 3, then in 5 gives
        /// balances 10, 7, 12. An empty list changes nothing; a null list throws.
        /// </summary>
        public void CalculaSaldos()
        {
            var n = 0;
            var somaPeso = default(Decimal);
            var somaValor = default(Decimal);
            foreach (var mr in Movimentos)
            {
                mr.CalculaSaldos(n, somaPeso, somaValor);
                n = mr.NumeroDeAnimaisSaldo;
                somaPeso = mr.PesoSaldo;
                somaValor = mr.ValorSaldo;
            }
        }

        /// <summary>
        /// Sorting must happen before the balances are recomputed, because each balance is built
        /// from the movements that come before it in the list.
        /// </summary>
        public void AdicionaMovimento(Movimento movimento)
        {
            Movimentos.Add(movimento);
            Reordena();
            CalculaSaldos();
        }

        /// <summary>
        /// Removing items keeps the remaining ones in date order, so no sort is needed before
        /// recomputing. Items not found are skipped by List.Remove. Passing the Movimentos list
        /// itself throws, because it is changed while being enumerated.
        /// </summary>
        public void ExcluiMovimentos(IEnumerable<Movimento> movimentos)
        {
            foreach (var mr in movimentos)
            {
                Movimentos.Remove(mr);
            }
            CalculaSaldos();
        }

        /// <summary>
        /// OrderBy is a stable sort, so movements on the same date keep their relative order and
        /// their balances stay reproducible. A new list instance is assigned, which raises the
        /// Movimentos notification; code still holding the old list will not see later additions.
        /// </summary>
        public void Reordena()
        {
            Movimentos = Movimentos.OrderBy(m => m.Data).ToList();
            CalculaSaldos();
        }

        /// <summary>
        /// Serialized item of the list. Every member omits its default, so a zero balance, a null
        /// count or DateTime.MinValue is not sent and the receiver sees the default.
        /// </summary>
        [DataContractAttribute(Name = NomesSerializados.DC196, Namespace = NomesSerializados.vazio)]
        public class Movimento : DTOBase
        {
            #region data do movimento
            DateTime data;
            /// <summary>
            /// Members use short serialized names from NomesSerializados, so renaming a property does not change
            /// the wire format, but changing a name in NomesSerializados does.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.B, EmitDefaultValue = false)]
            public DateTime Data
            {
                get
                {
                    return data;
                }
                set
                {
                    if (DateTime.Equals(data, value))
                        return;

                    // The kind is relabelled, not converted: a local 10:00 is stored as 10:00 UTC.
                    // The equality check runs on the incoming value and compares ticks only, so
                    // the same ticks with a different kind return early.
                    data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Data);
                }
            }
            #endregion

            #region id do movimento
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int mlz;
            [DataMemberAttribute(Name = NomesSerializados.A, EmitDefaultValue = false)]
            public int IdMovimento
            {
                get { return mlz; }
                set
                {
                    if (mlz == value)
                        return;

                    mlz = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdMovimento);
                }
            }
            #endregion

            #region id do local
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int mma;
            [DataMemberAttribute(Name = NomesSerializados.C, EmitDefaultValue = false)]
            public int IdLocal
            {
                get { return mma; }
                set
                {
                    if (mma == value)
                        return;

                    mma = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdLocal);
                }
            }
            #endregion

            #region id da empresa da gta
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? mmb;
            [DataMemberAttribute(Name = NomesSerializados.D, EmitDefaultValue = false)]
            public int? IdEmpresaGTA
            {
                get { return mmb; }
                set
                {
                    if ((mmb == value))
                        return;

                    mmb = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdEmpresaGTA);
                }
            }
            #endregion

            #region id do tipo de movimento
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int mmc;
            [DataMemberAttribute(Name = NomesSerializados.E, EmitDefaultValue = false)]
            public int IdTipoDeMovimento
            {
                get { return mmc; }
                set
                {
                    if (mmc == value)
                        return;

                    mmc = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdTipoDeMovimento);
                }
            }
            #endregion

            #region natureza da operação
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mmd;
            [DataMemberAttribute(Name = NomesSerializados.F, EmitDefaultValue = false)]
            public string Natureza
            {
                get { return mmd; }
                set
                {
                    if (string.Equals(mmd, value, StringComparison.Ordinal))
                        return;

                    mmd = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Natureza);
                }
            }
            #endregion

            #region id da transferência
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? mme;
            [DataMemberAttribute(Name = NomesSerializados.G, EmitDefaultValue = false)]
            public int? IdTransferencia
            {
                get { return mme; }
                set
                {
                    if ((mme == value))
                        return;

                    mme = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdTransferencia);
                }
            }
            #endregion

            #region número da GTA
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mmf;
            [DataMemberAttribute(Name = NomesSerializados.H, EmitDefaultValue = false)]
            public string NumeroDaGTA
            {
                get { return mmf; }
                set
                {
                    if (string.Equals(mmf, value, StringComparison.Ordinal))
                        return;

                    mmf = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDaGTA);
                }
            }
            #endregion

            #region nome da empresa da GTA
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mmg;
            [DataMemberAttribute(Name = NomesSerializados.I, EmitDefaultValue = false)]
            public string NomeDaEmpresaGTA
            {
                get { return mmg; }
                set
                {
                    if (string.Equals(mmg, value, StringComparison.Ordinal))
                        return;

                    mmg = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresaGTA);
                }
            }
            #endregion

            #region número do documento
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mmh;
            [DataMemberAttribute(Name = NomesSerializados.J, EmitDefaultValue = false)]
            public string NumeroDocumento
            {
                get { return mmh; }
                set
                {
                    if (string.Equals(mmh, value, StringComparison.Ordinal))
                        return;

                    mmh = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDocumento);
                }
            }
            #endregion

            #region nome do local
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mmi;
            [DataMemberAttribute(Name = NomesSerializados.K, EmitDefaultValue = false)]
            public string NomeDoLocal
            {
                get { return mmi; }
                set
                {
                    if (string.Equals(mmi, value, StringComparison.Ordinal))
                        return;

                    mmi = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoLocal);
                }
            }
            #endregion

            #region número de animais de entrada
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? mmj;
            [DataMemberAttribute(Name = NomesSerializados.L, EmitDefaultValue = false)]
            public int? NumeroDeAnimaisEntrada
            {
                get { return mmj; }
                set
                {
                    if ((mmj == value))
                        return;

                    mmj = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeAnimaisEntrada);
                }
            }
            #endregion

            #region número de animais de saida
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? mmk;
            [DataMemberAttribute(Name = NomesSerializados.M, EmitDefaultValue = false)]
            public int? NumeroDeAnimaisSaida
            {
                get { return mmk; }
                set
                {
                    if ((mmk == value))
                        return;

                    mmk = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeAnimaisSaida);
                }
            }
            #endregion

            #region número de animais de saldo
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int mml;
            /// <summary>
            /// Derived by CalculaSaldos; setting it directly is overwritten on the next recompute.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.N, EmitDefaultValue = false)]
            public int NumeroDeAnimaisSaldo
            {
                get { return mml; }
                set
                {
                    if (mml == value)
                        return;

                    mml = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeAnimaisSaldo);
                }
            }
            #endregion

            #region peso de entrada
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? mmm;
            [DataMemberAttribute(Name = NomesSerializados.O, EmitDefaultValue = false)]
            public decimal? PesoEntrada
            {
                get { return mmm; }
                set
                {
                    if ((mmm == value))
                        return;

                    mmm = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.PesoEntrada);
                }
            }
            #endregion

            #region peso de saida
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? mmn;
            [DataMemberAttribute(Name = NomesSerializados.P, EmitDefaultValue = false)]
            public decimal? PesoSaida
            {
                get { return mmn; }
                set
                {
                    if ((mmn == value))
                        return;

                    mmn = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.PesoSaida);
                }
            }
            #endregion

            #region peso de saldo
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal mmo;
            /// <summary>
            /// Derived by CalculaSaldos from PesoEntrada and PesoSaida.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.Q, EmitDefaultValue = false)]
            public decimal PesoSaldo
            {
                get { return mmo; }
                set
                {
                    if (decimal.Equals(mmo, value))
                        return;

                    mmo = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.PesoSaldo);
                }
            }
            #endregion

            #region valor de entrada
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? mmp;
            [DataMemberAttribute(Name = NomesSerializados.R, EmitDefaultValue = false)]
            public decimal? ValorEntrada
            {
                get { return mmp; }
                set
                {
                    if ((mmp == value))
                        return;

                    mmp = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEntrada);
                }
            }
            #endregion

            #region valor de saida
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? mmq;
            [DataMemberAttribute(Name = NomesSerializados.S, EmitDefaultValue = false)]
            public decimal? ValorSaida
            {
                get { return mmq; }
                set
                {
                    if ((mmq == value))
                        return;

                    mmq = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorSaida);
                }
            }
            #endregion

            #region valor de saldo
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal mmr;
            /// <summary>
            /// Derived by CalculaSaldos from ValorEntrada and ValorSaida.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.T, EmitDefaultValue = false)]
            public decimal ValorSaldo
            {
                get { return mmr; }
                set
                {
                    if (decimal.Equals(mmr, value))
                        return;

                    mmr = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorSaldo);
                }
            }
            #endregion

            #region indica se houve pesagem ou vacinação
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? mms;
            [DataMemberAttribute(Name = NomesSerializados.U, EmitDefaultValue = false)]
            public int? IdPesagemVacinacao
            {
                get { return mms; }
                set
                {
                    if ((mms == value))
                        return;

                    mms = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdPesagemVacinacao);
                }
            }
            #endregion

            #region lista of notas
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            List<NotaFiscalVinculada> mmt;
            [DataMemberAttribute(Name = NomesSerializados.V, EmitDefaultValue = false)]
            public List<NotaFiscalVinculada> NotasDeFornecedores
            {
                get { return mmt; }
                set
                {
                    if (object.Equals(mmt, value))
                        return;

                    mmt = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NotasDeFornecedores);
                }
            }
            #endregion

            #region lista of notas
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            List<NotaFiscalVinculada> mmu;
            [DataMemberAttribute(Name = NomesSerializados.W, EmitDefaultValue = false)]
            public List<NotaFiscalVinculada> NotasDeSaida
            {
                get { return mmu; }
                set
                {
                    if (object.Equals(mmu, value))
                        return;

                    mmu = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NotasDeSaida);
                }
            }
            #endregion
            /// <summary>
            /// Null entries and exits count as zero. Example: previous count 50, entry 10, exit
            /// null gives 60; previous weight 1200.5 with an exit of 300 gives 900.5. Nothing stops
            /// a balance from going below zero.
            /// </summary>
            public void CalculaSaldos(Int32 numeroDeAnimaisSaldo, decimal pesoSaldo, decimal valorSaldo)
            {
                NumeroDeAnimaisSaldo = numeroDeAnimaisSaldo + NumeroDeAnimaisEntrada.GetValueOrDefault() - NumeroDeAnimaisSaida.GetValueOrDefault();
                PesoSaldo = pesoSaldo + PesoEntrada.GetValueOrDefault() - PesoSaida.GetValueOrDefault();
                ValorSaldo = valorSaldo + ValorEntrada.GetValueOrDefault() - ValorSaida.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Only the note number and the client or supplier name cross the wire; the ignored members
        /// arrive with their defaults and must be filled in by the receiving side.
        /// </summary>
        [DataContractAttribute(Name = NomesSerializados.DC196a, Namespace = NomesSerializados.vazio)]
        public class NotaFiscalVinculada
        {
            #region número da nota fiscal
            [DataMemberAttribute(Name = NomesSerializados.A, EmitDefaultValue = false)]
            public string NumeroDaNota { get; set; }
            #endregion

            #region nome do cliente/fornecedor
            [DataMemberAttribute(Name = NomesSerializados.B, EmitDefaultValue = false)]
            public string NomeDoClienteFornecedor { get; set; }
            #endregion

            #region Id do movimento
            [IgnoreDataMember()]
            public int IdMovimento { get; set; }
            #endregion

            #region id da empresa
            [IgnoreDataMember()]
            public int IdEmpresa { get; set; }
            #endregion

            #region id do local
            [IgnoreDataMember()]
            public int IdLocal { get; set; }
            #endregion

            #region data do movimento
            [IgnoreDataMember()]
            public DateTime Data { get; set; }
            #endregion

            #region id da empresa da gta
            [IgnoreDataMember()]
            public int? IdEmpresaGTA { get; set; }
            #endregion
        }
    }
}
