/*
 * Maps rows of the CustoDeArmazenagem table for LINQ to SQL. Each row holds keys for a storage
 * location and a stock item, a period given by Ano, Mes and Quinzena, int quantity columns and two
 * money cost columns. Each property is backed by a private field that LINQ to SQL accesses through
 * Column Storage, and each setter calls BasicPCh with its Props member only when the value
 * changes. No value is derived from another here; quantities and costs are stored exactly as
 * callers set them.
 */
using Domain.entity;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;



namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="CustoDeArmazenagem")]
	public class CustoDeArmazenagemEntity : BasicEntity
	{
		/// <summary>
		/// Hidden from debugger variable windows; the matching public properties show the same
		/// values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdLocalDeArmazenagem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdItemDeEstoque;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Ano;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Mes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Quinzena;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Entradas;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Saidas;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Estoque;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _BaseDeCalculo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _QuebraTecnica;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _CustoRecepcao;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _CustoArmazenagem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _RetencaoRecepcao;

		/// <summary>
		/// The database generates the identity on insert, and AutoSync.OnInsert copies it back into
		/// _Id.
		/// </summary>
		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsDbGenerated=true, IsPrimaryKey=true)]
		public override int Id
		{
			get { return this._Id; }
			set { if ((this._Id != value)) { this._Id = value; BasicPCh(Props.Id); } }
		}

		/// <summary>
		/// Rowversion used by LINQ to SQL to detect concurrent edits; it is reloaded after each
		/// insert and update.
		/// </summary>
		[Column(Storage="_TimeStamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", IsVersion=true)]
		public override byte[] TimeStamp
		{
			get { return this._TimeStamp; }
			// != compares array references, so a fresh array with identical bytes still calls
			// BasicPCh.
			set { if ((_TimeStamp != value)) { this._TimeStamp = value; BasicPCh(Props.TimeStamp); } }
		}

		[Column(Storage="_IdLocalDeArmazenagem", DbType="Int NOT NULL")]
		public int IdLocalDeArmazenagem
		{
			get { return this._IdLocalDeArmazenagem; }
			set { if ((this._IdLocalDeArmazenagem != value)) { this._IdLocalDeArmazenagem = value; BasicPCh(Props.IdLocalDeArmazenagem); } }
		}

		[Column(Storage="_IdItemDeEstoque", DbType="Int NOT NULL")]
		public int IdItemDeEstoque
		{
			get { return this._IdItemDeEstoque; }
			set { if ((this._IdItemDeEstoque != value)) { this._IdItemDeEstoque = value; BasicPCh(Props.IdItemDeEstoque); } }
		}

		/// <summary>
		/// Ano, Mes and Quinzena accept any int. Nothing in this class limits Mes to 1–12 or
		/// Quinzena to a fixed set of values.
		/// </summary>
		[Column(Storage="_Ano", DbType="Int NOT NULL")]
		public int Ano
		{
			get { return this._Ano; }
			set { if ((this._Ano != value)) { this._Ano = value; BasicPCh(Props.Ano); } }
		}

		[Column(Storage="_Mes", DbType="Int NOT NULL")]
		public int Mes
		{
			get { return this._Mes; }
			set { if ((this._Mes != value)) { this._Mes = value; BasicPCh(Props.Mes); } }
		}

		[Column(Storage="_Quinzena", DbType="Int NOT NULL")]
		public int Quinzena
		{
			get { return this._Quinzena; }
			set { if ((this._Quinzena != value)) { this._Quinzena = value; BasicPCh(Props.Quinzena); } }
		}

		/// <summary>
		/// Entradas, Saidas, Estoque, BaseDeCalculo, QuebraTecnica and RetencaoRecepcao are Int
		/// columns, so they hold whole numbers only. Estoque is not checked against Entradas minus
		/// Saidas.
		/// </summary>
		[Column(Storage="_Entradas", DbType="Int NOT NULL")]
		public int Entradas
		{
			get { return this._Entradas; }
			set { if ((this._Entradas != value)) { this._Entradas = value; BasicPCh(Props.Entradas); } }
		}

		[Column(Storage="_Saidas", DbType="Int NOT NULL")]
		public int Saidas
		{
			get { return this._Saidas; }
			set { if ((this._Saidas != value)) { this._Saidas = value; BasicPCh(Props.Saidas); } }
		}

		[Column(Storage="_Estoque", DbType="Int NOT NULL")]
		public int Estoque
		{
			get { return this._Estoque; }
			set { if ((this._Estoque != value)) { this._Estoque = value; BasicPCh(Props.Estoque); } }
		}

		[Column(Storage="_BaseDeCalculo", DbType="Int NOT NULL")]
		public int BaseDeCalculo
		{
			get { return this._BaseDeCalculo; }
			set { if ((this._BaseDeCalculo != value)) { this._BaseDeCalculo = value; BasicPCh(Props.BaseDeCalculo); } }
		}

		[Column(Storage="_QuebraTecnica", DbType="Int NOT NULL")]
		public int QuebraTecnica
		{
			get { return this._QuebraTecnica; }
			set { if ((this._QuebraTecnica != value)) { this._QuebraTecnica = value; BasicPCh(Props.QuebraTecnica); } }
		}

		/// <summary>
		/// Money columns keep four decimal places, so a decimal such as 12.34567 is stored as
		/// 12.3457 and reads back that way after a reload.
		/// </summary>
		[Column(Storage="_CustoRecepcao", DbType="Money NOT NULL")]
		public decimal CustoRecepcao
		{
			get { return this._CustoRecepcao; }
			set { if ((this._CustoRecepcao != value)) { this._CustoRecepcao = value; BasicPCh(Props.CustoRecepcao); } }
		}

		[Column(Storage="_CustoArmazenagem", DbType="Money NOT NULL")]
		public decimal CustoArmazenagem
		{
			get { return this._CustoArmazenagem; }
			set { if ((this._CustoArmazenagem != value)) { this._CustoArmazenagem = value; BasicPCh(Props.CustoArmazenagem); } }
		}

		[Column(Storage="_RetencaoRecepcao", DbType="Int NOT NULL")]
		public int RetencaoRecepcao
		{
			get { return this._RetencaoRecepcao; }
			set { if ((this._RetencaoRecepcao != value)) { this._RetencaoRecepcao = value; BasicPCh(Props.RetencaoRecepcao); } }
		}
	}
}
