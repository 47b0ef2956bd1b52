using DataTransfer.DTO;

namespace Domain.Packing
{
    /// <summary> Confirmation of delivery of packed pallets; its pallets are saved after it. </summary>
    public class ConfirmacaoPackingBO : BasicBO
    {
        public void Atualiza(ConfirmacaoPackingDTO dto)
        {
            Id = dto.Id;
        }
    }
}
