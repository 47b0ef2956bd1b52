/*
 * List of farms for display, with the names of the farm, company and unit. Ativa is a string here,
 * not a bool as in EditaFazendaDTO, and Fazendas starts null.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FazendasDTO
    {
        public List<FazendaDTO> Fazendas { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class FazendaDTO
        {
            public string Ativa { get; set; }
            public int IdFazenda { get; set; }
            public string InscricaoEstadual { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDaFazenda { get; set; }
            public string NomeDaUnidade { get; set; }
        }
    }
}
