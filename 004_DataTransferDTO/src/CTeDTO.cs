using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CTeDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class DestinatarioDTO
        {
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public string Email { get; set; }
            public string Endereco { get; set; }
            public string InscricaoEstadual { get; set; }
            public string Nome { get; set; }
            public string Telefone { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class RemetenteDTO
        {
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public string Email { get; set; }
            public string Endereco { get; set; }
            public string InscricaoEstadual { get; set; }
            public string Nome { get; set; }
            public string NomeFantasia { get; set; }
            public string Telefone { get; set; }
        }

        public decimal AliquotaFcpUFFim { get; set; }
        public decimal AliquotaIcmsInter { get; set; }
        public decimal AliquotaIcmsUFFim { get; set; }
        public string ArquivoXml { get; set; }
        public string Carga { get; set; }
        public string ChaveDeAcesso { get; set; }
        public string Cobranca { get; set; }
        public ClienteFornecedorDTO Destinatario { get; set; }
        public string Documentos { get; set; }
        public string Expedidor { get; set; }
        public string Icms { get; set; }
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public int IdInscricaoEstadual { get; set; }
        public string Identificacao { get; set; }
        public string InfoAdicionaisFisco { get; set; }
        public string InfoComplementaresContribuinte { get; set; }
        public string MunicipioFim { get; set; }
        public string MunicipioInicio { get; set; }
        public string NumeroProtocoloAutorizacao { get; set; }
        public string NumeroReciboSefaz { get; set; }
        public string Recebedor { get; set; }
        public ClienteFornecedorDTO Remetente { get; set; }
        public string SituacaoCTe { get; set; }
        public byte[] TimeStamp { get; set; }
        public int TipoDeTomador { get; set; }
        public string Tomador { get; set; }
        public decimal ValorBcUFFim { get; set; }
        public decimal ValorFcpUFFim { get; set; }
        public decimal ValorIcmsUFFim { get; set; }
        public decimal ValorIcmsUFIni { get; set; }
        public decimal ValorTotalTributos { get; set; }
        public decimal ValoresDaPrestacaoDeServico { get; set; }
    }
}
