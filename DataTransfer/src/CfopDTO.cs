/*
 * Holds a CFOP's name and nature text with independent flags for use outside the state, in NFSe
 * and in CTe, and for ICMS, ICMS-ST and IPI credit.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CfopDTO
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Nome { get; set; }
        public bool ForaDoEstado { get; set; }
        public bool UtilizavelEmNFSe { get; set; }
        public bool UtilizavelEmCTe { get; set; }
        public bool CreditoIcms { get; set; }
        public bool CreditoIcmsST { get; set; }
        public bool CreditoIpi { get; set; }
        public string Natureza { get; set; }
    }
}
