using Domain.Pecuaria;

namespace Domain.interfaces
{
    /// <summary>
    /// Consulta and Exclui take a PesagemVacinacaoBO id; Salva takes the object.
    /// </summary>
    public interface IPesagemVacinacaoRepository
    {
        PesagemVacinacaoBO Consulta(int idPesagemVacinacao);
        void Exclui(int idPesagemVacinacao);
        void Salva(PesagemVacinacaoBO pesagemVacinacao);
    }
}
