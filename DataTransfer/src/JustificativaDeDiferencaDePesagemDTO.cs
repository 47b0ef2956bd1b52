/*
 * Carries one justification recorded against a weighing, linked by its id and ticket number, with
 * the justified entry and exit weights, the explanatory text and the user, held as a nested
 * id-and-name pair.
 */
using System;

namespace DataTransfer.DTO
{
    public class JustificativaDeDiferencaDePesagemDTO : DTOBase
    {
        public class UsuarioDTO
        {
            public int Id { set; get; }

            public string Nome { set; get; }
        }

        public int IdPesagem { get; set; }

        public DateTime Data { get; set; }

        public decimal PesoJustificadoEntrada { get; set; }

        public decimal PesoJustificadoSaida { get; set; }

        public string Texto { get; set; }

        public string NomeDaBalanca { get; set; }

        public int NumeroDoTicket { get; set; }

        public UsuarioDTO Usuario { get; set; }
    }
}
