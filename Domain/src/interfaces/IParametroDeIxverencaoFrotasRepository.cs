using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IParametroDeIxverencaoFrotasRepository
    {
        RegraDeContabilizacaoDeComprasJMKDTO ConsultaRegraDeContabilizacaoDeCompras(int idClienteVinculado);
    }
}
