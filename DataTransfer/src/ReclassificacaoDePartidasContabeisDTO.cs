/*
 * Shape for reclassifying accounting entries: a list of Partida pairs plus a target account id,
 * with optional cost centre and business unit ids.
 */
namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using PropertyChanged;
    
    [AddINotifyPropertyChangedInterface]
    public class ReclassificacaoDePartidasContabeisDTO
    {

        public List<ReclassificacaoDePartidasContabeisDTO.Partida> Partidas { get; set; }
        
        public int IdConta { get; set; }
        
        public Nullable<int> IdCentroDeCustos { get; set; }
        
        public Nullable<int> IdUnidadeDeNegocio { get; set; }
          
        /// <summary>
        /// Identifies one entry by its lancamento id together with its partida id.
        /// </summary>
        public class Partida
        {

            public int IdLancamento { get; set; }

            public int IdPartida { get; set; }
        }
    }
}
