/*
 * Holds four optional nullable int identifiers, each null until set, with no change notification.
 */
namespace DataTransfer.DTO
{
    public class PreferenciaDeClassificacaoContabilDTO
    {
        public int? IdContaContabil { get; set; }
        public int? IdCentroDeCustos { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public int? IdClienteFornecedor { get; set; }
    }
}
