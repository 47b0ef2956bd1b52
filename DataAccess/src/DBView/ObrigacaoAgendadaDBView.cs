using System.Data.Linq.Mapping;

namespace DataAccess.DBView
{
    /// <summary>
    /// Read-only row of the ObrigacaoAgendada table: one due date of an obligation for a client,
    /// with the user in charge and its state.
    /// </summary>
    [Table(Name = "ObrigacaoAgendada")]
    public class ObrigacaoAgendadaDBView
    {
        [Column] public int Id { get; set; }
        [Column] public int IdCliente { get; set; }
        [Column] public System.Nullable<int> IdObrigacao { get; set; }
        [Column] public System.Nullable<int> IdUsuario { get; set; }
        [Column] public System.DateTime DataAgendada { get; set; }
        [Column] public string Nome { get; set; }
        [Column] public string Situacao { get; set; }
        [Column] public string NumeroDocumento { get; set; }
        [Column] public System.Nullable<System.DateTime> DataDaUltimaAtualizacao { get; set; }
        [Column] public string Observacao { get; set; }
        [Column] public string TipoDeObrigacao { get; set; }
        [Column] public bool DocumentoObrigatorio { get; set; }
    }
}
