/*
 * Maps rows of the DeducaoDeBaseDeClassificaoDeGraos table for LINQ to SQL, pairing IdVariavel
 * with IdVariavelDeducao. BOChanged lets the entity copy those two values from another object when
 * that object reports a property change.
 */
using Domain.entity;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Reflection;

namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="DeducaoDeBaseDeClassificaoDeGraos")]
	public class DeducaoDeBaseDeClassificaoDeGraosEntity : BasicEntity
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdVariavel;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdVariavelDeducao;

		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsDbGenerated=true, IsPrimaryKey=true)]
		public override int Id
		{
			get { return this._Id; }
			set { if ((this._Id != value)) { this._Id = value; BasicPCh(Props.Id); } }
		}

		[Column(Storage="_TimeStamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", IsVersion=true)]
		public override byte[] TimeStamp
		{
			get { return this._TimeStamp; }
			set { if ((_TimeStamp != value)) { this._TimeStamp = value; BasicPCh(Props.TimeStamp); } }
		}

		[Column(Storage="_IdVariavel", DbType="Int NOT NULL")]
		public int IdVariavel
		{
			get { return this._IdVariavel; }
			set { if ((this._IdVariavel != value)) { this._IdVariavel = value; BasicPCh(Props.IdVariavel); } }
		}

		[Column(Storage="_IdVariavelDeducao", DbType="Int NOT NULL")]
		public int IdVariavelDeducao
		{
			get { return this._IdVariavelDeducao; }
			set { if ((this._IdVariavelDeducao != value)) { this._IdVariavelDeducao = value; BasicPCh(Props.IdVariavelDeducao); } }
		}

		/// <summary>
		/// Has the PropertyChangedEventHandler signature, so it can be subscribed to a
		/// PropertyChanged event. It reads the changed property from sender by reflection and
		/// writes it through this entity's setter, so BasicPCh runs only if the value differs.
		/// </summary>
		public void BOChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Only these two names are handled and any other is ignored. The literals must
				// match the sender's property names exactly.
				switch (e.PropertyName)
				{
					case "IdVariavel":
						// The value must be a boxed int. A missing property, a null value or
						// another type throws, and the empty catch discards the exception, leaving
						// the entity unchanged.
						this.IdVariavel = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
						break;
					case "IdVariavelDeducao":
						this.IdVariavelDeducao = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
						break;
				}
			}
			catch { }
		}
	}
}
