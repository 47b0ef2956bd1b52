/*
 * Maps rows of the CustoVariavelDeLavoura table for LINQ to SQL. Each row ties an IdVersao,
 * IdLavoura and IdContaContabil to an optional stock item or service and to usage, price and cost
 * figures. LINQ to SQL reads and writes the private fields through each Column's Storage, and the
 * setters call BasicPCh with the matching Props member only when a value changes. The cost figures
 * are plain stored values; nothing here computes CustoPorUnidadeDeArea or CustoVariavelTotal from
 * CoeficienteDeUso, NumeroDeAplicacoes or PrecoDeCompra.
 */
using Domain.entity;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;



namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="CustoVariavelDeLavoura")]
	public class CustoVariavelDeLavouraEntity : BasicEntity
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdVersao;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdLavoura;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdContaContabil;
		/// <summary>
		/// Nullable because the Int column allows NULL, so a row may carry no stock item id.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Nullable<int> _IdItemDeEstoque;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Nullable<int> _IdServico;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _CoeficienteDeUso;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NumeroDeAplicacoes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _PrecoDeCompra;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _CustoPorUnidadeDeArea;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _CustoVariavelTotal;

		/// <summary>
		/// Database-generated identity; LINQ to SQL copies the new value into _Id after insert.
		/// </summary>
		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsDbGenerated=true, IsPrimaryKey=true)]
		public override int Id
		{
			get { return this._Id; }
			set { if ((this._Id != value)) { this._Id = value; BasicPCh(Props.Id); } }
		}

		/// <summary>
		/// Concurrency token, reloaded after each insert and update. The setter compares array
		/// references, so equal bytes in a new array still count as a change.
		/// </summary>
		[Column(Storage="_TimeStamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", IsVersion=true)]
		public override byte[] TimeStamp
		{
			get { return this._TimeStamp; }
			set { if ((_TimeStamp != value)) { this._TimeStamp = value; BasicPCh(Props.TimeStamp); } }
		}

		[Column(Storage="_IdVersao", DbType="Int NOT NULL")]
		public int IdVersao
		{
			get { return this._IdVersao; }
			set { if ((this._IdVersao != value)) { this._IdVersao = value; BasicPCh(Props.IdVersao); } }
		}

		[Column(Storage="_IdLavoura", DbType="Int NOT NULL")]
		public int IdLavoura
		{
			get { return this._IdLavoura; }
			set { if ((this._IdLavoura != value)) { this._IdLavoura = value; BasicPCh(Props.IdLavoura); } }
		}

		[Column(Storage="_IdContaContabil", DbType="Int NOT NULL")]
		public int IdContaContabil
		{
			get { return this._IdContaContabil; }
			set { if ((this._IdContaContabil != value)) { this._IdContaContabil = value; BasicPCh(Props.IdContaContabil); } }
		}

		/// <summary>
		/// IdItemDeEstoque and IdServico may each be null, both or neither. The class enforces no
		/// choice between them.
		/// </summary>
		[Column(Storage="_IdItemDeEstoque", DbType="Int")]
		public System.Nullable<int> IdItemDeEstoque
		{
			get { return this._IdItemDeEstoque; }
			// The lifted != treats null and null as equal, so setting null over null makes no
			// call, while changing null to 5 or 5 to null does.
			set { if ((this._IdItemDeEstoque != value)) { this._IdItemDeEstoque = value; BasicPCh(Props.IdItemDeEstoque); } }
		}

		[Column(Storage="_IdServico", DbType="Int")]
		public System.Nullable<int> IdServico
		{
			get { return this._IdServico; }
			set { if ((this._IdServico != value)) { this._IdServico = value; BasicPCh(Props.IdServico); } }
		}

		[Column(Storage="_CoeficienteDeUso", DbType="Decimal NOT NULL")]
		public decimal CoeficienteDeUso
		{
			get { return this._CoeficienteDeUso; }
			set { if ((this._CoeficienteDeUso != value)) { this._CoeficienteDeUso = value; BasicPCh(Props.CoeficienteDeUso); } }
		}

		[Column(Storage="_NumeroDeAplicacoes", DbType="Int NOT NULL")]
		public int NumeroDeAplicacoes
		{
			get { return this._NumeroDeAplicacoes; }
			set { if ((this._NumeroDeAplicacoes != value)) { this._NumeroDeAplicacoes = value; BasicPCh(Props.NumeroDeAplicacoes); } }
		}

		/// <summary>
		/// Lowercase money is the same SQL type as Money. Amounts keep four decimal places, so
		/// 3.14159 is stored as 3.1416.
		/// </summary>
		[Column(Storage="_PrecoDeCompra", DbType="money NOT NULL")]
		public decimal PrecoDeCompra
		{
			get { return this._PrecoDeCompra; }
			set { if ((this._PrecoDeCompra != value)) { this._PrecoDeCompra = value; BasicPCh(Props.PrecoDeCompra); } }
		}

		[Column(Storage="_CustoPorUnidadeDeArea", DbType="money NOT NULL")]
		public decimal CustoPorUnidadeDeArea
		{
			get { return this._CustoPorUnidadeDeArea; }
			set { if ((this._CustoPorUnidadeDeArea != value)) { this._CustoPorUnidadeDeArea = value; BasicPCh(Props.CustoPorUnidadeDeArea); } }
		}

		[Column(Storage="_CustoVariavelTotal", DbType="money NOT NULL")]
		public decimal CustoVariavelTotal
		{
			get { return this._CustoVariavelTotal; }
			set { if ((this._CustoVariavelTotal != value)) { this._CustoVariavelTotal = value; BasicPCh(Props.CustoVariavelTotal); } }
		}
	}
}
