/*
 * Carries one insumo movement, either a withdrawal or a return, with its date, storage location,
 * service order, moved items and whether a receipt should be generated. Each setter returns early
 * when the new value equals the current one, so state changes only on a differing value. Items are
 * nested Item records with quantity, unit and optional weighing data.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class MovimentacaoDeInsumosDTO : DTOBase
    {
         private DateTime data;

        /// <summary>
        /// Retirada and Devolucao are the Tipo values defined here, but the Tipo setter stores any
        /// string, compared ordinally.
        /// </summary>
        public const string Retirada = "Retirada"; 
        public const string Devolucao = "Devolução";

        private string tipo;

        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (string.Equals(tipo, value, StringComparison.Ordinal))
                    return;
                tipo = value;
            }
        }

        public DateTime Data
        {
            get
            {
                    return data;
            }
            set
            {
                if (DateTime.Equals(data, value)) 
                    return;
                // SpecifyKind relabels the value as UTC without shifting its clock time, so a
                // local 10:00 is stored as 10:00 UTC; the Equals check above compares ticks only,
                // so a value differing just in Kind is ignored.
                data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        private int idLocalDeArmazenagem;

        public int IdLocalDeArmazenagem
        {
            get { return idLocalDeArmazenagem; }
            set
            {
                if(idLocalDeArmazenagem == value)
                    return;
                idLocalDeArmazenagem = value;
            }
        }

        private int idOrdemDeServico;

        public int IdOrdemDeServico
        {
            get { return idOrdemDeServico; }
            set
            {
                if (idOrdemDeServico == value)
                    return;
                idOrdemDeServico = value;
            }
        }

        private List<Item> itens;

        public List<Item> Itens
        {
            get { return itens; }
            set
            {
                // Equals here compares list references, so assigning a different list with the
                // same items still replaces it.
                if (Equals(itens, value)) return;
                itens = value;
            }
        }

        private bool isGerarRecibo;
        public bool IsGerarRecibo
        {
            get { return isGerarRecibo; }
            set
            {
                if (isGerarRecibo == value)
                    return;
                isGerarRecibo = value;
            }
        }

        public class Item 
        {
            public int IdItem { get; set; }
            public decimal Quantidade { get; set; }
            public string NomeDoItem { get; set; }
            public string AbreviaturaDaUnidade { get; set; }
            public bool IsEntregaDireta { get; set; }
            public int? IdPesagem { get; set; }
            public string NumeroDoTicket { get; set; }
            public decimal? PesoLiquido { get; set; }
        }
    }
}
