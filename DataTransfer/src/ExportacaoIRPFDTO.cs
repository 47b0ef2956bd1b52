/*
 * Holds a company's ids and codes, a date range plus a DataDeRealizacao date, a list of entry
 * strings and a list of account ids, a count, a total and a user name. Each value sits behind a
 * setter that stores it and raises the inherited change notification only when it differs. The
 * three date setters tag every stored value as DateTimeKind.Utc without shifting the clock time.
 * Copia moves every property from one instance to another through those setters and gives the
 * destination its own new lists.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data.Linq.Mapping;
using System;

namespace DataTransfer.DTO
{
    [Table]
    public class ExportacaoIRPFDTO : DTOBase
    {
        /// <summary>
        /// Unlike the other fields, these three date fields stay visible in the debugger; their
        /// setters keep them tagged as UTC.
        /// </summary>
        private DateTime dataDeRealizacao;
        private DateTime dataInicial;
        private DateTime dataFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idEmpresaOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String sistemaDeContabilidadeOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 numeroDeLancamentosOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorTotalOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nomeDaEmpresaOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<String> lancamentosOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String tipoDeLoteOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Int32> idsContasContabeisOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 codigoDaEmpresaOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 codigoDaFilialOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nomeDoUsuarioOld;
        /// <summary>
        /// Id and the other Int32 and String setters follow the same compare, store, notify
        /// sequence. Strings compare ordinally, so case differences count as changes.
        /// </summary>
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
        public Int32 IdEmpresa
        {
            get { return idEmpresaOld; }
            set
            {
                if (idEmpresaOld == value)
                    return;
                idEmpresaOld = value;
                OnRaisePropertyChanged(PropertyNames.IdEmpresa);
            }
        }
        public DateTime DataDeRealizacao
        {
            get
            {
                return dataDeRealizacao;
            }
            set
            {
                // The change check runs before SpecifyKind, and DateTime.Equals ignores Kind, so a
                // value with the same ticks is dropped. Assigning DateTime.MinValue to a fresh
                // object therefore keeps the default field, whose Kind is Unspecified, not Utc.
                if (DateTime.Equals(dataDeRealizacao, value))
                    return;
                // SpecifyKind only relabels the value: a local 10:00 is stored as 10:00 UTC, not
                // converted, so the clock reading passed in is what ends up stored.
                dataDeRealizacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnRaisePropertyChanged(PropertyNames.DataDeRealizacao);
            }
        }
        public DateTime DataInicial
        {
            get
            {
                return dataInicial;
            }
            set
            {
                if (DateTime.Equals(dataInicial, value))
                    return;
                // As with DataDeRealizacao, only the Kind changes to Utc after the ticks
                // comparison; the time itself is not converted.
                dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnRaisePropertyChanged(PropertyNames.DataInicial);
            }
        }
        public DateTime DataFinal
        {
            get
            {
                return dataFinal;
            }
            set
            {
                if (DateTime.Equals(dataFinal, value))
                    return;
                // As with DataDeRealizacao, only the Kind changes to Utc after the ticks
                // comparison; the time itself is not converted.
                dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnRaisePropertyChanged(PropertyNames.DataFinal);
            }
        }
        public String SistemaDeContabilidade
        {
            get { return sistemaDeContabilidadeOld; }
            set
            {
                if (String.Equals(sistemaDeContabilidadeOld, value, StringComparison.Ordinal))
                    return;
                sistemaDeContabilidadeOld = value;
                OnRaisePropertyChanged(PropertyNames.SistemaDeContabilidade);
            }
        }
        public Int32 NumeroDeLancamentos
        {
            get { return numeroDeLancamentosOld; }
            set
            {
                if (numeroDeLancamentosOld == value)
                    return;
                numeroDeLancamentosOld = value;
                OnRaisePropertyChanged(PropertyNames.NumeroDeLancamentos);
            }
        }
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
        public String NomeDaEmpresa
        {
            get { return nomeDaEmpresaOld; }
            set
            {
                if (String.Equals(nomeDaEmpresaOld, value, StringComparison.Ordinal))
                    return;
                nomeDaEmpresaOld = value;
                OnRaisePropertyChanged(PropertyNames.NomeDaEmpresa);
            }
        }
        public List<String> Lancamentos
        {
            get { return lancamentosOld; }
            set
            {
                // Object.Equals compares list references, so assigning a new list with identical
                // items raises a notification, while Add or Remove on the current list raises
                // nothing.
                if (Object.Equals(lancamentosOld, value))
                    return;
                lancamentosOld = value;
                OnRaisePropertyChanged(PropertyNames.Lancamentos);
            }
        }
        public String TipoDeLote
        {
            get { return tipoDeLoteOld; }
            set
            {
                if (String.Equals(tipoDeLoteOld, value, StringComparison.Ordinal))
                    return;
                tipoDeLoteOld = value;
                OnRaisePropertyChanged(PropertyNames.TipoDeLote);
            }
        }
        public List<Int32> IdsContasContabeis
        {
            get { return idsContasContabeisOld; }
            set
            {
                // This uses the same reference comparison as Lancamentos, so items changed inside
                // the list go unnoticed by this setter.
                if (Object.Equals(idsContasContabeisOld, value))
                    return;
                idsContasContabeisOld = value;
                OnRaisePropertyChanged(PropertyNames.IdsContasContabeis);
            }
        }
        public Int32 CodigoDaEmpresa
        {
            get { return codigoDaEmpresaOld; }
            set
            {
                if (codigoDaEmpresaOld == value)
                    return;
                codigoDaEmpresaOld = value;
                OnRaisePropertyChanged(PropertyNames.CodigoDaEmpresa);
            }
        }
        public Int32 CodigoDaFilial
        {
            get { return codigoDaFilialOld; }
            set
            {
                if (codigoDaFilialOld == value)
                    return;
                codigoDaFilialOld = value;
                OnRaisePropertyChanged(PropertyNames.CodigoDaFilial);
            }
        }
        public String NomeDoUsuario
        {
            get { return nomeDoUsuarioOld; }
            set
            {
                if (String.Equals(nomeDoUsuarioOld, value, StringComparison.Ordinal))
                    return;
                nomeDoUsuarioOld = value;
                OnRaisePropertyChanged(PropertyNames.NomeDoUsuario);
            }
        }
        /// <summary>
        /// Copies all fifteen properties through their setters, so destino notifies only for values
        /// that differ. A null origem or destino throws NullReferenceException.
        /// </summary>
        public static void Copia(
            ExportacaoIRPFDTO origem,
            ExportacaoIRPFDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdEmpresa = origem.IdEmpresa;
            // Reads the backing field directly, which holds the same value the getter returns; the
            // setter on destino tags it as UTC again.
            destino.DataDeRealizacao = origem.dataDeRealizacao;
            destino.DataFinal = origem.DataFinal;
            destino.DataInicial = origem.DataInicial;
            destino.SistemaDeContabilidade = origem.SistemaDeContabilidade;
            destino.NumeroDeLancamentos = origem.NumeroDeLancamentos;
            destino.ValorTotal = origem.ValorTotal;
            destino.NomeDaEmpresa = origem.NomeDaEmpresa;
            // ToList makes a new list with the same strings, so a later Add or Remove on either
            // list does not affect the other, and a null list stays null. Because the new list is
            // never the same reference, destino raises a notification for Lancamentos unless both
            // lists are null.
            destino.Lancamentos = origem.Lancamentos == null ? null : origem.Lancamentos.ToList();
            destino.TipoDeLote = origem.TipoDeLote;
            // This makes the same independent copy for the Int32 ids; with value-type items, the
            // two lists share nothing after this line.
            destino.IdsContasContabeis = origem.IdsContasContabeis == null ? null : origem.IdsContasContabeis.ToList();
            destino.CodigoDaEmpresa = origem.CodigoDaEmpresa;
            destino.CodigoDaFilial = origem.CodigoDaFilial;
            destino.NomeDoUsuario = origem.NomeDoUsuario;
        }
    }
}
