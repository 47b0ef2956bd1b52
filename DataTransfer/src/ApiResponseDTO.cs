/*
 * Holds an API call's outcome: a success flag, a message and a string payload.
 */
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class ApiResponseDTO
	{
		public bool IsSucesso { get; set; }
		public string Mensagem { get; set; }
		public string Dados { get; set; }
	}
}
