/*
 * Holds a record's identity as an int key, a row-version byte array and an optional string Uid,
 * with a free-text payload.
 */
using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class IdentificadorDTO
	{
		public string Uid { get; set; }

		public int Id { get; set; }

		public byte[] TimeStamp { get; set; }

		public string Dados { get; set; }

		public IdentificadorDTO()
		{
		}

		public IdentificadorDTO(int id, byte[] timeStamp)
		{
			this.Id = id;
			this.TimeStamp = timeStamp;
		}

		public IdentificadorDTO(Guid uid, int id, byte[] timeStamp)
		{
			// Guid.ToString() uses the default format: 32 hex digits with hyphens. The int-only
			// constructor leaves Uid null.
			this.Uid = uid.ToString();
			this.Id = id;
			this.TimeStamp = timeStamp;
		}
	}
}
