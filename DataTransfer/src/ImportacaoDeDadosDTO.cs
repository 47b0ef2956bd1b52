/*
 * Holds one import record: its header fields, its item rows and its error rows. Each top-level
 * setter returns early when the value is unchanged. Otherwise it stores the value and calls the
 * inherited OnPropertyChanged with that property's PropertyChangedEventArgsCache entry, so
 * listeners fire only on real changes. The nested Item and Erro classes carry data-contract
 * attributes with short member names and are plain properties without notification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ImportacaoDeDadosDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dataEHora;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaContabil;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dataDaTransacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sumario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ImportacaoDeDadosDTO.Item> itens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ImportacaoDeDadosDTO.Erro> erros;

        public int Id
        {
            get { return this.id; }

            set
            {
                // Plain value comparison: setting Id from 5 to 5 returns before any notification.
                if (this.id == value)
                {
                    return;
                }
                this.id = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        public string Tipo
        {
            get { return this.tipo; }

            set
            {
                // Ordinal comparison is case-sensitive and ignores culture. Changing "x" to "X"
                // notifies, null to null does not, and null to "a" does.
                if (System.String.Equals(this.tipo, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.tipo = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Tipo);
            }
        }

        public System.DateTime DataEHora
        {
            get { return this.dataEHora; }

            set
            {
                // DateTime.Equals compares ticks only. A value with the same clock time but a
                // different Kind counts as unchanged and raises nothing.
                if (System.DateTime.Equals(this.dataEHora, value))
                {
                    return;
                }
                this.dataEHora = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.DataEHora);
            }
        }

        public int IdUsuario
        {
            get { return this.idUsuario; }

            set
            {
                if (this.idUsuario == value)
                {
                    return;
                }
                this.idUsuario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuario);
            }
        }

        public string NomeDoUsuario
        {
            get { return this.nomeDoUsuario; }

            set
            {
                if (System.String.Equals(this.nomeDoUsuario, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.nomeDoUsuario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuario);
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get { return this.idUnidadeDeNegocio; }

            set
            {
                // Nullable.Equals treats two nulls as equal and a null against any value as
                // different. Clearing 3 to null notifies; null to null does not.
                if (System.Nullable.Equals(this.idUnidadeDeNegocio, value))
                {
                    return;
                }
                this.idUnidadeDeNegocio = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
            }
        }

        public int IdContaContabil
        {
            get { return this.idContaContabil; }

            set
            {
                if (this.idContaContabil == value)
                {
                    return;
                }
                this.idContaContabil = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaContabil);
            }
        }

        public System.DateTime DataDaTransacao
        {
            get { return this.dataDaTransacao; }

            set
            {
                if (System.DateTime.Equals(this.dataDaTransacao, value))
                {
                    return;
                }
                this.dataDaTransacao = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDaTransacao);
            }
        }

        public string Sumario
        {
            get { return this.sumario; }

            set
            {
                if (System.String.Equals(this.sumario, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.sumario = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Sumario);
            }
        }
        
        public System.Collections.Generic.List<ImportacaoDeDadosDTO.Item> Itens
        {
            get { return this.itens; }

            set
            {
                // Lists compare by reference. Adding items to the current list raises no
                // notification; only assigning a different list instance does.
                if (System.Object.Equals(this.itens, value))
                {
                    return;
                }
                this.itens = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
            }
        }

        public System.Collections.Generic.List<ImportacaoDeDadosDTO.Erro> Erros
        {
            get { return this.erros; }

            set
            {
                // As with Itens, in-place changes to the error list go unseen by listeners.
                if (System.Object.Equals(this.erros, value))
                {
                    return;
                }
                this.erros = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Erros);
            }
        }

        /// <summary>
        /// Serialized under short contract and member names. Renaming the C# properties leaves the
        /// wire format intact, but changing any Name value stops data written under the old names
        /// from being read back.
        /// </summary>
        [DataContract(Name = "DC268a", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// With EmitDefaultValue false, an Id of 0 is left out of the serialized form and read
            /// back as 0, so zero and absent cannot be told apart.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdImportacao { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int Sequencia { get; set; }
            
            /// <summary>
            /// A null Dados is omitted from the output and comes back as null.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Dados { get; set; }
        }

        [DataContract(Name = "DC268b", Namespace = "")]
        public class Erro
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdImportacao { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int Sequencia { get; set; }

            /// <summary>
            /// Null is omitted when serialized, but 0 is written because the default of int? is
            /// null. So unlike the int members, a zero here survives as a present value.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int? SequenciaDoItem { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string DescricaoDoErro { get; set; }
        }
    }
}
