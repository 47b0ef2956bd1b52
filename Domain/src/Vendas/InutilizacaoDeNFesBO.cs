using System;
using DataTransfer.DTO;
using Constants.Constants;

namespace Domain.Vendas
{
    /// <summary>
    /// Request to void (inutilizar) a range of NF-e numbers of a series. It is sent ("Enviada"),
    /// and the tax authority either approves it ("Homologada", with its XML) or rejects it.
    /// </summary>
    public class InutilizacaoDeNFesBO : BasicBO
    {
        public DateTime Data { get; set; }
        public int IdInscricaoEstadual { get; set; }
        public int IdEmpresa { get; set; }
        public string CnpjCpf { get; set; }
        public string ModeloNFe { get; set; }
        public string SerieNFe { get; set; }
        public int NumeroInicialNFe { get; set; }
        public int NumeroFinalNFe { get; set; }
        public string Justificativa { get; set; }
        public string Situacao { get; set; }
        public string ArquivoXml { get; set; }

        /// <summary> A saved request is (again) waiting for the tax authority's answer. </summary>
        public void Atualiza(InutilizacaoDeNFesDTO dto)
        {
            Data = dto.Data;
            IdInscricaoEstadual = dto.IdInscricaoEstadual;
            IdEmpresa = dto.IdEmpresa;
            CnpjCpf = dto.CnpjCpf;
            ModeloNFe = dto.ModeloNFe;
            SerieNFe = dto.SerieNFe;
            NumeroInicialNFe = dto.NumeroInicialNFe;
            NumeroFinalNFe = dto.NumeroFinalNFe;
            Justificativa = dto.Justificativa;
            Situacao = SituacoesInutilizacaoNFes.Enviada;
        }

        public void RegistraHomologacao(string arquivoXml)
        {
            ArquivoXml = arquivoXml;
            Situacao = SituacoesInutilizacaoNFes.Homologada;
        }

        public void RegistraRejeicao()
        {
            Situacao = SituacoesInutilizacaoNFes.Rejeitada;
        }
    }
}
