/*
 * Maps rows of the CorrespondenciaCfop table for LINQ to SQL, linking a Cfop value plus Atividade
 * and Procedencia text to a CfopCorrespondente value. Each setter stores its field and calls
 * BasicPCh with the matching Props member only when the value changes.
 */
using Domain.entity;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;



namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="CorrespondenciaCfop")]
	public class CorrespondenciaCfopEntity : BasicEntity
	{
		/// <summary>
		/// Backing fields are hidden from debugger variable windows. LINQ to SQL fills them
		/// directly through each Column's Storage name, bypassing the setters.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Cfop;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Atividade;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _Procedencia;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _CfopCorrespondente;

		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true)]
		public override int Id
		{
			get { return this._Id; }
			set { if ((this._Id != value)) { this._Id = value; BasicPCh(Props.Id); } }
		}

		/// <summary>
		/// Rowversion concurrency token, refreshed after every insert and update because of
		/// AutoSync.Always. The setter compares array references, not bytes.
		/// </summary>
		[Column(Storage="_TimeStamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", IsVersion=true)]
		public override byte[] TimeStamp
		{
			get { return this._TimeStamp; }
			set { if ((_TimeStamp != value)) { this._TimeStamp = value; BasicPCh(Props.TimeStamp); } }
		}

		[Column(Storage="_Cfop", DbType="int NOT NULL")]
		public int Cfop
		{
			get { return this._Cfop; }
			set { if ((this._Cfop != value)) { this._Cfop = value; BasicPCh(Props.Cfop); } }
		}

		/// <summary>
		/// Atividade is NVarChar while Procedencia is VarChar, so characters outside the database
		/// code page can be kept only in Atividade.
		/// </summary>
		[Column(Storage="_Atividade", DbType="NVarChar(2000) NOT NULL", CanBeNull=false)]
		public string Atividade
		{
			get { return this._Atividade; }
			set { if ((this._Atividade != value)) { this._Atividade = value; BasicPCh(Props.Atividade); } }
		}

		[Column(Storage="_Procedencia", DbType="VarChar(2000) NOT NULL", CanBeNull=false)]
		public string Procedencia
		{
			get { return this._Procedencia; }
			set { if ((this._Procedencia != value)) { this._Procedencia = value; BasicPCh(Props.Procedencia); } }
		}

		[Column(Storage="_CfopCorrespondente", DbType="int NOT NULL")]
		public int CfopCorrespondente
		{
			get { return this._CfopCorrespondente; }
			set { if ((this._CfopCorrespondente != value)) { this._CfopCorrespondente = value; BasicPCh(Props.CfopCorrespondente); } }
		}
	}
}
