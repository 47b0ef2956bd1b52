using Constants.Enums;
using DataTransfer.DTO;
using Infra;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    /// <summary>
    /// Outgoing e-mail account: SMTP server, port, credentials, SSL flag, token and reply-to
    /// address. Each setter raises a change notice only when the value actually differs.
    /// </summary>
    public class ContaDeEmailBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricao;
        public string Descricao
        {
            get => descricao;
            set
            {
                ContaDeEmailBO cBO = this;
                // Ordinal comparison, so a difference only in case still counts as a change.
                if (String.Equals(descricao, value, StringComparison.Ordinal)) return;
                descricao = value;
                cBO.OnPropertyChanged(JsonLabels.Descricao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string servidorSMTP;
        public string ServidorSMTP
        {
            get => servidorSMTP;
            set
            {
                ContaDeEmailBO cBO = this;
                if (String.Equals(servidorSMTP, value, StringComparison.Ordinal)) return;
                servidorSMTP = value;
                cBO.OnPropertyChanged(JsonLabels.ServidorSMTP);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int porta;
        public int Porta
        {
            get => porta;
            set
            {
                ContaDeEmailBO cBO = this;
                // The port is stored as given; no range is enforced here.
                if (porta == value) return;
                porta = value;
                cBO.OnPropertyChanged(JsonLabels.Porta);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dominio;
        public string Dominio
        {
            get => dominio;
            set
            {
                ContaDeEmailBO cBO = this;
                if (String.Equals(dominio, value, StringComparison.Ordinal)) return;
                dominio = value;
                cBO.OnPropertyChanged(JsonLabels.Dominio);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string usuario;
        public string Usuario
        {
            get => usuario;
            set
            {
                ContaDeEmailBO cBO = this;
                if (String.Equals(usuario, value, StringComparison.Ordinal)) return;
                usuario = value;
                cBO.OnPropertyChanged(JsonLabels.Usuario);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string senha;
        public string Senha
        {
            get => senha;
            set
            {
                ContaDeEmailBO cBO = this;
                // The password is held and compared as plain text, like every other string
                // property of this class.
                if (String.Equals(senha, value, StringComparison.Ordinal)) return;
                senha = value;
                cBO.OnPropertyChanged(JsonLabels.Senha);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isSslHabilitado;
        public bool IsSslHabilitado
        {
            get => isSslHabilitado;
            set
            {
                ContaDeEmailBO cBO = this;
                if (isSslHabilitado == value) return;
                isSslHabilitado = value;
                cBO.OnPropertyChanged(JsonLabels.IsSslHabilitado);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string token;
        public string Token
        {
            get => token;
            set
            {
                ContaDeEmailBO cBO = this;
                if (String.Equals(token, value, StringComparison.Ordinal)) return;
                token = value;
                cBO.OnPropertyChanged(JsonLabels.Token);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string emailParaResposta;
        public string EmailParaResposta
        {
            get => emailParaResposta;
            set
            {
                ContaDeEmailBO cBO = this;
                if (String.Equals(emailParaResposta, value, StringComparison.Ordinal)) return;
                emailParaResposta = value;
                cBO.OnPropertyChanged(JsonLabels.EmailParaResposta);
            }
        }
        /// <summary>
        /// Copies every DTO field, including Id and TimeStamp, through the setters, so only the
        /// fields that actually differ raise change notices.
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
