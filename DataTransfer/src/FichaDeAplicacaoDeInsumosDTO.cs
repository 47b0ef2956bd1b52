/*
 * Holds a header record (ids, display names, DataDaAplicacao and two nullable audit dates)
 * together with a list of nested Aplicacao lines, each tying stock, account, lavoura and unit ids
 * to Dose, Area, QuantidadeTotal and Valor figures. The header's RemoveIds clears its own identity
 * and audit fields and then calls RemoveIds on every line. This lets the whole graph be
 * resubmitted without its old Id, TimeStamp and IdFicha values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class FichaDeAplicacaoDeInsumosDTO : INotifyPropertyChanged
    {
        #region Propriedades

        public int Id { get; [DebuggerStepThrough] set; }

        public string IdLocal { get; [DebuggerStepThrough] set; }

        public byte[] TimeStamp { get; [DebuggerStepThrough] set; }

        public int IdAnoAgricola { get; [DebuggerStepThrough] set; }
        public int IdFazenda { get; [DebuggerStepThrough] set; }
        public int IdLocalDeArmazenagem { get; [DebuggerStepThrough] set; }

        public DateTime DataDaAplicacao
        {
            get
            {
                return dataDaAplicacao;
            }
            // SpecifyKind only relabels the value as Utc and does not shift its ticks, so a local
            // 10:00 is stored as 10:00 Utc.
            [DebuggerStepThrough] set => dataDaAplicacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
        /// <summary>
        /// Until the setter runs, this stays default(DateTime), with Kind Unspecified, because the
        /// Utc relabelling happens only in the setter.
        /// </summary>
        private DateTime dataDaAplicacao;

        public string NomeDoAutor { get; [DebuggerStepThrough] set; }
        public string NomeDoAnoAgricola { get; [DebuggerStepThrough] set; }
        public string NomeDaFazenda { get; [DebuggerStepThrough] set; }
        public string NomeDoLocalDeArmazenagem { get; [DebuggerStepThrough] set; }
        /// <summary>
        /// RemoveIds resets both audit dates to null but leaves DataDaAplicacao untouched.
        /// </summary>
        public DateTime? DataAtualizacao { get; [DebuggerStepThrough] set; }
        public DateTime? DataExclusao { get; [DebuggerStepThrough] set; }
        /// <summary>
        /// RemoveIds enumerates this list without a null check, so it must be assigned before that
        /// call.
        /// </summary>
        public List<Aplicacao> Aplicacoes { get; [DebuggerStepThrough] set; }

        #endregion

        #region Aplicacao

        /// <summary>
        /// Each line carries its own IdFazenda and IdAnoAgricola, and nothing in this class keeps
        /// them equal to the header's values.
        /// </summary>
        public class Aplicacao : INotifyPropertyChanged
        {
            #region Propriedades

            public int Id { get; [DebuggerStepThrough] set; }
            public byte[] TimeStamp { get; [DebuggerStepThrough] set; }
            public int IdFicha { get; [DebuggerStepThrough] set; }
            public int IdItemDeEstoque { get; [DebuggerStepThrough] set; }
            public int IdContaContabilEstoque { get; [DebuggerStepThrough] set; }
            /// <summary>
            /// This is the only nullable id on the line, and RemoveIds leaves it as it is.
            /// </summary>
            public int? IdContaContabilCusto { get; [DebuggerStepThrough] set; }
            public int IdLavoura { get; [DebuggerStepThrough] set; }
            public decimal Dose { get; [DebuggerStepThrough] set; }
            public decimal Area { get; [DebuggerStepThrough] set; }
            /// <summary>
            /// No code here derives this from Dose and Area, so changing one of them does not
            /// update the others.
            /// </summary>
            public decimal QuantidadeTotal { get; [DebuggerStepThrough] set; }
            public decimal Valor { get; [DebuggerStepThrough] set; }
            public string NomeDoItemDeEstoque { get; [DebuggerStepThrough] set; }
            public int IdUnidadeDeMedida { get; [DebuggerStepThrough] set; }
            public string AbreviaturaDaUnidadeDeMedida { get; [DebuggerStepThrough] set; }
            public string CodigoDoTalhao { get; [DebuggerStepThrough] set; }
            public string DescricaoDaLavoura { get; [DebuggerStepThrough] set; }
            public int IdCentroDeCusto { get; [DebuggerStepThrough] set; }
            public int IdUnidadeDeNegocio { get; [DebuggerStepThrough] set; }
            public int IdEmpresa { get; [DebuggerStepThrough] set; }
            public int IdFazenda { get; [DebuggerStepThrough] set; }
            public int IdAnoAgricola { get; [DebuggerStepThrough] set; }

            #endregion

            #region Métodos

            /// <summary>
            /// Only the line's own identity and its IdFicha link are cleared; IdItemDeEstoque,
            /// IdLavoura and the other reference ids keep their values. Calling it again changes
            /// nothing further.
            /// </summary>
            public void RemoveIds()
            {
                Id = 0;
                TimeStamp = null;
                IdFicha = 0;
            }

            #endregion

            #region Eventos

            /// <summary>
            /// The field target puts NonSerialized on the compiler-generated delegate field, so
            /// subscribers are not carried along by formatters that honour it.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// With no subscribers, the null-conditional call does nothing. None of the properties
            /// above call this method.
            /// </summary>
            [DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }

            #endregion
        }

        #endregion

        #region Métodos

        /// <summary>
        /// The header fields are cleared before the loop. If Aplicacoes is null, the foreach throws
        /// a NullReferenceException after Id, TimeStamp and the audit dates have already been
        /// reset, leaving the object partly cleared.
        /// </summary>
        public void RemoveIds()
        {
            Id = 0;
            TimeStamp = null;
            DataAtualizacao = null;
            DataExclusao = null;

            foreach (Aplicacao aplicacao in Aplicacoes)
            {
                aplicacao.RemoveIds();
            }
        }

        #endregion

        #region Eventos

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for this header only, and does nothing while no handler is
        /// attached.
        /// </summary>
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        #endregion
    }
}
