/*
 * Options and current choice for the farming activities filter. It holds lists of years,
 * companies, farms and safras, plus a FiltroDTO with year, company, farm and user ids and a safra
 * string. The four lists start empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroAtividadesAgricolasDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class AnoAgricolaDTO
        {
            public int IdAnoAgricola { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class EmpresaDTO
        {
            public int IdEmpresa { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class FazendaDTO
        {
            /// <summary>
            /// Each farm carries its company's id, so farms can be matched against the entries in
            /// Empresas.
            /// </summary>
            public int IdEmpresa { get; set; }
            public int IdFazenda { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class FiltroDTO
        {
            public int IdAnoAgricola { get; set; }
            public int IdEmpresa { get; set; }
            public int IdFazenda { get; set; }
            public int IdUsuario { get; set; }
            public string Safra { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class SafraDTO
        {
            public string Nome { get; set; }
            public string Safra { get; set; }
        }

        public List<AnoAgricolaDTO> Anos { get; set; } = new List<AnoAgricolaDTO>();
        public List<EmpresaDTO> Empresas { get; set; } = new List<EmpresaDTO>();
        public List<FazendaDTO> Fazendas { get; set; } = new List<FazendaDTO>();
        /// <summary>
        /// Unlike the lists, Filtro has no initialiser and is null until a caller assigns it.
        /// </summary>
        public FiltroDTO Filtro { get; set; }
        public List<SafraDTO> Safras { get; set; } = new List<SafraDTO>();
    }
}
