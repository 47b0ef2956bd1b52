/*
 * Maps a company-owned tax record to a LINQ to SQL table and reports each change to bound views.
 * Every settable property compares the incoming value with its backing field. Only when they
 * differ does it store the value and call RaisePropertyChanged with the matching PropertyNames
 * entry, so assigning the same value twice raises nothing. Mapped columns carry ColumnAttribute,
 * including the generated key and the version stamp, while the account captions and the debit
 * account code and name have no attribute. CaptionAtivo is computed from Ativo rather than stored,
 * which is why the Ativo setter announces both names.
 */
namespace Domain.entity
{
  using System;
  using System.Data.Linq;
  using System.Data.Linq.Mapping;
  using System.Diagnostics;
  using Domain;
  using System.Linq.Expressions;

  /// <summary>
  /// Tax with its rate, withholding rules and ledger accounts for retention, debit and credit,
  /// owned by one company through IdEmpresa.
  /// </summary>
  [global::System.Data.Linq.Mapping.TableAttribute()]
  public class Imposto : BasicEntity
  {
    /// <summary>
    /// Backing fields hold the raw state, and DebuggerBrowsable hides them so the debugger shows
    /// only the public properties that wrap them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int id;
    
    /// <summary>
    /// Null on a new instance; the IsVersion mapping on TimeStamp lets LINQ to SQL fill it and
    /// compare it when updating.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] timeStamp;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nome;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool ativo;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private decimal aliquota;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private decimal retencao;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private decimal valorMinimoRetencao;
    
    /// <summary>
    /// The three account references are Nullable&lt;int&gt;, so a missing account reads as null,
    /// unlike the plain int debit account code further down, which reads 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idContaContabilRetencao;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idContaContabilDebito;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idContaContabilCredito;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool protegido;

    /// <summary>
    /// Plain int with no initializer, so a new tax carries company 0 until IdEmpresa is assigned.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idEmpresa;

    /// <summary>
    /// Kept apart from aliquota; the two rates change independently and each setter notifies only
    /// under its own name.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private decimal aliquotaFormacaoDePreco;
    
    /// <summary>
    /// Display text for the three ledger accounts; nothing in this class derives them from the Id
    /// fields, so changing an id leaves its caption as it was.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string captionContaContabilRetencao;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string captionContaContabilDebito;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string captionContaContabilCredito;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int codigoReduzidoContaContabilDebito;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nomeContaContabilDebito;
    
    /// <summary>
    /// Generated by the database on insert, so a new instance reads 0 until LINQ to SQL writes the
    /// key back.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
    public override int Id
    {
      get
      {
        return this.id;
      }
      set
      {
        if ((this.id != value))
        {
          this.id = value;
          this.RaisePropertyChanged(PropertyNames.Id);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
    public override byte[] TimeStamp
    {
      get
      {
        return this.timeStamp;
      }
      set
      {
        // object.Equals on arrays compares references, so a new array holding the same bytes still
        // counts as a change and raises TimeStamp, while null replaced by null raises nothing.
        if ((object.Equals(this.timeStamp, value) == false))
        {
          this.timeStamp = value;
          this.RaisePropertyChanged(PropertyNames.TimeStamp);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public string Nome
    {
      get
      {
        return this.nome;
      }
      set
      {
        // Ordinal comparison: changing "iss" to "ISS" counts as a change and notifies, while null
        // to null and an identical string do not.
        if ((string.Equals(this.nome, value, System.StringComparison.Ordinal) == false))
        {
          this.nome = value;
          this.RaisePropertyChanged(PropertyNames.Nome);
        }
      }
    }
    
    /// <summary>
    /// Stored as smallint; the change also refreshes the derived CaptionAtivo.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(DbType="smallint")]
    public bool Ativo
    {
      get
      {
        return this.ativo;
      }
      set
      {
        if ((this.ativo != value))
        {
          this.ativo = value;
          // CaptionAtivo is raised before Ativo, and both only when the flag actually flips; for
          // example, false to true moves the caption from "Inativo" to "Ativo".
          this.RaisePropertyChanged(PropertyNames.CaptionAtivo);
          this.RaisePropertyChanged(PropertyNames.Ativo);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public decimal Aliquota
    {
      get
      {
        return this.aliquota;
      }
      set
      {
        // decimal inequality compares numeric value, not scale, so setting 5.00 over a stored 5.0
        // is no change: the field keeps 5.0 and no event fires. The same holds for Retencao,
        // ValorMinimoRetencao and AliquotaFormacaoDePreco.
        if ((this.aliquota != value))
        {
          this.aliquota = value;
          this.RaisePropertyChanged(PropertyNames.Aliquota);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public decimal Retencao
    {
      get
      {
        return this.retencao;
      }
      set
      {
        if ((this.retencao != value))
        {
          this.retencao = value;
          this.RaisePropertyChanged(PropertyNames.Retencao);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public decimal ValorMinimoRetencao
    {
      get
      {
        return this.valorMinimoRetencao;
      }
      set
      {
        if ((this.valorMinimoRetencao != value))
        {
          this.valorMinimoRetencao = value;
          this.RaisePropertyChanged(PropertyNames.ValorMinimoRetencao);
        }
      }
    }
    
    /// <summary>
    /// Each ledger account reference is nullable, so a tax may lack any of the three accounts.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public System.Nullable<int> IdContaContabilRetencao
    {
      get
      {
        return this.idContaContabilRetencao;
      }
      set
      {
        // Lifted comparison on Nullable<int>: null to null is no change, while null to 12 or 12 to
        // null is a change that stores the value and notifies.
        if ((this.idContaContabilRetencao != value))
        {
          this.idContaContabilRetencao = value;
          this.RaisePropertyChanged(PropertyNames.IdContaContabilRetencao);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public System.Nullable<int> IdContaContabilDebito
    {
      get
      {
        return this.idContaContabilDebito;
      }
      set
      {
        if ((this.idContaContabilDebito != value))
        {
          this.idContaContabilDebito = value;
          this.RaisePropertyChanged(PropertyNames.IdContaContabilDebito);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public System.Nullable<int> IdContaContabilCredito
    {
      get
      {
        return this.idContaContabilCredito;
      }
      set
      {
        if ((this.idContaContabilCredito != value))
        {
          this.idContaContabilCredito = value;
          this.RaisePropertyChanged(PropertyNames.IdContaContabilCredito);
        }
      }
    }
    
    /// <summary>
    /// Also stored as smallint.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(DbType="smallint")]
    public bool Protegido
    {
      get
      {
        return this.protegido;
      }
      set
      {
        if ((this.protegido != value))
        {
          this.protegido = value;
          this.RaisePropertyChanged(PropertyNames.Protegido);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public int IdEmpresa
    {
      get
      {
        return this.idEmpresa;
      }
      set
      {
        // Reassigning the owning company raises only IdEmpresa; the account ids and captions stay
        // as they were.
        if ((this.idEmpresa != value))
        {
          this.idEmpresa = value;
          this.RaisePropertyChanged(PropertyNames.IdEmpresa);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public decimal AliquotaFormacaoDePreco
    {
      get
      {
        return this.aliquotaFormacaoDePreco;
      }
      set
      {
        if ((this.aliquotaFormacaoDePreco != value))
        {
          this.aliquotaFormacaoDePreco = value;
          this.RaisePropertyChanged(PropertyNames.AliquotaFormacaoDePreco);
        }
      }
    }
    
    /// <summary>
    /// The caption, code and name properties below are not mapped columns; they are display values
    /// filled in when loaded and are not persisted.
    /// </summary>
    public string CaptionContaContabilRetencao
    {
      get
      {
        return this.captionContaContabilRetencao;
      }
      set
      {
        if ((string.Equals(this.captionContaContabilRetencao, value, System.StringComparison.Ordinal) == false))
        {
          this.captionContaContabilRetencao = value;
          this.RaisePropertyChanged(PropertyNames.CaptionContaContabilRetencao);
        }
      }
    }
    
    public string CaptionContaContabilDebito
    {
      get
      {
        return this.captionContaContabilDebito;
      }
      set
      {
        if ((string.Equals(this.captionContaContabilDebito, value, System.StringComparison.Ordinal) == false))
        {
          this.captionContaContabilDebito = value;
          this.RaisePropertyChanged(PropertyNames.CaptionContaContabilDebito);
        }
      }
    }
    
    public string CaptionContaContabilCredito
    {
      get
      {
        return this.captionContaContabilCredito;
      }
      set
      {
        if ((string.Equals(this.captionContaContabilCredito, value, System.StringComparison.Ordinal) == false))
        {
          this.captionContaContabilCredito = value;
          this.RaisePropertyChanged(PropertyNames.CaptionContaContabilCredito);
        }
      }
    }
    
    public string CaptionAtivo
    {
      get
      {
        // Computed from Ativo on every read and never stored; having no setter, it reaches
        // bindings only through the notification raised in the Ativo setter.
        return (this.Ativo ? ("Ativo") : ("Inativo"));
      }
    }

    /// <summary>
    /// Plain int, so when no debit account is loaded this reads 0 rather than null.
    /// </summary>
    public int CodigoReduzidoContaContabilDebito
    {
        get
        {
            return this.codigoReduzidoContaContabilDebito;
        }
        set
        {
            // Compared as a plain int, so setting 0 over an unset code raises nothing, and 0 is
            // indistinguishable from a real code of 0.
            if ((this.codigoReduzidoContaContabilDebito != value))
            {
                this.codigoReduzidoContaContabilDebito = value;
                this.RaisePropertyChanged(PropertyNames.CodigoReduzidoContaContabilDebito);
            }
        }
    }

    public string NomeContaContabilDebito
    {
        get
        {
            return this.nomeContaContabilDebito;
        }
        set
        {
            // Set independently of CodigoReduzidoContaContabilDebito and IdContaContabilDebito;
            // updating any one of the three raises only its own name and leaves the others
            // untouched.
            if ((string.Equals(this.nomeContaContabilDebito, value, System.StringComparison.Ordinal) == false))
            {
                this.nomeContaContabilDebito = value;
                this.RaisePropertyChanged(PropertyNames.NomeContaContabilDebito);
            }
        }
    }
  }
}
