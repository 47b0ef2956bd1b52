/*
 * Looks up the company, takes its CNPJ/CPF, and reads the NF-e summaries addressed to that number
 * within the receipt period. It orders them by receipt time and then by Id. Each summary's entry
 * date is looked up among the purchase invoices with the same access key.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the NF-e summaries received for a company (those whose addressee is the company's
    /// CNPJ/CPF) within a period of receipt; a summary whose invoice was already entered carries
    /// the invoice's entry date.
    /// </summary>
    public class ResumoNFeReader : BasicReader
    {
        public List<ResumoNFeDTO> ListaResumos(FiltroResumosNFesDTO filtro)
        {
            // An unknown company gives an empty list rather than an error.
            var empresa = Db.GetTable<EmpresaEntity>().FirstOrDefault(e => e.Id == filtro.IdEmpresa);
            if (empresa == null) return new List<ResumoNFeDTO>();

            var cnpjCpf = empresa.CnpjCpf;
            // The period becomes a half-open range of whole days, from the start day's midnight up
            // to, but not including, the midnight after the end day.
            var inicio = filtro.PeriodoDeRecebimento.DataInicial.Date;
            var fim = filtro.PeriodoDeRecebimento.DataFinal.Date.AddDays(1);
            // This is only a query definition. It is used inside the projection below, once for
            // each summary.
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>();

            // When several purchase invoices share the access key, the earliest entry date is
            // taken. With none, the nullable cast makes Min give null, so DataDeEntrada stays
            // empty for summaries not yet entered. IdEmpresa comes from the filter, not from the
            // summary row.
            var resumos = (from resumo in Db.GetTable<ResumoNFeEntity>()
                           where resumo.CnpjCpfDestinatario == cnpjCpf
                               && resumo.DataDoRecebimento >= inicio && resumo.DataDoRecebimento < fim
                           orderby resumo.DataDoRecebimento, resumo.Id
                           select new ResumoNFeDTO
                           {
                               Id = resumo.Id,
                               IdEmpresa = filtro.IdEmpresa,
                               Nsu = resumo.Nsu,
                               ChaveDeAcesso = resumo.ChaveDeAcesso,
                               Cnpj = resumo.Cnpj,
                               Cpf = resumo.Cpf,
                               RazaoSocial = resumo.RazaoSocial,
                               InscricaoEstadual = resumo.InscricaoEstadual,
                               DataDeEmissao = resumo.DataDeEmissao,
                               TipoDeOperacao = resumo.TipoDeOperacao,
                               Valor = resumo.Valor,
                               DigestValue = resumo.DigestValue,
                               DataDoRecebimento = resumo.DataDoRecebimento,
                               NumeroDoProtocolo = resumo.NumeroDoProtocolo,
                               SituacaoNFe = resumo.SituacaoNFe,
                               CodigoManifestacao = resumo.CodigoManifestacao,
                               CnpjCpfDestinatario = resumo.CnpjCpfDestinatario,
                               DataDeEntrada = notas.Where(n => n.ChaveDeAcesso == resumo.ChaveDeAcesso).Min(n => (System.DateTime?)n.DataDeEntrada)
                           }).ToList();

            return resumos;
        }
    }
}
