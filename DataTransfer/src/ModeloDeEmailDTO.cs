/*
 * Holds one email template: a type text, company and account ids, subject and body text, with an
 * Id and a byte-array TimeStamp. It contains only auto-properties.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class ModeloDeEmailDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Int32 Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public String Tipo { get; set; }
        public Int32 IdEmpresa { get; set; }
        public Int32 IdConta { get; set; }
        public String Assunto { get; set; }
        public String Texto { get; set; }
    }
}
