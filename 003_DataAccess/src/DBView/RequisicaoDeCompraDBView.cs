using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the RequisicaoDeCompraDBView view: a purchase requisition with its status
    /// and the counts of its items by priority, approval and receipt, and of its attached files.
    /// </summary>
    [Table(Name = "RequisicaoDeCompraDBView")]
    public class RequisicaoDeCompraDBView
    {
        [Column] public int IdRequisicao { get; set; }
        [Column] public System.DateTime Data { get; set; }
        [Column] public string Titulo { get; set; }
        [Column] public int IdEmpresa { get; set; }
        [Column] public int IdUsuario { get; set; }
        [Column] public string SituacaoDaRequisicao { get; set; }
        [Column] public string NomeDoSolicitante { get; set; }
        [Column] public bool IsCompraEncerradaManualmente { get; set; }
        [Column] public bool IsAlteracaoPermitidaAposAprovacao { get; set; }
        [Column] public string ComentariosDoAvaliador { get; set; }
        [Column] public System.Nullable<int> NumeroDeItens { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensComPrioridadeAlta { get; set; }
        [Column] public System.Nullable<int> NumeroDeArquivos { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensNaoAprovados { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensTotalmenteAprovados { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensNaoRecebidos { get; set; }
        [Column] public System.Nullable<int> NumeroDeItensTotalmenteRecebidos { get; set; }
    }
}
