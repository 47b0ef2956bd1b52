/*
 * Describes a check number range, NumeroInicial to NumeroFinal, for a checking account;
 * DataDeRegistro is relabeled as UTC on every set without shifting its clock time.
 */
using System;

namespace DataTransfer.DTO
{
	public class SequenciaDeChequesDTO
	{
		public int IdContaCorrente { get; set; }

		private DateTime dataDeRegistro;
		public DateTime DataDeRegistro
		{
			get
			{
				return this.dataDeRegistro;
			}
			set
			{
				this.dataDeRegistro = DateTime.SpecifyKind(value, DateTimeKind.Utc);
			}
		}

		public int NumeroInicial { get; set; }

		public int NumeroFinal { get; set; }
	}
}
