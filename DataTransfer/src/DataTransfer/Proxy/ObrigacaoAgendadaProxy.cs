/*
 * Holds a scheduled obligation's date, status, document, type and client and user names, with Fody
 * raising PropertyChanged from its setters; it has no data contract attributes.
 */
using PropertyChanged;
using System;

namespace DataTransfer.Proxy
{
  [AddINotifyPropertyChangedInterface]
  public class ObrigacaoAgendadaProxy
  {
    private DateTime dataAgendada;

    public int Id { get; set; }

    public DateTime DataAgendada
    {
      get
      {
        return this.dataAgendada;
      }
      set
      {
        this.dataAgendada = DateTime.SpecifyKind(value, DateTimeKind.Utc);
      }
    }

    public string Nome { get; set; }

    public string Situacao { get; set; }

    public string NumeroDocumento { get; set; }

    /// <summary>
    /// Unlike DataAgendada, this date keeps whatever kind it arrives with.
    /// </summary>
    public DateTime? DataDaUltimaAtualizacao { get; set; }

    public string TipoDeObrigacao { get; set; }

    public string NomeDoCliente { get; set; }

    public string CnpjCpfDoCliente { get; set; }

    public int? IdUsuario { get; set; }

    public string NomeDoUsuario { get; set; }

    public string NomeDoUsuarioGestor { get; set; }
  }
}
