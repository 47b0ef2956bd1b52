using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a numbered version of a purchase requisition.
    /// </summary>
    public class VersaoDeRequisicaoDeCompraReader : BasicReader
    {
        /// <summary>
        /// The requisition as its version numbered numeroDaVersao records it, or null when the
        /// requisition has no such version. The version rows keep only the number, so the
        /// requisition is read as it stands.
        /// </summary>
        public RequisicaoDeCompraDTO ConsultaVersaoDeRequisicao(int idRequisicao, int numeroDaVersao)
        {
            var existe = Db.GetTable<VersaoDeRequisicaoDeCompraEntity>()
                .Any(versao => versao.IdRequisicao == idRequisicao && versao.NumeroDaVersao == numeroDaVersao);
            return existe ? new RequisicaoDeCompraReader().ConsultaRequisicao(idRequisicao) : null;
        }
    }
}
