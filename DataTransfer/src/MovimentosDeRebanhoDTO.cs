/*
 * Keeps a list of herd movements with running balances of head count, weight and value. Each
 * Movimento holds its own entries and exits and three balance fields that only it writes, via its
 * CalculaSaldos. The outer CalculaSaldos walks the list in order and feeds each item the balances
 * left by the item before it. AdicionaMovimento and Reordena sort by Data before that walk, and
 * ExcluiMovimentos walks after removing, so every public change to the list ends with fresh
 * balances. Each movement can also carry lists of linked invoices, serialized under short contract
 * names.
 */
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
        /// <summary>
        /// Hidden from the debugger so only the Movimentos property shows when inspecting an
        /// instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Movimento> movimentos;
        /// <summary>
        /// The setter compares list references, so changing the contents in place raises no
        /// notification. Only assigning another list does.
        /// </summary>
        public List<Movimento> Movimentos
        {
            // Returns the live list, so callers that Add or Remove through it directly leave every
            // balance stale until CalculaSaldos or Reordena runs.
            get { return movimentos; }
            set
            {
                // object.Equals treats two nulls as equal, so setting null over null, or the same
                // list again, returns without notifying.
                if (object.Equals(movimentos, value))
                    return;

                movimentos = value;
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
            // Starting at zero means the first movement's balance is just its own entries minus
            // its exits, for example entry 10 gives 10.
            var n = 0;
            var somaPeso = default(Decimal);
            var somaValor = default(Decimal);
            // Enumerates through the property, so a null element makes the call below throw a
            // NullReferenceException.
            foreach (var mr in Movimentos)
            {
                // The item computes and stores its own three balances from the running totals
                // passed in.
                mr.CalculaSaldos(n, somaPeso, somaValor);
                // Reads back what the item just stored, so the next item builds on it: after in
                // 10, the next call receives 10 and an out 3 leaves 7.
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
            // Add puts the new movement at the end and throws if Movimentos is null.
            Movimentos.Add(movimento);
            // Sorting moves the new item to its date position; since the sort is stable, an item
            // dated the same as existing ones lands after them.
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
            // A null argument throws here; List.Remove takes out only the first match for each
            // item passed.
            foreach (var mr in movimentos)
            {
                Movimentos.Remove(mr);
            }
            // Recomputed once after all removals, since every balance after a removed item was
            // built including it.
            CalculaSaldos();
        }

        /// <summary>
        /// OrderBy is a stable sort, so movements on the same date keep their relative order and
        /// their balances stay reproducible. A new list instance is assigned, which raises the
        /// Movimentos notification; code still holding the old list will not see later additions.
        /// </summary>
        public void Reordena()
        {
            // OrderBy throws ArgumentNullException when Movimentos is null. Example: dates day 5,
            // day 2 (first), day 2 (second) become day 2 (first), day 2 (second), day 5.
            Movimentos = Movimentos.OrderBy(m => m.Data).ToList();
            // Positions changed, so every balance is rebuilt from the new order.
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
            /// <summary>
            /// Starts as DateTime.MinValue with an unspecified kind; the Utc kind only appears
            /// after a value other than MinValue is set.
            /// </summary>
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
                    // Setting DateTime.MinValue on a fresh instance returns here, so the kind
                    // stays unspecified.
                    if (DateTime.Equals(data, value))
                        return;

                    // The kind is relabelled, not converted: a local 10:00 is stored as 10:00 UTC.
                    // The equality check runs on the incoming value and compares ticks only, so
                    // the same ticks with a different kind return early.
                    data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    // Raised after the field is stored, so handlers reading Data see the new
                    // value.
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Data);
                }
            }
            #endregion

            #region id do movimento
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idMovimento;
            /// <summary>
            /// Zero is the default, so a movement with IdMovimento 0 is serialized without this
            /// member and read back as 0.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.A, EmitDefaultValue = false)]
            public int IdMovimento
            {
                get { return idMovimento; }
                set
                {
                    // A plain value compare; only a different number stores and notifies.
                    if (idMovimento == value)
                        return;

                    idMovimento = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdMovimento);
                }
            }
            #endregion

            #region id do local
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idLocal;
            [DataMemberAttribute(Name = NomesSerializados.C, EmitDefaultValue = false)]
            public int IdLocal
            {
                get { return idLocal; }
                set
                {
                    if (idLocal == value)
                        return;

                    idLocal = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdLocal);
                }
            }
            #endregion

            #region id da empresa da gta
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idEmpresaGTA;
            /// <summary>
            /// Nullable, so the default omitted from the wire is null; a value of 0 is not the
            /// default and is emitted.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.D, EmitDefaultValue = false)]
            public int? IdEmpresaGTA
            {
                get { return idEmpresaGTA; }
                set
                {
                    // Lifted equality: null equals null, but null against 0 differs, so going from
                    // null to 0 notifies.
                    if ((idEmpresaGTA == value))
                        return;

                    idEmpresaGTA = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdEmpresaGTA);
                }
            }
            #endregion

            #region id do tipo de movimento
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idTipoDeMovimento;
            /// <summary>
            /// Balances do not use this id; direction comes only from which entry and exit fields
            /// hold values.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.E, EmitDefaultValue = false)]
            public int IdTipoDeMovimento
            {
                get { return idTipoDeMovimento; }
                set
                {
                    if (idTipoDeMovimento == value)
                        return;

                    idTipoDeMovimento = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdTipoDeMovimento);
                }
            }
            #endregion

            #region natureza da operação
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string natureza;
            [DataMemberAttribute(Name = NomesSerializados.F, EmitDefaultValue = false)]
            public string Natureza
            {
                get { return natureza; }
                set
                {
                    // Ordinal and case-sensitive: "Venda" to "venda" notifies, and null to empty
                    // string also notifies because they differ.
                    if (string.Equals(natureza, value, StringComparison.Ordinal))
                        return;

                    natureza = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Natureza);
                }
            }
            #endregion

            #region id da transferência
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idTransferencia;
            [DataMemberAttribute(Name = NomesSerializados.G, EmitDefaultValue = false)]
            public int? IdTransferencia
            {
                get { return idTransferencia; }
                set
                {
                    if ((idTransferencia == value))
                        return;

                    idTransferencia = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdTransferencia);
                }
            }
            #endregion

            #region número da GTA
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string numeroDaGTA;
            /// <summary>
            /// Only null is omitted; an empty string is not the default and is still serialized.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.H, EmitDefaultValue = false)]
            public string NumeroDaGTA
            {
                get { return numeroDaGTA; }
                set
                {
                    if (string.Equals(numeroDaGTA, value, StringComparison.Ordinal))
                        return;

                    numeroDaGTA = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDaGTA);
                }
            }
            #endregion

            #region nome da empresa da GTA
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDaEmpresaGTA;
            [DataMemberAttribute(Name = NomesSerializados.I, EmitDefaultValue = false)]
            public string NomeDaEmpresaGTA
            {
                get { return nomeDaEmpresaGTA; }
                set
                {
                    if (string.Equals(nomeDaEmpresaGTA, value, StringComparison.Ordinal))
                        return;

                    nomeDaEmpresaGTA = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresaGTA);
                }
            }
            #endregion

            #region número do documento
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string numeroDocumento;
            [DataMemberAttribute(Name = NomesSerializados.J, EmitDefaultValue = false)]
            public string NumeroDocumento
            {
                get { return numeroDocumento; }
                set
                {
                    if (string.Equals(numeroDocumento, value, StringComparison.Ordinal))
                        return;

                    numeroDocumento = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDocumento);
                }
            }
            #endregion

            #region nome do local
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoLocal;
            [DataMemberAttribute(Name = NomesSerializados.K, EmitDefaultValue = false)]
            public string NomeDoLocal
            {
                get { return nomeDoLocal; }
                set
                {
                    if (string.Equals(nomeDoLocal, value, StringComparison.Ordinal))
                        return;

                    nomeDoLocal = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoLocal);
                }
            }
            #endregion

            #region número de animais de entrada
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? numeroDeAnimaisEntrada;
            /// <summary>
            /// Omitted only when null; an explicit 0 entry is sent, though both add nothing to the
            /// count balance.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.L, EmitDefaultValue = false)]
            public int? NumeroDeAnimaisEntrada
            {
                get { return numeroDeAnimaisEntrada; }
                set
                {
                    // Changing from null to 0 notifies even though the balance it yields is the
                    // same.
                    if ((numeroDeAnimaisEntrada == value))
                        return;

                    numeroDeAnimaisEntrada = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeAnimaisEntrada);
                }
            }
            #endregion

            #region número de animais de saida
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? numeroDeAnimaisSaida;
            [DataMemberAttribute(Name = NomesSerializados.M, EmitDefaultValue = false)]
            public int? NumeroDeAnimaisSaida
            {
                get { return numeroDeAnimaisSaida; }
                set
                {
                    if ((numeroDeAnimaisSaida == value))
                        return;

                    numeroDeAnimaisSaida = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeAnimaisSaida);
                }
            }
            #endregion

            #region número de animais de saldo
            /// <summary>
            /// Not nullable, so a zero balance is omitted and the receiver gets 0, the same value.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int numeroDeAnimaisSaldo;
            /// <summary>
            /// Derived by CalculaSaldos; setting it directly is overwritten on the next recompute.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.N, EmitDefaultValue = false)]
            public int NumeroDeAnimaisSaldo
            {
                get { return numeroDeAnimaisSaldo; }
                set
                {
                    if (numeroDeAnimaisSaldo == value)
                        return;

                    // Written by Movimento.CalculaSaldos through this setter, so a recompute that
                    // gives the same count raises nothing.
                    numeroDeAnimaisSaldo = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeAnimaisSaldo);
                }
            }
            #endregion

            #region peso de entrada
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? pesoEntrada;
            /// <summary>
            /// Weight changes feed PesoSaldo only when CalculaSaldos runs again; setting this alone
            /// leaves the balance as it was.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.O, EmitDefaultValue = false)]
            public decimal? PesoEntrada
            {
                get { return pesoEntrada; }
                set
                {
                    // Decimal comparison is numeric, so 10.0 to 10.00 counts as equal and the
                    // stored scale stays the old one.
                    if ((pesoEntrada == value))
                        return;

                    pesoEntrada = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.PesoEntrada);
                }
            }
            #endregion

            #region peso de saida
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? pesoSaida;
            [DataMemberAttribute(Name = NomesSerializados.P, EmitDefaultValue = false)]
            public decimal? PesoSaida
            {
                get { return pesoSaida; }
                set
                {
                    if ((pesoSaida == value))
                        return;

                    pesoSaida = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.PesoSaida);
                }
            }
            #endregion

            #region peso de saldo
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal pesoSaldo;
            /// <summary>
            /// Derived by CalculaSaldos from PesoEntrada and PesoSaida.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.Q, EmitDefaultValue = false)]
            public decimal PesoSaldo
            {
                get { return pesoSaldo; }
                set
                {
                    // Numeric equality: a recompute giving 900.50 over a stored 900.5 returns here
                    // and keeps the stored 900.5.
                    if (decimal.Equals(pesoSaldo, value))
                        return;

                    pesoSaldo = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.PesoSaldo);
                }
            }
            #endregion

            #region valor de entrada
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? valorEntrada;
            /// <summary>
            /// Value entries follow the same rule as weight: null and 0 both add nothing, but only
            /// null is omitted when serialized.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.R, EmitDefaultValue = false)]
            public decimal? ValorEntrada
            {
                get { return valorEntrada; }
                set
                {
                    if ((valorEntrada == value))
                        return;

                    valorEntrada = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEntrada);
                }
            }
            #endregion

            #region valor de saida
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? valorSaida;
            [DataMemberAttribute(Name = NomesSerializados.S, EmitDefaultValue = false)]
            public decimal? ValorSaida
            {
                get { return valorSaida; }
                set
                {
                    // Null to 0 notifies; 0 to 0.00 does not, since the lifted decimal compare is
                    // numeric.
                    if ((valorSaida == value))
                        return;

                    valorSaida = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorSaida);
                }
            }
            #endregion

            #region valor de saldo
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal valorSaldo;
            /// <summary>
            /// Derived by CalculaSaldos from ValorEntrada and ValorSaida.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.T, EmitDefaultValue = false)]
            public decimal ValorSaldo
            {
                get { return valorSaldo; }
                set
                {
                    if (decimal.Equals(valorSaldo, value))
                        return;

                    valorSaldo = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorSaldo);
                }
            }
            #endregion

            #region indica se houve pesagem ou vacinação
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idPesagemVacinacao;
            /// <summary>
            /// Nullable, so a movement with no value here is sent without the member and arrives as
            /// null.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.U, EmitDefaultValue = false)]
            public int? IdPesagemVacinacao
            {
                get { return idPesagemVacinacao; }
                set
                {
                    if ((idPesagemVacinacao == value))
                        return;

                    idPesagemVacinacao = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.IdPesagemVacinacao);
                }
            }
            #endregion

            #region lista of notas
            /// <summary>
            /// Nothing here creates this list, so it may be null; readers must check before
            /// enumerating.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            List<NotaFiscalVinculada> notasDeFornecedores;
            [DataMemberAttribute(Name = NomesSerializados.V, EmitDefaultValue = false)]
            public List<NotaFiscalVinculada> NotasDeFornecedores
            {
                get { return notasDeFornecedores; }
                set
                {
                    // A reference compare: a different list holding the same notes still notifies,
                    // while editing the current list in place does not.
                    if (object.Equals(notasDeFornecedores, value))
                        return;

                    notasDeFornecedores = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.NotasDeFornecedores);
                }
            }
            #endregion

            #region lista of notas
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            List<NotaFiscalVinculada> notasDeSaida;
            /// <summary>
            /// Same rules as NotasDeFornecedores: may be null, and in-place edits raise no
            /// notification.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.W, EmitDefaultValue = false)]
            public List<NotaFiscalVinculada> NotasDeSaida
            {
                get { return notasDeSaida; }
                set
                {
                    if (object.Equals(notasDeSaida, value))
                        return;

                    notasDeSaida = value;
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
                // Example: previous 60, entry null, exit 15 gives 45; the setter raises a
                // notification only if 45 differs from what was stored.
                NumeroDeAnimaisSaldo = numeroDeAnimaisSaldo + NumeroDeAnimaisEntrada.GetValueOrDefault() - NumeroDeAnimaisSaida.GetValueOrDefault();
                // Decimal arithmetic throws OverflowException on overflow instead of wrapping,
                // which would stop the outer walk partway with earlier items already updated.
                PesoSaldo = pesoSaldo + PesoEntrada.GetValueOrDefault() - PesoSaida.GetValueOrDefault();
                // Set last, after count and weight, so a handler on ValorSaldo sees the other two
                // balances already current.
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
            /// <summary>
            /// Plain auto-properties with no base class here, so changes to a note raise no
            /// notifications.
            /// </summary>
            [DataMemberAttribute(Name = NomesSerializados.A, EmitDefaultValue = false)]
            public string NumeroDaNota { get; set; }
            #endregion

            #region nome do cliente/fornecedor
            [DataMemberAttribute(Name = NomesSerializados.B, EmitDefaultValue = false)]
            public string NomeDoClienteFornecedor { get; set; }
            #endregion

            #region Id do movimento
            /// <summary>
            /// Kept only in memory; after deserialization it is 0 and does not link back to the
            /// owning Movimento on its own.
            /// </summary>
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
            /// <summary>
            /// Unlike Movimento.Data, this auto-property keeps whatever kind it is given and never
            /// relabels it as Utc.
            /// </summary>
            [IgnoreDataMember()]
            public DateTime Data { get; set; }
            #endregion

            #region id da empresa da gta
            /// <summary>
            /// After deserialization this is null, while the ignored int members above are 0.
            /// </summary>
            [IgnoreDataMember()]
            public int? IdEmpresaGTA { get; set; }
            #endregion
        }
    }
}
