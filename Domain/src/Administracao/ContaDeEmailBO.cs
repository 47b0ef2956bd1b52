/*
 * Holds the settings of an outgoing e-mail account: a description, SMTP server and port, domain,
 * user, password, SSL flag, token and a reply-to address. Every property compares the new value
 * with the stored one and raises one change notice only when it really changed, with strings
 * compared ordinally. Atualiza pulls all of these values, plus Id and TimeStamp, from a
 * ContaDeEmailDTO.
 */
using Constants.Enums;
using DataTransfer.DTO;
using Infra;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class ContaDeEmailBO : BasicBO
    {
        /// <summary>
        /// DebuggerBrowsable(Never) hides the backing fields from the debugger, leaving only the
        /// properties visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricao;
        public string Descricao
        {
            get => descricao;
            set
            {
                if (String.Equals(descricao, value, StringComparison.Ordinal)) return;
                descricao = value;
                this.OnPropertyChanged(JsonLabels.Descricao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string servidorSMTP;
        public string ServidorSMTP
        {
            get => servidorSMTP;
            set
            {
                // Server names are compared ordinally, so "a" and "A" count as different values
                // and assigning the second raises a notice.
                if (String.Equals(servidorSMTP, value, StringComparison.Ordinal)) return;
                servidorSMTP = value;
                this.OnPropertyChanged(JsonLabels.ServidorSMTP);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int porta;
        public int Porta
        {
            get => porta;
            set
            {
                // Any int is stored; the setter applies no range check to the port.
                if (porta == value) return;
                porta = value;
                this.OnPropertyChanged(JsonLabels.Porta);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dominio;
        public string Dominio
        {
            get => dominio;
            set
            {
                if (String.Equals(dominio, value, StringComparison.Ordinal)) return;
                dominio = value;
                this.OnPropertyChanged(JsonLabels.Dominio);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string usuario;
        public string Usuario
        {
            get => usuario;
            set
            {
                if (String.Equals(usuario, value, StringComparison.Ordinal)) return;
                usuario = value;
                this.OnPropertyChanged(JsonLabels.Usuario);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string senha;
        public string Senha
        {
            get => senha;
            set
            {
                // The password is compared like the other strings, so setting the same text again
                // raises no notice.
                if (String.Equals(senha, value, StringComparison.Ordinal)) return;
                senha = value;
                this.OnPropertyChanged(JsonLabels.Senha);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isSslHabilitado;
        public bool IsSslHabilitado
        {
            get => isSslHabilitado;
            set
            {
                if (isSslHabilitado == value) return;
                isSslHabilitado = value;
                this.OnPropertyChanged(JsonLabels.IsSslHabilitado);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string token;
        public string Token
        {
            get => token;
            set
            {
                if (String.Equals(token, value, StringComparison.Ordinal)) return;
                token = value;
                this.OnPropertyChanged(JsonLabels.Token);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string emailParaResposta;
        public string EmailParaResposta
        {
            get => emailParaResposta;
            set
            {
                if (String.Equals(emailParaResposta, value, StringComparison.Ordinal)) return;
                emailParaResposta = value;
                this.OnPropertyChanged(JsonLabels.EmailParaResposta);
            }
        }
        /// <summary>
        /// Copies every field from the DTO, Id and TimeStamp included. Each of the account's own
        /// properties raises a notice only when its value differs, and because no setter reads
        /// another field, the order of these assignments does not change the result.
        /// </summary>
        public void Atualiza(ContaDeEmailDTO contaDTO) {
            Descricao = contaDTO.Descricao;
            Dominio = contaDTO.Dominio;
            EmailParaResposta = contaDTO.EmailParaResposta;
            Id = contaDTO.Id;
            IsSslHabilitado = contaDTO.IsSslHabilitado;
            Porta = contaDTO.Porta;
            Senha = contaDTO.Senha;
            ServidorSMTP = contaDTO.ServidorSMTP;
            TimeStamp = contaDTO.TimeStamp;
            Token = contaDTO.Token;
            Usuario = contaDTO.Usuario;
        }
    }
}
