/*
 * Names a business unit by id. IdUnidadeMae is nullable, so a unit may have none.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class UnidadeDeNegocioDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public int? IdUnidadeMae { get; set; }
    }
}
