/*
 * Holds a company's e-mail template: a type string, a subject and body text, and the id of the
 * account used to send it. The account itself is loaded lazily through the inherited repositorio
 * and cached in a field that the IdConta setter clears, so a new id leads to a fresh lookup on the
 * next read. Atualiza copies the DTO's values in through the setters.
 */
using System;
using System.Diagnostics;
using Constants.Enums;
using DataTransfer.DTO;

namespace Domain.Administracao
{
    public class ModeloDeEmailBO : BasicBO
    {
        /// <summary>
        /// Raw account id; the cached ContaDeEmailBO below is valid only for the id stored here.
        /// </summary>
        private int idConta;
        private ContaDeEmailBO conta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipo;
        public string Tipo
        {
            get => tipo;
            set
            {
                if (String.Equals(tipo, value, StringComparison.Ordinal)) return;
                tipo = value;
                this.OnPropertyChanged(JsonLabels.Tipo);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        public int IdEmpresa {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }

        public int IdConta {
            get {
                return this.idConta;
            }
            set {

                if (this.idConta == value)
                    return;
                this.idConta = value;
                // The cache is cleared before both notices, so a listener that reads Conta gets the
                // new account. Conta derives from IdConta, so it is announced first.
                this.conta = null;
                this.OnPropertyChanged(JsonLabels.Conta);
                this.OnPropertyChanged(JsonLabels.IdConta);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string assunto;
        public string Assunto
        {
            get => assunto;
            set
            {
                if (String.Equals(assunto, value, StringComparison.Ordinal)) return;
                assunto = value;
                this.OnPropertyChanged(JsonLabels.Assunto);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string texto;
        public string Texto
        {
            get => texto;
            set
            {
                if (String.Equals(texto, value, StringComparison.Ordinal)) return;
                texto = value;
                this.OnPropertyChanged(JsonLabels.Texto);
            }
        }
        /// <summary>
        /// On first read, queries ContasDeEmails.ConsultaConta with idConta and caches the result.
        /// A null result throws a message without the id and caches nothing, so each later read
        /// retries the lookup. A loaded account that has no repository takes this template's one.
        /// </summary>
        public ContaDeEmailBO Conta {
            get {
                if (this.conta != null)
                    return this.conta;
                this.conta = this.repositorio.ContasDeEmails.ConsultaConta(this.idConta);
                if (this.conta == null)
                    throw new Exception("Conta de e-mail não encontrada!");
                this.conta.Repositorio = this.conta.Repositorio ?? this.repositorio;
                return this.conta;
            }
        }

        /// <summary>
        /// IdConta is assigned through its setter, so a changed account id drops the cached Conta
        /// before any caller reads it again.
        /// </summary>
        public void Atualiza(ModeloDeEmailDTO modeloDTO) {
            Assunto = modeloDTO.Assunto;
            IdConta = modeloDTO.IdConta;
            IdEmpresa = modeloDTO.IdEmpresa;
            Texto = modeloDTO.Texto;
            TimeStamp = modeloDTO.TimeStamp;
            Tipo = modeloDTO.Tipo;
        }
    }
}
