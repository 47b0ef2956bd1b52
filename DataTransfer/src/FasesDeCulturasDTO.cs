using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The growth stages of the crops, each in the order given by Sequencia within its crop.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FasesDeCulturasDTO
    {
        public List<FaseDTO> Fases { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class FaseDTO
        {
            public int Id { get; set; }
            public int IdCultura { get; set; }
            public string NomeDaCultura { get; set; }
            public int Sequencia { get; set; }
            public string Nome { get; set; }
        }
    }
}
