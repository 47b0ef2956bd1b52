/*
 * Holds a stored file's metadata and content bytes as a change-notifying business object. Each
 * setter compares the new value with its field and, only when they differ, stores it and passes
 * the property name to Notifique, so assigning the same value again raises nothing. Clona builds a
 * separate object with the same values, Id and Repositorio. Atualiza pulls the editable fields
 * from an ArquivoDTO through those same setters.
 */
using DataTransfer.DTO;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class ArquivoBO : BasicBO
    {
        #region Campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nome;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idPasta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idTipoDeDocumento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 tamanho;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime arquivadoEm;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String extensao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String comentarios;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Byte[] dados;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String origem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idOrigem;

        #endregion Campos
        #region Propriedades

        public String Nome
        {
            get { return nome; }
            // The comparison is ordinal, so names that differ only in case, such as "a.pdf" and
            // "A.pdf", count as a change and notify.
            set { if (String.Equals(nome, value, StringComparison.Ordinal)) return; nome = value; Notifique("Nome"); }
        }

        public Int32? IdPasta
        {
            get { return idPasta; }
            // Object.Equals treats two nulls as equal and otherwise compares the values, so
            // setting null over null, or 5 over 5, raises nothing.
            set { if (Object.Equals(idPasta, value)) return; idPasta = value; Notifique("IdPasta"); }
        }

        public Int32 IdTipoDeDocumento
        {
            get { return idTipoDeDocumento; }
            set { if (idTipoDeDocumento == value) return; idTipoDeDocumento = value; Notifique("IdTipoDeDocumento"); }
        }

        public Int32 Tamanho
        {
            get { return tamanho; }
            set { if (tamanho == value) return; tamanho = value; Notifique("Tamanho"); }
        }

        public Int32 IdUsuario
        {
            get { return idUsuario; }
            set { if (idUsuario == value) return; idUsuario = value; Notifique("IdUsuario"); }
        }

        public DateTime ArquivadoEm
        {
            get { return arquivadoEm; }
            set { if (DateTime.Equals(arquivadoEm, value)) return; arquivadoEm = value; Notifique("ArquivadoEm"); }
        }

        public String Extensao
        {
            get { return extensao; }
            set { if (String.Equals(extensao, value, StringComparison.Ordinal)) return; extensao = value; Notifique("Extensao"); }
        }

        public String Comentarios
        {
            get { return comentarios; }
            set { if (String.Equals(comentarios, value, StringComparison.Ordinal)) return; comentarios = value; Notifique("Comentarios"); }
        }

        public Byte[] Dados
        {
            get { return dados; }
            // For arrays Object.Equals is reference equality. Assigning a different array with
            // identical bytes still notifies, while changing bytes inside the current array
            // notifies nothing.
            set { if (Object.Equals(dados, value)) return; dados = value; Notifique("Dados"); }
        }

        public String Origem
        {
            get { return origem; }
            set { if (String.Equals(origem, value, StringComparison.Ordinal)) return; origem = value; Notifique("Origem"); }
        }

        public Int32? IdOrigem
        {
            get { return idOrigem; }
            set { if (Object.Equals(idOrigem, value)) return; idOrigem = value; Notifique("IdOrigem"); }
        }

        #endregion Propriedades

        public ArquivoBO Clona()
        {
            // The clone shares the same Dados array instance, so editing its bytes in place shows
            // in both objects, while assigning a new array to either does not. Id and Repositorio
            // come from BasicBO and are copied so the clone keeps the same identity and
            // repository.
            return new ArquivoBO
            {
                ArquivadoEm = this.ArquivadoEm,
                Comentarios = this.Comentarios,
                Dados = this.Dados,
                Extensao = this.Extensao,
                Id = this.Id,
                IdOrigem = this.IdOrigem,
                IdPasta = this.IdPasta,
                IdTipoDeDocumento = this.IdTipoDeDocumento,
                IdUsuario = this.IdUsuario,
                Nome = this.Nome,
                Origem = this.Origem,
                Repositorio = this.Repositorio,
                Tamanho = this.Tamanho,
            };
        }

        public void Atualiza(ArquivoDTO arquivoDTO)
        {
            // Only the listed fields are copied, each through its setter, so only values that
            // differ raise notifications. Id, Repositorio and TimeStamp are not touched here. A
            // null arquivoDTO throws NullReferenceException on this first line, before anything
            // changes.
            this.ArquivadoEm = arquivoDTO.ArquivadoEm;
            this.Comentarios = arquivoDTO.Comentarios;
            this.Dados = arquivoDTO.Dados;
            this.Extensao = arquivoDTO.Extensao;
            this.IdOrigem = arquivoDTO.IdOrigem;
            this.IdPasta = arquivoDTO.IdPasta;
            this.IdTipoDeDocumento = arquivoDTO.IdTipoDeDocumento;
            this.IdUsuario = arquivoDTO.IdUsuario;
            this.Nome = arquivoDTO.Nome;
            this.Origem = arquivoDTO.Origem;
            this.Tamanho = arquivoDTO.Tamanho;
        }
    }
}
