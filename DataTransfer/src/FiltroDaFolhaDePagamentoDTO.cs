/*
 * Carries an optional year, an optional month and a category text.
 */
using System;

namespace DataTransfer.DTO
{
    public class FiltroDaFolhaDePagamentoDTO
    {
        public Int32? Ano { get; set; }
        public Int32? Mes { get; set; }
        public String Categoria { get; set; }
    }
}
