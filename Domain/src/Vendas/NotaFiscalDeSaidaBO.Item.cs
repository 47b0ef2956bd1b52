/*
 * Keeps the data of one outgoing invoice line as change-notifying properties: ids of linked
 * records, quantity and money amounts, tax codes, tax bases and rates. No setter in this file
 * computes one value from another. Members are linked only by which notifications a setter raises
 * and which cached record field it empties. Quantidade and IdUnidadeDeMedida both raise PesoEmKg.
 * Each of the five Nullable.Equals id setters raises the linked record's name before its own and
 * then empties that record's field. The remaining record, movement, delivery-confirmation and
 * accounting-code fields are declared here but no member in this file reads or assigns them.
 */
using System;
using Domain.Estoques;
using System.Diagnostics;
using Domain.ContabilidadeGerencial;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO
    {
        public partial class Item : BasicBO
        {
            /// <summary>
            /// One line of an outgoing invoice. Every setter returns early when the new value
            /// equals the stored one. Otherwise it stores the value and raises a notification named
            /// from PropertyNames. The id setters of linked records also drop the record
            /// cached for the old id.
            /// </summary>
            int _idNota;
            /// <summary>
            /// IdNota is a plain int, so a new item starts at 0 and has no null state. Its setter
            /// raises only IdNota and empties no cached field, so _notaFiscalDeSaidaBO is left as
            /// it was.
            /// </summary>
            public int IdNota
            {
                get { return _idNota; }
                set
                {
                    // On a fresh item, assigning 0 returns here without any notification, because
                    // the field already defaults to 0. The same holds for every decimal property
                    // below.
                    if (_idNota == value)
                        return;
                    _idNota = value;
                    NotifyPropertyChanged(PropertyNames.IdNota);
                }
            }

            int? _idItem;
            public int? IdItem
            {
                get { return _idItem; }
                set
                {
                    // Nullable.Equals counts two nulls as equal and a null against any number as
                    // different. Going from null to 5, or from 5 to null, passes this check;
                    // assigning null to a fresh item raises nothing.
                    if (Nullable.Equals(_idItem, value))
                        return;
                    _idItem = value;
                    // ItemDeEstoque is raised before IdItem, and _itemDeEstoque is emptied only
                    // after both. While those handlers run, the field still holds whatever was
                    // stored for the previous id.
                    NotifyPropertyChanged(PropertyNames.ItemDeEstoque);
					NotifyPropertyChanged(PropertyNames.IdItem);
                    _itemDeEstoque = null;
                }
            }

            int? _idLote;
            public int? IdLote
            {
                get { return _idLote; }
                set
                {
                    // Same order as IdItem: Lote is announced first, then IdLote, and _lote is
                    // emptied only after both notifications.
                    if (Nullable.Equals(_idLote, value))
                        return;
                    _idLote = value;
                    NotifyPropertyChanged(PropertyNames.Lote);
					NotifyPropertyChanged(PropertyNames.IdLote);
                    _lote = null;
                }
            }

            /// <summary>
            /// IdUnidadeDeMedida raises three notifications, PesoEmKg among them. Quantidade also
            /// raises PesoEmKg, so a listener bound to it is refreshed when either the unit or the
            /// quantity changes, and by no other setter in this file.
            /// </summary>
            int? _idUnidadeDeMedida;
            public int? IdUnidadeDeMedida
            {
                get { return _idUnidadeDeMedida; }
                set
                {
                    if (Nullable.Equals(_idUnidadeDeMedida, value))
                        return;
                    _idUnidadeDeMedida = value;
                    NotifyPropertyChanged(PropertyNames.UnidadeDeMedida);
                    NotifyPropertyChanged(PropertyNames.PesoEmKg);
					NotifyPropertyChanged(PropertyNames.IdUnidadeDeMedida);
                    // _unidadeDeMedida is emptied only after UnidadeDeMedida, PesoEmKg and
                    // IdUnidadeDeMedida have been raised, in that order.
                    _unidadeDeMedida = null;
                }
            }

            int? _idLocalDeArmazenagem;
            public int? IdLocalDeArmazenagem
            {
                get { return _idLocalDeArmazenagem; }
                set
                {
                    if (Nullable.Equals(_idLocalDeArmazenagem, value))
                        return;
                    // Stored before the notifications, so handlers of LocalDeArmazenagem already
                    // read the new id while _localDeArmazenagem still holds the old record.
                    _idLocalDeArmazenagem = value;
                    NotifyPropertyChanged(PropertyNames.LocalDeArmazenagem);
					NotifyPropertyChanged(PropertyNames.IdLocalDeArmazenagem);
                    _localDeArmazenagem = null;
                }
            }

            int? _idContratoDeVendaDeGraos;
            public int? IdContratoDeVendaDeGraos
            {
                get { return _idContratoDeVendaDeGraos; }
                set
                {
                    if (Nullable.Equals(_idContratoDeVendaDeGraos, value))
                        return;
                    // As with the other linked ids, ContratoDeVendaDeGraos is raised first and
                    // _contratoDeVendaDeGraos is emptied last.
                    _idContratoDeVendaDeGraos = value;
                    NotifyPropertyChanged(PropertyNames.ContratoDeVendaDeGraos);
					NotifyPropertyChanged(PropertyNames.IdContratoDeVendaDeGraos);
                    _contratoDeVendaDeGraos = null;
                }
            }

            /// <summary>
            /// Quantidade raises PesoEmKg before its own name but nothing for ValorTotal or
            /// ValorLiquido. For example, changing it from 10 to 20 with ValorUnitario 5 leaves
            /// ValorTotal at whatever was last assigned.
            /// </summary>
            decimal _quantidade;
            public decimal Quantidade
            {
                get { return _quantidade; }
                set
                {
                    // Decimal equality compares numeric value and ignores scale. With 1.0m stored,
                    // assigning 1.00m returns here, so the field keeps scale one and no
                    // notification is raised.
                    if (_quantidade == value)
                        return;
                    _quantidade = value;
                    NotifyPropertyChanged(PropertyNames.PesoEmKg);
                    NotifyPropertyChanged(PropertyNames.Quantidade);
                }
            }

            /// <summary>
            /// ValorUnitario is stored as given, with no rounding, and changing it raises only its
            /// own name.
            /// </summary>
            decimal _valorUnitario;
            public decimal ValorUnitario
            {
                get { return _valorUnitario; }
                set
                {
                    if (_valorUnitario == value)
                        return;
                    _valorUnitario = value;
                    NotifyPropertyChanged(PropertyNames.ValorUnitario);
                }
            }

            /// <summary>
            /// ValorTotal is an independent stored amount; no setter here derives it, so it must be
            /// assigned explicitly to stay in line with quantity and unit price.
            /// </summary>
            decimal _valorTotal;
            public decimal ValorTotal
            {
                get { return _valorTotal; }
                set
                {
                    if (_valorTotal == value)
                        return;
                    _valorTotal = value;
                    NotifyPropertyChanged(PropertyNames.ValorTotal);
                }
            }

            /// <summary>
            /// The setters do no range check, so a negative ValorDesconto is stored and announced
            /// like any other value.
            /// </summary>
            decimal _valorDesconto;
            public decimal ValorDesconto
            {
                get { return _valorDesconto; }
                set
                {
                    if (_valorDesconto == value)
                        return;
                    _valorDesconto = value;
                    NotifyPropertyChanged(PropertyNames.ValorDesconto);
                }
            }

            /// <summary>
            /// ValorIcms through ValorCofinsSt each hold one tax amount with its own field and
            /// notification. None of them is tied here to the matching ValorBc or Aliquota property
            /// further down.
            /// </summary>
            decimal _valorIcms;
            public decimal ValorIcms
            {
                get { return _valorIcms; }
                set
                {
                    if (_valorIcms == value)
                        return;
                    _valorIcms = value;
                    NotifyPropertyChanged(PropertyNames.ValorIcms);
                }
            }

            decimal _valorIcmsSt;
            public decimal ValorIcmsSt
            {
                get { return _valorIcmsSt; }
                set
                {
                    if (_valorIcmsSt == value)
                        return;
                    _valorIcmsSt = value;
                    NotifyPropertyChanged(PropertyNames.ValorIcmsSt);
                }
            }

            /// <summary>
            /// ValorIcmsDesonerado is kept apart from ValorIcms; changing one raises nothing for
            /// the other.
            /// </summary>
            decimal _valorIcmsDesonerado;
            public decimal ValorIcmsDesonerado
            {
                get { return _valorIcmsDesonerado; }
                set
                {
                    if (_valorIcmsDesonerado == value)
                        return;
                    _valorIcmsDesonerado = value;
                    NotifyPropertyChanged(PropertyNames.ValorIcmsDesonerado);
                }
            }

            decimal _valorIpi;
            public decimal ValorIpi
            {
                get { return _valorIpi; }
                set
                {
                    if (_valorIpi == value)
                        return;
                    _valorIpi = value;
                    NotifyPropertyChanged(PropertyNames.ValorIpi);
                }
            }

            decimal _valorPis;
            public decimal ValorPis
            {
                get { return _valorPis; }
                set
                {
                    if (_valorPis == value)
                        return;
                    _valorPis = value;
                    NotifyPropertyChanged(PropertyNames.ValorPis);
                }
            }

            decimal _valorPisSt;
            public decimal ValorPisSt
            {
                get { return _valorPisSt; }
                set
                {
                    if (_valorPisSt == value)
                        return;
                    _valorPisSt = value;
                    NotifyPropertyChanged(PropertyNames.ValorPisSt);
                }
            }

            decimal _valorCofins;
            public decimal ValorCofins
            {
                get { return _valorCofins; }
                set
                {
                    if (_valorCofins == value)
                        return;
                    _valorCofins = value;
                    NotifyPropertyChanged(PropertyNames.ValorCofins);
                }
            }

            decimal _valorCofinsSt;
            public decimal ValorCofinsSt
            {
                get { return _valorCofinsSt; }
                set
                {
                    if (_valorCofinsSt == value)
                        return;
                    _valorCofinsSt = value;
                    NotifyPropertyChanged(PropertyNames.ValorCofinsSt);
                }
            }

            /// <summary>
            /// ValorFrete, ValorSeguro, ValorOutrasDespesas and ValorAcrescimosEDescontos are
            /// independent amounts. Decimal accepts negatives and no sign rule is applied.
            /// </summary>
            decimal _valorFrete;
            public decimal ValorFrete
            {
                get { return _valorFrete; }
                set
                {
                    if (_valorFrete == value)
                        return;
                    _valorFrete = value;
                    NotifyPropertyChanged(PropertyNames.ValorFrete);
                }
            }

            decimal _valorSeguro;
            public decimal ValorSeguro
            {
                get { return _valorSeguro; }
                set
                {
                    if (_valorSeguro == value)
                        return;
                    _valorSeguro = value;
                    NotifyPropertyChanged(PropertyNames.ValorSeguro);
                }
            }

            decimal _valorOutrasDespesas;
            public decimal ValorOutrasDespesas
            {
                get { return _valorOutrasDespesas; }
                set
                {
                    if (_valorOutrasDespesas == value)
                        return;
                    _valorOutrasDespesas = value;
                    NotifyPropertyChanged(PropertyNames.ValorOutrasDespesas);
                }
            }

            decimal _valorAcrescimosEDescontos;
            public decimal ValorAcrescimosEDescontos
            {
                get { return _valorAcrescimosEDescontos; }
                set
                {
                    if (_valorAcrescimosEDescontos == value)
                        return;
                    _valorAcrescimosEDescontos = value;
                    NotifyPropertyChanged(PropertyNames.ValorAcrescimosEDescontos);
                }
            }

            /// <summary>
            /// ValorLiquido is stored as assigned; changing any amount above raises nothing for it.
            /// </summary>
            decimal _valorLiquido;
            public decimal ValorLiquido
            {
                get { return _valorLiquido; }
                set
                {
                    if (_valorLiquido == value)
                        return;
                    _valorLiquido = value;
                    NotifyPropertyChanged(PropertyNames.ValorLiquido);
                }
            }

            /// <summary>
            /// Lifted == on int? gives the same result as Nullable.Equals: null == null is true and
            /// null == 5 is false. No cached record field exists for this id here, so only one
            /// notification is raised.
            /// </summary>
            int? _idContratoDeServicos;
            public int? IdContratoDeServicos
            {
                get { return _idContratoDeServicos; }
                set
                {
                    if (_idContratoDeServicos == value)
                        return;
                    _idContratoDeServicos = value;
                    NotifyPropertyChanged(PropertyNames.IdContratoDeServicos);
                }
            }

            int? _idRomaneio;
            public int? IdRomaneio
            {
                get { return _idRomaneio; }
                set
                {
                    // Same lifted comparison as IdContratoDeServicos; the id has no cached record
                    // field in this file.
                    if (_idRomaneio == value)
                        return;
                    _idRomaneio = value;
                    NotifyPropertyChanged(PropertyNames.IdRomaneio);
                }
            }

            /// <summary>
            /// CfopSaida stays null until assigned, and any int is accepted without a range check.
            /// </summary>
            int? _cfopSaida;
            public int? CfopSaida
            {
                get { return _cfopSaida; }
                set
                {
                    if (_cfopSaida == value)
                        return;
                    _cfopSaida = value;
                    NotifyPropertyChanged(PropertyNames.CfopSaida);
                }
            }

            string _especificacoes;
            public string Especificacoes
            {
                get { return _especificacoes; }
                set
                {
                    // Ordinal comparison is case-sensitive and culture-independent, so changing
                    // "abc" to "ABC" raises a notification. null and "" differ, so assigning ""
                    // over the initial null stores it and notifies.
                    if (string.Equals(_especificacoes, value, StringComparison.Ordinal))
                        return;
                    _especificacoes = value;
                    NotifyPropertyChanged(PropertyNames.Especificacoes);
                }
            }

            string _informacoesAdicionais;
            public string InformacoesAdicionais
            {
                get { return _informacoesAdicionais; }
                set
                {
                    // Same ordinal rule; whitespace-only changes, such as an added trailing space,
                    // count as new values and are announced.
                    if (string.Equals(_informacoesAdicionais, value, StringComparison.Ordinal))
                        return;
                    _informacoesAdicionais = value;
                    NotifyPropertyChanged(PropertyNames.InformacoesAdicionais);
                }
            }

            /// <summary>
            /// CstIcms, CstPis, CstCofins and Csosn are strings, so leading zeros are kept. Under
            /// the ordinal compare, "00" and "0" are different values.
            /// </summary>
            string _cstIcms;
            public string CstIcms
            {
                get { return _cstIcms; }
                set
                {
                    if (string.Equals(_cstIcms, value, StringComparison.Ordinal))
                        return;
                    _cstIcms = value;
                    NotifyPropertyChanged(PropertyNames.CstIcms);
                }
            }

            string _cstPis;
            public string CstPis
            {
                get { return _cstPis; }
                set
                {
                    if (string.Equals(_cstPis, value, StringComparison.Ordinal))
                        return;
                    _cstPis = value;
                    NotifyPropertyChanged(PropertyNames.CstPis);
                }
            }

            string _cstCofins;
            public string CstCofins
            {
                get { return _cstCofins; }
                set
                {
                    if (string.Equals(_cstCofins, value, StringComparison.Ordinal))
                        return;
                    _cstCofins = value;
                    NotifyPropertyChanged(PropertyNames.CstCofins);
                }
            }

            string _csosn;
            public string Csosn
            {
                get { return _csosn; }
                set
                {
                    if (string.Equals(_csosn, value, StringComparison.Ordinal))
                        return;
                    _csosn = value;
                    NotifyPropertyChanged(PropertyNames.Csosn);
                }
            }

            /// <summary>
            /// ModalidadeBcIcms and ModalidadeBcIcmsSt are also free strings, not checked here
            /// against any fixed set of codes.
            /// </summary>
            string _modalidadeBcIcms;
            public string ModalidadeBcIcms
            {
                get { return _modalidadeBcIcms; }
                set
                {
                    if (string.Equals(_modalidadeBcIcms, value, StringComparison.Ordinal))
                        return;
                    _modalidadeBcIcms = value;
                    NotifyPropertyChanged(PropertyNames.ModalidadeBcIcms);
                }
            }

            string _modalidadeBcIcmsSt;
            public string ModalidadeBcIcmsSt
            {
                get { return _modalidadeBcIcmsSt; }
                set
                {
                    if (string.Equals(_modalidadeBcIcmsSt, value, StringComparison.Ordinal))
                        return;
                    _modalidadeBcIcmsSt = value;
                    NotifyPropertyChanged(PropertyNames.ModalidadeBcIcmsSt);
                }
            }

            /// <summary>
            /// The ValorBc bases are stored independently. For example, setting ValorBcIcms to 100
            /// with AliquotaIcms 18 leaves ValorIcms at its last assigned value.
            /// </summary>
            decimal _valorBcIcms;
            public decimal ValorBcIcms
            {
                get { return _valorBcIcms; }
                set
                {
                    if (_valorBcIcms == value)
                        return;
                    _valorBcIcms = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcIcms);
                }
            }

            decimal _valorBcIcmsSt;
            public decimal ValorBcIcmsSt
            {
                get { return _valorBcIcmsSt; }
                set
                {
                    if (_valorBcIcmsSt == value)
                        return;
                    _valorBcIcmsSt = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcIcmsSt);
                }
            }

            decimal _valorBcIcmsDesonerado;
            public decimal ValorBcIcmsDesonerado
            {
                get { return _valorBcIcmsDesonerado; }
                set
                {
                    if (_valorBcIcmsDesonerado == value)
                        return;
                    _valorBcIcmsDesonerado = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcIcmsDesonerado);
                }
            }

            decimal _valorBcPis;
            public decimal ValorBcPis
            {
                get { return _valorBcPis; }
                set
                {
                    if (_valorBcPis == value)
                        return;
                    _valorBcPis = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcPis);
                }
            }

            decimal _valorBcPisSt;
            public decimal ValorBcPisSt
            {
                get { return _valorBcPisSt; }
                set
                {
                    if (_valorBcPisSt == value)
                        return;
                    _valorBcPisSt = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcPisSt);
                }
            }

            decimal _valorBcCofins;
            public decimal ValorBcCofins
            {
                get { return _valorBcCofins; }
                set
                {
                    if (_valorBcCofins == value)
                        return;
                    _valorBcCofins = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcCofins);
                }
            }

            decimal _valorBcCofinsSt;
            public decimal ValorBcCofinsSt
            {
                get { return _valorBcCofinsSt; }
                set
                {
                    if (_valorBcCofinsSt == value)
                        return;
                    _valorBcCofinsSt = value;
                    NotifyPropertyChanged(PropertyNames.ValorBcCofinsSt);
                }
            }

            /// <summary>
            /// The Aliquota rates are plain decimals with no range or scale check; the setters only
            /// compare, store and notify.
            /// </summary>
            decimal _aliquotaIcms;
            public decimal AliquotaIcms
            {
                get { return _aliquotaIcms; }
                set
                {
                    if (_aliquotaIcms == value)
                        return;
                    _aliquotaIcms = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaIcms);
                }
            }

            decimal _aliquotaIcmsSt;
            public decimal AliquotaIcmsSt
            {
                get { return _aliquotaIcmsSt; }
                set
                {
                    if (_aliquotaIcmsSt == value)
                        return;
                    _aliquotaIcmsSt = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaIcmsSt);
                }
            }

            decimal _aliquotaIcmsDesonerado;
            public decimal AliquotaIcmsDesonerado
            {
                get { return _aliquotaIcmsDesonerado; }
                set
                {
                    if (_aliquotaIcmsDesonerado == value)
                        return;
                    _aliquotaIcmsDesonerado = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaIcmsDesonerado);
                }
            }

            decimal _aliquotaPis;
            public decimal AliquotaPis
            {
                get { return _aliquotaPis; }
                set
                {
                    if (_aliquotaPis == value)
                        return;
                    _aliquotaPis = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaPis);
                }
            }

            decimal _aliquotaPisSt;
            public decimal AliquotaPisSt
            {
                get { return _aliquotaPisSt; }
                set
                {
                    if (_aliquotaPisSt == value)
                        return;
                    _aliquotaPisSt = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaPisSt);
                }
            }

            decimal _aliquotaCofins;
            public decimal AliquotaCofins
            {
                get { return _aliquotaCofins; }
                set
                {
                    if (_aliquotaCofins == value)
                        return;
                    _aliquotaCofins = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaCofins);
                }
            }

            decimal _aliquotaCofinsSt;
            public decimal AliquotaCofinsSt
            {
                get { return _aliquotaCofinsSt; }
                set
                {
                    if (_aliquotaCofinsSt == value)
                        return;
                    _aliquotaCofinsSt = value;
                    NotifyPropertyChanged(PropertyNames.AliquotaCofinsSt);
                }
            }

            /// <summary>
            /// _itemDeEstoque, _contratoDeVendaDeGraos, _unidadeDeMedida, _localDeArmazenagem and
            /// _lote are emptied by their id setters. No member in this file assigns any of them a
            /// record.
            /// </summary>
            ItemDeEstoqueBO _itemDeEstoque;

            ContratoDeVendaDeGraosBO _contratoDeVendaDeGraos;

            UnidadeDeMedidaBO _unidadeDeMedida;

            LocalDeArmazenagemBO _localDeArmazenagem;

            /// <summary>
            /// DebuggerBrowsable Never only hides these fields from debugger variable windows; it
            /// has no effect at runtime, and the values are still held.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _textoExtra1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _valorExtra1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _textoExtra2;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? _idExtra;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            bool _indicadorExtra;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _valorExtra2;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _textoExtra3;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string _textoExtra4;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal _valorExtra3;
            /// <summary>
            /// _itemDeConfirmacaoDeEntrega has no DebuggerBrowsable attribute, so it stays visible
            /// in the debugger. No setter here empties it.
            /// </summary>
            ConfirmacaoDeEntregaBO.Item _itemDeConfirmacaoDeEntrega;
            /// <summary>
            /// Credit and debit are separate fields of the same type, so they can hold different
            /// CodificacaoContabilBO instances. No member shown sets or reads either.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            CodificacaoContabilBO codificacaoContabilCredito;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            CodificacaoContabilBO codificacaoContabilDebito;
            /// <summary>
            /// Typed as the enclosing invoice class; the IdNota setter does not touch this field.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            NotaFiscalDeSaidaBO _notaFiscalDeSaidaBO;
            /// <summary>
            /// None of the IdItem, IdLote or IdLocalDeArmazenagem setters empties
            /// _movimentoDeEstoque.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            MovimentoDeEstoqueBO _movimentoDeEstoque;

            /// <summary>
            /// _lote is emptied by the IdLote setter and, unlike the fields just above, is visible
            /// in the debugger.
            /// </summary>
            LoteDeEstoqueBO _lote;
        }
    }
}
