/*
 * Maps a row of the RegimeTributacaoMunicipal table for LINQ to SQL, holding a database-generated
 * key, a row version and a description; each setter stores the new value and raises a change
 * notice through the base class only when the value actually differs.
 */
namespace Domain.entity
{
  using System;
  using System.Data.Linq;
  using System.Data.Linq.Mapping;
  using System.Diagnostics;
  using Domain;
  using System.Linq.Expressions;

  [global::System.Data.Linq.Mapping.TableAttribute(Name="RegimeTributacaoMunicipal")]
  public class RegimeTributacaoMunicipal : BasicEntity
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int id;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] timeStamp;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string descricao;
    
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
    
    /// <summary>
    /// IsVersion makes LINQ to SQL check this value on update and delete to detect rows changed by
    /// someone else since they were read.
    /// </summary>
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
    public string Descricao
    {
      get
      {
        return this.descricao;
      }
      set
      {
        // Ordinal comparison means a change only in letter case still counts as a change and
        // raises the notice.
        if ((string.Equals(this.descricao, value, System.StringComparison.Ordinal) == false))
        {
          this.descricao = value;
          this.RaisePropertyChanged(PropertyNames.Descricao);
        }
      }
    }
  }
}
