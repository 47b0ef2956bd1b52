using DataTransfer.DTO;

namespace Domain.Packing
{
    /// <summary> A pallet of the packing production, made to a technical sheet. </summary>
    public class PalletDaProducaoPackingBO : BasicBO
    {
        public int IdFichaTecnica { get; set; }
        public int IdOrdemDeProducao { get; set; }
        public int Caixas { get; set; }

        public void Atualiza(PalletDaProducaoPackingDTO dto)
        {
            IdFichaTecnica = dto.IdFichaTecnica;
            IdOrdemDeProducao = dto.IdOrdemDeProducao;
            Caixas = dto.Caixas;
        }
    }
}
