using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the purchase requisitions.
    /// </summary>
    public class RequisicaoDeCompraReader : BasicReader
    {
        /// <summary>
        /// The distinct names of those who asked for purchases, in alphabetical order, blanks left out.
        /// </summary>
        public List<string> ListaNomesDeSolicitantes()
        {
            return Db.GetTable<RequisicaoDeCompraEntity>()
                .Where(requisicao => requisicao.NomeDoSolicitante != null && requisicao.NomeDoSolicitante != "")
                .Select(requisicao => requisicao.NomeDoSolicitante)
                .Distinct()
                .OrderBy(nome => nome)
                .ToList();
        }

        /// <summary>
        /// The requisition with the given Id, or null.
        /// </summary>
        public RequisicaoDeCompraDTO ConsultaRequisicao(int idRequisicao)
        {
            return Db.GetTable<RequisicaoDeCompraEntity>()
                .Where(requisicao => requisicao.Id == idRequisicao)
                .Select(requisicao => new RequisicaoDeCompraDTO
                {
                    Id = requisicao.Id,
                    Data = requisicao.Data,
                    IdEmpresa = requisicao.IdEmpresa,
                    NomeDoSolicitante = requisicao.NomeDoSolicitante
                })
                .FirstOrDefault();
        }
    }
}
