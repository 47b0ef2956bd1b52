/*
 * Maps rows of the ControleNotasFiscais table for LINQ to SQL, with one property per column. LINQ
 * to SQL reads and writes the private fields named in each Column's Storage directly. Caller code
 * goes through the setters, which store a value and call BasicPCh with the matching Props member
 * only when the value differs from the current one.
 */
using Domain.entity;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;



namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="ControleNotasFiscais")]
	public class ControleNotasFiscaisEntity : BasicEntity
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdEmpresa;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _TipoDeNota;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Serie;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NumeroDaUltimaNota;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NumeroDoUltimoRPS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NumeroDoUltimoLoteDeRPS;

		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert lets the database assign the identity value on
		/// insert, after which LINQ to SQL copies it back into _Id.
		/// </summary>
		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsDbGenerated=true, IsPrimaryKey=true)]
		public override int Id
		{
			get { return this._Id; }
			set { if ((this._Id != value)) { this._Id = value; BasicPCh(Props.Id); } }
		}

		/// <summary>
		/// IsVersion makes this rowversion the concurrency check LINQ to SQL uses on update and
		/// delete. AutoSync.Always reloads it after each insert and update, so the next write
		/// compares against the stored row.
		/// </summary>
		[Column(Storage="_TimeStamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", IsVersion=true)]
		public override byte[] TimeStamp
		{
			get { return this._TimeStamp; }
			// != on arrays compares references, so a new array holding the same bytes still counts
			// as a change and calls BasicPCh.
			set { if ((_TimeStamp != value)) { this._TimeStamp = value; BasicPCh(Props.TimeStamp); } }
		}

		[Column(Storage="_IdEmpresa", DbType="Int NOT NULL")]
		public int IdEmpresa
		{
			get { return this._IdEmpresa; }
			set { if ((this._IdEmpresa != value)) { this._IdEmpresa = value; BasicPCh(Props.IdEmpresa); } }
		}

		/// <summary>
		/// CanBeNull=false tells LINQ to SQL the column is non-nullable, but the setter itself
		/// still accepts null.
		/// </summary>
		[Column(Storage="_TipoDeNota", DbType="VarChar(200) NOT NULL", CanBeNull=false)]
		public string TipoDeNota
		{
			get { return this._TipoDeNota; }
			set { if ((this._TipoDeNota != value)) { this._TipoDeNota = value; BasicPCh(Props.TipoDeNota); } }
		}

		[Column(Storage="_Serie", DbType="VarChar(200) NOT NULL", CanBeNull=false)]
		public string Serie
		{
			get { return this._Serie; }
			set { if ((this._Serie != value)) { this._Serie = value; BasicPCh(Props.Serie); } }
		}

		[Column(Storage="_NumeroDaUltimaNota", DbType="Int NOT NULL")]
		public int NumeroDaUltimaNota
		{
			get { return this._NumeroDaUltimaNota; }
			set { if ((this._NumeroDaUltimaNota != value)) { this._NumeroDaUltimaNota = value; BasicPCh(Props.NumeroDaUltimaNota); } }
		}

		[Column(Storage="_NumeroDoUltimoRPS", DbType="Int NOT NULL")]
		public int NumeroDoUltimoRPS
		{
			get { return this._NumeroDoUltimoRPS; }
			set { if ((this._NumeroDoUltimoRPS != value)) { this._NumeroDoUltimoRPS = value; BasicPCh(Props.NumeroDoUltimoRPS); } }
		}

		[Column(Storage="_NumeroDoUltimoLoteDeRPS", DbType="Int NOT NULL")]
		public int NumeroDoUltimoLoteDeRPS
		{
			get { return this._NumeroDoUltimoLoteDeRPS; }
			set { if ((this._NumeroDoUltimoLoteDeRPS != value)) { this._NumeroDoUltimoLoteDeRPS = value; BasicPCh(Props.NumeroDoUltimoLoteDeRPS); } }
		}
	}
}
