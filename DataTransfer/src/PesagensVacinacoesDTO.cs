using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The weighings/vaccinations of the filter, each with its places and the number and weight
    /// of the animals weighed.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class PesagensVacinacoesDTO
    {
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int Id { get; set; }
            public DateTime DataRealizacao { get; set; }
            public int IdLocalDePecuaria { get; set; }
            public string NomeDoLocalDePecuaria { get; set; }
            public int? IdLocalDeArmazenagem { get; set; }
            public string NomeDoLocalDeArmazenagem { get; set; }
            public int NumeroDeAnimais { get; set; }
            public decimal PesoTotal { get; set; }
            public decimal PesoMedio { get { return NumeroDeAnimais == 0 ? 0 : Math.Round(PesoTotal / NumeroDeAnimais, 2); } }
        }
    }
}
