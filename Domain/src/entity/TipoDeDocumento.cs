/*
 * Maps a document-type row with a database-generated key, a row-version stamp, and a text Tipo
 * column. Each setter raises NotifyPropertyChanged only when the value actually differs.
 */
using System;
using System.CodeDom.Compiler;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace Domain.entity
{
	[Table]
	public class TipoDeDocumento : BasicEntity
	{
		#region Variables
		private int id;
		private byte[] timeStamp;
		private string tipo;
		#endregion
		#region Model Properties
		[Column(IsPrimaryKey = true, IsDbGenerated = true)]
		public override int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				if (this.id == value)
				{
					return;
				}
				this.id = value;
				this.NotifyPropertyChanged(PropertyNames.Id);
			}
		}
		[Column(IsVersion = true)]
		public override byte[] TimeStamp
		{
			get
			{
				return this.timeStamp;
			}
			set
			{
				// The check compares array references, so an equal-content new array still
				// notifies.
				if (object.Equals(this.timeStamp, value))
				{
					return;
				}
				this.timeStamp = value;
				this.NotifyPropertyChanged(PropertyNames.TimeStamp);
			}
		}
		[Column]
		public string Tipo
		{
			get
			{
				return this.tipo;
			}
			set
			{
				// The comparison is ordinal and case-sensitive, so changing only the letter case
				// of Tipo raises a notification.
				if (string.Equals(this.tipo, value, StringComparison.Ordinal))
				{
					return;
				}
				this.tipo = value;
				this.NotifyPropertyChanged(PropertyNames.Tipo);
			}
		}
		#endregion
	}
}
