using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RetornoClienteFrotasDTO
    {
        public string CodigoDeVerificacao { get; set; }
        public int IdEmpresa { get; set; }
        public bool IsApenasPecas { get; set; }
        public bool IsApenasServicos { get; set; }
        public bool IsPecasEServicos { get; set; }
        public string NumeroNotaFiscal { get; set; }
        public string UrlNotaFiscal { get; set; }
    }
}
