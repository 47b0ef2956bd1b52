/*
 * Reads foreign-currency records by document type and id, one at a time or for a list of ids. Both
 * reads load the matching rows and pass them through one shared converter, which copies each field
 * to a DTO and turns the stored exchange-status id into one of three known status values.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DocumentoEmMoedaEstrangeiraReader : BasicReader
    {
        /// <summary>
        /// Only these three statuses are recognised; a stored id that matches none of them yields
        /// the default value of SituacaoDeCambioVO.
        /// </summary>
        private static readonly SituacaoDeCambioVO[] situacoesDeCambio = { SituacaoDeCambioVO.EmAberto, SituacaoDeCambioVO.Fixado, SituacaoDeCambioVO.NaoSeAplica };

        /// <summary>
        /// The foreign-currency record of one document of the given type ("Conta a Pagar", "Conta a
        /// Receber", ...); null when it has none.
        /// </summary>
        public DocumentoEmMoedaEstrangeiraDTO ConsultaDocumento(string tipoDeDocumento, int idDocumento)
        {
            // Filters in the database, then converts in memory. If several rows share the type and
            // id, the first one returned is used, and no order is set.
            return converte(Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>()
                .Where(d => d.TipoDeDocumento == tipoDeDocumento && d.IdDocumento == idDocumento)
                .ToList()).FirstOrDefault();
        }

        /// <summary>
        /// An empty id list gives an empty result.
        /// </summary>
        public List<DocumentoEmMoedaEstrangeiraDTO> ListaDocumentos(string tipoDeDocumento, List<int> idsDocumentos)
        {
            return converte(Db.GetTable<DocumentoEmMoedaEstrangeiraEntity>()
                .Where(d => d.TipoDeDocumento == tipoDeDocumento && idsDocumentos.Contains(d.IdDocumento))
                .ToList());
        }

        /// <summary>
        /// Works on rows already in memory, so the status lookup below runs in .NET, not in SQL.
        /// </summary>
        private static List<DocumentoEmMoedaEstrangeiraDTO> converte(IEnumerable<DocumentoEmMoedaEstrangeiraEntity> documentos)
        {
            return documentos.Select(d => new DocumentoEmMoedaEstrangeiraDTO
            {
                Id = d.Id,
                TimeStamp = d.TimeStamp,
                TipoDeDocumento = d.TipoDeDocumento,
                IdDocumento = d.IdDocumento,
                IdMoeda = d.IdMoeda,
                ValorPrincipal = d.ValorPrincipal,
                ValorDosJuros = d.ValorDosJuros,
                ValorTotal = d.ValorTotal,
                DataDoCambioInicial = d.DataDoCambioInicial,
                DataDoCambioFinal = d.DataDoCambioFinal,
                TaxaDeCambioInicial = d.TaxaDeCambioInicial,
                TaxaDeCambioFinal = d.TaxaDeCambioFinal,
                ValorPrincipalAoCambioInicial = d.ValorPrincipalAoCambioInicial,
                ValorDosJurosAoCambioInicial = d.ValorDosJurosAoCambioInicial,
                ValorTotalAoCambioInicial = d.ValorTotalAoCambioInicial,
                ValorPrincipalAoCambioFinal = d.ValorPrincipalAoCambioFinal,
                ValorDosJurosAoCambioFinal = d.ValorDosJurosAoCambioFinal,
                ValorTotalAoCambioFinal = d.ValorTotalAoCambioFinal,
                ValorDaVariacaoCambialDoPrincipal = d.ValorDaVariacaoCambialDoPrincipal,
                ValorDaVariacaoCambialDosJuros = d.ValorDaVariacaoCambialDosJuros,
                ValorDaVariacaoCambialTotal = d.ValorDaVariacaoCambialTotal,
                SituacaoDoCambio = situacoesDeCambio.FirstOrDefault(s => s.Id == d.IdSituacaoDoCambio)
            }).ToList();
        }
    }
}
