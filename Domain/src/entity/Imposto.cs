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
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int id;
    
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
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idContaContabilRetencao;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idContaContabilDebito;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idContaContabilCredito;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool protegido;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int idEmpresa;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private decimal aliquotaFormacaoDePreco;
    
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
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
    public override int Id
    {
      get
      {
        return this.id;
      }
      set
      {
        Imposto instance = this;
        if ((this.id != value))
        {
          this.id = value;
          instance.RaisePropertyChanged(PropertyNames.Id);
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
        Imposto instance = this;
        if ((object.Equals(this.timeStamp, value) == false))
        {
          this.timeStamp = value;
          instance.RaisePropertyChanged(PropertyNames.TimeStamp);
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
        Imposto instance = this;
        if ((string.Equals(this.nome, value, System.StringComparison.Ordinal) == false))
        {
          this.nome = value;
          instance.RaisePropertyChanged(PropertyNames.Nome);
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
        Imposto instance = this;
        if ((this.ativo != value))
        {
          this.ativo = value;
          instance.RaisePropertyChanged(PropertyNames.CaptionAtivo);
          instance.RaisePropertyChanged(PropertyNames.Ativo);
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
        Imposto instance = this;
        if ((this.aliquota != value))
        {
          this.aliquota = value;
          instance.RaisePropertyChanged(PropertyNames.Aliquota);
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
        Imposto instance = this;
        if ((this.retencao != value))
        {
          this.retencao = value;
          instance.RaisePropertyChanged(PropertyNames.Retencao);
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
        Imposto instance = this;
        if ((this.valorMinimoRetencao != value))
        {
          this.valorMinimoRetencao = value;
          instance.RaisePropertyChanged(PropertyNames.ValorMinimoRetencao);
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
        Imposto instance = this;
        if ((this.idContaContabilRetencao != value))
        {
          this.idContaContabilRetencao = value;
          instance.RaisePropertyChanged(PropertyNames.IdContaContabilRetencao);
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
        Imposto instance = this;
        if ((this.idContaContabilDebito != value))
        {
          this.idContaContabilDebito = value;
          instance.RaisePropertyChanged(PropertyNames.IdContaContabilDebito);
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
        Imposto instance = this;
        if ((this.idContaContabilCredito != value))
        {
          this.idContaContabilCredito = value;
          instance.RaisePropertyChanged(PropertyNames.IdContaContabilCredito);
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
        Imposto instance = this;
        if ((this.protegido != value))
        {
          this.protegido = value;
          instance.RaisePropertyChanged(PropertyNames.Protegido);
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
        Imposto instance = this;
        if ((this.idEmpresa != value))
        {
          this.idEmpresa = value;
          instance.RaisePropertyChanged(PropertyNames.IdEmpresa);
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
        Imposto instance = this;
        if ((this.aliquotaFormacaoDePreco != value))
        {
          this.aliquotaFormacaoDePreco = value;
          instance.RaisePropertyChanged(PropertyNames.AliquotaFormacaoDePreco);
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
        Imposto instance = this;
        if ((string.Equals(this.captionContaContabilRetencao, value, System.StringComparison.Ordinal) == false))
        {
          this.captionContaContabilRetencao = value;
          instance.RaisePropertyChanged(PropertyNames.CaptionContaContabilRetencao);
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
        Imposto instance = this;
        if ((string.Equals(this.captionContaContabilDebito, value, System.StringComparison.Ordinal) == false))
        {
          this.captionContaContabilDebito = value;
          instance.RaisePropertyChanged(PropertyNames.CaptionContaContabilDebito);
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
        Imposto instance = this;
        if ((string.Equals(this.captionContaContabilCredito, value, System.StringComparison.Ordinal) == false))
        {
          this.captionContaContabilCredito = value;
          instance.RaisePropertyChanged(PropertyNames.CaptionContaContabilCredito);
        }
      }
    }
    
    public string CaptionAtivo
    {
      get
      {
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
            Imposto instance = this;
            if ((this.codigoReduzidoContaContabilDebito != value))
            {
                this.codigoReduzidoContaContabilDebito = value;
                instance.RaisePropertyChanged(PropertyNames.CodigoReduzidoContaContabilDebito);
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
            Imposto instance = this;
            if ((string.Equals(this.nomeContaContabilDebito, value, System.StringComparison.Ordinal) == false))
            {
                this.nomeContaContabilDebito = value;
                instance.RaisePropertyChanged(PropertyNames.NomeContaContabilDebito);
            }
        }
    }
  }
}
