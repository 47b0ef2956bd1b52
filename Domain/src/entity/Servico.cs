/*
 * Maps a service row for LINQ to SQL, with a key, row version, name, optional unit-of-measure id,
 * active flag and unit price, plus an unmapped unit abbreviation and two computed display strings.
 * Setters store the value and raise change notices only when it differs. Setters that feed a
 * computed property also raise that property's notice, so bound views of NomeEUnidade and
 * CaptionAtivo refresh when their inputs change.
 */
namespace Domain.entity
{
  using Domain;
  using System;
  using System.Data.Linq;
  using System.Data.Linq.Mapping;
  using System.Diagnostics;

  /// <summary>
  /// With no Name given, LINQ to SQL takes the table name from the class name.
  /// </summary>
  [global::System.Data.Linq.Mapping.TableAttribute()]
  public class Servico : BasicEntity
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int id;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] timeStamp;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string nome;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Nullable<int> idUnidadeDeMedida;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool ativo;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private decimal valorUnitario;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string abreviaturaDaUnidadeDeMedida;
    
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
        // The notice for the derived NomeEUnidade is raised too, since its text is built from
        // Nome.
        if ((string.Equals(this.nome, value, System.StringComparison.Ordinal) == false))
        {
          this.nome = value;
          this.RaisePropertyChanged(PropertyNames.NomeEUnidade);
          this.RaisePropertyChanged(PropertyNames.Nome);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public System.Nullable<int> IdUnidadeDeMedida
    {
      get
      {
        return this.idUnidadeDeMedida;
      }
      set
      {
        // Lifted comparison on the nullable id: going from null to 5 is a change, while null to
        // null is not.
        if ((this.idUnidadeDeMedida != value))
        {
          this.idUnidadeDeMedida = value;
          this.RaisePropertyChanged(PropertyNames.IdUnidadeDeMedida);
        }
      }
    }
    
    /// <summary>
    /// The column is stored as smallint but exposed to callers as a bool.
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
          // Refreshes the caption derived from Ativo before the flag's own notice.
          this.RaisePropertyChanged(PropertyNames.CaptionAtivo);
          this.RaisePropertyChanged(PropertyNames.Ativo);
        }
      }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute()]
    public decimal ValorUnitario
    {
      get
      {
        return this.valorUnitario;
      }
      set
      {
        if ((this.valorUnitario != value))
        {
          this.valorUnitario = value;
          this.RaisePropertyChanged(PropertyNames.ValorUnitario);
        }
      }
    }
    
    /// <summary>
    /// No Column attribute, so LINQ to SQL neither loads nor saves this value; it only feeds
    /// NomeEUnidade.
    /// </summary>
    public string AbreviaturaDaUnidadeDeMedida
    {
      get
      {
        return this.abreviaturaDaUnidadeDeMedida;
      }
      set
      {
        if ((string.Equals(this.abreviaturaDaUnidadeDeMedida, value, System.StringComparison.Ordinal) == false))
        {
          this.abreviaturaDaUnidadeDeMedida = value;
          this.RaisePropertyChanged(PropertyNames.NomeEUnidade);
          this.RaisePropertyChanged(PropertyNames.AbreviaturaDaUnidadeDeMedida);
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
    
    public string NomeEUnidade
    {
      get
      {
        // Appends the abbreviation after a dash only when it is non-empty: Nome "Parafuso" with
        // "un" gives "Parafuso - un", and with null or "" gives "Parafuso"; a null Nome with "un"
        // gives " - un".
        string nomeEUnidade = this.Nome;
        if (string.IsNullOrEmpty(this.AbreviaturaDaUnidadeDeMedida) == false)
        {
          nomeEUnidade = (nomeEUnidade + (" - " + this.AbreviaturaDaUnidadeDeMedida));
        }
        return nomeEUnidade;
      }
    }
  }
}
