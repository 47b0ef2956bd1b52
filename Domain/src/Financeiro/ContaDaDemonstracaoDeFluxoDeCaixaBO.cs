/*
 * Models an account line of a cash-flow statement (DFC) that belongs to a group. The group is
 * loaded lazily from the repository and cached until IdGrupo changes. Whether the account is an
 * inflow or an outflow is read from the first three characters of Nome.
 */
using Infra;
using Infra.TypeExtension;
using System;

namespace Domain.Financeiro
{
  public class ContaDaDemonstracaoDeFluxoDeCaixaBO:BasicBO
  {

    private int idGrupo;
    private GrupoDaDemonstracaoDeFluxoDeCaixaBO grupo;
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
        // object.Equals on arrays compares references, so a new array with the same bytes still
        // counts as a change.
        if(object.Equals(this.timeStamp, value)) return;
        this.timeStamp = value;
        Changed(PropertyNames.TimeStamp);
      }
    }

    public int IdGrupo
    {
      get
      {
        return this.idGrupo;
      }
      set
      {
        if (this.idGrupo == value) return;
        this.idGrupo = value;
        // Grupo depends on IdGrupo. Dropping the cached group makes the next Grupo read load it
        // again for the new id.
        Changed((PropertyNames.Grupo));
        Changed(PropertyNames.IdGrupo);
        this.grupo = null;
      }
    }

    public string Nome {
      get
      {
        return this.nome;
      }
      set {
        if(string.Equals(this.nome, value, StringComparison.Ordinal))
          return;
        this.nome = value;
        // IsIngresso and IsDesembolso are derived from Nome, so they are announced whenever Nome
        // changes.
        Changed(PropertyNames.IsIngresso);
        Changed(PropertyNames.IsDesembolso);
        Changed(PropertyNames.Nome);
      }
    }

    public GrupoDaDemonstracaoDeFluxoDeCaixaBO Grupo
    {
      get
      {
        // A cached group is returned without any repository call until IdGrupo clears it.
        if(this.grupo != null) return this.grupo;
        this.grupo = this.repositorio.GruposDaDemonstracaoDeFluxoDeCaixa.ConsultaGrupo(this.idGrupo);
        if(this.grupo == null)
          throw new Exception(string.Format("Grupo da DFC {0} não encontrado!", this.idGrupo));
        // An already set repository on the group is kept. Only a missing one is filled from this
        // account.
        this.grupo.Repositorio = this.grupo.Repositorio ?? this.repositorio;
        return this.grupo;
      }
    }

    public bool IsIngresso
    {
      get
      {
        // A name such as "(+) Vendas" makes this true. "(-) Compras" makes IsDesembolso true, and
        // any other prefix makes both false.
        return this.Nome.Left(3) == "(+)";
      }
    }

    public bool IsDesembolso
    {
      get
      {
        return this.Nome.Left(3) == "(-)";
      }
    }

  }
}
