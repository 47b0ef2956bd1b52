/*
 * Holds a group of the cash-flow statement (DFC) with its id, concurrency timestamp and name. Each
 * setter raises Changed only when the value differs.
 */
using Domain;
using System;

namespace Domain.Financeiro
{
  public class GrupoDaDemonstracaoDeFluxoDeCaixaBO:BasicBO
  {

    private int id;
    private byte[] timeStamp;
    private string nome;

    public override int Id
    {
      get
      {
        return this.id;
      }
      set
      {
        if(this.id == value) return;
        this.id = value;
        Changed(PropertyNames.Id);
      }
    }

    public override byte[] TimeStamp
    {
      get
      {
        return this.timeStamp;
      }
      set
      {
        // Reference comparison: only the same array instance skips the notification, not equal
        // contents.
        if(object.Equals(this.timeStamp, value)) return;
        this.timeStamp = value;
        Changed(PropertyNames.TimeStamp);
      }
    }

    public string Nome
    {
      get
      {
        return this.nome;
      }
      set
      {
        if(string.Equals(this.nome, value, StringComparison.Ordinal)) return;
        this.nome = value;
        Changed(PropertyNames.Nome);
      }
    }

  }
}
