/*
 * One product classification made by a table on a date, with the table and crop names for display.
 * The weighing and farm links are nullable.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ClassificacaoDeProdutoDTO
    {
        public int Id { get; set; }
        public int? IdPesagem { get; set; }
        public int IdTabela { get; set; }
        public DateTime Data { get; set; }
        public string Tipo { get; set; }
        public int? IdFazenda { get; set; }
        public string NomeDaTabela { get; set; }
        public string NomeDaCultura { get; set; }
    }
}
