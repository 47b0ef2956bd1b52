/*
 * Holds the settings of one outgoing mail account: SMTP server, port, domain, login, SSL flag,
 * token and reply-to address, plus an Id and a byte-array TimeStamp. It contains only
 * auto-properties and no logic.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class ContaDeEmailDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Int32 Id { get; set; }
        public Byte[] TimeStamp { get; set; }
        public String Descricao { get; set; }
        public String ServidorSMTP { get; set; }
        public Int32 Porta { get; set; }
        public String Dominio { get; set; }
        public String Usuario { get; set; }
        public String Senha { get; set; }
        public Boolean IsSslHabilitado { get; set; }
        public String Token { get; set; }
        public String EmailParaResposta { get; set; }
    }
}
