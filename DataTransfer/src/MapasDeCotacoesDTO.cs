/*
 * Lists quotation maps as summary rows with creation date, title and requester. IdRequisicao is
 * nullable, so a map need not come from a request, and Mapas starts empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MapasDeCotacoesDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class MapaDTO
        {
            public DateTime DataDeCriacao { get; set; }
            public int Id { get; set; }
            public int? IdRequisicao { get; set; }
            public string NomeDoSolicitante { get; set; }
            public string Titulo { get; set; }
        }

        public List<MapaDTO> Mapas { get; set; } = new List<MapaDTO>();
    }
}
